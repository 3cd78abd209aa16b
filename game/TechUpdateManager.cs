/*
 * A singleton that tracks upgrade countdowns and the stamina-recovery timer, polls them on every
 * tick, and reacts to server replies. Start hooks Update to the UpdateTools event and
 * OnServerResponse to DataManger.ServerResponse. InitUpdate turns DataManger end times into
 * notices for finished nodes and TimerList entries for pending ones. Update drains expired entries
 * through OnTimerOver, or through IncreasedFatigue for "R003". An hourly rank timer triggers a
 * score refresh. Server replies close the waiting overlay, raise updateUINodeInfo and refresh the
 * lobby or tech-tree UI.
 */
using UnityEngine;
using System.Collections.Generic;
using System;




/// <summary>
/// 科技升级管理器
/// </summary>
public class TechUpdateManager
{
    /// <summary>
    /// Stays null until AddRankUpdateTime runs; while it is null, Update skips the rank refresh.
    /// </summary>
    private TimerList _rankUpdateTime;
    /// <summary>
    /// Cached waiting overlay, found or created by AddWaitingUI and reused afterwards.
    /// </summary>
    private GameObject _waitCallback;

    private bool _isActive = false; //标示是否通过start方法初始化完成
    private bool _isTechUI = false; //判断是否需要回调
    /// <summary>
    /// Set by InitUpdate and cleared by ClearUpdate. While it is false, Update leaves updateList
    /// untouched, so queued timers wait rather than fire.
    /// </summary>
    private bool _isUILobby = false;

    /// <summary>
    /// Holds at most one entry per node ID, because AddUpdateTime rejects duplicates; Update
    /// removes entries once they expire.
    /// </summary>
    public List<TimerList> updateList = new List<TimerList>();  //计时的数据
    /// <summary>
    /// Keyed by node ID, one notice object per node; RemoveGlobalNotice and ClearUpdate destroy the
    /// object before dropping the key.
    /// </summary>
    private Dictionary<string, TechLevelUpGlobalNotice> _globalNotice = new Dictionary<string, TechLevelUpGlobalNotice>();  //全局通知信息

    /// <summary>
    /// Created eagerly when the class loads; other code reaches the manager through this field.
    /// </summary>
    public static TechUpdateManager instance = new TechUpdateManager();

    /// <summary>
    /// Raised only through UpDateEnableUIInfo, mostly after successful server replies.
    /// </summary>
    public delegate void EventUpdateUINode();   //更新界面红点
    public event EventUpdateUINode updateUINodeInfo;

    public TechUpdateManager()
    {
    }

    public bool IsActive
    {
        get
        {
            return _isActive;
        }
    }

    public bool IsTechUI
    {
        get
        {
            return _isTechUI;
        }
        set
        {
            _isTechUI = value;
        }
    }

    /// <summary>
    /// 初始化计时列表
    /// </summary>
    public void InitUpdate()
    {
        // Set before the loop so the next Update starts processing the entries queued below.
        _isUILobby = true;
        int nodeType = 1;
        Dictionary<string, DateTime> endTimeDict = DataManger.instance.GetEndTime();
        if (endTimeDict.Count > 0)
        {
            foreach (string nodeID in endTimeDict.Keys)
            {
				// "R003" is queued with type 0 even when its end time has passed; the next Update
				// then calls IncreasedFatigue instead of the server callback.
				if(nodeID!="R003")
				{
					nodeType = 1;
					// A node whose end time has already passed gets a notice now instead of a
					// timer entry.
					if (endTimeDict[nodeID] <= System.DateTime.Now)
					{
						AddGlobalLevelUpNotice(nodeID);
					}
					else
					{
						// An ID containing "S" gets type 2, for example "S01" gives 2 and "T01"
						// gives 1.
						if(nodeID.Contains("S"))
						{
							nodeType = 2;
						}
						AddUpdateTime(nodeID, nodeType, endTimeDict[nodeID]);
					}
				}
				else
				{
					//体力回复
					AddUpdateTime(nodeID, 0,endTimeDict[nodeID]);
					UILobby.instance.PlayerFightPointRecoverTime( endTimeDict[nodeID],true);
				}
            }
        }
        else
        {
            Debug.Log("没有升级中的兵种和科技");
        }
    }

    /// <summary>
    /// 删除全局通知
    /// </summary>
    /// <param name="nodeID"></param>
    public void RemoveGlobalNotice(string nodeID)
    {
        // Does nothing when no notice exists for the ID.
        if (_globalNotice.ContainsKey(nodeID))
        {
            _globalNotice[nodeID].DestroySelf();
            _globalNotice.Remove(nodeID);
        }
    }

