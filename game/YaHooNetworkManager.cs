/*
 * Wraps the Player.IO client and room connection in one shared instance. CreateConnected
 * authenticates; CreateJoinRoom or JoinRoom attach handlemessage and OnDisconnected to the room
 * connection; handlemessage switches on the message type to update lobby state, raise the public
 * events, spawn units and forward combat commands to each owner's NetworkAImanager in _netAI.
 * Outgoing combat traffic is batched: the SetSendMessageInfo overloads and InstantieObj fill move,
 * attack, damage, creation and occupation buffers, and GameUpdate, once StartGame has arrived,
 * sends each non-empty buffer. Only the master client sends the separate "Master" buffers and the
 * occupation batch. Disconnecting clears per-room state.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayerIOClient;
using ProtoBuf;

public class YaHooNetworkManager : MonoBehaviour {

	public delegate void EventHandlerEmpty();
	public delegate void EventHandler(object sender, object e);
	public delegate void EventHandlerChoice(string userName ,int userlocation, string homeowners);
	public delegate void EventHandlerError(int myLocation, string rivalName ,int rivalLocation, string homeowners);
	public delegate void EventHandlerReady(int location, bool playerReady , string userID );
	public delegate void EventHandlerMessage(string userName, string message , bool isMy);

	#region 屬性欄位
	private string _userID = string.Empty;//Player.IO User ID
	private string _userName = string.Empty;//Player.IO User Name

	/// <summary>
	/// Next ID for objects this client creates: SetupGameData sets it to (born index + 1) * 1000,
	/// e.g. index 2 gives 3000, and each InstantieObj adds one.
	/// </summary>
	private int _userObjID = 0; // 物件編號產生器 1000 ~ 9999
	/// <summary>
	/// Stamped on every creation command; ResetTeamID moves later units into a new team.
	/// </summary>
	private int _teamID = 0; // 隊伍ID

	private PlayerIOClient.Client _client;//PlayerIO連線端口
	private PlayerIOClient.Connection _pioconnection;//PlayerIO連線通路
	
	private bool _connected;//是否已經連線到PlayerIO server
	private bool _joinedroom;//是否已經進入房間

	private GameObject _buildPrefab;

	private ChatWindowsText _logText;

	private string _infomsg = string.Empty;
	/// <summary>
	/// Stays -1 until this user is found in SetupGameData, and while -1 InitGameEvent is not
	/// raised.
	/// </summary>
	private int _indexOfBorn = -1;//辨別玩家出生標示

	/// <summary>
	/// Gates GameUpdate; set by StartGame and cleared on disconnect.
	/// </summary>
	private bool _isStartFight = false;
	private float _lastSendTime = 0;
	private bool _isTurn;

	/// <summary>
	/// Created only when this client becomes master, and read by GameUpdate only while _isMaster.
	/// </summary>
	private NewAttackData masterAttackData;
	private NewMoveData masterMoveData;

	private bool _isMaster;
		
	private int location;

	/// <summary>
	/// "USA" for a location below 3, otherwise "GER"; prefixed to prefab paths in InstantieObj.
	/// </summary>
	private string _countries;

	/// <summary>
	/// Keyed by owner ID and indexed directly by DestroyObjAll, CallMethod, Occupation and remote
	/// spawns, so an unknown owner makes those lookups throw.
	/// </summary>
	private Dictionary<string, NetworkAImanager> _netAI = new Dictionary<string, NetworkAImanager>();




	private InstantieData instantieData = new InstantieData();
	/// <summary>
	/// Per-client batches reused across GameUpdate calls and emptied with ClearIndex after each
	/// send.
	/// </summary>
	private NewMoveData moveData = new NewMoveData();
	private NewAttackData attackData = new NewAttackData();
	private NewDamageData damageData = new NewDamageData();
	private OccupationData occupationData = new OccupationData();


	private PVPCommandJsonManage PVPmanage = new PVPCommandJsonManage();


	private List<string> _friendsID = new List<string>();
	/// <summary>
	/// User ID to location, filled by SetPersonal; NetworkViewOBJ passes the value to SetTeamColor.
	/// </summary>
	public Dictionary<string,int> teamColor = new Dictionary<string,int>();

	private List<CreateUnit> CreateUnits;
	private List<DamageItem> DamageItems;

	#endregion

	/// <summary>
	/// Prefabs cached by resource path; cleared on disconnect.
	/// </summary>
	private Dictionary<string, GameObject> _buildObj = new Dictionary<string, GameObject>();
	/// <summary>
	/// This client's team controllers by team ID, created on the first own unit of each team and
	/// kept across disconnects.
	/// </summary>
	private Dictionary<int , teamControl> teamControllerList = new Dictionary<int , teamControl>();
  
  #region 事件集合
  public event EventHandlerEmpty OnJoinedGameSelf;
/// <summary>
/// The single shared instance built through the private constructor; other classes reach the
/// manager only through this field.
/// </summary>
public static readonly YaHooNetworkManager instance = new YaHooNetworkManager();
  public event EventHandlerEmpty OnDisconnect;
  public event EventHandler ChatWindowsText;
  public event EventHandlerEmpty GameReadyStart;
  public event EventHandler InitGameEvent;
  public event EventHandlerEmpty StartGameEvent;
  public event EventHandlerChoice UserChoiceEvent;
  public event EventHandlerError UserChoiceErrorEvent;
  public event EventHandler UnitMessageEvent;
  public event EventHandler CreateFriendEvent;
  public event EventHandler HomeownersEvent;
  public event EventHandlerReady GameReadyEvent;
  public event EventHandlerMessage ListeningMessage;
    #endregion

  public int Location { 
    get { return location; } 
  }
	
  public string Countries{
    get {
      return _countries;
    }
  }

    public bool IsMaster {

        get {
            return _isMaster;
        }
    }


    public bool IsTurn {
        get {
            return _isTurn;
        }
    }
    //set Is turn
    public void SetIsTurn()
    {
        _isTurn = false;
    
        // Only SetIsTurn writes these two fields in the code shown.
        _lastSendTime = 0.075f;
    }




	public Dictionary<string, NetworkAImanager> NetAI{
		get{
			return _netAI;}
		set{
			_netAI = value;
		}
	}

	public List<string> FriendsID{
		get{
			return _friendsID;
		}
		set{
			_friendsID = value;
		}
	}

	#region 屬性

	//Player.IO連線端口
	public Client MyClient{
		get {
			return _client;
		}
		// Also takes the user ID from the client's ConnectUserId and the user name from
		// yahooNetwork.instance.
		set {
			_client = value;
			//Player ID
			_userID = _client.ConnectUserId;
			_userName = yahooNetwork.instance.MyUserName;
		}
	}

	//連線通路
	public PlayerIOClient.Connection Pioconnection{
		get {
			return _pioconnection;
		}
		set {
			_pioconnection = value;
		}
	}

	//存取玩家ID
	public string UserID
	{
		get {
			return _userID;
		}
		set
        {
			_userID = value;
		}
	}

	//玩家名稱
	public string UserName{
	    get {
	      return _userName;
	    }
	}
	#endregion
	private YaHooNetworkManager() {}

	// 建立 Player.IO 連線
	public void CreateConnected(string userid, GameObject callBackTarget, string callBackMethodName)
	{
		Debug.Log("Starting");

		// Set before authenticating, so it holds the given ID even if authentication fails.
		_userID = userid;
 
		System.Collections.Generic.Dictionary<string,string> connectionData = 
			new System.Collections.Generic.Dictionary<string,string>(){
				{"userId", userid}
		};

		PlayerIO.Authenticate(
			"YOUR_PLAYERIO_GAME_ID", //Player Game ID
    		"public", //基本連線(確認身分服務)
    		connectionData,null, //連線身分資料
			delegate(Client client) {
			Debug.Log("Successfully connected to Player.IO");
			_infomsg = "Successfully connected to Player.IO";

			_client = client;				
			_connected = true;

			//Send Message to Object , then object is destroy..
			if(callBackTarget != null)
			{
				// SendMessage with DontRequireReceiver raises no error if the target has no such
				// method.
				callBackTarget.SendMessage(callBackMethodName, SendMessageOptions.DontRequireReceiver);
			}
		},
		delegate(PlayerIOError error) {
			Debug.Log("Error connecting: " + error.ToString());
			_infomsg = error.ToString();
		});	
	}

#region Connectiona
		
	//建立進入房間
	public void CreateJoinRoom(System.Collections.Generic.Dictionary<string, string> roomData,
		Callback callback){

		_client.Multiplayer.CreateJoinRoom(
			null,                        //Room id. If set to null a random roomid is used
			"UnityFightrooms",                   //房間類型
			true,                       //room is visible
			roomData,       //房間屬性
			null,
			delegate(Connection connection) {

				// Per-room state is cleared before the handlers attach, so the new room starts
				// from empty lists.
				_friendsID.Clear();
				teamColor.Clear();
				_netAI.Clear();
				Debug.Log("Joined Room.");
				_infomsg = "Joined Room.";

				// The callback runs before _pioconnection is assigned, so it still sees the
				// previous connection, unlike JoinRoom, which assigns first.
				callback(null, 1051);
				_pioconnection = connection;

				_pioconnection.OnMessage += handlemessage; //delegate to capture messages

				_pioconnection.OnDisconnect += OnDisconnected;

				_joinedroom = true;
			},
			delegate(PlayerIOError error) {
				Debug.Log("Error Joining Room: " + error.ToString());
				_infomsg = error.ToString();
				callback(null, 1053);

			});
	}
		
	//進入服務器
	public void JoinRoom(string roomName ,Callback callback){
		
		Debug.Log(roomName);

		_client.Multiplayer.JoinRoom(roomName, null,

		   delegate(Connection connection) {
			Debug.Log("Joined Room.");
			_infomsg = "Joined Room.";

			_friendsID.Clear();
			teamColor.Clear();
			_netAI.Clear();

			_pioconnection = connection;

			callback(null, 1052);

			_pioconnection.OnMessage += handlemessage; //delegate to capture messages

				_pioconnection.OnDisconnect += OnDisconnected;

				_joinedroom = true;
		},
		delegate(PlayerIOError error) {
			Debug.Log("Error Joining Room: " + error.ToString());
			_infomsg = error.ToString();
			callback(null, 1054);
		});
	}

		
	//離開服務器
	public void LeftRoom()
	{
		// Further cleanup happens in OnDisconnected through the connection's event.
		if(_pioconnection != null)
		{
			_pioconnection.Disconnect();

		}
	}
	
#endregion

#region Send Command　function

	public void ReadyForStart(bool value)
	{
		if(value){
			_pioconnection.Send("PlayerReadyAdd");
		}
		else{
			_pioconnection.Send("PlayerReadyCancel");
		}
			
	}

	public void sendInformation(int location)
	{
		// Stored before the server answers; UserChoice and UserChoiceError may overwrite it.
		this.location = location;
		_pioconnection.Send("UserChoice", location);
	}

	//Send Chat Message to all player
	public void SendChatMessage(string messageText)
	{
		_pioconnection.Send("Chat", messageText);
	}

	public void SendHomeownersMessage(string messageText , int index)
	{
		_pioconnection.Send("Mandatory", messageText , index);
	}


	//重置隊伍ID
	public void ResetTeamID()
	{
		_teamID++;
	}
#endregion

#region Send Network Object Info Function

	//產生出生訊息
	public void InstantieObj(string UID, string ObjName , Vector3 bornPosition, Quaternion bornRotation)
	{
		// Only the Y rotation is sent, and each command takes the current object ID and team ID.
		Vector3 bornAngles = bornRotation.eulerAngles;

		float[] nPos = {bornPosition.x, bornPosition.y, bornPosition.z};
		float[] nRotation = {bornAngles.x, bornAngles.y, bornAngles.z};

		// Paths look like "USA/Base_01"; InstantieObjEventSend strips the four-character prefix to
		// recognise the base.
		string unitLoad = _countries + "/" + ObjName;

		PVPmanage.AddCommandCreate(UID, _userID , _userObjID , _teamID, unitLoad, nPos[0], nPos[1], nPos[2], nRotation[1]);
		_userObjID += 1;

		//底商出生立刻送發送訊息
		if(ObjName == "Base_01")
		{
			// The base goes out at once with whatever GetCommandCreate returns, since GameUpdate
			// sends nothing before StartGame.
			_pioconnection.Send("InstantieObj", PVPmanage.GetCommandCreate());
		}
	}
#endregion

#region Handle Message Function

	//處理訊息
	private void handlemessage(object sender, PlayerIOClient.Message m)
	{
		switch(m.Type){
		//handle的網路訊息
		case "IamJoined":
			OnJoinedGameSelfEventSend();
			ChatWindowsTextRefEventSend(m.GetString(0), "Joined Room");
			break;	

		case "PlayerJoined":
			ChatWindowsTextRefEventSend(m.GetString(0), "Joined Room");
			break;	

		case "CannotJoinFullRoom":
			_joinedroom = false;
			Debug.Log("Can not join full room");
			break;

		case "ReadyToStartGame":
			Debug.Log("Ready For Start Game !!!!!!");
			GameReadyStartEventSend();
			break;

		case "SetPersonal":
			
			// Payload alternates user ID and location. Each pair fills userDic (location to ID)
			// and teamColor (ID to location), so a repeated location or ID makes Add throw; e.g.
			// [a,1,b,4] for user b gives location 4 and "GER".
			Dictionary<int,string> userDic = new Dictionary<int, string>();
			
			for(uint i = 0 ; i < m.Count; i+=2)
			{	
				if(_userID.Equals(m.GetString(i))){
					location = m.GetInt(i+1);

					if(location < 3)
					{
						_countries = "USA";
					}
					else
					{
						_countries = "GER";
					}
					
				}
				
				userDic.Add(m.GetInt(i+1), m.GetString(i));
				
				teamColor.Add(m.GetString(i),m.GetInt(i+1));

			}
			
			CreateFriendEvent("Friend",userDic);
			break;
			
		case "SetupGameData":
			// Fields are user IDs. This user's index becomes _indexOfBorn and the last ID becomes
			// master; e.g. [a,b,c] for user b gives index 1, object IDs from 2000, and master c.
			instantieData.setUserID(_userID);
			for(uint i = 0 ; i < m.Count; i++)
			{
				if(m.GetString(i) == _userID){
					_indexOfBorn = (int)i;
					break;
				}
			}
			
			if(_userID == m.GetString(m.Count - 1)){
				_isMaster = true;
				masterAttackData = new NewAttackData();
				masterAttackData.setUserID("Master");
				
				masterMoveData = new NewMoveData();
				masterMoveData.setUserID("Master");

			}


			_userObjID = (_indexOfBorn + 1) * 1000;

			
			if(_indexOfBorn != -1){
				InitGameEventSend();
			}
			break;
			
		case "StartGame":
			// Enables GameUpdate and stamps the outgoing batches with this user's ID.
			_isStartFight = true;
			SetIsTurn();
			StartGameEventSend();
			moveData.setUserID(_userID);
			attackData.setUserID(_userID);
			break;
			
		case "InstantieObj":
			CreateUnits = new List<CreateUnit>();
			PVPmanage.ParseCommandCreate(CreateUnits, m.GetString(0));
			
			for(int i = 0 ; i < CreateUnits.Count; i ++)
			{
				InstantieObjEventSend(CreateUnits[i]);
			}

			break;
			
		case "Fighting":
			
			// Combat batches arrive as protobuf bytes and are passed to UnitMessageEvent with the
			// message type as key.
			UnitMessageEvent("Fighting", Serialization.P_Deserialize<NewAttackData>(m.GetByteArray(0)));

			break;
			
		case "FightMove":
			UnitMessageEvent("FightMove" ,Serialization.P_Deserialize<NewMoveData>(m.GetByteArray(0)) );
			break;
			
		case "FightDamage":
			DamageItems = new List<DamageItem>();
			PVPmanage.ParseCommandDamage(DamageItems, m.GetString(0));
			
			UnitMessageEvent("FightDamage", DamageItems);

			break;
			
		case "Occupation":
			
			OccupationData occupationDataTemp = Serialization.P_Deserialize<OccupationData>(m.GetByteArray(0));
			
			int networkID = 0;
			string methodName = string.Empty;
			string playerID = string.Empty;
			bool isholding = false;
			for(int i = 0 ; i < occupationDataTemp.getCount();i ++)
			if(occupationDataTemp.getData(out networkID ,out methodName ,out playerID, out isholding, i)){
				// Every entry that getData accepts is applied to the "Master" NetworkAImanager.
				_netAI["Master"].SetOccupation(networkID,methodName,playerID,isholding);
			}
			break;
			
		case "CallMethod":
			object[] args = null;
			// Fields 1 to 3 are owner, object ID and method name; fields from 4 on become
			// arguments, and args stays null when there are exactly four fields.
			if(m.Count - 4 != 0){
				args = new object[m.Count - 4];
				for(int i = 4; i < m.Count;i++)
				{
					args[i-4] = m[(uint)i];
				}
			}
			CallMethodEventSend(m.GetString(1), m.GetInt(2), m.GetString(3), args);
			break;

		case "Pause":
			UIGeneratorControll.temp.PauseGame(m.GetString(0), m.GetBoolean(1));
			break;
			//----------------------------set master to serve------------------------
		case "ChooseMaster":
				// Same master setup as in SetupGameData, for the chosen user only.
				if(_userID == m.GetString(0)){
					_isMaster = true;
					masterAttackData = new NewAttackData();
					masterAttackData.setUserID("Master");
					
					masterMoveData = new NewMoveData();
					masterMoveData.setUserID("Master");
				}
			break;
			//-------------------------------------------------------------------------
		case "Chat":
			if(ListeningMessage != null){
				// Own messages are recognised by sender name, not ID.
				if(m.GetString(0).Equals(UserName)){
					ListeningMessage(m.GetString(0), m.GetString(1), true);
				}
				else{
					ListeningMessage(m.GetString(0), m.GetString(1), false);
				}
			}
			
			break;

		case "PlayerLeft":
			ChatWindowsTextRefEventSend(m.GetString(0), "Left Room");
			break;

		case "DestroyObjAll":
			DestroyNetViewOBJAll(m.GetString(0));
			break;
		// user location Event
		case "UserChoice":
			// With no subscriber the message is dropped, so location is not updated either.
			if(UserChoiceEvent != null)
			{	
				if(m.GetString(0) == _userID)
				{
					location = m.GetInt(1);
				}
				
				UserChoiceEvent(m.GetString(0), m.GetInt(1),  m.GetString(2));
			}
			break;

		case "UserChoiceError":
			if(UserChoiceErrorEvent != null)
			{
				location = m.GetInt(0);
				UserChoiceErrorEvent(m.GetInt(0),m.GetString(1), m.GetInt(2),  m.GetString(3));
			}
			break;

		case "Homeowners":
			if(HomeownersEvent != null)
			{
				HomeownersEvent(m.GetInt(0),null);
			}
			break;

		case "GameReady":
			if(GameReadyEvent != null)
			{
				GameReadyEvent(m.GetInt(0), m.GetBoolean(1) , m.GetString(2));
			}
			break;

		}
	}

	private void OnDisconnected(object sender, string reason)
	{
		// Subscribers run before the state is cleared; _joinedroom, _connected, _userObjID and
		// _teamID are kept.
		if(OnDisconnect != null)
		{
			OnDisconnect();
		}

		_friendsID.Clear();
		teamColor.Clear ();
		_netAI.Clear();
		_buildObj.Clear();
		_isMaster = false;
		_isStartFight = false;
	}
#endregion

	//發送網路訊息
	public void GameUpdate()
	{
		//尚未開始戰鬥
		if(!_isStartFight)return;

		//檢查是否有產生物件指令
		if(PVPmanage.CreateItems.Count > 0)
		{
			_pioconnection.Send("InstantieObj", PVPmanage.GetCommandCreate());
		}

		//檢查是否有傷害指令
		if(PVPmanage.Attackitems.Count > 0)
		{
			_pioconnection.Send("FightDamage", PVPmanage.GetCommandAttack());
		}

		//檢查是否有移動指令
		if(moveData.getCount() > 0)
		{
			_pioconnection.Send("FightMove", Serialization.P_Serialize<NewMoveData>(moveData));
			
			moveData.ClearIndex();
		}
		
		//檢查是否有攻擊指令
		if(attackData.getCount() > 0)
		{
			_pioconnection.Send("Fighting", Serialization.P_Serialize<NewAttackData>(attackData));
			attackData.ClearIndex();
		}

		//檢查指揮官的移動指令
		if(_isMaster && masterMoveData.getCount() > 0)
		{
			_pioconnection.Send("FightMove", Serialization.P_Serialize<NewMoveData>(masterMoveData));
			masterMoveData.ClearIndex();
		}
		//檢查指揮官的攻擊指令
		if(_isMaster && masterAttackData.getCount() > 0)
		{
			_pioconnection.Send("Fighting", Serialization.P_Serialize<NewAttackData>(masterAttackData));
			masterAttackData.ClearIndex();
		}
		//檢查AI建築物佔領訊息
		if(_isMaster && occupationData.getCount() > 0)
		{
			_pioconnection.Send("Occupation", Serialization.P_Serialize<OccupationData>(occupationData));
			occupationData.ClearIndex();
		}

		SetIsTurn();
	}

	// 轉換送出移动訊息
	public void SetSendMessageInfo(string userID, int id, Vector3 pos){
		// Routes by owner: "Master" goes to the master batch, any other ID to this client's batch.
		if(userID.Equals("Master")){
			masterMoveData.setUserID(userID);
			masterMoveData.setData(id, pos.x, pos.y, pos.z);
		}
		else{
			moveData.setUserID(userID);
			moveData.setData(id, pos.x, pos.y, pos.z);
		}
	}
	// 建築物佔領訊息
	public void SetSendMessageInfo(int networkID, string methodName ,string playerID, bool isholding)
	{
		occupationData.setData(networkID,methodName,playerID,isholding);
	}

	//轉換送出攻擊訊息
	public void SetSendMessageInfo(string userID, int id, string rivalID, int targetId, bool attackToDie){
		if(userID.Equals("Master")){
			masterAttackData.setUserID(userID);
			masterAttackData.setData(id, rivalID, targetId, attackToDie);

		}else{
			attackData.setUserID(userID);
			attackData.setData(id, rivalID, targetId, attackToDie);
		}
	}

	public void CallUnitMessageEvent(object key , object e)
	{
		// Raises UnitMessageEvent locally without sending anything.
		UnitMessageEvent(key, e);
	}


	//轉換送出傷害訊息
	public void SetSendMessageInfo(int AttackUnitID, int AttackedID, float damage, string attackName, string ownerName, string AttackTypes) {
		// Queued in PVPmanage and sent as FightDamage by GameUpdate.
		PVPmanage.AddCommandAttack(attackName, AttackedID, ownerName , AttackUnitID, damage,AttackTypes );
	}

	public void SendPauseMessage(bool isPause){
		_pioconnection.Send("Pause",isPause);
	}

#region 事件傳送

	void OnJoinedGameSelfEventSend()
	{
		if(OnJoinedGameSelf != null)
		{
			OnJoinedGameSelf();
		}
	}

	void GameReadyStartEventSend()
	{
		if(GameReadyStart != null)
		{
			GameReadyStart();
		}
	}

	void InitGameEventSend(){
		if(InitGameEvent != null){
			InitGameEvent(this, _indexOfBorn);
		}
	}

	

	void StartGameEventSend()
	{
		if(StartGameEvent != null)
		{
			StartGameEvent();
		}
	}

	void InstantieObjEventSend(CreateUnit CItem){

		// The cached prefab itself is moved and stamped with owner and ID before Instantiate, so
		// the clone's NetworkViewOBJ.Awake sees them; spawn height is raised by 1.
		_buildPrefab = LoadBuildObjByName(CItem.instantieName);
		_buildPrefab.transform.position = new Vector3(CItem.PointX,CItem.PointY+1,CItem.PointZ);
		_buildPrefab.transform.eulerAngles = new Vector3(0, CItem.AngleY, 0);

		_buildPrefab.GetComponent<NetworkViewOBJ>().myOwnerID = CItem.CreatorID;
		_buildPrefab.GetComponent<NetworkViewOBJ>().networkViewID = CItem.UnitID;

		GameObject unitObj = Instantiate(_buildPrefab,_buildPrefab.transform.position, _buildPrefab.transform.rotation) as GameObject;

		// Remote non-base units join their creator's team controller in _netAI; a remote base gets
		// no extra setup.
		if(CItem.instantieName.Substring(4,CItem.instantieName.Length - 4) != "Base_01" && CItem.CreatorID != _userID)
		{
			unitObj.AddComponent<teamUnit>().isSelect = false;
			
			_netAI[CItem.CreatorID].GetTeamControlOBJ(CItem.TeamID).AddTeamUnit(unitObj);
			unitObj.GetComponent<unitManager>().NetWorkCreateInitialize(CItem.HP, CItem.MovementSpeed);

		}
		else if(CItem.instantieName.Substring(4,CItem.instantieName.Length - 4) != "Base_01" && CItem.CreatorID == _userID)
		{
			if(teamControllerList.ContainsKey(CItem.TeamID)){
				teamControllerList[CItem.TeamID].AddTeamUnit(unitObj);
			}
			else{
				// An own unit of a new team gets a teamControl added to the main camera, kept
				// under its TeamID.
				teamControl newTeam =mainCamera.temp.gameObject.AddComponent<teamControl>();
				newTeam.AddTeamUnit(unitObj);
				newTeam.SetupTeamControl(_buildPrefab.name);
				teamControllerList.Add(CItem.TeamID, newTeam);
			}
			
			unitObj.GetComponent<unitManager>().NetWorkCreateInitialize(CItem.HP, CItem.MovementSpeed);
			unitObj.GetComponent<Movement>().justBeenCreated = true;
		}
		else if(CItem.instantieName.Substring(4,CItem.instantieName.Length - 4) == "Base_01" && CItem.CreatorID == _userID)
		{
			// Own base becomes the camera start point, then InitGame is sent.
			mainCamera.temp.startPoint = unitObj;
			mainCamera.temp.ReStart();
			
			_pioconnection.Send("InitGame");
		}
	}

#endregion

	#region Method
	
	//尋找網路物件
	GameObject LoadBuildObjByName(string instantieName)
	{
		if(!_buildObj.ContainsKey(instantieName))
		{
			// Resources.Load results are cached per path, so each prefab loads once.
			_buildObj.Add(instantieName, (GameObject)Resources.Load(instantieName, typeof(GameObject)));
		}
		
		return _buildObj[instantieName];
	}

	void DestroyNetViewOBJAll(string ownerID)
	{
		_netAI[ownerID].DestroyAllObj();
	}

	//呼叫方法
	void CallMethodEventSend(string ownerID, int objID,  string methodName , object[] param = null)
	{
		_netAI[ownerID].CallMethod(objID, methodName, param);
	}

	//聊天訊息視窗-->go to control UI
	void ChatWindowsTextRefEventSend(string SenderName, string ChatText)
	{
		if(ChatWindowsText != null)
		{
			ChatWindowsText(SenderName,ChatText);
		}
	}
	#endregion
}

// 玩家訊息記錄
[ProtoContract]
public class CallData{

	/// <summary>
	/// Entries are keyed by insertion order 0, 1, 2 and so on; ClearIndex resets the numbering.
	/// </summary>
	[ProtoMember(1, IsRequired=true)]
	public Dictionary<int, string[]> messages = new Dictionary<int, string[]>();
	public CallData() {}
	public void setData(string[] other) {
		messages.Add(messages.Count , other);
	}
	public void ClearIndex(){
		messages.Clear();
	}
}
