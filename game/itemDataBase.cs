/*
 * Singleton built in Awake. For each name in DataManger's "CreateUnit" list, it keeps an item
 * filled by getItemData and loads prefabs from the Resources folders GER/ and USA/, under keys
 * prefixed GER and USA. returnItem hands out a new item constructed from the stored one.
 */
using UnityEngine;
using System.Collections.Generic;

public class itemDataBase : MonoBehaviour {
	public static itemDataBase temp;
	private Dictionary<string, item> Items=new Dictionary<string, item>();
	private Dictionary<string, GameObject> unitObjs=new Dictionary<string, GameObject>();
	
	public Dictionary<string, GameObject> UnitObjs {
		get {
			return unitObjs;
		}
	}
	void Awake(){
		temp=this;
		initialize();
	}
	void initialize(){
		string dataName=null;
		List<string> dataNames=DataManger.instance.getDataNameList("CreateUnit");
		item itemData;
		for(int i=0;i<dataNames.Count;i++){
			dataName=dataNames[i];
			itemData=new item();
			// An item is stored only when getItemData returns true, but both prefabs are loaded
			// regardless; a missing resource is stored as null. A duplicated name in the list
			// makes Add throw.
			if(DataManger.instance.getItemData(dataName, itemData)) {
				Items.Add(dataName, itemData);
			}
			// load unit objects
			unitObjs.Add("GER"+dataNames[i], Resources.Load("GER/"+dataNames[i])as GameObject);
			unitObjs.Add("USA"+dataNames[i], Resources.Load("USA/"+dataNames[i])as GameObject);
		}
	}
	
	public item returnItem(string UID){
		if(Items.ContainsKey(UID)){
			return new item(Items[UID]);
		}
		// Unknown UIDs give null.
		return null;
	}
	
}