    //清空全局通知
    public void ClearUpdate()
    {
        _isUILobby = false;
        // updateList is left intact, so pending timers resume once InitUpdate sets _isUILobby
        // again.
        foreach (TechLevelUpGlobalNotice techLevelUpNotice in _globalNotice.Values)
        {
            techLevelUpNotice.DestroySelf();
        }
        _globalNotice.Clear();
    }

    public void Start() //升级管理器初始化
    {
        // Makes Start idempotent; a second subscription would run Update and OnServerResponse
        // twice per event.
        if (!_isActive)
        {
            UpdateTools.GetInstance().updateEventHandler += Update; //3,注册秒事件
            DataManger.instance.ServerResponse += new DataManger.EventHandlerTwo(OnServerResponse); //4,注册后端交互事件
            _isActive = true;
        }
    }

    /// <summary>
    /// 后端超时结果回调
    /// </summary>
    private void Update()
    {
        //高级排行榜的自动更新机制
        if (_rankUpdateTime != null)
        {
            double second = (_rankUpdateTime.NodeEndTime - System.DateTime.Now).TotalSeconds;
            // Fires only once the time is at least 0.25 s past the end. For an end of 15:00:00,
            // the check at 15:00:00.1 gives -0.1 and waits, while 15:00:00.3 gives -0.3 and fires.
            if (second <= -0.25)
            {
                bool isUpdateLeague = false;
                // Only a refresh that fires during hour 0 asks DataManger to update the league as
                // well.
                if (System.DateTime.Now.Hour == 0)
                {
                    isUpdateLeague = true;
                }
                DataManger.instance.UpdateScoreConfig(isUpdateLeague, true, delegate (string key)
                {
                    if (key == "OK")
                    {
                        Debug.Log("后台更新榜单成功: " + System.DateTime.Now);
                    }
                    else
                    {
                        Debug.Log("后台更新榜单出错了: " + key);
                    }
                });
                // Re-arms the timer for the next full hour, so one refresh is sent per hour.
                AddRankUpdateTime();
            }
        }
        if (_isUILobby)
        {
            //更新兵种科技升级的队列
            if (updateList.Count > 0)
            {
                // After a removal, i is decremented so the element that shifted into slot i is
                // still checked.
                for (int i = 0; i < updateList.Count; i++)
                {
                    double second = (updateList[i].NodeEndTime - System.DateTime.Now).TotalSeconds;
                    if (second <= -0.25)
                    {
						// A stamina entry is not re-added here; the "IncreasedFatigue" reply in
						// OnServerResponse re-queues "R003" if DataManger still reports an end
						// time for it.
						if(updateList[i].NodeID != "R003") //体力回复 无后端回调
						{  
							OnTimerOver(updateList[i].NodeID, updateList[i].NodeType);
							updateList.Remove(updateList[i]);
							i--;
						}
						else
						{
							DataManger.instance.IncreasedFatigue(); //没有体力的未升级情况下，以及无医疗可加，在次直接回体力
							updateList.Remove(updateList[i]);
							i--;
						}
                    }
                }
            }
        }
    }

    /// <summary>
    /// 添加全局科技完成提示
    /// </summary>
    public void AddGlobalLevelUpNotice(string nodeID)
    {
        // A duplicate ID is logged and ignored, keeping one notice per node.
        if (!_globalNotice.ContainsKey(nodeID))
        {
            GameObject notice = UnityEngine.Object.Instantiate(Resources.Load("models/UI/LevelUp_Global") as GameObject) as GameObject;
            _globalNotice.Add(nodeID, notice.GetComponent<TechLevelUpGlobalNotice>());
            // SetupData runs after the component is stored in the dictionary, so it can be looked
            // up under its node ID.
            _globalNotice[nodeID].SetupData(nodeID);
        }
        else
        {
            Debug.Log("已存在提示");
        }
    }

    public void AddWaitingUI(bool isShow = true)
    {
        // Lookup order is the cached field, then a scene object named "WaitingForCallback", then a
        // new instance. The name is set so later Find calls locate it.
        if (_waitCallback == null)
        {
            if (!GameObject.Find("WaitingForCallback"))
            {
                GameObject canvas2D = GameObject.Find("Canvas2D");
                _waitCallback = UnityEngine.Object.Instantiate(Resources.Load("models/UI/WaitingForCallback") as GameObject) as GameObject;
                _waitCallback.name = "WaitingForCallback";
                if (_waitCallback != null && canvas2D != null) //这样添加的等待回调为子对象，主要是添加到2d的canvas上影响比较大
                {
                    Transform _transform = _waitCallback.transform;
                    // The local transform is reset after parenting so the overlay sits at the
                    // canvas origin with unit scale and the canvas layer.
                    _transform.SetParent(canvas2D.transform);
                    _transform.localPosition = Vector3.zero;
                    _transform.localRotation = Quaternion.identity;
                    _transform.localScale = Vector3.one;
                    _waitCallback.layer = canvas2D.layer;
                }
                // overrideSorting with sortingOrder 7 lets this canvas draw above canvases that
                // have a lower sorting order.
                _waitCallback.GetComponent<Canvas>().overrideSorting = true;
                _waitCallback.GetComponent<Canvas>().sortingOrder = 7;

               
            }
            else
            {
                _waitCallback = GameObject.Find("WaitingForCallback");
            }
        }
        // Runs on every call, for a new or a reused overlay alike.
        _waitCallback.GetComponent<WaitingForCallback>().SetTimeUp(isShow);
    }

