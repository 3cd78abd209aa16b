/// <summary>
/// Groups string constants by purpose into nested static classes: payment channel codes,
/// multiplayer and server names and keys, table and column names, saved menu settings, text keys
/// and message types. Every member is a const string, so each value is copied into the calling code
/// at compile time, and changing one means rebuilding whatever uses it. Most values repeat their
/// identifier exactly, but several do not, so callers must go by the value, not the name. None of
/// the classes can be instantiated; callers reach values as R.Class.Name.
/// </summary>
public static class R
{
    /// <summary>
    /// Short lowercase channel codes whose values differ from their identifiers; a string compared
    /// with them must hold the value, for example "wx" for CHANNEL_WECHAT, not the identifier text.
    /// </summary>
    public static class PayConfig
    {
        public const string CHANNEL_UPMP = "upmp";    
        public const string CHANNEL_WECHAT = "wx";
        public const string CHANNEL_ALIPAY = "alipay";
        public const string CHANNEL_BFB = "bfb";
        /// <summary>
        /// Ordinary string equality in C# is case-sensitive, so a value such as "JDPAY_WAP" would
        /// not equal this constant.
        /// </summary>
        public const string CHANNEL_JDPAY_WAP = "jdpay_wap";
	}
    public static class Multiplayer
    {
		/// <summary>
		/// Yields "Master", the same text as its identifier, and is the only member of this class.
		/// </summary>
		public const string Master ="Master";

    }
    /// <summary>
    /// Server-side names: a table name, two room type names, a table key, three game ids, the room
    /// field keys and further data keys.
    /// </summary>
    public static class Server
    {
        /// <summary>
        /// Yields "GameData", and TableKey below yields lowercase "initial"; neither repeats its
        /// identifier.
        /// </summary>
        public const string TableName ="GameData";
        /// <summary>
        /// The two room types have distinct values, "ServerRoom" and "UnityFightrooms"; the second
        /// differs from its identifier UnityFightType.
        /// </summary>
        public const string ServerRoomType = "ServerRoom";
        public const string UnityFightType = "UnityFightrooms";
        public const string TableKey = "initial";
        /// <summary>
        /// The three ids are independent constants; nothing in this class selects between them.
        /// </summary>
        public const string GameId1 = "YOUR_GAME_ID_1";
        public const string GameId2 = "YOUR_GAME_ID_2";
        public const string GameId3 = "YOUR_GAME_ID_3";

		/// <summary>
		/// The room field keys from RoomName to Homeowners all repeat their identifier as the
		/// value, so R.Server.RoomPassword yields "RoomPassword".
		/// </summary>
		public const string RoomName = "RoomName";
        public const string RoomIndex = "RoomIndex";
		public const string RoomID = "RoomID";
		public const string Explain = "Explain";
		public const string MaxNumber= "MaxNumber";
		public const string RoomCrew= "RoomCrew";
		public const string RoomPassword = "RoomPassword";
		public const string Homeowners ="Homeowners";
        public const string ResearchAndDevelopment = "ResearchAndDevelopment";
        public const string InitialData = "InitialData";
        public const string TasksState = "TasksState";
        public const string TasksConfig = "TasksConfig";
        public const string Prompt = "Prompt";
        /// <summary>
        /// Yields "Outcome", not its identifier, so a key written as "ScoreList" would not equal
        /// it.
        /// </summary>
        public const string ScoreList = "Outcome";



    }
    /// <summary>
    /// Table and column names; several values differ from their identifiers, as traced below, so
    /// only the constants give the right text.
    /// </summary>
    public static class TableKeyName
    {
        public const string NetWork = "NetWork";
        public const string IP = "IP";
        public const string GameConfig = "GameConfig";
        public const string LanguageConfig = "LanguageConfig";
        public const string SceneConfig =   "SceneConfig";
        /// <summary>
        /// VaultItems yields "payVaultItems" and VaultRange yields "PriceCoins", so typing the
        /// identifiers as strings would give keys that do not match.
        /// </summary>
        public const string VaultItems = "payVaultItems";
        public const string VaultRange = "PriceCoins";


