/*
 * Runs the lobby store panel, which has two views: a grid of unlocked units and a shop of charge
 * items read from DataManger. Awake publishes the instance and sorts the item keys into gold and
 * tab lists by GoodsType. The first OpenShop joins the shop server through UILobby.JoinRAD and
 * builds the list in its callback; later opens only rebuild it until ClosePanel ends the session.
 * Both grids instantiate itemGoodsPref rows, size the content rect at 200 per row of four, and
 * track the rows so ClearList can destroy them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using NetworkDataManagement;
public class UIInventoryAndShop : MonoBehaviour {

	/// <summary>
	/// Set in Awake to this component.
	/// </summary>
	public static UIInventoryAndShop instance;

	/// <summary>
	/// Row prefab for both grids; it must carry an InventoryItem component, which each row is
	/// configured through.
	/// </summary>
	public GameObject itemGoodsPref;
	public Text panelName;

	public GameObject storeUIPanel;
	public GameObject loadingUIObj;
	public GameObject inventoryObj;
	public GameObject inventoryList;

	//兵种/武器数量
	int _inventoryItemNumber=0;
	//兵种/武器列表
	List<InventoryItem> _inventroyList=new List<InventoryItem>();

	public GameObject shopObj;
	public GameObject shopList;
	public Image goldButtonImage;
	public Text goldButtonText;
	public Image emptyTabButtonImage;
	public Text emptyTabButtonText;
	public Image unitButtonImage;
	public Text unitButtonText;
	public Image weaponButtonImage;
	public Text weaponButtonText;

	/// <summary>
	/// Replaced by a fresh dictionary from DataManger each time the parameterless LoadShopGoodsList
	/// runs.
	/// </summary>
	private Dictionary<string, NetworkDataManagement.ChargeItem> _shopGoodsList=new Dictionary<string, NetworkDataManagement.ChargeItem>();
	//金币商品表
	List<string> _goldGoodsList=new List<string>();
	//格子商品表
	List<string> _tabGoodsList=new List<string>();

	/// <summary>
	/// Rows currently in the shop grid, destroyed and emptied by ClearList(0).
	/// </summary>
	List<InventoryItem> _shopList=new List<InventoryItem>();

	public Sprite[] goodsSpriteArray;
	/// <summary>
	/// True from the first OpenShop until ClosePanel. It decides whether OpenShop joins the server,
	/// and which grid and handler ClosePanel tears down.
	/// </summary>
	bool _isOpenShop=false;

	void Awake()
	{		
		// The labels are set before instance is assigned, and the goods lists are read straight
		// after, so DataManger must already hold its data.
		goldButtonText.text=multiLanguageText.instance.Get("MENU_GOLD");
		emptyTabButtonText.text=multiLanguageText.instance.Get("MENU_UNIT");

		instance=this;
		LoadShopGoodsList ();
	}

	public void LoadShopGoodsList(){
		// Each key goes into the tab or gold key list by its type, and items of other types go
		// into neither.
		_shopGoodsList = DataManger.instance .getChargeItem ();
		foreach(string keyValue in _shopGoodsList.Keys){
			if (_shopGoodsList [keyValue].type == GoodsType.TYPE_TAB) {
				_tabGoodsList.Add (keyValue);
			} 

			if (_shopGoodsList [keyValue].type == GoodsType.TYPE_GOLD) {
				_goldGoodsList.Add (keyValue);
			} 
		}
	}

	/// <summary>
	/// Unknown keys are logged and give null, so callers must check the result.
	/// </summary>
	public ChargeItem GetChargeItem(string keyName){
		if (_shopGoodsList.ContainsKey (keyName)) {
			return _shopGoodsList [keyName];
		} else {
			Debug.Log ("不存在商品号键值：" + keyName);				
			return null;
		}
	}

	public void OpenInventory(){
		UILobby.instance.HiddenAllPanel ();
		panelName.text=multiLanguageText.instance.Get("MENU_STORE");

		shopObj.SetActive (false);
		loadingUIObj.SetActive (false);
		inventoryObj.SetActive (true);
		storeUIPanel.SetActive (true);

		// inventoryObj is activated first because LoadInventoryList returns early while it is
		// inactive.
		LoadInventoryList ();
	}	

	/// <summary>
	/// openIndex selects the tab: 0 gold, 1 empty tab, 2 units, 3 weapons.
	/// </summary>
	public void OpenShop(int openIndex){	
		panelName.text=multiLanguageText.instance.Get("MENU_SHOP");
		inventoryObj.SetActive (false);
		shopObj.SetActive (true);
			
		if (!_isOpenShop) {
			UILobby.instance.HiddenAllPanel ();
			storeUIPanel.SetActive (true);
			_isOpenShop = true;
			// This subscribes once per join. ClosePanel removes it.
			DataManger.instance.OnDisconnect += OnDisconnect;
			TechUpdateManager.instance.AddWaitingUI (false);
			loadingUIObj.SetActive (true);
			// OK and CONNECTEDOK both hide the loader and build the chosen tab. NO hides the lobby
			// panels and shows a server error dialog, while _isOpenShop and the disconnect handler
			// stay in place until ClosePanel. Any other key is ignored.
			CallBackSingle del=new CallBackSingle((key) => {
				switch (key) {
				case "OK":
					Debug.Log ("加入商店服务器成功");
					loadingUIObj.SetActive(false);
					LoadShopGoodsList(openIndex);
					break;
				case "NO":					
					TechUpdateManager.instance.CloseWaitingUI();
					Debug.Log ("加入商店服务器失败");
					UILobby.instance.HiddenAllPanel();
					UImanage.instance.CreateOrLoadDialog (multiLanguageText.instance.Get("SERVER_EXCEPTION"), multiLanguageText.instance.Get("PROMPT_SERVER1"), true,true);
					break;
				case "CONNECTEDOK":
					loadingUIObj.SetActive (false);
					LoadShopGoodsList (openIndex);
					break;
				}
			});
			UILobby.instance.JoinRAD (del);
		} else {			
			// The server is already joined, so only the grid is rebuilt.
			storeUIPanel.SetActive (true);
			LoadShopGoodsList (openIndex);
		}
	}

	//载入兵种/武器列表
	public void LoadInventoryList(){
		if (!inventoryObj.activeInHierarchy) {							
			return;
		}
		int index = 0;
		_inventoryItemNumber = 0;
		List<string> unitNameList=DataManger.instance.getDataNameList("Unit");
		List<string>  unlockUnitNameList=new List<string>();
		for (index=0; index < unitNameList.Count; index++) {
			// An unlock state of 1 marks a unit as owned; only those units get a row.
			if ((int)DataManger.instance.getData(unitNameList[index],UnitDataType.DATA_UNIT_UNLOCK_STATE)==1) {
				_inventoryItemNumber++;
				unlockUnitNameList.Add(unitNameList[index]);
			}
		}
		int lines;
		// Rows are the item count divided by four, rounded up: 9 units give 2 + 1 = 3 rows, which
		// is 600 high, and 0 units give height 0.
		if (_inventoryItemNumber%4==0) {
			lines=_inventoryItemNumber/4;			
		} else {
			lines=_inventoryItemNumber/4+1;		
		}
		inventoryList.GetComponent<RectTransform> ().sizeDelta=new Vector2 (inventoryList.GetComponent<RectTransform> ().sizeDelta.x,lines*200);
		// Old rows are destroyed before the new ones are added, so the grid never holds
		// duplicates.
		ClearList (1);
		for (index = 0; index < _inventoryItemNumber; index++) {
			GameObject inventoryItem = UILobby.instance.AddChild (inventoryList, itemGoodsPref);
			inventoryItem.GetComponent<InventoryItem> ().SetItemData (unlockUnitNameList[index], InventoryItem.ItemType.TYPE_ITEM_UNIT);
			_inventroyList.Add (inventoryItem.GetComponent<InventoryItem> ());
		}
	}

	//加载商品列表
	public void LoadShopGoodsList(int openIndex){				
		// Shop rows are cleared for every tab, so tabs 2 and 3, which add nothing, end up showing
		// an empty grid.
		ClearList (0);
		switch (openIndex) {
		case 0:					
			Debug.Log ("打开金币页面");

			// Button sprite index 1 marks the selected tab, and index 0 the rest.
			goldButtonImage.sprite = UILobby.instance.GetButtonSpriteByIndex (1);
			emptyTabButtonImage.sprite = UILobby.instance.GetButtonSpriteByIndex (0);
			unitButtonImage.sprite = UILobby.instance.GetButtonSpriteByIndex (0);
			weaponButtonImage.sprite = UILobby.instance.GetButtonSpriteByIndex (0);
			int lines, goodsNumber = _goldGoodsList.Count;

			if (goodsNumber % 4 == 0) {
				lines = goodsNumber / 4;			
			} else {
				lines = goodsNumber / 4 + 1;		
			}
			shopList.GetComponent<RectTransform> ().sizeDelta = new Vector2 (shopList.GetComponent<RectTransform> ().sizeDelta.x, lines * 200);
			ClearList (1);
			for (int i = 0; i<goodsNumber; i++) {
				GameObject goodsItem = UILobby.instance.AddChild (shopList, itemGoodsPref);
				goodsItem.GetComponent<InventoryItem> ().SetItemData (_goldGoodsList[i], InventoryItem.ItemType.TYPE_GOODS_NORMAL);
				_shopList.Add (goodsItem.GetComponent<InventoryItem> ());
			}

			break;
		case 1:
			Debug.Log ("打开空格页面");

			goldButtonImage.sprite = UILobby.instance.GetButtonSpriteByIndex (0);
			emptyTabButtonImage.sprite = UILobby.instance.GetButtonSpriteByIndex (1);
			unitButtonImage.sprite = UILobby.instance.GetButtonSpriteByIndex (0);
			weaponButtonImage.sprite = UILobby.instance.GetButtonSpriteByIndex (0);
			// The tab page is one fixed row that shows only the first tab item, so at least one
			// TYPE_TAB item must exist.
			shopList.GetComponent<RectTransform> ().sizeDelta = new Vector2 (shopList.GetComponent<RectTransform> ().sizeDelta.x, 200);
			ClearList (1);
			GameObject tabGoodsItem = UILobby.instance.AddChild (shopList, itemGoodsPref);
			tabGoodsItem.GetComponent<InventoryItem> ().SetItemData (_tabGoodsList[0], InventoryItem.ItemType.TYPE_GOODS_NORMAL);
			_shopList.Add (tabGoodsItem.GetComponent<InventoryItem> ());
			break;
		case 2:
			Debug.Log ("打开兵种页面");

			goldButtonImage.sprite = UILobby.instance.GetButtonSpriteByIndex (0);
			emptyTabButtonImage.sprite = UILobby.instance.GetButtonSpriteByIndex (0);
			unitButtonImage.sprite = UILobby.instance.GetButtonSpriteByIndex (1);
			weaponButtonImage.sprite = UILobby.instance.GetButtonSpriteByIndex (0);

			break;
		case 3:
			Debug.Log ("打开武器页面");

			goldButtonImage.sprite = UILobby.instance.GetButtonSpriteByIndex (0);
			emptyTabButtonImage.sprite = UILobby.instance.GetButtonSpriteByIndex (0);
			unitButtonImage.sprite = UILobby.instance.GetButtonSpriteByIndex (0);
			weaponButtonImage.sprite = UILobby.instance.GetButtonSpriteByIndex (1);

			break;
		}	
	}


	/// <summary>
	/// Clears the list.
	/// </summary>
	/// <param name="listType">List type.</param>
	public void ClearList(int listType){
		// 0 clears the shop rows and 1 clears the inventory rows; any other value does nothing.
		// Unity's Destroy takes effect at the end of the frame, but the lists are emptied at once.
		switch (listType) {
		case 0:			
			for (int i = 0; i < _shopList.Count; i++) {
				Destroy (_shopList [i].gameObject);
			}
			_shopList.Clear ();
			break;
		case 1:			
			for (int i = 0; i < _inventroyList.Count; i++) {
				Destroy (_inventroyList [i].gameObject);
			}
			_inventroyList.Clear ();
			break;
		}
	}

	public Sprite GetGoodsSpriteByName(string goodsID){
		// Matches whole IDs only; an ID not listed gets null.
		switch (goodsID) {
		case "CC0001":
		case "CC0002":
		case "CC0003":
		case "CC0004":
		case "CC0005":
		case "CC0006":
			return goodsSpriteArray [0];
		case "CC1001":
			return goodsSpriteArray [3];
		case "CC2001":
		case "CC2002":
		case "CC2003":
		case "CC2004":
		case "CC2005":
		case "CC2006":
			return goodsSpriteArray [1];
		case "CC2011":
		case "CC2012":
		case "CC2013":
		case "CC2014":
		case "CC2015":
		case "CC2016":
			return goodsSpriteArray [2];
		default:
			return null;
		}
	}

	public Sprite GetGoodsGoldSpriteByName(string goodsID){
		// Substring checks run in order CC1, CC2, CC3, so "CC2003" maps to index 0 here, whereas
		// the exact lookup above gives it index 1.
		if (goodsID.Contains ("CC1")) {
			return goodsSpriteArray [1];
		}else if (goodsID.Contains ("CC2")) {
			return goodsSpriteArray [0];
		}  else if (goodsID.Contains ("CC3")) {
			return goodsSpriteArray [2];
		} else {
			return null;
		}
	}

	public void ClosePanel(){
		// Shop mode removes the disconnect handler and destroys the shop rows; inventory mode
		// destroys the unit rows. Both hide the panel.
		if (_isOpenShop) {
			_isOpenShop = false;
			DataManger.instance.OnDisconnect -= OnDisconnect;
			ClearList (0);
			storeUIPanel.SetActive (false);
		} else {
			ClearList (1);
			storeUIPanel.SetActive (false);
		}
	}
		
	/// <summary>
	/// Only hooked up while the shop session is open.
	/// </summary>
	public void OnDisconnect(){	
		UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("SERVER_EXCEPTION"),multiLanguageText.instance.Get("SERVER_DISCONNECTED"),true,true);
	}
}
