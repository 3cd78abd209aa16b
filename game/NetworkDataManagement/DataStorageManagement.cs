/*
 * Defines the in-memory store that the server data is parsed into and the plain records it holds.
 * DataStorageManagement creates every collection up front and exposes it through a get-only
 * property, so other code fills and clears the same dictionaries and lists in place rather than
 * replacing them; CourseSchedule is the only property that can be reassigned. The other classes
 * are data holders for scores, score bands, config values, per-unit player state, attribute
 * tables, unlock preconditions, unit base data, attack effect settings and charge items.
 */
using System;
using System.Collections.Generic;
using PlayerIOClient;

namespace NetworkDataManagement
{
    #region 服务器存储数据结构

    public class DataStorageManagement
    {
        private Dictionary<string, string> channel = new Dictionary<string, string>();
        public Dictionary<string, string> Channel { get { return channel; } }
        private UserScore userScoreData = new UserScore();
        public UserScore UserScoreData { get { return userScoreData; } }
        private List<ScoreItem> totalList = new List<ScoreItem>();
        public List<ScoreItem> TotalList { get { return totalList; } }
        private List<ScoreItem> rankList = new List<ScoreItem>();
        public List<ScoreItem> RankList { get { return rankList; } }
        private Dictionary<string, PiecewiseItem> piecewise = new Dictionary<string, PiecewiseItem>();
        public Dictionary<string, PiecewiseItem> Piecewise { get { return piecewise; } }
        /// <summary>
        /// Starts as an empty string and is overwritten only when a loaded object contains a
        /// CourseSchedule field.
        /// </summary>
        private string courseSchedule = string.Empty;
        public string CourseSchedule { get { return courseSchedule; } set { courseSchedule = value; } }
        private List<string> teamlist = new List<string>();
        public List<string> Teamlist { get { return teamlist; } }
        private Dictionary<string, ChargeItem> chargeItems = new Dictionary<string, ChargeItem>();
        public Dictionary<string, ChargeItem> ChargeItems { get { return chargeItems; } }
        private GameConfig config = new GameConfig();     
        public GameConfig Config { get { return config; } }
        private Dictionary<string, SchemeData> attackGroup = new Dictionary<string, SchemeData>();
        public Dictionary<string, SchemeData> AttackGroup { get { return attackGroup; } }
        private Dictionary<string, UnitBaseData> unitBaseDataCollection = new Dictionary<string, UnitBaseData>();
        public Dictionary<string, UnitBaseData> UnitBaseDataCollection { get { return unitBaseDataCollection; } }
        private Dictionary<string, List<string>> unitList = new Dictionary<string, List<string>>();
        public Dictionary<string, List<string>> UnitList { get { return unitList; } }
        private Dictionary<string, UnitDataCollection> unitDataCollection = new Dictionary<string, UnitDataCollection>();
        /// <summary>
        /// The property name differs from its backing field; initialization passes this dictionary
        /// as unit stats, while UpdateData leaves it out.
        /// </summary>
        public Dictionary<string, UnitDataCollection> UserUnitStats { get { return unitDataCollection; } }
        private Dictionary<string, preconditions> presCollection = new Dictionary<string, preconditions>();
        public Dictionary<string, preconditions> PresCollection { get { return presCollection; } }
        private Dictionary<string, UserUnitData> userUnitData = new Dictionary<string, UserUnitData>();
        public Dictionary<string, UserUnitData> UserUnitData { get { return userUnitData; } }
        private Dictionary<string, int> userResourceData = new Dictionary<string, int>();
        public Dictionary<string, int> UserResourceData { get { return userResourceData; } }
        private Dictionary<string, DateTime> _EndTime = new Dictionary<string, DateTime>();
        public Dictionary<string, DateTime> EndTime { get { return _EndTime; } }
    }
    public class SkillItem
    {
        public float effect;
        public float scope;
        public float cooldown;
        public float duration;
    }
    /// <summary>
    /// Rank is also the key UpdateScore uses to load that rank's Outcome row, so score parsing must
    /// set it before a rank list fetch.
    /// </summary>
    public class UserScore
    {
        public int Score;             //得分
        public string Rank;           //段位
        public int victory;           //胜利
        public int failure;           //失败
        public int escape;            //逃跑
        public int ranking;           //当前排名
        public int Floating;          //当前浮动排名
        public int rankingAll;        //总排名
        public int FloatingAll;       //总浮动排名
    }
    /// <summary>
    /// One entry of TotalList or RankList as handed out by DataManger.getScoreItem.
    /// </summary>
    public class ScoreItem
    {
        public string ID;             //排名玩家ID
        public int Score;             //排名玩家得分  
        public int Floating;          //浮动
    }
    /// <summary>
    /// A score band with a lower and upper bound, stored by key in Piecewise when the score config
    /// is fetched.
    /// </summary>
    public class PiecewiseItem
    {
        public int from;
        public int to;
    }
    /// <summary>
    /// DataManger.GetConfig exposes IP, NetWork and DelayTime as codes 1, 2 and 3; every field
    /// starts at its type's default until the config is parsed.
    /// </summary>
    public class GameConfig
    {
        public string IP;
        public bool NetWork;
        public int DelayTime;
        public int Teamlist;
        public int FatigueLimit;
        public float Weaken;
        public float ADCooldownTime;
    }