        //商店数据表格
        public const string GoodsTableName = "Goods";
        /// <summary>
        /// GoodsRange yields lowercase "index"; the other goods columns repeat their identifier
        /// without the Goods prefix, e.g. GoodsMoney yields "Money" and GoodsTableName yields
        /// "Goods".
        /// </summary>
        public const string GoodsRange = "index";
        public const string GoodsName = "Name";
        public const string GoodsMoney = "Money";
        public const string GoodsDescribe = "Describe";//描述

        

        //用户数据对象
        public const string UserObjects = "PlayerObjects";
        /// <summary>
        /// The friend keys are lowercase camelCase, e.g. "verifyFriend", while
        /// MessageType.VerifyFriend is "VerifyFriend"; under case-sensitive comparison the two are
        /// never equal, so they cannot stand in for each other.
        /// </summary>
        public const string Friend = "friend";//朋友对象
        public const string VerifyFriend = "verifyFriend";//好友进行验证
        public const string State = "state";//朋友在线状态
        public const string ServerID = "serverID";//朋友 所属服务器
        public const string ServerName = "serverName";//朋友服务器的名字在本游戏中的显示
        /// <summary>
        /// State and LoginStatus are distinct keys, "state" and "loginStatus", and a lookup under
        /// one will not match the other.
        /// </summary>
        public const string LoginStatus = "loginStatus";//在线状态

        /// <summary>
        /// GameName and UserState return to values equal to their identifiers, unlike the lowercase
        /// friend keys above.
        /// </summary>
        public const string GameName = "GameName";
        public const string UserState = "UserState";
        
    }
    /// <summary>
    /// Keys for saved menu choices and account fields; the account fields and NewUser yield values
    /// that differ from their identifiers.
    /// </summary>
    public static class MenuKey
    {
        public const string SaveThePassword = "SaveThePassword";
        public const string AutomaticLogin = "AutomaticLogin";
        /// <summary>
        /// UserPassword yields "password", UserEmail "email" and UserName "name", all lowercase
        /// single words.
        /// </summary>
        public const string UserPassword = "password";
        public const string UserEmail = "email";
        public const string UserName = "name";
        /// <summary>
        /// NewUser yields "NewGame", not "NewUser", so code that writes the key as text must use
        /// the value.
        /// </summary>
        public const string NewUser = "NewGame";
        public const string First ="First";
        public const string Language = "Language";

    }
    /// <summary>
    /// Text keys in which every value repeats its identifier exactly; renaming an identifier leaves
    /// its value unchanged, while editing a value changes the text it matches.
    /// </summary>
    public static class MenuXmlKey
    {
        public const string MAIN_MENU_EXIT = "MAIN_MENU_EXIT";
        public const string MAIN_MENU_LOADING = "MAIN_MENU_LOADING";
        public const string MENU_NEXT = "MENU_NEXT";
        public const string MENU_ALLBUTTON = "MENU_ALLBUTTON";
        public const string MENU_NEW_ID = "MENU_NEW_ID";
        public const string MENU_ALREADY = "MENU_ALREADY";
        public const string MENU_USER = "MENU_USER";
        public const string MENU_NIKE_NAME = "MENU_NIKE_NAME";
        public const string MENU_EMAIL = "MENU_EMAIL";
        public const string MENU_INPUT_EMAIL = "MENU_INPUT_EMAIL";
        public const string MENU_PASSWORD = "MENU_PASSWORD";
        public const string MENU_INPUT_PASSWORD = "MENU_INPUT_PASSWORD";
        public const string MENU_REMENBER = "MENU_REMENBER";
        public const string MENU_AUTOLOGIN = "MENU_AUTOLOGIN";
        public const string MENU_REGISTER = "MENU_REGISTER";
        public const string MENU_LOGIN = "MENU_LOGIN";
        public const string MENU_JOIN = "MENU_JOIN";
        public const string MENU_CAMPAIGN = "MENU_CAMPAIGN";
        public const string MENU_ONLINE = "MENU_ONLINE";
        public const string MENU_BACK = "MENU_BACK";
        public const string MENU_START_GAME = "MENU_START_GAME";
    
