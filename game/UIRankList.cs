/*
 * Shows a leaderboard panel with three tabs (day, league and total) and a list of up to 50 player
 * rows. OpenRankPanelAndRefernce shows a waiting UI, asks DataManger to refresh the scores and, in
 * its callback, either opens the league tab or closes the panel and shows an error dialog.
 * OpenRankPanel updates the title and tab buttons only when the selected tab changes, but it
 * reloads the rows and the player's own entry on every call. Row objects are pooled in _rankList:
 * they are created lazily, reused on each load, and hidden when there is no data for them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIRankList : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it points at the most recently woken instance.
    /// </summary>
    public static UIRankList instance;

    public Text rankTitleText;                                  // 标题文本
    public Text rankTitleText_Sub;                              // 副标题
    public Image rankTitleIcon;                                 // 标题图标

    public PlayerRankObj ownerPlayerRankInfo;                   // 玩家自身榜单信息

    public GameObject rankListParent;                           // 榜单父类
    public GameObject rankListPlayerPref;                       // 榜单玩家预制件
    public GameObject rankLevelUpEffect;                        // 周榜升级效果
    public Image[] weekRankLevelHeighLightImage;                // 周榜标题高亮框
    public Text[] weekRankLevelRewardText;                      // 周榜标题奖品数量

    public Image[] rankButtonImage;                             // 榜单按钮图片
    /// <summary>
    /// Index 0 is the normal button look and index 1 the highlighted one.
    /// </summary>
    public Sprite[] rankButtonSprite;                           // 按钮Sprite，限定两张
    public Sprite[] rankLevelSprite;                            // 周榜显示等级
    /// <summary>
    /// Indexed by the same selection-type value as openIndex, so rankButtonImage needs at least as
    /// many entries as this array.
    /// </summary>
    public GameObject[] rankTitleObj;                           // 标题文本物体，数量限定3个

    /// <summary>
    /// Serializable so its Text fields can be wired in the inspector; Awake fills them through
    /// SetDefalutUI.
    /// </summary>
    public UIRankListPanelText rankPanelDefaultText = new UIRankListPanelText();

    [System.Serializable]
    public class UIRankListPanelText
    {
        public Text dayRankButtonText;
        public Text weekRankButtonText;
        public Text totalRankButtonText;

        public Text weekRankLevelNoticeText_01;
        public Text weekRankLevelNoticeText_02;
        public Text weekRankLevelNoticeText_03;

        public Text totalRankRewardText_00;
        public Text totalRankRewardText_01;
        public Text totalRankRewardText_02;
        public Text totalRankRewardText_03;

        public void SetDefalutUI()
        {

            dayRankButtonText.text = "赛季";
            weekRankButtonText.text = multiLanguageText.instance.Get("MENU_LEAGUE");
            totalRankButtonText.text = multiLanguageText.instance.Get("MENU_LIST");

            weekRankLevelNoticeText_01.text = "个人奖励";
            weekRankLevelNoticeText_02.text = "个人奖励";
            weekRankLevelNoticeText_03.text = "个人奖励";

            totalRankRewardText_00.text = "TOP 50";
            totalRankRewardText_01.text = "1-10 <color=#ffff00ff>5000</color>";
            totalRankRewardText_02.text = "11-20 <color=#ffff00ff>2000</color>";
            totalRankRewardText_03.text = "21-50 <color=#ffff00ff>500</color>";
        }

    }

    /* ////// PRIVATE ////// */
    private bool _isRankUpdateActive = false;               // 角标红点显示管理

    /// <summary>
    /// -1 means no tab has been chosen yet, so the first OpenRankPanel call always passes the
    /// change check and builds the title.
    /// </summary>
    private int _currentSelectRankList = -1;

    /// <summary>
    /// Pool of row objects. Only ModifRankListObjInfo adds to it, and only RemoveRankList empties
    /// it.
    /// </summary>
    private List<PlayerRankObj> _rankList = new List<PlayerRankObj>();
    /// <summary>
    /// Replaced by the list that DataManger returns for the selected tab, not copied into.
    /// </summary>
    private List<NetworkDataManagement.ScoreItem> _rankScoreList = new List<NetworkDataManagement.ScoreItem>();

    private void Awake()
    {
        instance = this;
        rankPanelDefaultText.SetDefalutUI();
    }

    /// <summary>
    /// The refresh answer comes back through the callback, so the panel is shown straight away with
    /// its old rows and refilled when the answer arrives.
    /// </summary>
    public void OpenRankPanelAndRefernce()
    {
        TechUpdateManager.instance.AddWaitingUI(true);
        DataManger.instance.UpdateScoreConfig(false, false, (key) =>
        {
            // "OK" means success; any other key is logged as the error.
            if (key == "OK")
            {
                Debug.Log("更新榜单成功");
                OpenRankPanel(GameConstDefine.RANK_LIST_SELECT_TYPE_RANK);
            }
            else
            {
                Debug.Log("更新榜单出错了: " + key);
                CloseSelf(); 
                UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("SERVER_EXCEPTION"), multiLanguageText.instance.Get("UPDATE_LIST_DATA_FAILED"), false, true);
            }
            // The waiting UI is closed on both success and failure.
            TechUpdateManager.instance.CloseWaitingUI();
        });

        // Other lobby panels are hidden only when arriving from elsewhere; reopening while the
        // panel is already visible leaves them as they are.
        if (!gameObject.activeInHierarchy)
        {
            UILobby.instance.HiddenAllPanel();
        }

        gameObject.SetActive(true);
    }

    /// <summary>
    /// 传入目标打开的榜单类型并激活窗口
    /// </summary>
    public void OpenRankPanel(int openIndex)
    {
        // The rank update time is added only on the first open of this instance, because nothing
        // here resets the flag.
        if (!_isRankUpdateActive)
        {
            TechUpdateManager.instance.AddRankUpdateTime();
            _isRankUpdateActive = true;
        }

        if (_currentSelectRankList != openIndex)
        {
            ShowRankTitleObjAndHeighLightButton(openIndex);

            switch (openIndex)
            {
                case GameConstDefine.RANK_LIST_SELECT_TYPE_DAY:

                    rankTitleText.text = rankPanelDefaultText.dayRankButtonText.text;
                    rankTitleText_Sub.text = "每日一结";
                    rankTitleIcon.sprite = GetRankSpriteByName("H1A1");

                    _currentSelectRankList = openIndex;
                    break;
                case GameConstDefine.RANK_LIST_SELECT_TYPE_RANK:

                    rankTitleText.text = rankPanelDefaultText.weekRankButtonText.text;
                    // The league tab shows the title icon and the total tab hides it; the day tab
                    // changes the sprite but leaves the icon's visibility as it was.
                    rankTitleIcon.gameObject.SetActive(true);

                    _currentSelectRankList = openIndex;
                    break;
                case GameConstDefine.RANK_LIST_SELECT_TYPE_TOTAL:

                    rankTitleText.text = rankPanelDefaultText.totalRankButtonText.text;
                    rankTitleIcon.gameObject.SetActive(false);

                    _currentSelectRankList = openIndex;
                    break;
                // An unknown index still highlights buttons by that index in
                // ShowRankTitleObjAndHeighLightButton, but _currentSelectRankList keeps its old
                // value.
                default:
                    break;
            }
        }

        // 更新列表
        LoadRankListBySelectIndex();

        // 更新玩家自身的榜单信息
        ownerPlayerRankInfo.UpdatePlayerInfo(_currentSelectRankList);
    }

    /// <summary>
    /// 更新榜单列表
    /// </summary>
    public void LoadRankListBySelectIndex()
    {
        PlayerRankObj tempRankListInfo;
        int indexCounter = 0;

        GetRankListBySelectIndex(_currentSelectRankList);

        // Always walks 50 rows. For example, with 12 scores rows 0–11 get ranks 1–12 and rows
        // 12–49 are hidden; on the first load the pool grows to 50 objects.
        for (indexCounter = 0; indexCounter < 50; indexCounter++)
        {
            // 获取目标更新对象（不足则新建）
            tempRankListInfo = ModifRankListObjInfo(indexCounter);

            // Ranks are 1-based list positions, so the score list must already be in rank order.
            if (indexCounter < _rankScoreList.Count)
            {
                // 装载数据
                tempRankListInfo.InitPlayerInfo(
                   indexCounter + 1,
                   _rankScoreList[indexCounter].Floating,
                   _rankScoreList[indexCounter].ID,
                   _rankScoreList[indexCounter].Score
                );
            }
            else
            {
                tempRankListInfo.HiddenSelf();
            }
        }
    }

    public void GetRankListBySelectIndex(int selectIndex)
    {
        // The day type falls to the default branch, which leaves the previously loaded list in
        // place.
        switch (selectIndex)
        {
            case GameConstDefine.RANK_LIST_SELECT_TYPE_RANK:
                _rankScoreList = DataManger.instance.getScoreItem(UnitDataType.DATA_SCORE_ITEM_RANK);
                break;
            case GameConstDefine.RANK_LIST_SELECT_TYPE_TOTAL:
                _rankScoreList = DataManger.instance.getScoreItem(UnitDataType.DATA_SCORE_ITEM_ALL);
                break;
            default:
                Debug.Log("所选榜单错误");
                break;
        }
    }

    /// <summary>
    /// Every name, including the ones passed from HeighLightWeekRankLevel, returns the first
    /// sprite.
    /// </summary>
    public Sprite GetRankSpriteByName(string rankName)
    {
        switch (rankName)
        {
            case "TOTALRANK":
                return rankLevelSprite[0];
            default:
                return rankLevelSprite[0];
        }
    }

    /// <summary>
    /// 获取榜单对象（不足则新建）
    /// </summary>
    public PlayerRankObj ModifRankListObjInfo(int rankListIndex)
    {
        // Adds only one object per call, so callers must ask for indices in order starting at 0,
        // as LoadRankListBySelectIndex does; skipping ahead would index past the end.
        if (rankListIndex >= _rankList.Count)
        {
            _rankList.Add(AddPlayerRankInfoObj());
        }

        return _rankList[rankListIndex];
    }

    /// <summary>
    /// 设置周榜升级奖励数值
    /// </summary>
    public void SetRankLevelRewardText(string rankIndex)
    {
        // 获取现在排名
        switch (rankIndex)
        {
            // Each case sets the three reward labels for that tier; any other value leaves the
            // labels unchanged.
            case "H1":
                weekRankLevelRewardText[0].text = "150";
                weekRankLevelRewardText[1].text = "250";
                weekRankLevelRewardText[2].text = "400";
                break;
            case "H2":
                weekRankLevelRewardText[0].text = "1500";
                weekRankLevelRewardText[1].text = "2500";
                weekRankLevelRewardText[2].text = "4000";
                break;
            case "H3":
                weekRankLevelRewardText[0].text = "15000";
                weekRankLevelRewardText[1].text = "25000";
                weekRankLevelRewardText[2].text = "40000";
                break;
            case "H4":
                weekRankLevelRewardText[0].text = "150000";
                weekRankLevelRewardText[1].text = "250000";
                weekRankLevelRewardText[2].text = "400000";
                break;
        }
    }

    /// <summary>
    /// 周榜段位按钮
    /// </summary>
    public void HeighLightWeekRankLevel(string levelIndex)
    {
        rankTitleIcon.sprite = GetRankSpriteByName(levelIndex);

        // Names containing neither "A2" nor "A3" fall back to 0, for example "H1A1" gives 0 and
        // "H2A3" gives 2.
        int highLightImageIndex = 0;

        // 切换高亮图像
        if (levelIndex.Contains("A2"))
        {
            highLightImageIndex = 1;
        }
        else if (levelIndex.Contains("A3"))
        {
            highLightImageIndex = 2;
        }

        for (int weekRankLevelHeighLightImageCounter = 0; weekRankLevelHeighLightImageCounter < weekRankLevelHeighLightImage.Length; weekRankLevelHeighLightImageCounter++)
        {
            if (weekRankLevelHeighLightImageCounter == highLightImageIndex)
            {
                // Button sprite 1 marks the chosen tier and sprite 0 marks the others.
                weekRankLevelHeighLightImage[weekRankLevelHeighLightImageCounter].sprite = UILobby.instance.GetButtonSpriteByIndex(1);
            }
            else
            {
                weekRankLevelHeighLightImage[weekRankLevelHeighLightImageCounter].sprite = UILobby.instance.GetButtonSpriteByIndex(0);
            }
        }
    }

    public void RemoveRankList()
    {
        for (int rankListCounter = 0; rankListCounter < _rankList.Count; rankListCounter++)
        {
            Destroy(_rankList[rankListCounter].gameObject);
        }

        // Clearing after the destroys makes the next load rebuild the rows from index 0.
        _rankList.Clear();
    }

    /// <summary>
    /// 显示标题文本，高亮按钮
    /// </summary>
    /// <param name="objIndex"></param>
    public void ShowRankTitleObjAndHeighLightButton(int objIndex)
    {
        // Bounded by rankTitleObj, so an objIndex outside its range leaves every title hidden and
        // every button in its normal look.
        for (int rankTitleObjCounter = 0; rankTitleObjCounter < rankTitleObj.Length; rankTitleObjCounter++)
        {
            if (rankTitleObjCounter == objIndex)
            {
                rankButtonImage[rankTitleObjCounter].sprite = rankButtonSprite[1];
                rankTitleObj[rankTitleObjCounter].SetActive(true);
            }
            else
            {
                rankButtonImage[rankTitleObjCounter].sprite = rankButtonSprite[0];
                rankTitleObj[rankTitleObjCounter].SetActive(false);
            }
        }
    }

    public PlayerRankObj AddPlayerRankInfoObj()
    {
        // Instantiates the row prefab under rankListParent through UILobby and returns its
        // PlayerRankObj component.
        return UILobby.instance.AddChild(rankListParent, rankListPlayerPref).GetComponent<PlayerRankObj>();
    }

    public void ShowRankLevelUpEffect(bool isShow)
    {
        rankLevelUpEffect.SetActive(isShow);
    }

    public void CloseSelf()
    {
        gameObject.SetActive(false);
    }
}
