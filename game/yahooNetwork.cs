/*
 * Wraps one PlayerIO client as a process-wide singleton that logs a player in, loads server-side
 * configuration and user data, lists and joins rooms, and passes room messages to subscribers as
 * events. userLanding or userRegister must succeed first, because they set the client that every
 * other method uses. Both chain into LandOriginalServer, which checks the app version and
 * refreshes changed config documents, after which LoginInitialServers joins the InitialData room.
 * That room's Init message starts UserDataLoad, whose outcome is raised through
 * InitServerListening. Room lists cached by RefreshServer feed getRoomData, and joinServer stores
 * the live connection that OnMessage, sendMessage and RefreshOnlineState depend on.
 */
using System;
using PlayerIOClient;
using IOException = System.IO.IOException;
using System.Collections.Generic;
using System.Text;

public class yahooNetwork
{

    /// <summary>
    /// Set only by a successful login or registration and null until then; only RefreshServer and
    /// joinServer check it before use.
    /// </summary>
    private Client _myClient;

    /// <summary>
    /// The only instance, because the parameterless constructor is private and callers cannot
    /// create another.
    /// </summary>
    public static readonly yahooNetwork instance = new yahooNetwork();

    String GameId;
    String RoomId;

    private String _MyUserName;
    private String _ServerName;
    private int _ServerNumber;

    /// <summary>
    /// Room lists cached by RefreshServer, one per room type, and read by the getRoomData
    /// overloads; each is null until its matching refresh succeeds.
    /// </summary>
    RoomInfo[] listRoom;
    RoomInfo[] listFightingRoom;

    public delegate void EventHandlerPair(String key, int value);
    public delegate void EventHandlerMessage(string userName, string message, bool isMy);
    public delegate void EventHandlerValidation(int backCode);
    public delegate void EventHandlerInitServer(string key, InitServerType type);
    public delegate void EventHandlerEmpty();

    public event EventHandlerEmpty OnDisconnect; //断开连接的事件

    public event EventHandlerPair ListeningJoin; //进入房间监听
    public event EventHandlerValidation ListeningJoinOrQuit; //房间人员进入或离开监听
    public event EventHandlerMessage ListeningMessage; //房间聊天信息监听
    public event EventHandlerInitServer InitServerListening; //服务器连接复合状态

    public int ServerNumber
    {
        get { return _ServerNumber; }
    }

    public String ServerName
    {
        get { return _ServerName; }
    }

    public String MyUserName
    {
        get { return _MyUserName; }
    }

    public Client myClient
    {
        get { return _myClient; }
    }

    /// <summary>
    /// Connection to the room joined by joinServer; sendMessage, sendChatMessage and
    /// RefreshOnlineState do nothing while it is null.
    /// </summary>
    Connection _myConnection;
    public Connection myConnection
    {
        get { return _myConnection; }
    }
    #region 启动函数和服务器切换

    yahooNetwork() { GameId = "YOUR_PLAYERIO_GAME_ID"; }

    /// <summary>
    /// Attached to the room connection's disconnect event in joinServer and passed on as the
    /// parameterless OnDisconnect event.
    /// </summary>
    void OnDisconnected(object sender, string reason)
    {
        if (OnDisconnect != null) OnDisconnect();
    }

    #region  配置数据