        public const string MENU_SERVER = "MENU_SERVER";
        public const string MENU_PLAYERS = "MENU_PLAYERS";
        public const string MENU_DISCUSSION = "MENU_DISCUSSION";
        public const string MENU_NEW_GAME = "MENU_NEW_GAME";
        public const string MENU_SEND = "MENU_SEND";
        public const string MENU_INPUT_HERE = "MENU_INPUT_HERE";
        public const string MENU_GAME_NAME = "MENU_GAME_NAME";
        /// <summary>
        /// MENU_CANCEL1 here and MENU_CANCEL2 further down are distinct values, so the two keys are
        /// never equal.
        /// </summary>
        public const string MENU_CANCEL1 = "MENU_CANCEL1";

        public const string TITLE_ALLIES = "TITLE_ALLIES";
        public const string TITLE_AXIS = "TITLE_AXIS";
        public const string MENU_WAITING = "MENU_WAITING";
        public const string MENU_LOCKED = "MENU_LOCKED";
        public const string MENU_WORLD = "MENU_WORLD";
        public const string MENU_LOCAL = "MENU_LOCAL";
        public const string MENU_READY = "MENU_READY";
        public const string MENU_UNREADY = "MENU_UNREADY";
        public const string MENU_EXIT = "MENU_EXIT";
        public const string MENU_UNBALANCE = "MENU_UNBALANCE";
        public const string MENU_IMMEDIATE_START = "MENU_IMMEDIATE_START";
        public const string MENU_CANCEL2 = "MENU_CANCEL2";

        /// <summary>
        /// Two outcome prompts; MENU_VICTORY and MENU_DEFEAT further down are separate keys with
        /// different values.
        /// </summary>
        public const string PROMPT_WIN = "PROMPT_WIN";
        public const string PROMPT_LOST = "PROMPT_LOST";

        public const string TITLE_NEW_GAME = "TITLE_NEW_GAME";
        /// <summary>
        /// Numbered prompt keys count from 1 within each group, and the number is part of the
        /// value, e.g. "PROMPT_NEW_GAME3".
        /// </summary>
        public const string PROMPT_NEW_GAME1 = "PROMPT_NEW_GAME1";
        public const string PROMPT_NEW_GAME2 = "PROMPT_NEW_GAME2";
        public const string PROMPT_NEW_GAME3 = "PROMPT_NEW_GAME3";

        public const string TITLE_LOGIN = "TITLE_LOGIN";
        public const string PROMPT_LOGIN1 = "PROMPT_LOGIN1";
        public const string PROMPT_LOGIN2 = "PROMPT_LOGIN2";

        public const string TITLE_REGISTER = "TITLE_REGISTER";
        public const string PROMPT_REGISTER1 = "PROMPT_REGISTER1";
        public const string PROMPT_REGISTER2 = "PROMPT_REGISTER2";

        public const string TITLE_SERVER = "TITLE_SERVER";
        public const string PROMPT_SERVER1 = "PROMPT_SERVER1";

        public const string TITLE_JOIN_GAME = "TITLE_JOIN_GAME";
        public const string PROMPT_JOIN_GAME1 = "PROMPT_JOIN_GAME1";
        public const string PROMPT_JOIN_GAME2 = "PROMPT_JOIN_GAME2";

        /// <summary>
        /// PROMPT_SERVER2 and PROMPT_SERVER3 continue the numbering of PROMPT_SERVER1 above, though
        /// they are listed apart from it.
        /// </summary>
        public const string PROMPT_SERVER2 = "PROMPT_SERVER2";
        public const string PROMPT_SERVER3 = "PROMPT_SERVER3";

        public const string PROMPT_WELL = "PROMPT_WELL";
        public const string PROMPT_BUSY = "PROMPT_BUSY";
        public const string PROMPT_FILL = "PROMPT_FILL";
   
