/*
 * Acts as the single shared gateway between the game and a PlayerIO back end. It sends requests
 * over the current room connection, routes server replies by message type, and keeps the parsed
 * game and player data in one DataStorageManagement store. SaveConfig must run first, because it
 * creates the storage, parser and adapter objects that the getters and parsing calls dereference.
 * initialization then records the client and fills the store from the loaded database objects.
 * Several server replies pass through OnMessage to a handler that reloads the player's GameData
 * object via UpdateUserData before raising ServerResponse, so listeners read refreshed data.
 */
using PlayerIOClient;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Pathfinding;
using NetworkDataManagement;
using Utilitys;
using LitJson;
public class DataManger
{
    public delegate void EventHandlerEmpty();
    /// <summary>
    /// Raised with no arguments from OnDisconnected when the current connection drops; the reason
    /// string is not passed on.
    /// </summary>
    public event EventHandlerEmpty OnDisconnect;
    public delegate void EventHandlerTwo(string type,string key);
    /// <summary>
    /// Raised with type "Teamlist" and a status key when a team list refresh finishes, from
    /// UpdatePlayerData or UserDataParsing.
    /// </summary>
    public event EventHandlerTwo UserDataListening;
    /// <summary>
    /// Raised with a reply type and the server's result, usually from inside a BigDB load callback
    /// after UpdateUserData, not from the call that sent the request.
    /// </summary>
    public event EventHandlerTwo ServerResponse;
    #region 内部
    private PlayerIOClient.Client _Client;
    /// <summary>
    /// Room connection used by every Send call here; joinRAD or SetMyConnection must set it before
    /// any request method is called.
    /// </summary>
    private Connection _myConnection;
    /// <summary>
    /// Created by SaveConfig together with the two fields below; before that call all three are
    /// null.
    /// </summary>
    private DataStorageManagement dataStorage;
    private AnalyticalDataManagement analyticalData;
    private DataAdapterManagement dataAdapter;
    public void Advertising()
    {
        _myConnection.Send("UserCode","Advertising");
    }
    public void CourseSchedule(string courseSchedule)
    {
        _myConnection.Send("UserCode", "CourseSchedule", courseSchedule);
    }

