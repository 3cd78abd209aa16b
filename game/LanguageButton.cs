/*
 * Builds the language-choice list each time the object is enabled and destroys it on disable,
 * keeping the created rows in items so they can be removed. Each row shows a dictionary value.
 * Clicking a row passes the matching key to the menu manager, then refreshes the current-language
 * label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LanguageButton : MonoBehaviour {

	public GameObject languageItem;
	public GameObject languageGroup;
	public GameObject languagePanel;
	public Text MyLanguangeName;

	private List<GameObject>items = new List<GameObject> (); 

	public void OnEnable(){
		setLanguageButtonText (multiLanguageText.instance.MyLanguageName);
		setLanguageItem (multiLanguageText.instance.GetLanguageItem ());

	}

	public void OnDisable(){
		removeItem ();
	}

	public  void  removeItem() {
		for (int i = 0; i < items.Count; i++) {
			Destroy(items[i]);
		}
		items.Clear();
	}

	public void setLanguageItem(Dictionary<string,string> itemName){
		// Clearing first keeps repeated calls from stacking duplicate rows.
		removeItem ();
		foreach (string key in itemName.Keys) {
			string name = key;
			GameObject item = UImanage.instance.AddChild(languageGroup,languageItem);
			item.GetComponent<Text>().text = itemName[key];
			item.GetComponent<Button>().onClick.AddListener(() => {  
				mainMenuManage.instance.OnSetLanguage(name);
				setLanguageButtonText (multiLanguageText.instance.MyLanguageName);
			});
			items.Add(item);
		}
	}

	public void setLanguageButtonText(string MyName){
		MyLanguangeName.text = MyName;
	}

	public void setShowlanguagePanel(){
		if (languagePanel.activeInHierarchy) {
			languagePanel.SetActive(false);	
		}else{
			languagePanel.SetActive(true);		
		}
	}
}