    /// <summary>
    /// 关闭等待UI
    /// </summary>
    public void CloseWaitingUI()
    {
        // Acts only if the overlay was found or created earlier; OnServerResponse calls this for
        // every reply.
        if (_waitCallback != null)
        {
            _waitCallback.GetComponent<WaitingForCallback>().CloseSelf();
        }
    }

    /// <summary>
    /// 添加倒计时
    /// </summary>
    /// <param name="nodeID"></param>
    /// <param name="typeID">科技类型:军事科技1,政治科技2</param>
    /// <param name="endTime"></param>
    public void AddUpdateTime(string nodeID, int typeID, DateTime endTime)
    {
        // When the node is already queued, the new end time is dropped and the existing entry
        // keeps its original time.
        for (int i = 0;i<updateList.Count;i++)
        {
            if (updateList[i].NodeID.Equals(nodeID))   //检测下该节点的时间是否在倒计时中,是的话就抛弃掉
                return;
        }
        TimerList timerList = new TimerList();
        timerList.SetData(nodeID, typeID, endTime);    //就是赋值
        updateList.Add(timerList);
    }

    public void AddRankUpdateTime()
    {
        if (_rankUpdateTime == null)
        {
            _rankUpdateTime = new TimerList();
        }
        System.DateTime nowTime = System.DateTime.Now;
        // Rounds up to the next hour boundary. At 14:37:20, dropping 20 s gives 14:37:00, then
        // adding 23 min gives 15:00:00 (at 14:59:20 too). At exactly 14:00:00, 60 min are added,
        // giving 15:00:00, a full hour later rather than now.
        nowTime = nowTime.AddSeconds(-nowTime.Second);
        nowTime = nowTime.AddMinutes(60 - nowTime.Minute);
        // Update reads only NodeEndTime from this entry; the ID and type are just stored.
        _rankUpdateTime.SetData("RankUpdate", 1, nowTime);
        Debug.Log("RankUpdate: " + _rankUpdateTime.NodeEndTime);
    }

