/*
 * Runs the lobby's tech and unit tree screen. Opening it hides the other lobby panels, shows a
 * loading object and joins an upgrade server through UILobby.JoinRAD, whose callback key decides
 * whether loading ends or an error dialog appears. Closing it resets the shared _isOpen and
 * _isAnim flags. While it is open, the two tree views swap with each other, and requests for the
 * unlock, level-up and detail panels are passed to those components. Each of these requests first
 * sends the background animation to its back state if it is still in front.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITechTree : MonoBehaviour
{
    public static UITechTree instance;
	public Animator UI_Tech_Animator;
    public GameObject UI_Tech_AnimObj;
    public GameObject UI_Tech_All;
    public GameObject UI_Tech_Tree;
    public GameObject UI_Unit_Tree;
    public GameObject loadingObj;
    public GameObject animMask;

    public Button UI_Tech_Tree_ShowButton;
    public Text UI_Tech_Tree_ShowButtonText;
    public Button UI_Unit_Tree_ShowButton;
    public Text UI_Unit_Tree_ShowButtonText;
    public Text UI_Tech_Name;
    public TechLevelUpUIEffect levelUpUI;
    public TechNodeUnlock UI_Tech_NodeUnlockPanel;
    public UnitDetail UI_Unit_DetailPanel;
    public UnitLevelUpSubmit UI_Unit_LevelUpPanel;
    public TechLevelUpSubmit UI_Tech_LevelUpPanel;

    private int _userMoney;

    private bool _isOpen;
    /// <summary>
    /// Starts true, meaning the background is in front; once TechTreeBGAnimation(false) clears it,
    /// later panel requests skip replaying the back animation until it is set true again.
    /// </summary>
    private bool _isAnim = true;
    private Vector3 _localPos = Vector3.zero;
    private Vector3 _localRot = Vector3.zero;
	void Awake () {
        UI_Tech_Tree_ShowButtonText.text = multiLanguageText.instance.Get("MENU_TECH");
        UI_Unit_Tree_ShowButtonText.text = multiLanguageText.instance.Get("MENU_UNIT");
        instance = this;
        // The starting pose is saved here so ShowTechAllPanel can restore it each time the screen
        // is reopened while _isAnim is true.
        _localPos = UI_Tech_AnimObj.transform.localPosition;
        _localRot = UI_Tech_AnimObj.transform.localEulerAngles;
	}

    public void TechTreeBGAnimation(bool front)
    {
        // Records the new state, then plays the matching voice clip and drives the Animator's
        // "isShowPanel" bool; animMask is active only while the background is back.
        _isAnim = front;
        if (front) 
        {
            musicPlaylist.instance.PlayVoiceByName("Tech_anim_front", true);
        }
        else
        {
            musicPlaylist.instance.PlayVoiceByName("Tech_anim_back", true);
        }
        UI_Tech_Animator.SetBool("isShowPanel", front);
        animMask.SetActive(!front);
    }

    //显示单位树界面
    public void ShowUnitTreeUI()
    {
        // The guard skips the work when this view is already showing, so repeated clicks don't
        // redo the sprite swap or the TechUpdateManager refresh.
        if (!UI_Unit_Tree.activeSelf) 
        {
            UI_Tech_Tree.SetActive(false);
            UI_Unit_Tree.SetActive(true);
            UI_Tech_Name.text = multiLanguageText.instance.Get("MENU_UNITTREE");
            UI_Tech_Tree_ShowButton.image.sprite = UILobby.instance.GetButtonSpriteByIndex(0);
            UI_Unit_Tree_ShowButton.image.sprite = UILobby.instance.GetButtonSpriteByIndex(1);
            TechUpdateManager.instance.UpDateEnableUIInfo();
        }
    }

    //显示科技树界面
    public void ShowTechTreeUI()
    {
        if(!UI_Tech_Tree.activeSelf)
        {
            UI_Unit_Tree.SetActive(false);
            UI_Tech_Tree.SetActive(true);
            UI_Tech_Name.text = multiLanguageText.instance.Get("MENU_TECHTREE");
            UI_Tech_Tree_ShowButton.image.sprite = UILobby.instance.GetButtonSpriteByIndex(1);
            UI_Unit_Tree_ShowButton.image.sprite = UILobby.instance.GetButtonSpriteByIndex(0);
            TechUpdateManager.instance.UpDateEnableUIInfo();
        }
    }

    //显示解锁节点界面
    public void ShowNodeUnlockUI(string nodeID,int nodeType,Sprite nodeIcon)
    {
        if (_isAnim)
        {
            TechTreeBGAnimation(false);
        }
        UI_Tech_NodeUnlockPanel.SetNodeID(nodeID, nodeType,nodeIcon);
    }

    //显示单位详情界面
    public void ShowUnitDetailUI(string nodeID)
    {
        // When the tree screen is open, the other three panels are hidden and the detail panel
        // gets true; otherwise every lobby panel is hidden and it gets false.
        if (_isOpen)
        {
            if (_isAnim)
            {
                TechTreeBGAnimation(false);
            }
            UI_Tech_LevelUpPanel.gameObject.SetActive(false);
            UI_Tech_NodeUnlockPanel.gameObject.SetActive(false);
            UI_Unit_LevelUpPanel.gameObject.SetActive(false);
            UI_Unit_DetailPanel.SetNodeID(nodeID, true);
        }
        else
        {
            UILobby.instance.HiddenAllPanel();
            UI_Unit_DetailPanel.SetNodeID(nodeID, false);
        }
    }

    //显示单位升级界面
    public void ShowUnitLevelupUI(string nodeID)
    {
        UI_Unit_LevelUpPanel.SetNodeID(nodeID);
    }

    //显示科技升级界面
    public void ShowTechLevelupUI(string nodeID,Sprite nodeIcon)
    {
        if (_isAnim)
        {
            TechTreeBGAnimation(false);
        }
        UI_Tech_LevelUpPanel.SetNodeID(nodeID, nodeIcon);
    }

    //判断是否金钱足够
    public bool IsMoneyEnough(string UID, int type)
    {
        float node_Price = 0f;
        // Currency depends on the UID prefix: "S1" IDs are paid in feats, all others in money; a
        // UID shorter than two characters makes Substring throw ArgumentOutOfRangeException.
        if (UID.Substring(0, 2) != "S1"){
            _userMoney = (int)DataManger.instance.getData(string.Empty, UnitDataType.DATA_UNIT_USER_MONEY);
        }else{
            _userMoney = (int)DataManger.instance.getData(string.Empty, UnitDataType.DATA_UNIT_USER_FEATS);
        }
        // Type 1 reads the level-up price, using the PRICES_A column for IDs containing "E"; type
        // 2 reads the unlock price; any other type leaves the price at 0. Example: feats 300
        // against an unlock price of 250 with type 2 gives true.
        if (type == 1)
        {
            if (UID.Contains("E"))
            {
                node_Price = (int)DataManger.instance.getData(UID, UnitDataType.DATA_UNIT_PRICES_A);
            }
            else
            {
                node_Price = (int)DataManger.instance.getData(UID, UnitDataType.DATA_UNIT_PRICES);
            }
        }
        else if (type == 2)
        {
            node_Price = (int)DataManger.instance.getData(UID, UnitDataType.DATA_UNIT_UNLOCK_PRICES);
        }

        if (_userMoney >= node_Price)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //UI升级效果
    public void LevelUpUI(string nodeID,string subText)
    {
        // Skipped while this object is inactive, so no effect is queued for a hidden screen.
        if (gameObject.activeSelf)
        {
            levelUpUI.SetData(nodeID, subText);
        }
    }
    //属性升级界面
    public void AttributeLevelUpUIEffect()
    {
        if (UI_Unit_DetailPanel.gameObject.activeSelf)
        {
            UI_Unit_DetailPanel.AttributeLevelupEffect();
        }
    }

    //显示科技树UI界面
    public void ShowTechAllPanel()
    {
        // Falls back to the unit tree title when the label holds neither tree title, such as text
        // left over from another screen.
        if (UI_Tech_Name.text != multiLanguageText.instance.Get("MENU_UNITTREE") &&
           UI_Tech_Name.text != multiLanguageText.instance.Get("MENU_TECHTREE"))
        {
            UI_Tech_Name.text = multiLanguageText.instance.Get("MENU_UNITTREE");
        }
        // Prevents a second join request while the screen is already open.
        if (!_isOpen)
        {
            _isOpen = true;
            //入场动画
            if (_isAnim)
            {
                UI_Tech_AnimObj.transform.localPosition = _localPos;
                UI_Tech_AnimObj.transform.localEulerAngles = _localRot;
            }
            UILobby.instance.HiddenAllPanel();
            UI_Tech_All.SetActive(true);
            loadingObj.SetActive(true);
            // Removing before adding keeps OnDisconnect subscribed once, however often the screen
            // is reopened.
            DataManger.instance.OnDisconnect -= new DataManger.EventHandlerEmpty(OnDisconnect);
            DataManger.instance.OnDisconnect += new DataManger.EventHandlerEmpty(OnDisconnect);
            // The waiting UI opened here is closed by CloseWaitingUI in the "NO" case.
            TechUpdateManager.instance.AddWaitingUI(false);
            UILobby.instance.JoinRAD((key) =>
            {
                // "OK" and "CONNECTEDOK" both end loading and set IsTechUI, but only "CONNECTEDOK"
                // also refreshes UpDateEnableUIInfo; any other key changes nothing, leaving
                // loadingObj shown.
                switch (key)
                {
                    case "OK":
                        Debug.Log("加入升级服务器成功");
                        loadingObj.SetActive(false);
                        TechUpdateManager.instance.IsTechUI = true;
                        break;
                    case "NO":
                        TechUpdateManager.instance.CloseWaitingUI();
                        Debug.Log("加入升级服务器失败");
                        UILobby.instance.HiddenAllPanel();
                        UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("TITLE_SERVER"), multiLanguageText.instance.Get("PROMPT_SERVER1"), true, true);
                        break;
                    case "CONNECTEDOK":
                        Debug.Log("加入升级服务器成功");
                        loadingObj.SetActive(false);
                        TechUpdateManager.instance.IsTechUI = true;
                        TechUpdateManager.instance.UpDateEnableUIInfo();
                        break;
                }
            });
        }
    }

    //关闭科技树UI界面
    public void CloseTechAllPanel()
    {
        _isOpen = false;
        // Resetting _isAnim to true makes the next ShowTechAllPanel restore the saved entry pose.
        _isAnim = true;
        TechUpdateManager.instance.IsTechUI = false;
        UI_Tech_All.SetActive(false);
    }

    public void OnDisconnect()
    {
        // Reached through the DataManger.OnDisconnect subscription made when the screen opens.
        UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("SERVER_EXCEPTION"), multiLanguageText.instance.Get("SERVER_DISCONNECTED"), true, true);
    }
}