    //pd用户数据存储
    public class UserUnitData
    {
        private string unitType;
        public string UnitType { get { return unitType; } set { unitType = value; } }
        private int _Level;
        public int Level { get { return _Level; } set { _Level = value; } }
        private int _UnlockState;
        public int UnlockState { get { return _UnlockState; } set { _UnlockState = value; } }
        private int _UnitState;
        public int UnitState { get { return _UnitState; } set { _UnitState = value; } }
        /// <summary>
        /// Defaults to the string "no" rather than null until the parser sets it.
        /// </summary>
        private string preData = "no";
        public string PreData { get { return preData; } set { preData = value; } }
    }
    //研究所属性对齐
    public class UnitDataCollection
    {
        private Dictionary<string, float> ratio = new Dictionary<string, float>();
        public Dictionary<string, float> Ratio { get { return ratio; } }
        private Dictionary<string, int> formula = new Dictionary<string, int>();
        public Dictionary<string, int> Formula { get { return formula; } }
        private Dictionary<string, float> factors = new Dictionary<string, float>();
        public Dictionary<string, float> Factors { get { return factors; } }
        private Dictionary<string, float> attribute = new Dictionary<string, float>();
        public Dictionary<string, float> Attribute { get { return attribute; } }
        private int unlockPrice;
        public int UnlockPrice { get { return unlockPrice; } }
        private int updateStatus;
        public int UpdateStatus { get { return updateStatus; } }
        private Dictionary<string, int> consume = new Dictionary<string, int>();
        public Dictionary<string, int> Consume { get { return consume; } }
        private List<string> consumeList = new List<string>();
        public List<string> ConsumeList { get { return consumeList; } }
        /// <summary>
        /// Unlock price and update status are fixed here and have no setters; the dictionaries and
        /// list start empty and are filled by adding entries.
        /// </summary>
        public UnitDataCollection(int UnlockPrices, int UpdateStatus)
        {
            unlockPrice = UnlockPrices;
            updateStatus = UpdateStatus;          
        }
    }

    //前提条件
    public class preconditions
    {
        /// <summary>
        /// The three dictionaries stay null until their Create method runs, which also sets the
        /// matching IsHave flag, so check the flag before reading a dictionary. Calling a Create
        /// method again replaces that dictionary with an empty one.
        /// </summary>
        private Dictionary<string, int> unitPre;
        public Dictionary<string, int> UnitPre { get { return unitPre; } }
        private Dictionary<string, int> sciencePre;
        public Dictionary<string, int> SciencePre { get { return sciencePre; } }
        private Dictionary<string, int> extendPre;
        public Dictionary<string, int> ExtendPre { get { return extendPre; } }
        private bool isHaveUnit;
        public bool IsHaveUnit { get { return isHaveUnit; } }
        private bool isHaveScience;
        public bool IsHaveScience { get { return isHaveScience; } }
        private bool isHaveExtend;
        public bool IsHaveExtend { get { return isHaveExtend; } }
        public void CreateSciencePre()
        {
            sciencePre = new Dictionary<string, int>();
            isHaveScience = true;
        }

        public void CreateUnitPre()
        {
            unitPre = new Dictionary<string, int>();
            isHaveUnit = true;
        }
        public void CreateExtendPre()
        {
            extendPre = new Dictionary<string, int>();
            isHaveExtend = true;
        }
    }

    //单位基础数据
    public class UnitBaseData
    {
        public string UID;
        public int Cost;
        public int BuildTime;                      
        public string name;
        public string ModelName;
        public string[] AttackSchema;
        public int[] Weights;
        public int UnitType;
        public int TeamUnit;
        public bool isFriend;
        public bool isTeamUnit;
        public bool isRotateTuret;
        public float turretSpeed;
    }
    //路线数据
    public class SchemeData
    {
        public bool isAudio = false;
        public string audioName;
        public bool isFlame = false;
        public string flameName;
        public int flameType;
        public bool isBullet = false;
        public string bulletName;
        public int bulletType;
        public bool isAdditionalAttacks = false;
        public string AdditionalName;
    }
    //充值项目
    public class ChargeItem
    {
        public int amount;
        public string subject;
        public string body;
        public GoodsType type;
        public int result;
    }
    #endregion
}