    /// <summary>
    /// 增加疲劳度
    /// </summary>
    public void IncreasedFatigue()
    {
        _myConnection.Send("UserCode", "IncreasedFatigue");
    }
    /// <summary>
    /// 减少疲劳度
    /// </summary>
    public void ReduceFatigue()
    {
        _myConnection.Send("UserCode", "ReduceFatigue");
    }
    /// <summary>
    /// Handles "Fatigue" replies, where key is the action name, and "TopUpComplete" replies, where
    /// key is the message type itself. On "OK" the player data is reloaded before
    /// ServerResponse(key, value) fires; any other value is forwarded at once, and keys outside the
    /// three cases raise nothing.
    /// </summary>
    public void Fatigue(string key, string value)    {
        switch (key)
        {
            case "IncreasedFatigue":
            case "ReduceFatigue":
            case "TopUpComplete":
            {
                if (value.Equals("OK"))
                {
                    UpdateUserData((string call) =>
                    {
                        if (ServerResponse != null)
                            ServerResponse(key, value);
                    });
                }
                else
                {
                    if (ServerResponse != null)
                        ServerResponse(key, value);
                }
                break;
            }
        }
    }
    public void UpdateSeverUserData()
    {
        // Sends through the yahooNetwork singleton rather than this class's room connection.
        yahooNetwork.instance.sendMessage("UserCode", "DataRefresh");
    }
    public void UnlockGrid(string ccode)
    {
        _myConnection.Send("Goods", "UnlockGrid", ccode);
    }
    public void Consumption(string ccode)
    {
        _myConnection.Send("Goods", "Consumption", ccode);
    }
    /// <summary>
    /// Shared by "UnlockGrid" and "Teamlist" replies: it reloads player data, then raises
    /// ServerResponse with the original type and key whether the reload reported OK or NO.
    /// </summary>
    public void SetGridSucceed(string type, string key)
    {
        UpdateUserData((string call) =>
        {
            if (ServerResponse!=null)
                ServerResponse(type,key);
        });
    }
    #endregion
    #region 提供接口
	//获取更新服务器配置
	public void UpdateServerUserData()
    {
        yahooNetwork.instance.sendMessage("UserAction", "Upadata");
    }
    public Dictionary<string, ChargeItem> getChargeItem()
    {
        // Returns the stored dictionary object itself, so changes made by the caller change the
        // store.
        return dataStorage.ChargeItems;
    }
    public void setTeamlist(string content,int number)
    {
        yahooNetwork.instance.sendMessage("Teamlist", content,number);
    }
    public List<string> getTeamlist()
    {
        return dataStorage.Teamlist;
    }
    /// <summary>
    /// Follows up a team list request: on "OK" it fetches the user's database object and passes it
    /// to UserDataParsing; any other key goes straight to UserDataListening.
    /// </summary>
    public void UpdatePlayerData(string key)
    {
        if (key.Equals("OK"))
        {
            yahooNetwork.instance.GetUserData( UserDataParsing);
        }
        else if(UserDataListening!=null)
            UserDataListening("Teamlist", key);
    }
    /// <summary>
    /// On "OK" the stored team list is cleared and refilled in order from the object's "Teamlist"
    /// array, e.g. an array ["a","b"] leaves exactly those two entries, and listeners are told
    /// afterwards. Keys other than "OK" and "error" raise no event.
    /// </summary>
    public void UserDataParsing(string key, PlayerIOClient.DatabaseObject obj)
    {
        switch (key)
        {
            case "OK":
                {
                    DatabaseArray TeamlistArray= obj.GetArray("Teamlist");
                    dataStorage.Teamlist.Clear();
                    for (int i=0;i< TeamlistArray.Count;i++)
                    {
                        dataStorage.Teamlist.Add(TeamlistArray.GetString(i));
                    }
                    if (UserDataListening != null)
                        UserDataListening("Teamlist", key);
                    break;
                }
            case "error":
                {
                    if (UserDataListening != null)
                        UserDataListening("Teamlist", key);
                    break;
                }
        }
    }
    /// <summary>
    /// 订单交易
    /// </summary>
    /// <param name="TradeName"></param>
    /// <param name="channel"></param>
    public void UserPay(string TradeName,string channel)
    {
        JsonData param = new JsonData();
        ((IDictionary)param).Add("channel", channel);
        ((IDictionary)param).Add("client_ip", "127.0.0.1");
        _myConnection.Send("TopUp", TradeName, param.ToJson());
    }
    /// <summary>
    /// 公测付费
    /// </summary>
    /// <param name="jsonData"></param>
    public void PayForTheTest(string jsonData)
    {
        _myConnection.Send("TopUp", "CC0001", jsonData);
    }

    public void TopUpReply(Message ms)
    {
        // The first value is a success flag; only when it is true is the second value handed to
        // the Android activity's TopUpPayment method, and a false flag does nothing.
        bool rod=ms.GetBoolean(0);
        if (rod)
        {
            // AndroidJavaClass reaches Java through JNI, so this branch runs only in an Android
            // player.
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("TopUpPayment",ms.GetString(1));
        }
    }
    //进入研究所
    public void joinRAD(CallBackSingle callback)
    {
        // Joins the "ResearchAndDevelopment" room, makes it the current connection and wires its
        // events before reporting "OK". If _Client is null the callback is never called.
        if (_Client != null)
        {
            _Client.Multiplayer.JoinRoom("ResearchAndDevelopment", null, (connection) =>
            {
                _myConnection = connection;
                _myConnection.OnMessage += OnMessage;
                _myConnection.OnDisconnect += OnDisconnected;
                callback("OK");
            }, (error) =>
            {
                Debug.Log(error.Message);
                callback("NO");
            });
        }
    }
    //设置连接
    public void SetMyConnection(Connection MyConnection)
    {
        // Subscribes OnMessage and OnDisconnected on the given connection so its replies reach the
        // dispatch below.
        _myConnection = MyConnection;
        _myConnection.OnMessage += OnMessage;
        _myConnection.OnDisconnect += OnDisconnected;
    }