    private void OnServerResponse(string type, string key)
    {
        // Becomes true only for successful "UpA" and "UnlockU" replies, which then notify
        // GuideManager.
        bool isGuideCallBack = false;
        // Closed for every reply type, since AddWaitingUI opens it when OnTimerOver sends a
        // request.
        CloseWaitingUI();
        switch (type)
        {
            case "Join":
                if (key == "OK") //这里加入升级服务器这个操作将会影响到请求升级时间，具体见OnTimeOver的回调。
                {
                    UpDateEnableUIInfo();
                    Debug.Log("Join yes yes : " + type + "  " + key);
                }
                else if (key == "NO")
                {
                    Debug.Log("加入升级服务器失败");
                    UITechTree.instance.CloseTechAllPanel(); //关闭所有弹窗
                    UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("TITLE_SERVER"), multiLanguageText.instance.Get("PROMPT_SERVER1"), true, true);
                    Debug.Log("Join NO no NO no : " + type + "  " + key);
                }
                break;
            case "TimeOver":
                // Any key other than "NO" is treated as the completed node's ID: its notice is
                // removed and the level-up dialog is shown for it.
                if (key == "NO")
		{
                    Debug.Log("TimeOver NO no NO no : " + type + "  " + key);
		}
                else
                {
                    instance.RemoveGlobalNotice(key);
                    UITechTree.instance.LevelUpUI(key, multiLanguageText.instance.Get("MENU_LEVELUP_COMPLETE")); //这个后边的方法的意思是弹出对话框
                    UpDateEnableUIInfo(); //这个UpDateEnableUIInfo方法的意思是更新UI连线发光的显示
                    UILobby.instance.UpdateButtomTab();
                    Debug.Log("TimeOver yes yes : " + type + "  " + key);
                    
                }
                break;
            case "UpA":
                if (key == "OK")
                {
                    UITechTree.instance.AttributeLevelUpUIEffect();
                    UpDateEnableUIInfo();
                    Debug.Log("UpA yes yes : " + type + "  " + key);
                    isGuideCallBack = true;
                }
                else if (key == "NO")
                {
                    Debug.Log("UpA NO no NO no : " + type + "  " + key);
                }
                break;
            case "UnlockU":
                // As with "TimeOver", a non-"NO" key is the unlocked node's ID.
                if (key == "NO")
                {
                    Debug.Log("UnlockU NO no NO no : " + type + "  " + key);
                }
                else
                {
		     DataManger.instance.UpdateServerUserData();
                    UITechTree.instance.LevelUpUI(key, multiLanguageText.instance.Get("MENU_UNLOCK"));
                    UpDateEnableUIInfo();
                    Debug.Log("UnlockU yes yes : " + type + "  " + key);
                    isGuideCallBack = true;
                }
                break;
		case "IncreasedFatigue":
		if(key == "OK"){
			UpDateEnableUIInfo();
			Dictionary<string, System.DateTime> _tempDateEndTime = DataManger.instance.GetEndTime();

			// If "R003" is still queued, AddUpdateTime ignores it. Without an end time, the lobby
			// is given the current time and false.
			if(_tempDateEndTime.ContainsKey("R003")){AddUpdateTime("R003",0,_tempDateEndTime["R003"]);
			UILobby.instance.PlayerFightPointRecoverTime(_tempDateEndTime["R003"],true);}
			else{
				UILobby.instance.PlayerFightPointRecoverTime(DateTime.Now,false);
			}
			Debug.Log("Fatigue Yes Yes : " + type + " " + key);		
		}
		else if(key == "NO"){
			Debug.Log("Fatigue NO NO : " + type + " " + key);		
		}
		break;
            case "TopUpComplete":
                if (key == "OK")
                {
                    UpDateEnableUIInfo();
                    //充值成功提示
                    UILobby.instance.ChargeSucessEffect();
                    Debug.Log("TopUpComplete Yes Yes : " + type + " " + key);
                }
                else if (key == "NO")
                {
                }
                break;
            default:
                // Any reply type not listed above only refreshes the node display on "OK".
                if (key == "OK")
                {
                    UpDateEnableUIInfo();
                    Debug.Log(" yes yes : " + type + "  " + key);
                }
                else if (key == "NO")
                {
                    Debug.Log("NO no NO no : " + type + "  " + key);
                }
                break;
        }
        if (GuideManager.instance != null && isGuideCallBack)
        {
            GuideManager.instance.WaitForNetworkOver();
        }
    }

    /// <summary>
    /// 时间结束，后端回调
    /// </summary>
    /// <param name="nodeID"></param>
    public void OnTimerOver(string nodeID, int typeID)
    {
        // With the tech UI open, the expiry goes to the server and the waiting overlay is shown;
        // otherwise it becomes a global notice.
        if (_isTechUI) //如果兵工厂界面就直接后端回调回来变绿，其他界面就变成全局提示，方法都是一样的
        {
            // Returns before any request is sent; the check applies only in the tech-UI branch.
            if (nodeID == "nothing") //修复体力数据不同步bug
            {
                return;
            }
            Debug.Log("send on time over :: "+nodeID +"  :: "+typeID);
            DataManger.instance.OnTimeOver(nodeID, typeID);
            AddWaitingUI();
        }
        else
        {
            AddGlobalLevelUpNotice(nodeID);
        }
    }

    /// <summary>
    /// 更改UI绿光
    /// </summary>
    public void UpDateEnableUIInfo()
    {
        // The event is null when nothing is subscribed, so it is checked before invoking.
        if (updateUINodeInfo != null)
        {
            updateUINodeInfo();
        }
    }
}


/// <summary>
/// 计时数据结构
/// </summary>
public class TimerList
{
    /// <summary>
    /// Compared against DateTime.Now in Update to find expired entries.
    /// </summary>
    private DateTime _nodeEndTime;  //倒计时的结束时间
    private string _nodeID = string.Empty;  //科技或者 兵种的升级 ，这个是科技或兵种的ID  --
    private int _nodeType = 1; //科技类型：军事科技1，政治科技2 -

    public TimerList()
        {
        }

        public string NodeID
        {
            get
            {
                return _nodeID;
            }
        }

        public int NodeType
        {
            get
            {
                return _nodeType;
            }
        }

        public DateTime NodeEndTime
        {
            get
            {
                return _nodeEndTime;
            }
        }

        /// <summary>
        /// Overwrites all three fields; AddRankUpdateTime reuses one instance this way each hour
        /// instead of creating a new one.
        /// </summary>
        public void SetData(string nID, int nType, DateTime nTime)
        {
            _nodeID = nID;
            _nodeType = nType;
            _nodeEndTime = nTime;
        }

}