        /// <summary>
        /// Notice keys share the NOTICE_ prefix, separate from the MENU_ and PROMPT_ groups, so a
        /// prefix test can tell them apart.
        /// </summary>
        public const string NOTICE_CAPTURE_OILRIG = "NOTICE_CAPTURE_OILRIG";
        public const string NOTICE_LOST_OILRIG = "NOTICE_LOST_OILRIG";
        public const string NOTICE_BUILD_ENOUGH = "NOTICE_BUILD_ENOUGH";
        //商店
        public const string MENU_UPDATA = "MENU_UPDATA";
        public const string MENU_TECH = "MENU_TECH";
        public const string MENU_SHOP = "MENU_SHOP";
        public const string MENU_TO_BATTLE = "MENU_TO_BATTLE";
        public const string MENU_DELETE = "MENU_DELETE";
        public const string MENU_BUY_A_SLOT = "MENU_BUY_A_SLOT";
        public const string MENU_UNITTREE = "MENU_UNITTREE";
        public const string MENU_UNIT = "MENU_UNIT";
        public const string MENU_LEVELUP_COMPLETE = "MENU_LEVELUP_COMPLETE";

        public const string MENU_CAN_UNLOCK = "MENU_CAN_UNLOCK";
        public const string MENU_NOT_UNLOCK = "MENU_NOT_UNLOCK";
        public const string MENU_LEVELUP = "MENU_LEVELUP";
        /// <summary>
        /// The attribute keys from MENU_ATTACK to MENU_RELOADTIME form a run of seven, each a
        /// separate value.
        /// </summary>
        public const string MENU_ATTACK = "MENU_ATTACK";
        public const string MENU_DEFENSE = "MENU_DEFENSE";
        public const string MENU_HEALTH = "MENU_HEALTH";
        public const string MENU_SPEED = "MENU_SPEED";
        public const string MENU_VIEWRANGE = "MENU_VIEWRANGE";
        public const string MENU_ATTACKRANGE = "MENU_ATTACKRANGE";
        public const string MENU_RELOADTIME = "MENU_RELOADTIME";

        public const string MENU_LEVEL = "MENU_LEVEL";
        public const string MENU_DAMGE = "MENU_DAMGE";
        
        public const string MENU_UNLOCK = "MENU_UNLOCK";
        public const string MENU_FOLLOWING_UNIT = "MENU_FOLLOWING_UNIT";
        public const string MENU_FOLLOWING_TECH = "MENU_FOLLOWING_TECH";
        public const string MENU_UNLOCK_BY = "MENU_UNLOCK_BY";
        public const string MENU_TECHTREE = "MENU_TECHTREE";
        public const string MENU_BUY = "MENU_BUY";
        public const string MENU_GOLD = "MENU_GOLD";
        public const string MENU_ADD_EKZOBOT = "MENU_ADD_EKZOBOT";
        public const string MENU_EQUIPMENT = "MENU_EQUIPMENT";
        public const string MENU_STORE = "MENU_STORE";
        public const string MENU_MISSION = "MENU_MISSION";
        public const string MENU_ENEMY = "MENU_ENEMY";
        public const string MENU_LOAD_SCENE = "MENU_LOAD_SCENE";
        public const string MENU_LOADING_SCENARIOS_PLEASE_WAIT = "MENU_LOADING_SCENARIOS_PLEASE_WAIT";
        public const string MENU_TASK_GOAL = "MENU_TASK_GOAL";
        public const string MENU_VICTORY = "MENU_VICTORY";
        public const string MENU_DEFEAT = "MENU_DEFEAT";
        public const string MENU_MISSION_FAILED = "MENU_MISSION_FAILED";
        public const string MENU_MISSION_COMPLETE = "MENU_MISSION_COMPLETE";
        public const string MENU_REWARD = "MENU_REWARD";
        public const string MENU_EXP = "MENU_EXP";
        public const string MENU_CONTINUE = "MENU_CONTINUE";