    //应答函数
    public void OnMessage(object sender, Message e)
    {
        // Dispatches by message type. "Join" and "Test" skip any data reload, "TopUp" goes to the
        // Android payment step, and the remaining cases reach handlers that reload player data
        // first. "TopUpComplete" reuses Fatigue by passing its own type as the key; unknown types
        // are ignored.
        switch (e.Type)
        {
            case "Join":
                if (ServerResponse != null)
                    ServerResponse("Join", e.GetString(0));
                break;
            case "Test":
                Debug.Log(e.GetString(0));
                break;
            case "UnlockU":
                UnlockCallback(e.GetString(0));
                break;
            case "UpU":
                UpdataCallback(e.GetString(0));
                break;
            case "TimeOver":
                TimeOver(e.GetString(0));
                break;
            case "UpA":
                UpgradeAttributeCallback(e.GetString(0));
                break;
            case "TopUp":
                TopUpReply(e);
                break;
            case "UnlockGrid":
                SetGridSucceed("UnlockGrid", e.GetString(0));
                break;
            case "Fatigue":
                Fatigue(e.GetString(0), e.GetString(1));
                break;
            case "TopUpComplete":
                Fatigue(e.Type, e.GetString(0));
                break;
            case "Teamlist":
                SetGridSucceed("Teamlist", e.GetString(0));
                break;
        }
    }
    /// <summary>
    /// "NO" and "Repeat" both reach listeners as "NO"; any other string is passed through as the
    /// result once the reload ends.
    /// </summary>
    private void UnlockCallback(string callback)
    {
        switch (callback)
        {
            case "NO":
                {
                    UpdateUserData((string call) =>
                    {
                        if (ServerResponse != null)
                            ServerResponse("UnlockU", "NO");
                    });                  
                    break;
                }
            case "Repeat":
                {
                    UpdateUserData((string call) =>
                    {
                        if (ServerResponse != null)
                            ServerResponse("UnlockU", "NO");
                    });
                    break;
                }
            default:
                {
                    UpdateUserData((string call) =>
                    {
                        if (ServerResponse != null)
                            ServerResponse("UnlockU", callback);
                    });
                    break;
                }
        }
    }
    /// <summary>
    /// On "OK" listeners receive the reload status ("OK" or "NO") rather than the server's word, so
    /// a failed reload turns an accepted upgrade into "NO". Replies other than "OK" and "NO" raise
    /// nothing.
    /// </summary>
    private void UpdataCallback(string callBack)
    {
        switch (callBack)
        {
            case "OK":
                {
                    UpdateUserData((string call) =>
                    {
                        if (ServerResponse != null)
                            ServerResponse("UpU", call);
                    });                   
                    break;
                }
            case "NO":
                {
                    UpdateUserData((string call) =>
                    {
                        if (ServerResponse != null)
                            ServerResponse("UpU", "NO");
                    });
                    break;
                }
        }
    }
    /// <summary>
    /// Forwards the server's value unchanged after the reload, whatever that value is.
    /// </summary>
    private void TimeOver(string callBack)
    {
        UpdateUserData((string call) =>
        {
            if (ServerResponse != null)
                ServerResponse("TimeOver", callBack);
        });
    }
    /// <summary>
    /// Same pattern as UpdataCallback, for attribute upgrades reported under "UpA".
    /// </summary>
    private void UpgradeAttributeCallback(string callBack)
    {
        switch (callBack)
        {
            case "OK":
                {
                    UpdateUserData((string call) =>
                    {
                        if (ServerResponse != null)
                            ServerResponse("UpA", call);
                    });
                    
                    break;
                }
            case "NO":
                {
                    UpdateUserData((string call) =>
                    {
                        if (ServerResponse != null)
                            ServerResponse("UpA", "NO");
                    });
                    break;
                }
        }
    }
    ////服务器断开连接
    private void OnDisconnected(object sender, string reason)
    {
        if(OnDisconnect!=null)
            OnDisconnect();
    }
    /// <summary>
    /// Each request method from here to OnTimeOver sends its type with the IDs, and the answer
    /// returns as an OnMessage case of the same type.
    /// </summary>
    public void UpgradeAttribute(string UID)
    {
        _myConnection.Send("UpA", UID);
    }
    public void UpgradeInstruction(string SID,int unitType)
    {
        _myConnection.Send("UpU", SID, unitType);
    }
    public void UnlockU(string SID, int unitType)
    {
        _myConnection.Send("UnlockU", SID,unitType);
    }
    public void OnTimeOver(string SID, int unitType)
    {
        _myConnection.Send("TimeOver", SID, unitType);
    }