    /// <summary>
    /// Any index other than 1 or 2 leaves GameId unchanged; the value takes effect on the next
    /// login or registration call.
    /// </summary>
    public void setGameID(int index)
    {
        switch (index)
        {
            case 1:
                this.GameId = "YOUR_PLAYERIO_GAME_ID";
                break;
            case 2:
                this.GameId = "YOUR_PLAYERIO_GAME_ID";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Needs a connected client: isLocal true points the multiplayer API at the given IP as a
    /// development server, and false clears that setting.
    /// </summary>
    public void setDevelopmentServer(bool isLocal, string ip)
    {
        if (isLocal)
        {
            _myClient.Multiplayer.DevelopmentServer = new ServerEndpoint(ip, 8184);
        }
        else
        {
            _myClient.Multiplayer.DevelopmentServer = null;
        }
    }


    /// <summary>
    /// 读取初始化数据
    /// </summary>
    public void LandOriginalServer(CallBackInitServer callback)
    {
        // Loads the GameConfig document from the GameData table; a load error reaches the callback
        // as ConfigurationFileLoadingFailure.
        this._myClient.BigDB.Load("GameData", "GameConfig", delegate(DatabaseObject obj)
        {
            DatabaseObject versionDB = obj.GetObject("AppVersion");
            string version = versionDB.GetString(ChannelCode.instance.ChannlName);
            // A version mismatch ends the chain here: the caller gets this channel's URL entry
            // with VersionUpdate, and no config is saved and no room is joined.
            if (!ChannelCode.instance.bundleVersion.Equals(version))
            {
                versionDB = obj.GetObject("URL");
                string url = versionDB.GetString(ChannelCode.instance.ChannlName);
                callback.Invoke(url, InitServerType.VersionUpdate);
            }
            else
            {
                DataManger.instance.SaveConfig(obj);
                bool isLocal = obj.GetBool("NetWork");
                string ip = obj.GetString("IP");
                this.setDevelopmentServer(isLocal, ip);

                // Both managers append the keys of the config documents they need to one shared
                // list, language keys first, and LanguageIndex marks where those end so the
                // results can be split again. For example, 2 language keys and 3 scene keys give
                // LanguageIndex 2, so objs[0..1] go to the language manager and objs[2..4] to the
                // task manager; the split relies on objs following the order of nodes.
                List<string> nodes = new List<string>();
                multiLanguageText.instance.ComparisonConfig(obj.GetString("LanguageConfig"), nodes);
                int LanguageIndex = nodes.Count;
                TaskDataManage.instance.ComparisonConfig(obj.GetString("SceneConfig"), nodes);
                // If neither manager asked for a document, the extra load is skipped and login
                // goes on directly.
                if (nodes.Count > 0)
                {
                    this._myClient.BigDB.LoadKeys("Config", nodes.ToArray(), delegate(DatabaseObject[] objs)
                    {
                        if (LanguageIndex > 0)
                        {
                            for (int i = 0; i < LanguageIndex; i++)
                            {
                                multiLanguageText.instance.CreateNewLanguageTxt(objs[i].Key, objs[i].GetString("json"));
                            }
                            // The language config is rebuilt only when at least one language
                            // document was loaded, while the task config is rebuilt in every case.
                            multiLanguageText.instance.CreateNewLanguageConfig();
                        }

                        for (int i = LanguageIndex; i < nodes.Count; i++)
                        {
                            TaskDataManage.instance.CreateNewLanguageTxt(objs[i].Key, objs[i].GetString("json"));
                        }
                        TaskDataManage.instance.CreateNewLanguageConfig();

                        // Both success paths end the same way: OpenUAT first, then joining the
                        // InitialData room.
                        multiLanguageText.instance.OpenUAT();
                        LoginInitialServers(callback);
                    }, delegate(PlayerIOError error)
                    {
                        callback.Invoke(error.Message, InitServerType.ConfigurationFileLoadingFailure);
                    });
                }
                else
                {
                    multiLanguageText.instance.OpenUAT();
                    LoginInitialServers(callback);
                }
            }
        }, delegate(PlayerIOError error)
        {
            callback.Invoke(error.Message, InitServerType.ConfigurationFileLoadingFailure);
        });
    }

    /// <summary>
    /// 登陆初始化服务器
    /// </summary>
    public void LoginInitialServers(CallBackInitServer callback)
    {
        // Reads the myClient property, so this must run after login has stored the client. Joining
        // only reports JoinSuccess; user data loading starts later, when this room sends its Init
        // message to OnInitMessage.
        myClient.Multiplayer.JoinRoom("InitialData", null, delegate(Connection initConnection)
        {
            initConnection.OnMessage += new MessageReceivedEventHandler(this.OnInitMessage);
            callback.Invoke(multiLanguageText.instance.Get("PROMPT_NEW_GAME2"), InitServerType.JoinSuccess);
        }, delegate(PlayerIOError error)
        {
            callback.Invoke(error.Message, InitServerType.JoinFailed);
        });
    }

    /// <summary>
    /// 玩家登陆函数（登陆函数）
    /// </summary>
    public void userLanding(string userEmail, string userPassWord, CallBackInitServer callback)
    {
        // The client is stored before the config chain starts, so every later step can use
        // _myClient.
        PlayerIOClient.PlayerIO.QuickConnect.SimpleConnect(GameId, userEmail, userPassWord, null, delegate(Client client)
        {
            _myClient = client;
            LandOriginalServer(callback);
        }, delegate(PlayerIOError error)
        {
            // A null error gets a fixed message, because reading error.Message on null would
            // throw.
            if (error == null)
            {
                callback.Invoke("网络连接失败！请检查你的网络连接是否正常！", InitServerType.UserLoginFailed);
            }
            else
            {
                callback.Invoke(error.Message, InitServerType.UserLoginFailed);
            }
        });
    }
    #endregion

    /// <summary>
    /// 玩家注册函数（注册函数）
    /// </summary>
    public void userRegister(string Username, string Password, string Email, CallBackInitServer callback)
    {
        // Registers and connects in one call, with null passed for the remaining registration
        // parameters; on success it continues exactly as userLanding does.
        PlayerIOClient.PlayerIO.QuickConnect.SimpleRegister(GameId, Username, Password, Email, null, null, null, null, null, delegate(Client client)
        {
            _myClient = client;
            LandOriginalServer(callback);
        }, delegate(PlayerIORegistrationError error)
        {
            if (error == null)
            {
                callback.Invoke("网络连接失败！请检查你的网络连接是否正常！", InitServerType.UserRegistrationFailed);
            }
            else
            {
                callback.Invoke(error.Message, InitServerType.UserRegistrationFailed);
            }
        });
    }

    /// <summary>
    /// 任务解析
    /// </summary>
    public void TaskProfile(CallBackInitServer callback)
    {
        // Loads the shared Task document and the document keyed by the current user id. obj[0]
        // initializes the task manager and obj[1] updates it, so the key order matters. Success
        // and failure both report taskParse, and only the message (OK or the error text) tells
        // them apart.
        string[] nodes = new string[2];
        nodes[0] = "Task";
        nodes[1] = _myClient.ConnectUserId;

        _myClient.BigDB.LoadKeys("TasksState", nodes, delegate(DatabaseObject[] obj)
        {
            TaskDataManage.instance.initialization(obj[0]);
            TaskDataManage.instance.UpdateParsing("OK", obj[1]);
            callback.Invoke("OK", InitServerType.taskParse);
        }, delegate(PlayerIOError error)
        {
            callback.Invoke(error.Message, InitServerType.taskParse);
        });
    }

    /// <summary>
    /// Handles only Init messages from the InitialData room: OK starts UserDataLoad, NO raises
    /// UserDataUpdateFailure, and any other value or message type is ignored.
    /// </summary>
    void OnInitMessage(object sender, Message e)
    {
        switch (e.Type)
        {
            case "Init":
                if (e.GetString(0).Equals("OK"))
                {
                    UserDataLoad();
                }
                else if (e.GetString(0).Equals("NO"))
                {
                    if (InitServerListening != null)
                        InitServerListening(multiLanguageText.instance.Get("MENU_DATA_UPDATE_FAILED"), InitServerType.UserDataUpdateFailure);
                }
                break;
        }
    }

    /// <summary>
    /// 用户数据加载
    /// </summary>
    public void UserDataLoad()
    {
        // Seven GameData keys, one of them the current user id; DataManger.initialization receives
        // the whole array, so this order must match what it reads.
        string[] keyList = { "DataBase", "unitDataCollection", "PreData", _myClient.ConnectUserId, "AttackScenario", "UnitsCreateData", "ChargeItem" };
        _myClient.BigDB.LoadKeys("GameData", keyList, delegate(DatabaseObject[] objs)
        {
            // A false result and a load error show the same localized message but are raised with
            // different InitServerType values, so listeners can tell parse failures from load
            // failures.
            if (DataManger.instance.initialization(objs, _myClient))
            {
                if (InitServerListening != null)
                {
                    InitServerListening(null, InitServerType.Success);
                }
            }
            else
            {
                if (InitServerListening != null)
                {
                    InitServerListening(multiLanguageText.instance.Get("MENU_DOWNLOAD_END_2"), InitServerType.UserDataAnalyticalFailure);
                }
            }
        }, delegate(PlayerIOError error)
        {
            if (InitServerListening != null)
            {
                InitServerListening(multiLanguageText.instance.Get("MENU_DOWNLOAD_END_2"), InitServerType.UserDataLoadFailed);
            }
        });
    }
    /// <summary>
    /// 读取数据(单条，表数据在服务器设置后将不能修改)
    /// </summary>
    public void GetData(String TableName, String key, CallBackDataBase CallBack)
    {
        // Every error becomes the status error with a null object, so callers must check the
        // status before using the object.
        this._myClient.BigDB.Load(TableName, key, delegate(DatabaseObject obj)
        {
            CallBack("OK", obj);
        }, delegate(PlayerIOError error)
        {
            CallBack("error", null);
        });
    }

    /// <summary>
    /// 读取数据(多条，表数据在服务器设置后将不能修改)
    /// </summary>
    public void GetData(String TableName, String[] key, CallBackDataBases CallBack)
    {
        // Uses the same convention as the single-key overload: OK with the array, or error with
        // null.
        this._myClient.BigDB.LoadKeys(TableName, key, delegate(DatabaseObject[] obj)
        {
            CallBack("OK", obj);
        }, delegate(PlayerIOError error)
        {
            CallBack("error", null);
        });
    }

    /// <summary>
    /// 服务器刷新
    /// </summary>
    public void RefreshServer(String Tpye, Callback callback)
    {
        // With no logged-in client nothing happens and the callback is never called.
        if (_myClient != null)
        {
            // Lists up to 1000 rooms of the given type starting at offset 0. Only ServerRoom and
            // UnityFightrooms are cached, and they report 1051 and 1052; any other type gets its
            // rooms but no callback.
            _myClient.Multiplayer.ListRooms(Tpye, null, 1000, 0, delegate(RoomInfo[] roomInfo)
            {
                if (Tpye.Equals("ServerRoom"))
                {
                    listRoom = roomInfo;
                    callback(null, 1051);
                }
                else if (Tpye.Equals("UnityFightrooms"))
                {
                    listFightingRoom = roomInfo;
                    callback(null, 1052);
                }
            }, delegate(PlayerIOError error)
            {
                ListeningErrorCode(error.ErrorCode, error.Message, callback);
            });
        }
    }

    /// <summary>
    /// 加入服务器State事件传回键（1009成功、1010失败）
    /// </summary>
    public void joinServer(String RoomId, String RoomName, Callback callback)
    {
        // On success the connection, room id and display name are stored, the handlers are
        // attached and DataManger receives the connection before 1009 is reported. On failure
        // RoomId is cleared, so RefreshOnlineState then does nothing.
        if (_myClient != null)
        {
            _myClient.Multiplayer.JoinRoom(RoomId, null, delegate(Connection connection)
            {
                _myConnection = connection;
                // The parameter has the same name as the field and hides it, hence the explicit
                // this.
                this.RoomId = RoomId;
                _ServerName = RoomName;
                _myConnection.OnMessage += new MessageReceivedEventHandler(this.OnMessage);
                _myConnection.OnDisconnect += new PlayerIOClient.DisconnectEventHandler(OnDisconnected);
                DataManger.instance.SetMyConnection(_myConnection);

                callback(null, 1009);
            }, delegate(PlayerIOError error)
            {
                this.RoomId = null;
                callback(error.Message, 1010);
            });
        }
    }

    /// <summary>
    /// 取房间信息（房间数据有改变视图不变化）
    /// </summary>
    public bool getRoomData(out String id, out String name, out int number, int index)
    {
        // Outputs are cleared first, so a false return leaves null and 0. The index must be
        // non-negative, and listRoom must already have been filled by a ServerRoom refresh.
        id = null; name = null; number = 0;
        if (index < listRoom.Length)
        {
            id = listRoom[index].Id;
            name = listRoom[index].RoomData["RoomName"];
            number = listRoom[index].OnlineUsers;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads the fighting-room cache filled by an UnityFightrooms refresh; maxNumber is the
    /// RoomCrew room-data string.
    /// </summary>
    public bool getRoomData(out String id, out String name, out int number, out String maxNumber, out String explain, int index)
    {
        id = null; name = null; explain = null; maxNumber = null; number = 0;
        if (index < listFightingRoom.Length)
        {
            id = listFightingRoom[index].Id;
            number = listFightingRoom[index].OnlineUsers;
            name = listFightingRoom[index].RoomData["RoomName"];
            maxNumber = listFightingRoom[index].RoomData["RoomCrew"];
            return true;
        }
        return false;
    }

    /// <summary>
    /// 刷新在线用户状态
    /// </summary>
    public void RefreshOnlineState(Dictionary<string, string> userName, Callback callback)
    {
        // Rebuilds userName from the UserState document keyed by the joined room. The user's own
        // entry goes in first, wrapped in a color tag; every other entry whose name is neither the
        // user's own name nor admin is added by user id. The callback gets OK or error with 0, and
        // it is not called when no room is joined.
        string name = null;
        string userId = null;
        if (_myConnection != null && RoomId != null)
        {
            this._myClient.BigDB.Load("UserState", RoomId, delegate(DatabaseObject obj)
            {
                userName.Clear();

                // _MyUserName is set only after a Start OK message, so before that the tag wraps
                // an empty name.
                userName.Add(_myClient.ConnectUserId, "<color=#FF0033>" + _MyUserName + "</color>");

                // Each field of the document maps a user id key to a display-name value.
                foreach (KeyValuePair<string, object> kvp in obj)
                {
                    name = (kvp.Value as string);
                    userId = kvp.Key;

                    if (!name.Equals(_MyUserName) && !name.Equals("admin"))
                    {
                        userName.Add(userId, name);
                    }
                }
                callback("OK", 0);
            }, delegate(PlayerIOError error)
            {
                callback("error", 0);
            });
        }
    }
    #endregion

    #region 发送信息

    /// <summary>
    /// 信息监听转发
    /// </summary>
    public void OnMessage(object sender, Message e)
    {
        switch (e.Type)
        {
            // Start OK fetches the player object to read GameName before reporting 1006 to
            // ListeningJoin, so _MyUserName is ready for the chat and online-state checks. A
            // failed fetch or a No reply reports 1016 instead.
            case "Start":
                if (e.GetString(0).Equals("OK"))
                {
                    this._myClient.BigDB.LoadMyPlayerObject(delegate(DatabaseObject myDB)
                    {
                        _MyUserName = myDB.GetString("GameName");
                        if (ListeningJoin != null) ListeningJoin(null, 1006);
                    }, delegate(PlayerIOError error)
                    {
                        if (ListeningJoin != null) ListeningJoin(error.Message, 1016);
                    });
                }
                else if (e.GetString(0).Equals("No"))
                {
                    if (ListeningJoin != null)
                    {
                        ListeningJoin(multiLanguageText.instance.Get("MENU_SERVER_ACTIVELY_REFUSED"), 1016);
                    }
                }
                break;
            // isMy is true only when the sender name equals the stored user name.
            case "Chat":
                if (ListeningMessage != null)
                {
                    if (e.GetString(0).Equals(_MyUserName))
                    {
                        ListeningMessage(e.GetString(0), e.GetString(1), true);
                    }
                    else
                    {
                        ListeningMessage(e.GetString(0), e.GetString(1), false);
                    }
                }
                break;
            // The room's user count is stored and made available through ServerNumber.
            case "JoinOrQuit":
                _ServerNumber = e.GetInt(0);
                if (ListeningJoinOrQuit != null) ListeningJoinOrQuit(_ServerNumber);
                break;
            case "Task":
                switch (e.GetString(0))
                {
                    // After a completed level the user data is refreshed, and tasks are updated
                    // only when that refresh reports OK.
                    case "CompleteLevel":
                        DataManger.instance.UpdateUserData(delegate(string call)
                        {
                            if (call.Equals("OK"))
                            {
                                TaskDataManage.instance.UpdateTask();
                            }
                        });
                        break;
                }
                break;
            // The second string is a text key looked up in multiLanguageText and reported to
            // ListeningJoin with 1016.
            case "error":
                if (ListeningJoin != null) ListeningJoin(multiLanguageText.instance.Get(e.GetString(1)), 1016);
                break;
        }
    }

    /// <summary>
    /// 获取用户数据
    /// </summary>
    public void GetUserData(CallBackDataBase CallBack)
    {
        // Uses the same OK or error convention as GetData, here for the logged-in player's own
        // object.
        this._myClient.BigDB.LoadMyPlayerObject(delegate(DatabaseObject obj)
        {
            CallBack("OK", obj);
        }, delegate(PlayerIOError error)
        {
            CallBack("error", null);
        });
    }

    /// <summary>
    /// 发送房间数据信息
    /// </summary>
    public void sendMessage(string key, params object[] parameters)
    {
        // Messages are dropped without notice until joinServer has stored a connection.
        if (this._myConnection != null)
        {
            this._myConnection.Send(key, parameters);
        }
    }

    /// <summary>
    /// 发送对话信息
    /// </summary>
    public void sendChatMessage(String chatText)
    {
        if (this._myConnection != null)
        {
            this._myConnection.Send("Chat", chatText);
        }
    }
    #endregion

    /// <summary>
    /// 监听错误代码
    /// </summary>
    private void ListeningErrorCode(ErrorCode errorCode, String message, Callback callback)
    {
    }

    /// <summary>
    /// Returns the GameFS URL for the file and needs a logged-in client.
    /// </summary>
    public String GetGameFs(String fileName)
    {
        return this.myClient.GameFS.GetUrl(fileName);
    }
}