        /// <summary>
        /// Download and update status keys; MENU_DOWNLOAD_END_1 and MENU_DOWNLOAD_END_2 are
        /// distinct values.
        /// </summary>
        public const string MENU_DOWNLOAD_PREPARE = "MENU_DOWNLOAD_PREPARE";
        public const string MENU_RESOURCE_UPDATE = "MENU_RESOURCE_UPDATE";
        public const string MENU_UPDATE_THE_TEST_END = "MENU_UPDATE_THE_TEST_END";
        public const string MENU_IS_DOWNLOADING = "MENU_IS_DOWNLOADING";
        public const string MENU_DOWNLOAD_SUCCESSFUL = "MENU_DOWNLOAD_SUCCESSFUL";
        public const string MENU_DOWNLOAD_FAILED_TO_DOWNLOAD = "MENU_DOWNLOAD_FAILED_TO_DOWNLOAD";
        public const string MENU_DOWNLOAD_END_1 = "MENU_DOWNLOAD_END_1";
		public const string MENU_DOWNLOAD_END_2 = "MENU_DOWNLOAD_END_2";

        public const string MENU_DATA_UPDATE_FAILED = "MENU_DATA_UPDATE_FAILED";
		public const string MENU_SERVER_ACTIVELY_REFUSED = "MENU_SERVER_ACTIVELY_REFUSED";

        /// <summary>
        /// MENU_MAX_LEVEL, MENU_MAX_LEVEL_REQUIREMENT and MENU_EQUIPMENT_MAX_LV are three separate
        /// keys despite their shared wording.
        /// </summary>
        public const string MENU_MAX_LEVEL = "MENU_MAX_LEVEL";
        public const string MENU_NEXT_LEVEL_BASE = "MENU_NEXT_LEVEL_BASE";
        public const string MENU_MAX_LEVEL_REQUIREMENT = "MENU_MAX_LEVEL_REQUIREMENT";
		public const string MENU_EQUIPMENT_MAX_LV = "MENU_EQUIPMENT_MAX_LV";

        public const string MENU_PAUSE = "MENU_PAUSE";
        public const string MENU_TASK_COUNTDOWN = "MENU_TASK_COUNTDOWN";
        public const string MENU_TIME_REMAINING = "MENU_TIME_REMAINING";
        public const string MENU_LIST = "MENU_LIST";
        public const string MENU_LEAGUE = "MENU_LEAGUE";
        public const string MENU_COMMAND_NUMBER = "MENU_COMMAND_NUMBER";
        public const string MENU_COMMAND_RESTORE = "MENU_COMMAND_RESTORE";
        public const string MENU_SHOP_WAREHOUSE = "MENU_SHOP_WAREHOUSE";
        public const string MENU_SHOP_GOLD = "MENU_SHOP_GOLD";
        public const string MENU_SHOP_MONEY = "MENU_SHOP_MONEY";
        public const string MENU_SHOP_FEATS = "MENU_SHOP_FEATS";

        public const string FRIENDLY_REMINDER = "FRIENDLY_REMINDER";

        public const string ACCOUNT_HAS_BEEN_REGISTERED = "ACCOUNT_HAS_BEEN_REGISTERED";
        public const string FIGHTING_WITH_LESS_THAN = "FIGHTING_WITH_LESS_THAN";
        public const string UPDATE_LIST_DATA_FAILED = "UPDATE_LIST_DATA_FAILED";
        public const string SERVER_EXCEPTION = "SERVER_EXCEPTION";
        public const string FAILED_TO_LOAD_DATA = "FAILED_TO_LOAD_DATA";

        /// <summary>
        /// UNIT_UNLOCK_1 to UNIT_UNLOCK_3 and the numbered groups after it differ only by their
        /// suffix, so choosing one by number means producing that exact value, e.g.
        /// "UNIT_UNLOCK_2".
        /// </summary>
        public const string UNIT_UNLOCK_1 = "UNIT_UNLOCK_1";
        public const string UNIT_UNLOCK_2 = "UNIT_UNLOCK_2";
        public const string UNIT_UNLOCK_3 = "UNIT_UNLOCK_3";

        public const string SELL_UNLOCK_1 = "SELL_UNLOCK_1";
        public const string SELL_UNLOCK_2 = "SELL_UNLOCK_2";
        public const string EQUIPMENT_UNIT_1 = "EQUIPMENT_UNIT_1";
        public const string EQUIPMENT_UNIT_2 = "EQUIPMENT_UNIT_2";
        public const string UNIT_ATTRIBUTE_LEVELUP_1 = "UNIT_ATTRIBUTE_LEVELUP_1";
        public const string UNIT_ATTRIBUTE_LEVELUP_2 = "UNIT_ATTRIBUTE_LEVELUP_2";
        public const string UNIT_ATTRIBUTE_LEVELUP_3 = "UNIT_ATTRIBUTE_LEVELUP_3";
        public const string UNIT_ATTRIBUTE_LEVELUP_4 = "UNIT_ATTRIBUTE_LEVELUP_4";

