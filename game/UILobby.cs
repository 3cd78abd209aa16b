/*
 * Drives the lobby screen as a singleton. Awake localizes the button labels, loads the guide list,
 * starts the tech update manager and subscribes UpdatePlayerGold to its node-info event, then
 * fills the player panel and loads the server army list and charge list. Update counts down the
 * fight point recovery time set through PlayerFightPointRecoverTime. The bottom tabs mirror
 * SelectArmyList.SelectArmyArray, and HiddenAllPanel closes every lobby panel before another is
 * shown. OnEnable and OnDisable start and clear tech updates and switch the guide on and off.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UILobby : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake after the labels are set; other scripts and ShowSelectGameModePanel reach
    /// the lobby through it, and each new lobby that awakes overwrites it.
    /// </summary>
    public static UILobby instance;

	// ===========================================
	//				小標題
	[System.Serializable]
	public class UILobbyPanelText
	{
		public Text techButtonText;
		public Text shopButtonText;
		public Text rankButtonText;
		public Text battleButtonText;
		public Text deleteButtonText;
		public Text multiPlayButtonText;
		public Text singlePlayButtonText;

		/// <summary>
		/// Each of the seven Text fields must be assigned in the inspector, because every one is
		/// written here from Awake.
		/// </summary>
		public void SetUI()
		{
			techButtonText.text = multiLanguageText.instance.Get("MENU_TECH");
			shopButtonText.text = multiLanguageText.instance.Get("MENU_SHOP");
			rankButtonText.text = multiLanguageText.instance.Get("MENU_LIST");
			battleButtonText.text = multiLanguageText.instance.Get("MENU_TO_BATTLE");
			deleteButtonText.text = multiLanguageText.instance.Get("MENU_DELETE");
			singlePlayButtonText.text = multiLanguageText.instance.Get("MENU_CAMPAIGN");
			multiPlayButtonText.text = multiLanguageText.instance.Get("MENU_ONLINE");
		}
	}

    public UILobbyPanelText uiLobbyPanelText = new UILobbyPanelText();

	// ___________________________________________
	//					戰士資訊
	public Text PlayerNameText;
    public Text PlayerLevel;
	public ProcessBarTool PlayerExpBar;

    public Text PlayerCashText;
    public Text PlayerMeritText;
    public Text PlayerGoldText;

    public Text PlayerFightPointCounterText;        // 戰鬥點數(耐久力)
    public Text PlayerFightPointRecoverTimeText;    // 耐久回復時間
    /// <summary>
    /// Written only by PlayerFightPointRecoverTime and read each frame in Update.
    /// </summary>
    private bool _isPlayerFightPointRecovery = false;
    private DateTime _fightPointRecoverTime;

	//___________________________________________
	//					主面板
	public GameObject levelSelectPanel;
	public GameObject selectGameModelPanel;
    public GameObject unitDetailPanel;
    public GameObject unitLevelPanel;
    public GameObject nodeUnlockPanel;
    public GameObject techLevelPanel;

    // __成功彈出視窗
    public ChargePanel chargePanelContrl;
    public GameObject chargeSucessEffectObj;

    // __選擇戰車底下按鈕
    public GameObject buttomTabPref;
    public GameObject buttomTabParent;
    public Sprite[] buttomTabUnitIcon;
    private bool _isShowClearSelectButton = false;

    private List<SelectArmyItem> _buttomTab = new List<SelectArmyItem>();
	private bool _isConnectRAD = false;

    // ______按鈕上的圖片
    public Sprite[] buttonSprite = new Sprite[2];
	
    // ______階級預設圖片
	public Dictionary<int, Sprite> LvTexture = new Dictionary<int, Sprite>();

    void Awake()
    {
        uiLobbyPanelText.SetUI();
        instance = this;

        // 載入新手課程
        GuideManager.instance.LoadGuideList();
        TechUpdateManager.instance.Start();
        // Paired with the removal in OnDestroy so the manager stops calling into a destroyed
        // lobby.
        TechUpdateManager.instance.updateUINodeInfo += UpdatePlayerGold;

        UpdatePlayerDetail();
        UpdatePlayerGold();
        SelectArmyList.instance.LoadServerList();
        chargePanelContrl.LoadChargeList();
    }

    public void UpdatePlayerDetail()
    {
        PlayerNameText.text = YaHooNetworkManager.instance.UserName;
        // Only the name comes from the network manager; the level is a fixed "1" and the bar is
        // filled to 1.0 with blank text.
        PlayerLevel.text = "1";

        PlayerExpBar.SetProcessText(" ");
        PlayerExpBar.SetSliderValue(1.0f, true);
    }

    public void UpdatePlayerGold()
    {
        PlayerCashText.text = DataManger.instance.getData(string.Empty, UnitDataType.DATA_UNIT_USER_MONEY).ToString();
        PlayerMeritText.text = DataManger.instance.getData(string.Empty, UnitDataType.DATA_UNIT_USER_FEATS).ToString();
        PlayerGoldText.text = DataManger.instance.getData(string.Empty, UnitDataType.DATA_GOLD_COINS).ToString();
        // Yields the label followed by current and limit, e.g. fatigue 3 and limit 10 give
        // "<label> 3/10".
        PlayerFightPointCounterText.text = multiLanguageText.instance.Get("MENU_COMMAND_NUMBER") + " " + DataManger.instance.getData(string.Empty, UnitDataType.DATA_USER_FATIGUE) + "/" + DataManger.instance.getData(string.Empty, UnitDataType.DATA_USER_FATIGUELIMIT);
    }

    //=========================================================
    //							戰力回復時間
    public void PlayerFightPointRecoverTime(DateTime recoverTime, bool isRecover)
    {
        _isPlayerFightPointRecovery = isRecover;
        _fightPointRecoverTime = recoverTime;
    }

    void Update()
    {
        if (_isPlayerFightPointRecovery)
        {
            // Once the target time passes, the flag is cleared and the text emptied, so the
            // countdown stays idle until PlayerFightPointRecoverTime is called again.
            if (_fightPointRecoverTime < DateTime.Now)
            {
                _isPlayerFightPointRecovery = false;
                PlayerFightPointRecoverTimeText.text = string.Empty;
                return;
            }

            TimeSpan _remainTime = _fightPointRecoverTime - DateTime.Now;
            // Under a day the parts are not zero-padded, e.g. 1h 5m 3s shows "1:5:3"; from one day
            // up only whole days show, e.g. 1 day 20 hours shows "1Days".
            if (_remainTime.Days <= 0)
                PlayerFightPointRecoverTimeText.text = multiLanguageText.instance.Get("MENU_COMMAND_RESTORE") + " " + _remainTime.Hours + ":" + _remainTime.Minutes + ":" + _remainTime.Seconds;
            else
                PlayerFightPointRecoverTimeText.text = multiLanguageText.instance.Get("MENU_COMMAND_RESTORE") + " " + _remainTime.Days + "Days";
        }
    }

	// ________________ 傳回 戰鬥下面 Tab ICON ______________
	public Sprite GetBottomTabUnitIconByUnitID( string unitID )
	{
		// U001–U006 map to indices 0–5, U101–U103 to 6–8 and U201–U205 to 9–13, so the array needs
		// at least 14 sprites; unknown IDs fall back to index 0.
		switch( unitID )
		{
		case "U001":
			return buttomTabUnitIcon[0];

		case "U002":
			return buttomTabUnitIcon[1];

		case "U003":
			return buttomTabUnitIcon[2];

		case "U004":
			return buttomTabUnitIcon[3];

		case "U005":
			return buttomTabUnitIcon[4];

		case "U006":
			return buttomTabUnitIcon[5];
		case "U101":
			return buttomTabUnitIcon[6];
		case "U102":
			return buttomTabUnitIcon[7];
		case "U103":
			return buttomTabUnitIcon[8];

		case "U201":
			return buttomTabUnitIcon[9];

		case "U202":
			return buttomTabUnitIcon[10];

		case "U203":
			return buttomTabUnitIcon[11];

		case "U204":
			return buttomTabUnitIcon[12];

		case "U205":
			return buttomTabUnitIcon[13];

		default:
			return buttomTabUnitIcon[0];
		}
	}

	
	//// 傳回 戰鬥下面 Tab Lv Icon ICON
	public Sprite GetBottomTabUnitLvIconByUnitLv( int unitLv )
	{
		// Caches by level; Resources.Load yields null when no sprite exists at that path, and that
		// null is cached too, so a missing level is not loaded again.
		if( !LvTexture.ContainsKey( unitLv ) )
		{
			Sprite _sp = Resources.Load( "models/UISprite/UnitLevel_" + unitLv, typeof( Sprite ) ) as Sprite;

			LvTexture.Add( unitLv, _sp );
			return _sp;
		}
		else
		{
			return LvTexture[ unitLv ];
		}
	}

    //傳回主選單內底下兩個Button的圖檔 0 為_編輯 ,1 為_戰鬥
    public Sprite GetButtonSpriteByIndex(int buttonIndex) {
        return buttonSprite[buttonIndex];
    }

    public void UpdateButtomTab()
    {
        List<string> _army = SelectArmyList.instance.SelectArmyArray;
        // Tabs are instantiated only on the first call; later calls just refresh the existing
        // tabs, relying on the army list keeping the count it had when they were built.
        if (_buttomTab.Count == 0)
        {
            for (int i = 0; i < _army.Count; i++)
            {
                GameObject _tabObj = AddChild(buttomTabParent, buttomTabPref);
                _buttomTab.Add(_tabObj.GetComponent<SelectArmyItem>());

                _buttomTab[i].IndexID = i;
				_buttomTab[i].SetInventroyTabData(_army[i]);
            }

            // Widens the parent to 251 units per tab while keeping its height, e.g. 4 tabs give a
            // width of 1004.
            buttomTabParent.GetComponent<RectTransform>().sizeDelta = new Vector2(251 * _army.Count, buttomTabParent.GetComponent<RectTransform>().sizeDelta.y);
        }
        else
        {
            for (int i = 0; i < _army.Count; i++)
            {
				_buttomTab[i].SetInventroyTabData(_army[i]);
            }
        }

        //newguide when entering game main menu
        if (GuideManager.instance != null)
        {
            // Each tab refresh turns the guide on; OnDisable turns it off again.
            if (!GuideManager.instance.IsActive)
                GuideManager.instance.IsActive = true;
        }
    }

    public void EquipmentUnit()
	{
		UIInventoryAndShop.instance.OpenInventory();
	}

	public void UnlockButtomTab()
	{
		UIInventoryAndShop.instance.OpenShop( 1 );
	}

    public void ShowClearSelectButton()
    {
        // A shared toggle: every call flips the state and applies it to all tabs.
        _isShowClearSelectButton = !_isShowClearSelectButton;
        for (int i = 0; i < _buttomTab.Count; i++)
        {
            _buttomTab[i].ShowClearSelectButton(_isShowClearSelectButton);
        }
    }

    /// <summary>
    /// Writes the "Empty" marker into both the army list slot and the tab, then toggles the clear
    /// buttons again, hiding them if they were shown.
    /// </summary>
    public void ClearSelectButton(int index)
    {
        // Empty 代表 解除選擇
        SelectArmyList.instance.ModifiArmyArray(index, "Empty");
		_buttomTab[index].SetInventroyTabData("Empty");
        ShowClearSelectButton();
    }

    public void ShowSelectGameModePanel(bool isShow)
    {
        instance.HiddenAllPanel();
        selectGameModelPanel.SetActive(isShow);
    }

	public void JoinRAD(CallBackSingle callback)
	{
        // When already connected, the callback gets "CONNECTEDOK" at once and the waiting UI is
        // closed; otherwise joinRAD's callback ignores its argument and reports "OK" or "NO" from
        // IsConnected after the attempt.
        if (DataManger.instance.IsConnected())
        {
            callback("CONNECTEDOK");
            _isConnectRAD = true;

			TechUpdateManager.instance.CloseWaitingUI();

        } else {
            DataManger.instance.joinRAD( key => { if ( DataManger.instance.IsConnected() )
            {
                Debug.Log( "加入研发商店服务器成功" );
                callback( "OK" );
                _isConnectRAD = true;
            }
            else
            {
                Debug.Log( "加入研发商店服务器失败" );
                callback( "NO" );
                _isConnectRAD = false;
            } } );
        }

	}

    public void OpenChargePanel(string goodsName)
    {
        chargePanelContrl.OpenChargePanel(goodsName);
    }

    public void ChargeSucessEffect()
    {
        musicPlaylist.instance.PlayVoiceByName("ChargeSucess",true);
        chargeSucessEffectObj.SetActive(true);
    }
	public void RefreshTechUI(){
		
	}




	//_______________________________________________________________
	// 儲藏區
	public GameObject AddChild( GameObject parent, GameObject prefab )
	{
		// With a null parent the clone is returned unparented, keeping the prefab's transform and
		// layer; otherwise its local transform is reset and it takes the parent's layer.
		GameObject _go = Instantiate(prefab) as GameObject;
		if (_go != null && parent != null)
		{
			Transform _t = _go.transform;
			_t.SetParent(parent.transform);
			_t.localPosition = Vector3.zero;
			_t.localRotation = Quaternion.identity;
			_t.localScale = Vector3.one;
			_go.layer = parent.layer;
		}
		return _go;
	}

	/// <summary>
	/// The tech tree and shop are closed through their own close methods only when active, the rank
	/// list is told to close whenever it exists, and the lobby's own panels are simply deactivated.
	/// </summary>
	public void HiddenAllPanel()
	{
		if( UITechTree.instance.UI_Tech_All.activeSelf )
			UITechTree.instance.CloseTechAllPanel();

		if( UIInventoryAndShop.instance.storeUIPanel.activeSelf )
			UIInventoryAndShop.instance.ClosePanel();

		if( UIRankList.instance != null )
			UIRankList.instance.CloseSelf();

		if( selectGameModelPanel.activeSelf )
			selectGameModelPanel.SetActive( false );

		if( unitDetailPanel.activeSelf )
			unitDetailPanel.SetActive( false );

		if( levelSelectPanel.activeSelf )
			levelSelectPanel.SetActive( false );

        if (unitLevelPanel.activeSelf)
            unitLevelPanel.SetActive(false);

        if(nodeUnlockPanel.activeSelf)
            nodeUnlockPanel.SetActive(false);

        if(techLevelPanel.activeSelf)
            techLevelPanel.SetActive(false);
	}
    
    private void OnEnable(){
        // Paired with ClearUpdate in OnDisable, so tech updates run only while the lobby is
        // enabled.
        TechUpdateManager.instance.InitUpdate();
    }

    private void OnDisable(){
        
		TechUpdateManager.instance.ClearUpdate();

        if (GuideManager.instance != null)
        {
            if (GuideManager.instance.IsActive)
                GuideManager.instance.IsActive = false;
        }
    }

    private void OnDestroy()
    {
        // Removes the handler added in Awake.
        TechUpdateManager.instance.updateUINodeInfo -= UpdatePlayerGold;
    }
}