    /// <summary>
    /// 更新玩家数据
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    public bool UpdateUserData(CallBackSingle callback)
    {
        // Returns false in every case, whether or not a load started; the outcome arrives only
        // through the callback, which is not called at all when _Client is null.
        if (_Client != null)
        {          
             // Loads the GameData object keyed by the connected user's ID and applies it through
             // UpdateData, which returns true, so any successful load reports "OK". A load error
             // reports "NO", logs the message and opens a server dialog.
             _Client.BigDB.Load("GameData", _Client.ConnectUserId, (userObj) =>
            {
                if (UpdateData(userObj))
                {
                    callback("OK");
                }
                else
                {
                    callback("NO");
                }
            },(error)=>
            {
                callback("NO");
                Debug.Log(error.Message);
                UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("TITLE_SERVER"), error.Message, true, true);
            });
        }
        return false;
    }

    #endregion

    #region 游戏基础部分
    /// <summary>
    /// Eagerly created singleton; with the private constructor below no other instance exists, and
    /// its state stays null until SaveConfig and initialization run.
    /// </summary>
    public static readonly DataManger instance = new DataManger();
    private DataManger()
    {
    }
    //断开连接
    public void Disconnect()
    {
        // Does nothing when no connection is set or it is no longer connected.
        if (_myConnection != null && _myConnection.Connected)
            _myConnection.Disconnect();
    }
    //是否链接
    public bool IsConnected()
    {
        if(_myConnection!=null)
            return _myConnection.Connected;
        return false;
    }
    //获取配置
    public object GetConfig(int ConfigType)
    {
        // Codes 1, 2 and 3 return the IP string, the network flag and the delay time as boxed
        // objects, so callers must cast to the matching type, e.g. (int)GetConfig(3); other codes
        // return null.
        switch(ConfigType)
        {
            case 1:
                return dataStorage.Config.IP;
            case 2:
                return dataStorage.Config.NetWork;
            case 3:
                return dataStorage.Config.DelayTime;
            default:
                return null;
        }
    }
    /// <summary>
    /// The lookup methods from here to getDataNameList pass the store to DataAdapterManagement,
    /// which does the work.
    /// </summary>
    public object getData(string UID, UnitDataType DataTpye)
    {
        return dataAdapter.getUnitData(UID, DataTpye, dataStorage);
    }
    public void getData(string UID, unitData UnitData)
    {
        dataAdapter.getUnitBaseData(UID, UnitData, dataStorage);
    }
    public void getAIAttributeData(string UID, unitData UnitData)
    {
        dataAdapter.getAIAttribute(UID,UnitData, dataStorage);
    }
    public void getUserAttributeData(string UID, unitData UnitData)
    {
        dataAdapter.getUserAttribute(UID, UnitData, dataStorage);
    }
    public bool getItemData(string UID, item i)
    {
        return dataAdapter.getItemData(UID, i, dataStorage);
    }
    public List<string> getDataNameList(string ListName)
    {
        return dataAdapter.getDataNameList(ListName, dataStorage);
    }
    public T getData<T>(int i)
    {      
        // Only index 1 is defined: it returns the attack group dictionary cast to T, which throws
        // InvalidCastException unless T is that dictionary type or a base or interface of it.
        // Other indices give default(T).
        switch (i)
        {
            case 1:
                return (T)(object)dataStorage.AttackGroup;
            default:
                return default(T);
        };             
    }
    public Dictionary<string, DateTime> GetEndTime()
    {
        return dataStorage.EndTime;
    }
    /// <summary>
    /// Needs at least four database objects: the fourth may carry a CourseSchedule string, and the
    /// whole array goes to the parser to fill the store. Requires SaveConfig first; returns true in
    /// every case.
    /// </summary>
    public bool initialization(DatabaseObject[] obj,Client client)
    {
        _Client = client;
        if (obj[3].Contains("CourseSchedule"))
        {
            dataStorage.CourseSchedule = obj[3].GetString("CourseSchedule");
        }
        analyticalData.initialization(dataStorage.UnitList, dataStorage.EndTime, dataStorage.UserResourceData, dataStorage.UserUnitStats, dataStorage.PresCollection, dataStorage.UserUnitData, dataStorage.AttackGroup, dataStorage.UnitBaseDataCollection, dataStorage.ChargeItems, dataStorage.Teamlist, obj);
        return true;
    }

    /// <summary>
    /// Lighter refresh than initialization: the parser gets only the unit list, end times,
    /// resources, preconditions, user unit data and team list, with the single reloaded object.
    /// </summary>
    public bool UpdateData(DatabaseObject obj)
    {
        if (obj.Contains("CourseSchedule"))
        {
            dataStorage.CourseSchedule = obj.GetString("CourseSchedule");
        }
        analyticalData.UpdateData(dataStorage.UnitList, dataStorage.EndTime, dataStorage.UserResourceData, dataStorage.PresCollection, dataStorage.UserUnitData, dataStorage.Teamlist, obj);
        return true;
    }
    /// <summary>
    /// Replaces the adapter, store and parser with new objects, so a second call discards all data
    /// loaded so far, then parses the config object into the channel map and game config.
    /// </summary>
    public bool SaveConfig(DatabaseObject obj)
    {
        dataAdapter = new  DataAdapterManagement();
        dataStorage = new DataStorageManagement();
        analyticalData = new AnalyticalDataManagement();
        analyticalData.ConfigParsing(dataStorage.Channel, dataStorage.Config,obj);
        return true;
    }
    /// <summary>
    /// Returns true once the load has started, not when it succeeds. If there is no object or it
    /// lacks the field, the callback is never called.
    /// </summary>
    public bool GetMissionAccomplished(Callbacks callbacks)
    {
        if (_Client != null)
        {
            // Reads the "Prompt" entry keyed "MA_" plus the user ID, e.g. "MA_123" for user 123.
            // The missions are copied out, the stored array emptied and the object saved, and only
            // then does the callback get the copy; an empty array yields null.
            _Client.BigDB.Load("Prompt", "MA_" + _Client.ConnectUserId, (obj) =>
            {
                if (obj != null && obj.Contains("MissionAccomplished"))
                {
                    DatabaseArray missionArray = obj.GetArray("MissionAccomplished");
                    if(missionArray.Count>0)
                    {
                        string[] _MissionAccomplished=new string[missionArray.Count];
                        for (int i = 0; i < missionArray.Count; i++)
                        {
                            _MissionAccomplished[i] = (string)missionArray[i];
                        }
                        obj.GetArray("MissionAccomplished").Clear();
                        obj.Save();
                        callbacks(_MissionAccomplished);
                    }
                    else
                        callbacks(null);
                }
            }, (error) =>
            {
                callbacks(null);
            });     
            return true;
        }
        return false;
    }

    //更新分数
    public void UpdateScoreConfig(bool isAll, bool isLevel, CallBackSingle CallBack)
    {   
        // Score bands and the everyday list are fetched only when no bands are cached or isAll is
        // set; both paths end in UpdateScore. The fetched objects are taken by position, first
        // into Piecewise and second into the total list, and the fetch's key is not checked.
        if (dataStorage.Piecewise.Count <=0 || isAll)
        {
            yahooNetwork.instance.GetData("Outcome", new string[] { "Config", "EverydayAll" },(key,obj)=> 
            {
                analyticalData.PiecewiseParsing(dataStorage.Piecewise, obj[0]);
                analyticalData.ListDataParsing(dataStorage.UserScoreData, dataStorage.TotalList, obj[1]);
                UpdateScore(isLevel, CallBack);
            });
        }
        else
        {
            UpdateScore(isLevel, CallBack);
        }
    }
    public void UpdateScore(bool isLevel, CallBackSingle CallBack)
    {
        // Loads the player's own Outcome row; the list for the player's rank is fetched as well
        // when UserScoreParsing returns false or isLevel is true. The callback gets the rank
        // fetch's key when that runs, otherwise the first fetch's key.
        yahooNetwork.instance.GetData("Outcome",yahooNetwork.instance.myClient.ConnectUserId, (key, obj) =>
        {
            if (key.Equals("OK"))
            {               
                if (!analyticalData.UserScoreParsing(dataStorage.UserScoreData, dataStorage.Piecewise, obj) || isLevel)
                {
                    yahooNetwork.instance.GetData("Outcome", dataStorage.UserScoreData.Rank, (LevelKey, LevelObj) =>
                    {
                        if (LevelKey.Equals("OK"))
                        {
                            analyticalData.ListDataParsing(dataStorage.UserScoreData, dataStorage.RankList, LevelObj);
                        }
                        CallBack(LevelKey);
                    });
                }
                else
                {
                    CallBack(key);
                }
            }
            else
            {
                CallBack(key);
            }
        });
    }
    public List<ScoreItem> getScoreItem(UnitDataType type)
    {
        // Returns the stored lists themselves; any other type gives null.
        switch(type)
        {
            case UnitDataType.DATA_SCORE_ITEM_RANK:
                return dataStorage.RankList;
            case UnitDataType.DATA_SCORE_ITEM_ALL:
                return dataStorage.TotalList;
        }
        return null;
    }
    public Dictionary<string, string> Channel()
    {
        return dataStorage.Channel;
    }
    #endregion
}