        public const string DELETE_EQUIPMENT_UNIT_1 = "DELETE_EQUIPMENT_UNIT_1";
        public const string DELETE_EQUIPMENT_UNIT_2 = "DELETE_EQUIPMENT_UNIT_2";

        public const string RE_EQUIPMENT_UNIT_1 = "RE_EQUIPMENT_UNIT_1";
		public const string RE_EQUIPMENT_UNIT_2 = "RE_EQUIPMENT_UNIT_2";
		public const string JOIN_BATTLE = "JOIN_BATTLE";
		/// <summary>
		/// SHOW_BASE_1 to SHOW_BASE_6 form a run of six keys; SHOW_CALL_FIGHT has three, and
		/// SHOW_REHEALTH and SHOW_CALL_MISSLE have two each.
		/// </summary>
		public const string SHOW_BASE_1 = "SHOW_BASE_1";
		public const string SHOW_BASE_2 = "SHOW_BASE_2";
		public const string SHOW_BASE_3 = "SHOW_BASE_3";
		public const string SHOW_BASE_4 = "SHOW_BASE_4";
		public const string SHOW_BASE_5 = "SHOW_BASE_5";
		public const string SHOW_BASE_6 = "SHOW_BASE_6";
		public const string SHOW_CALL_FIGHT_1 = "SHOW_CALL_FIGHT_1";
        public const string SHOW_CALL_FIGHT_2 = "SHOW_CALL_FIGHT_2";
        public const string SHOW_CALL_FIGHT_3 = "SHOW_CALL_FIGHT_3";
        public const string SHOW_REHEALTH_1 = "SHOW_REHEALTH_1";
        public const string SHOW_REHEALTH_2 = "SHOW_REHEALTH_2";
        public const string SHOW_CALL_MISSLE_1 = "SHOW_CALL_MISSLE_1";
        public const string SHOW_CALL_MISSLE_2 = "SHOW_CALL_MISSLE_2";
        public const string SERVER_DISCONNECTED = "SERVER_DISCONNECTED";
        public const string MENU_LACK = "MENU_LACK";

        /// <summary>
        /// Scene keys come as two titles and six prompts, numbered separately within each group.
        /// </summary>
        public const string SCENE_TITLE_1 = "SCENE_TITLE_1";
        public const string SCENE_TITLE_2 = "SCENE_TITLE_2";
        public const string SCENE_PROMPT_1 = "SCENE_PROMPT_1";
        public const string SCENE_PROMPT_2 = "SCENE_PROMPT_2";
        public const string SCENE_PROMPT_3 = "SCENE_PROMPT_3";
        public const string SCENE_PROMPT_4 = "SCENE_PROMPT_4";
        public const string SCENE_PROMPT_5 = "SCENE_PROMPT_5";
        public const string SCENE_PROMPT_6 = "SCENE_PROMPT_6";

        public const string TASK_1 = "TASK_1";
        public const string TASK_2 = "TASK_2";

        public const string DOWLOAD_BODY = "DOWLOAD_BODY";
    }
    /// <summary>
    /// Message type names; each value repeats its identifier, so VerifyFriend here yields
    /// "VerifyFriend", differing only in case from TableKeyName.VerifyFriend.
    /// </summary>
    public static class MessageType
    {
        public const string VerifyFriend = "VerifyFriend";//验证好友
        public const string AddFriend = "AddFriend";//添加好友
        public const string GetOnlineUser = "GetOnlineUser";//玩家上线
        public const string Chat = "Chat";//聊天
        public const string JoinOrQuit = "JoinOrQuit";//加入房间
		public const string Task = "Task";
		public const string Teamlist = "Teamlist";//队伍列表
        public const string UserAction = "UserAction";//玩家的操作
    }

}
