/*
 * Scene-wide game controller singleton. In single-player, Start reads starting money, army size
 * and spawn object from config and builds a unit button for each chosen army slot. In network mode
 * it only sets a flag, and Update keeps retrying InitPlayerData until ManagerNetwork reports
 * setup. Once initialised, Update runs per-frame item updates with deferred removal and checks win
 * and loss by scanning tagged objects and their layers, broadcasting EndGameWon or EndGameLost at
 * most once each. Money is an ObscuredInt, changed through addMoney and costMoney. wayPointGizmo
 * marks objects in the editor.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Threading;

public class manager : MonoBehaviour {
	public static manager temp;
	public GameObject bornPosObj;
	public List<GameObject> units = new List<GameObject>();
	// every item cell in itemToUpdate will be updated at every frame
	public List<item> itemsToUpdate=new List<item>();
	private List<item> itemsToRemove=new List<item>();
	private bool removeItems;
	public ObscuredInt startingMoney = 10000;
	private ObscuredInt money;

	private bool _isNetwork = false;
	private bool _isInit = false;

	private bool _won = false;
	private bool _lost = false;

	public int defaultArmyNumber = 5;

	void Awake(){
		temp=this;
	}

	void Start () {
		if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single)
		{
			ManagerConfig config = TaskDataManage.instance.getManagerConfig();
			startingMoney = config.startingMoney;
			defaultArmyNumber = config.defaultArmyNumber;

			// Uses the first fBuilding-tagged object as the spawn point if it is on layer 12,
			// otherwise the object named PlayerBornPos.
			if(GameObject.FindWithTag("fBuilding")!=null && GameObject.FindWithTag("fBuilding").layer == 12)
			{
				bornPosObj = GameObject.FindWithTag("fBuilding");
			}
			else
			{
				bornPosObj = GameObject.Find("PlayerBornPos");
			}
		
			InitPlayerData();
		}else
		{
			_isNetwork = true;
		}
		// Network games also start from the inspector value, because the config is read only in
		// single-player.
		money = startingMoney;
	}

	public void InitPlayerData()
	{

		int i = 0;

		List<string> armySlots;

		// The mission "CH000XA" takes its slots from GuideLevelManager instead of the player's
		// selection.
		if(GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single 
		   && TaskDataManage.instance.Mission == "CH000XA")
		{
			armySlots = GuideLevelManager.Instance().LoadGuideLevelBuildUnit();
		}
		else
		{
			armySlots = SelectArmyList.instance.SelectArmyArray;		
		}
	
		List<string> finalResList = new List<string> ();

		for(i = 0 ; i < armySlots.Count; i ++)
		{
			// Skips "Empty" and "Lock" slots, so ["U001","Empty","U201","Lock"] yields buttons for
			// Marine_troop and TankLight.
			if(armySlots[i] != "Empty" && armySlots[i] != "Lock")
			{
				finalResList.Add(armySlots[i]);
			}
		}

		for(i = 0;i < finalResList.Count ; i ++)
		{
			// Network buttons get no spawn object; bornPosObj is used only in single-player.
			if(_isNetwork)
			{
				UIGeneratorControll.temp.AddNewButton(GetNameByCode(finalResList[i]));
			}
			else
			{
				UIGeneratorControll.temp.AddNewButton(GetNameByCode(finalResList[i]),this.bornPosObj);
			}
		}
		_isInit = true;
	}

	void Update () {
		// Single-player is already initialised in Start, so this polling only matters in network
		// mode.
		if(_isInit == false)
		{
			if(ManagerNetwork.instance.IsSetup == true)
			{
				InitPlayerData();
			}
			return;
		}

		foreach(item i in itemsToUpdate){
			i.updateItem();
		}
		// Removal is deferred because removeUpdateItem only queues the item. An item may therefore
		// ask to be removed during updateItem without changing itemsToUpdate inside the foreach,
		// which would throw InvalidOperationException.
		if(removeItems){
			foreach(item i in itemsToRemove){
				itemsToUpdate.Remove(i);
			}
			itemsToRemove.Clear();
			removeItems=false;
		}

		if (_isNetwork)
		{
			GameObject[] r_user = GameObject.FindGameObjectsWithTag("npc");
			GameObject[] r_building = GameObject.FindGameObjectsWithTag("eBuilding");
			// Won once no npc units and no eBuilding objects remain; the _won and _lost flags
			// ensure each message is sent only once.
			if(r_user.Length == 0 && r_building.Length == 0 && !_won && !_lost)
			{
				_won = true;
				// Sent to this object and its children; DontRequireReceiver avoids an error when
				// nothing handles it.
				this.BroadcastMessage("EndGameWon",SendMessageOptions.DontRequireReceiver);
			}

			// Lost unless some Player or fBuilding object is on layer 8.
			bool isLost = true;

			r_user = GameObject.FindGameObjectsWithTag("Player");
			r_building = GameObject.FindGameObjectsWithTag("fBuilding");

			for(int i = 0;i < r_user.Length ; i ++)
			{
				if(r_user[i].layer == 8)
				{
					isLost = false;
					break;
				}
			}
			for(int i = 0;i < r_building.Length ; i ++)
			{
				if(r_building[i].layer == 8)
				{
					isLost = false;
					break;
				}
			}
			if(isLost == true && !_lost)
			{
				_lost = true;
				this.BroadcastMessage("EndGameLost",SendMessageOptions.DontRequireReceiver);
			}
		}
		else if (_isNetwork == false && TaskDataManage.instance.Mission != "CH000XA")
		{
			bool isLost = true;
			
			GameObject[] r_user = GameObject.FindGameObjectsWithTag("Player");
			GameObject[] r_building = GameObject.FindGameObjectsWithTag("fBuilding");
			
			for(int i = 0;i < r_user.Length ; i ++)
			{
				if(r_user[i].layer == 8)
				{
					isLost = false;
					break;
				}
			}
			for(int i = 0;i < r_building.Length ; i ++)
			{
				if(r_building[i].layer == 12)
				{
					isLost = false;
					break;
				}
			}
			if(isLost == true && !_lost)
			{
				_lost = true;
				this.BroadcastMessage("EndGameLost",SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void removeUpdateItem(item i){
		removeItems=true;
		itemsToRemove.Add(i);
	}

	
	public void addMoney(int m){
		// No bounds are kept here, so costMoney can take money below zero.
		money= money + m;
	}
	
	public void costMoney(int m){
		money= money - m;
	}
	
	public int getMoney(){
		return money;
	}

    public string GetNameByCode(string unitCode)
    {
        string resultName = string.Empty;

        switch(unitCode)
        {
            case "U001":
                resultName = "Marine_troop";
                break;
            case "U002":
                resultName = "Marine_Troop_Assault";
                break;
            case "U003":
                resultName = "Marine_Troop_RPG";
                break;
            case "U004":
                resultName = "Marine_Troop_Mortar";
                break;
            case "U005":
                resultName = "Marine_Troop_Grenadier";
                break;
            case "U006":
                resultName = "Marine_Troop_Flame";
                break;
            case "U101":
                resultName = "HalftrackArtillery";
                break;
            case "U102":
                resultName = "Halftrack";
                break;
            case "U103":
                resultName = "CarArmoredCO";
                break;
            case "U201":
                resultName = "TankLight";
                break;
            case "U202":
                resultName = "TankCO3";
                break;
            case "U203":
                resultName = "TankHeavy";
                break;
            case "U204":
                resultName = "TankSPA";
                break;
            case "U205":
                resultName = "TankDestroyer";
                break;
            // Unknown codes, and null, fall back to Marine_troop.
            default :
                resultName = "Marine_troop";
                break;
        }
        return resultName;
    }
}

[System.Serializable]
public class wayPointGizmo:MonoBehaviour{
	void OnDrawGizmos(){
		Gizmos.color = Color.green;
		// Draws a green wire sphere of radius 2 at the object in the editor's scene view.
		Gizmos.DrawWireSphere(this.transform.position,2);
	}
}
