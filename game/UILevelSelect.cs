/*
 * Drives a three-layer level-selection menu: layer 0 shows chapter boxes, layer 1 lists the nodes
 * under a chosen chapter, and layer 2 lists the levels under a chosen node with their missions and
 * enemy icons. The _selectLayer field records which layer is showing, and StartMission and
 * CloseLevelPanel branch on it to go one layer deeper or back. Opening a deeper layer passes the
 * chosen ID to TaskDataManage.AddNodeKey, and stepping back removes the last key before reopening
 * the parent layer. Layers 1 and 2 share one row parent and one row list, which is emptied before
 * each refill.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UILevelSelect : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake; holds the last instance that woke.
	/// </summary>
	public static UILevelSelect instance;

	//chapter
	public GameObject levelChapterPref;
    public GameObject levelSubPref;
    public GameObject levelMissionPref;
    public GameObject levelEnemyIconPref;

    public GameObject levelSelectPanel;
    public GameObject levelChpterPanel;
    public GameObject levelSubPanel;
    public GameObject levelChapterParent; 
    public GameObject levelSubParent; 

    public GameObject levelMissioParent;
    public Text levelMissionText;
    public GameObject levelEnemyParent;
    public Text levelEnemyText;
    
    public GameObject levelDetailTextObj;
    public GameObject levelMissionEnemyObj;
    public GameObject levelStartButton;
    
    public Text levelDetailText;
    public Text levelStartBttonText;

    /// <summary>
    /// 0 for chapters, 1 for a chapter's nodes, 2 for a node's levels; read by StartMission and
    /// CloseLevelPanel.
    /// </summary>
    private int _selectLayer = 0;       //本次添加进列表的层级

    /// <summary>
    /// Filled only when empty and never cleared here, so chapter boxes are built once and later
    /// only refreshed.
    /// </summary>
    private List<LevelChapterSingleUI> _levelChapterList = new List<LevelChapterSingleUI>();
    private List<LevelSubSingleUI> _levelSubList = new List<LevelSubSingleUI>();
    public List<LevelSubSingleUI> LevelSubList
    {
        get { return _levelSubList; }
    }
    /// <summary>
    /// Holds both mission rows and enemy icons of the current level, so one loop can destroy them
    /// all on the next pick.
    /// </summary>
    private List<GameObject> _levelMissionEnemyList = new List<GameObject>();
    private string _selectChapterID = string.Empty;
    private string _selectSubID = string.Empty;
    private string _selectLevelID = string.Empty;

    public GameObject levelSubCompleteEffectObj;      //章节关卡完成时的动效

    //固定章节图标
    public Sprite[] levelChapterIcon;

    /// <summary>
    /// GetEnemySpriteByID reads up to index 15, so this needs at least 16 entries.
    /// </summary>
    public Sprite[] unitNodeSprite;

    void Awake()
	{
        levelMissionText.text = multiLanguageText.instance.Get("MENU_MISSION");
        levelEnemyText.text = multiLanguageText.instance.Get("MENU_ENEMY");
        levelStartBttonText.text = multiLanguageText.instance.Get("MENU_ATTACK");
        instance = this;
	}

	/// <summary>打开章节面板</summary>
	public void OpenLevelChapterPanel()
	{
        _selectLayer = 0;

        // On later opens the boxes already exist and only refresh; chapter IDs are fetched and
        // boxes built only when the list is empty.
        if (_levelChapterList.Count > 0)
        {
            for (int i = 0; i < _levelChapterList.Count; i++)
            {
                _levelChapterList[i].RefreshChapter();
            }
        }
        else
        {
            List<string> chapterList = TaskDataManage.instance.GetList(); 
            for (int i = 0; i < chapterList.Count; i++)
            {
                AddChapterUI(chapterList[i]);
            }
        }

        int rowCount = 0;
        // Three boxes per row, 270 units per row, rounding up: 7 chapters give 7/3 = 2 rows plus
        // one for the remainder, so 3 rows and a height of 810.
        rowCount = _levelChapterList.Count / 3;
        if (_levelChapterList.Count % 3 > 0)
        {
            rowCount++;
        }
        levelChapterParent.GetComponent<RectTransform>().sizeDelta = new Vector2(levelChapterParent.GetComponent<RectTransform>().sizeDelta.x, rowCount * 270);

        levelChpterPanel.SetActive(true);
        levelSubPanel.SetActive(false);
        levelSelectPanel.SetActive(true);
    }

    /// <summary>打开副本面板

    /// 副本面板:显示当前章节下所有的副本子节点
    /// </summary>
    /// <param name="chapterID">章节ID</param>
    public void OpenLevelSubPanel(string chapterID)
    {
        // Records the chapter ID so a back step from layer 2 can read it as the last key.
        TaskDataManage.instance.AddNodeKey(chapterID);
        // Detail text, mission/enemy block and start button stay hidden until a node is picked.
        levelDetailTextObj.SetActive(false);
        levelMissionEnemyObj.SetActive(false);
        levelStartButton.SetActive(false);

        _selectLayer = 1;
        _selectChapterID = chapterID;
        // Needed because layers 1 and 2 share levelSubParent and _levelSubList; without it the
        // previous rows would remain.
        RemoveSubList();         //清除上一次遗留的物体数据
        
        List<string> subList = TaskDataManage.instance.GetList(_selectChapterID);
        for (int i = 0; i < subList.Count; i++)
        {
            AddLevelSubUI(subList[i], 1);
        }
        // Each row takes 70 units: 5 rows give a content height of 350.
        levelSubParent.GetComponent<RectTransform>().sizeDelta = new Vector2(levelSubParent.GetComponent<RectTransform>().sizeDelta.x, _levelSubList.Count * 70);

        levelChpterPanel.SetActive(false);
        levelSubPanel.SetActive(true);
        levelSelectPanel.SetActive(true);
    }

    /// <summary>打开关卡层级

    /// 本层级只显示关卡
    /// </summary>
    public void OpenLevelPanel(string subID)
    {
        TaskDataManage.instance.AddNodeKey(subID);

        _selectLayer = 2;
        RemoveSubList();         //清除上一次遗留的物体数据
        
        levelDetailTextObj.SetActive(false);
        levelStartButton.SetActive(false);
        levelMissionEnemyObj.SetActive(false);
        List<string> subList = TaskDataManage.instance.GetList(subID);
        for (int i = 0; i < subList.Count; i++)
        {
            AddLevelSubUI(subList[i], 2);         //添加层级2
        }

        levelSubParent.GetComponent<RectTransform>().sizeDelta = new Vector2(levelSubParent.GetComponent<RectTransform>().sizeDelta.x, _levelSubList.Count * 70);
        //显示页面
        levelChpterPanel.SetActive(false);
        levelSubPanel.SetActive(true);
        levelSelectPanel.SetActive(true);
    }

    /// <summary>清除节点列表</summary>
    public void RemoveSubList()
    {
        // Destroy removes the objects only at the end of the frame, so the list is cleared at once
        // to drop references to them.
        for (int i = 0; i < _levelSubList.Count;i++ )
        {
            Destroy(_levelSubList[i].gameObject);
        }
        _levelSubList.Clear();
    }

    ///选择了节点
    public void OpenLevelSubDetailPanel(string subID)
    {
        // Read by StartMission, which at layer 1 opens layer 2 for this node.
        _selectSubID = subID;
        // Every row's highlight is set to zero; nothing here raises the chosen row.
        for(int i = 0;i< _levelSubList.Count;i++)
        {
            _levelSubList[i].SetHeightLight(0.0f);
        }

        // The name is a colored first line, with the description below it.
        levelDetailText.text = "<color=#D89800>" + multiLanguageText.instance.GetLATName(_selectSubID) + "</color>\n" +
                multiLanguageText.instance.GetLATDescribe(_selectSubID);
        levelDetailTextObj.SetActive(true);
        levelStartButton.SetActive(true);
        // The mission/enemy block stays hidden at layer 1; it is shown only when a level is
        // picked.
        levelMissionEnemyObj.SetActive(false);
    }

    ///选择了关卡
    public void OpenLevelDetailPanel(string levelID)
    {
        _selectLevelID = levelID;

        for (int i = 0; i < _levelSubList.Count; i++)
        {
            _levelSubList[i].SetHeightLight(0.0f);
        }

        // Clears the previous level's widgets before adding the new level's missions and enemies.
        for (int i = 0; i < _levelMissionEnemyList.Count; i++)
        {
            Destroy(_levelMissionEnemyList[i]);
        }
        _levelMissionEnemyList.Clear();

        levelDetailTextObj.SetActive(true);
        levelStartButton.SetActive(true);
        levelMissionEnemyObj.SetActive(true);

        levelDetailText.text = "<color=#D89800>" + multiLanguageText.instance.GetLATName(_selectLevelID) + "</color>\n" +
                                multiLanguageText.instance.GetLATDescribe(_selectLevelID);

        List<string> missionList = TaskDataManage.instance.GetList(_selectLevelID);
        // A null mission list is skipped, leaving only enemy icons; the enemy array has no such
        // check.
        if (null != missionList)
        {
            for (int i = 0; i < missionList.Count; i++)
            {
                GameObject missionItem = UILobby.instance.AddChild(levelMissioParent, levelMissionPref);
                missionItem.GetComponent<MissionText>().SetText(multiLanguageText.instance.GetLATDescribe(missionList[i]));
                _levelMissionEnemyList.Add(missionItem);
            }
        }
        
        string[] enemyList = TaskDataManage.instance.getEnemyList(_selectLevelID);
        for (int i = 0; i < enemyList.Length; i++)
        {
            GameObject enemyIcon = UILobby.instance.AddChild(levelEnemyParent, levelEnemyIconPref);
            _levelMissionEnemyList.Add(enemyIcon);
            // The icon prefab's child at index 1 must carry an Image; its sprite comes from the
            // enemy ID.
            enemyIcon.transform.GetChild(1).GetComponent<Image>().sprite = GetEnemySpriteByID(enemyList[i]);
        }
    }

    public void StartMission()
	{
		// At layer 0 no case matches, so the call does nothing.
		switch(_selectLayer)
		{
			case 1: OpenLevelPanel(_selectSubID); break;
            // At layer 2 the level loads only if the user's fatigue value is above zero; otherwise
            // a localized reminder dialog appears and no state changes.
            case 2: if ((int) DataManger.instance.getData(string.Empty, UnitDataType.DATA_USER_FATIGUE) > 0)
            {
                // Marks the run as single-player and stores the level as the current mission
                // before switching scenes.
                GameNetworkType.instance.gameType = GameNetworkType.GNType.Type_Single;
                TaskDataManage.instance.Mission = _selectLevelID;
                SceneManagement.temp.SceneChange(_selectLevelID);
                Debug.Log("跳转场景，进入关卡 : " + _selectLevelID);
            }
            else
            {
                Debug.Log("信仰不足，请充值");
                UImanage.instance.CreateOrLoadDialog(
                        multiLanguageText.instance.Get("FRIENDLY_REMINDER"),
                        multiLanguageText.instance.Get("FIGHTING_WITH_LESS_THAN")
                        , false, true);
            }
                break;
        }
    }

	/// <summary>添加一个章节选择框</summary>
	/// <param name="chapterID">对应在Asrt表格里面的ID，从TaskDataManage.GetList获取</param>
	public void AddChapterUI(string chapterID)
	{
        // The ID "CH000" gets no box, so it also never counts toward the row layout.
        if (chapterID != "CH000")
        {
            GameObject chapterItem = UILobby.instance.AddChild(levelChapterParent, levelChapterPref);
            chapterItem.GetComponent<LevelChapterSingleUI>().SetChapterID(chapterID);
            _levelChapterList.Add(chapterItem.GetComponent<LevelChapterSingleUI>());
        }
    }

    //添加一个副本细节ICON
    public void AddLevelSubUI(string subID,int layerIndex)
	{
        // The row joins the list before SetSubID runs on it.
        GameObject subItem = UILobby.instance.AddChild(levelSubParent, levelSubPref);
        _levelSubList.Add(subItem.GetComponent<LevelSubSingleUI>());
        subItem.GetComponent<LevelSubSingleUI>().SetSubID(subID, layerIndex);
    }
	
	/// <summary>
	/// Two IDs have fixed icons; any other falls back to the first, so the array needs at least two
	/// entries.
	/// </summary>
	public Sprite GetChapterSpriteByID(string chapterID)
	{
		switch(chapterID)
		{
			case "CH001": return levelChapterIcon[0];
			case "CH002": return levelChapterIcon[1];
            default: return levelChapterIcon[0];
		}
	}
	
	public void CloseLevelPanel()
	{
		// Layer 0 hides the menu; layer 1 removes the last node key and returns to chapters; layer
		// 2 removes the last key and reopens layer 1 for the key that is then last.
		switch(_selectLayer)
		{
			case 0: levelSelectPanel.SetActive(false); break;
			case 1: TaskDataManage.instance.RemoveLastNodeKey(); OpenLevelChapterPanel(); break;
			case 2: TaskDataManage.instance.RemoveLastNodeKey(); OpenLevelSubPanel(TaskDataManage.instance.GetLastNodeKey()); break;
		}
	}

    /// <summary>
    /// Each known ID maps to a fixed index; unknown IDs fall back to the first sprite.
    /// </summary>
    public Sprite GetEnemySpriteByID(string nodeID)
	{
        switch (nodeID)
        {
            case "U001":
                return unitNodeSprite[0];
            case "U002":
                return unitNodeSprite[1];
            case "U003":
                return unitNodeSprite[2];
            case "U004":
                return unitNodeSprite[3];
            case "U005":
                return unitNodeSprite[4];
            case "U006":
                return unitNodeSprite[5];
            case "U101":
                return unitNodeSprite[6];
            case "U102":
                return unitNodeSprite[7];
            case "U103":
                return unitNodeSprite[8];
            case "U201":
                return unitNodeSprite[9];
            case "U202":
                return unitNodeSprite[10];
            case "U203":
                return unitNodeSprite[11];
            case "U204":
                return unitNodeSprite[12];
            case "U205":
                return unitNodeSprite[13];
            case "TB":
                return unitNodeSprite[14];
            case "TBA":
                return unitNodeSprite[15];
            default:
                return unitNodeSprite[0];
        }
	}

	public void AddLevelSubEffect(int transfIndex)
	{
		// Places the completion effect by row index while keeping x and z: y = 95 - 20 * index, so
		// index 2 gives 55.
		levelSubCompleteEffectObj.GetComponent<RectTransform>().localPosition = new Vector3(levelSubCompleteEffectObj.GetComponent<RectTransform>().localPosition.x, 95 - 20*transfIndex, levelSubCompleteEffectObj.GetComponent<RectTransform>().localPosition.z);
		
		levelSubCompleteEffectObj.SetActive(true);
	}
}
