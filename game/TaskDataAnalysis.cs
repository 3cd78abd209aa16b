/*
 * Turns PlayerIO database objects and a JSON string into the in-memory task, chapter, level and
 * enemy collections. Each TaskDataAnalysis method creates parser objects whose constructors fill
 * collections passed in by the caller, usually those of a TaskDataContainer; the parser objects
 * are then thrown away. Order matters: initialization seeds a Record per chapter, and
 * UserDataParsing's record pass updates only keys that already exist. The unlock expansion also
 * relies on the TaskList filled by loadChapterConfig. Every parser uses Dictionary.Add, which
 * throws ArgumentException on a duplicate key, so a target collection cannot be filled twice.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using PlayerIOClient;

public class TaskDataAnalysis
{
	public TaskDataAnalysis ()
	{
	}

	/// <summary>
	/// Reads the "ChapterList" sub-object and adds a zero-complete Record and a Contents entry for
	/// each chapter key.
	/// </summary>
	public void initialization (Dictionary<string, Record> UserRecord, List<string> Contents, DatabaseObject ListObj)
	{
		ContentsParsing contents = new ContentsParsing (UserRecord, Contents,
		                                               ListObj.GetObject ("ChapterList"));
	}

	/// <summary>
	/// Needs TaskList filled first, for expanding chapter and map IDs, and UserRecord seeded first,
	/// because records for unseeded keys are ignored.
	/// </summary>
	public void UserDataParsing (Dictionary<string, Record> UserRecord, Dictionary<string, List<string>> TaskList, List<string> UserUnlock, List<string> UserComplete, DatabaseObject UserObj)
	{
		UserTasksParsing UserTasks = new UserTasksParsing (UserRecord, TaskList,
		                                                  UserUnlock, UserComplete, UserObj);
	}

	/// <summary>
	/// Runs five independent parsers, each filling its own dictionaries from its own database
	/// object; the enemy parser fills both EnemyLists and ManagerConfigs.
	/// </summary>
	public void loadChapterConfig (Dictionary<string, TaskData> TaskDatas, Dictionary<string, string> LevelConfig, Dictionary<string, string[]> EnemyLists, Dictionary<string, ManagerConfig> ManagerConfigs, Dictionary<string, Additional> Additionals,Dictionary<string, List<string>> TaskList, DatabaseObject TaskObj, DatabaseObject LevelconfigObj, DatabaseObject EnemyListObj, DatabaseObject AdditionalObj, DatabaseObject TaskListObj)
	{
		TaskParsing task = new TaskParsing (TaskDatas, TaskObj);
		LevelConfigParsing LevelConfigs = new LevelConfigParsing (LevelConfig,
		                                                         LevelconfigObj);
		EnemyListParsing EnemyLists1 = new EnemyListParsing (EnemyLists, ManagerConfigs,
		                                                    EnemyListObj);
		AdditionalParsin Additionals1=new AdditionalParsin(Additionals,AdditionalObj);
		TaskListParsin TaskLists = new TaskListParsin (TaskList, TaskListObj);
	}

	public void LevelConfigDataParsing (Dictionary<string, LevelConfigData> LevelConfigDatas, string jsonData)
	{
		LevelConfigDataParsing LevelConfigDatas1 = new LevelConfigDataParsing (
			LevelConfigDatas, jsonData);
	}
}

public class TaskListParsin
{
	/// <summary>
	/// Each value must be a DatabaseArray of strings, or the cast throws InvalidCastException.
	/// </summary>
	public TaskListParsin (Dictionary<string, List<string>> TaskList, DatabaseObject TaskListObj)
	{
		foreach (KeyValuePair<string, object> item in TaskListObj) {
			List<string> list = new List<string>();
			DatabaseArray obj = (DatabaseArray)item.Value;
			for (int i = 0; i < obj.Count; i++) {
				list.Add(obj.GetString(i));
			}

			TaskList.Add(item.Key, list);
		}
	}
}

public class AdditionalParsin
{
	public AdditionalParsin (Dictionary<string, Additional> Additionals, DatabaseObject AdditionalObj)
	{
		foreach (KeyValuePair<string, object> item in AdditionalObj) {
			Additional additional = new Additional();
			DatabaseObject obj = AdditionalObj.GetObject(item.Key);

			// Money is always read; Feats defaults to 0 when the key is absent.
			additional.Money=obj.GetInt("Money");
			if (obj.Contains("Feats"))
				additional.Feats=obj.GetInt("Feats");
			else
				additional.Feats=0;


			Additionals.Add(item.Key, additional);
		}
	}
}

public class EnemyListParsing
{
	public EnemyListParsing (Dictionary<string, string[]> EnemyLists, Dictionary<string, ManagerConfig> ManagerConfigs, DatabaseObject EnemyListObj)
	{
		DatabaseArray Enemylist = EnemyListObj.GetArray ("EnemyListObj");

		// Each key names an object with an "Enemy" string array and the money fields, which fill
		// one entry in each of the two output dictionaries under the same key.
		foreach (KeyValuePair<string, object> pair in EnemyListObj) {
			string key = pair.Key;
			DatabaseObject obj = EnemyListObj.GetObject (key);
			DatabaseArray array = obj.GetArray ("Enemy");
			string[] list = new string[array.Count];

			for (int i = 0; i < array.Count; i++) {
				list [i] = array.GetString (i);
			}

			EnemyLists.Add (key, list);

			ManagerConfig config = new ManagerConfig ();
			config.startingMoney = obj.GetInt ("startingMoney");
			config.defaultArmyNumber = obj.GetInt ("defaultArmyNumber");
			config.AIstartMoney = obj.GetInt ("AIstartMoney");
			config.costMoney = obj.GetBool ("costMoney");

			// Each optional skill group is read only when its flag key exists; otherwise those
			// ManagerConfig fields keep their initial values. Convert.ChangeType accepts int or
			// double storage, so a stored 3 becomes 3f.
			if(obj.Contains("canShooting")){
				config.canShooting = obj.GetBool ("canShooting");
				config.shootDamage = (float)Convert.ChangeType(obj.GetValue("shootDamage"), typeof(float));
				config.cycleShoot = (float)Convert.ChangeType(obj.GetValue("cycleShoot"), typeof(float));
			}

			if(obj.Contains("canBomber")){
				config.canBomber = obj.GetBool ("canBomber");
				config.bombDamage = (float)Convert.ChangeType(obj.GetValue("bombDamage"), typeof(float));
				config.cycleBomb = (float)Convert.ChangeType(obj.GetValue("cycleBomb"), typeof(float));
			}

			if(obj.Contains("canMissle")){
				config.canMissle = obj.GetBool ("canMissle");
				config.missleDamage = (float)Convert.ChangeType(obj.GetValue("missleDamage"), typeof(float));
				config.cycleMissle = (float)Convert.ChangeType(obj.GetValue("cycleMissle"), typeof(float));
			}

			if(obj.Contains("canReHealth")){
				config.canReHealth = obj.GetBool ("canReHealth");
				config.reHealth = (float)Convert.ChangeType(obj.GetValue("reHealth"), typeof(float));
				config.cycleReHealth = (float)Convert.ChangeType(obj.GetValue("cycleReHealth"), typeof(float));
			}

			ManagerConfigs.Add (key, config);
		}
	}
}

public class LevelConfigParsing
{
	public LevelConfigParsing (Dictionary<string, string> LevelConfig, DatabaseObject obj)
	{
		foreach (KeyValuePair<string, object> pair in obj) {
			// Every value must be stored as a string, or the cast throws.
			LevelConfig.Add (pair.Key, (string)pair.Value);
		}
	}
}

public class LevelConfigDataParsing
{
	public LevelConfigDataParsing (Dictionary<string, LevelConfigData> LevelConfigDatas, string jsonData)
	{
		// Each top-level key of the JSON object becomes one LevelConfigData entry built by
		// DataParsing.
		JsonData data = JsonMapper.ToObject (jsonData);
		foreach (string key in data.Inst_Object.Keys) {
			LevelConfigDatas.Add (key, DataParsing (data.Inst_Object [key]));
		}
	}

	public LevelConfigData DataParsing (JsonData jData)
	{
		// The JSON key "Level" fills the field named Leve.
		return new LevelConfigData () {
			Unit = (string)jData.Inst_Object ["Unit"],
			Leve = (int)jData.Inst_Object ["Level"],
			Number = (int)jData.Inst_Object ["Number"]
		};
	}
}

public class UserTasksParsing
{
	public UserTasksParsing (Dictionary<string, Record> UserRecord, Dictionary<string, List<string>> TaskList, List<string> UserUnlock, List<string> UserComplete, DatabaseObject UserObj)
	{
		// Unlocked IDs are expanded with their prefixes and de-duplicated; completed IDs are added
		// as they are.
		StateAnalytical (true, TaskList, UserUnlock, UserObj.GetArray ("Unlock"));
		StateAnalytical (false, TaskList, UserComplete, UserObj.GetArray ("Complete"));

		RecordAnalytical (UserRecord, UserObj.GetObject ("Record"));
	}

	/// <summary>
	/// 解析用户的已解锁或已完成的任务
	/// </summary>
	/// <param name="isBack">将小于7位的任务ID往前添加的标识</param>
	/// <param name="TaskList">目录数据</param>
	/// <param name="UserState">用户的即将解析的目标List</param>
	/// <param name="UserObj">数据库中保存的目标list</param>
	void StateAnalytical (bool isBack, Dictionary<string, List<string>> TaskList, List<string> UserState, DatabaseArray UserObj)
	{
		// With isBack set, a seven-character ID such as "AABBCCD" adds "AABBCC", "AABBC" and
		// "AABBCCD", each only if not already present. A five-character ID adds only itself, and
		// IDs shorter than five characters are never added themselves.
		for (int i = 0; i < UserObj.Count; i++) {
			string id = UserObj.GetString (i);

			if (isBack) {
				if (id.Length >= 7 && !UserState.Contains (id.Substring (0,6))) {
					UserState.Add (id.Substring (0,6));
				}
				if (id.Length >= 6 && !UserState.Contains (id.Substring (0,5))) {
					UserState.Add (id.Substring (0,5));
				}
				if (id.Length >= 5 && !UserState.Contains (id)) {
					UserState.Add (id);
				}

				//小于7位的为章节或地图代号，需要解析其中的子数据
				if(id.Length < 7){
					UserStateTraversal(TaskList, UserState, id);
				}
			}
			else{
				// This path does no duplicate check.
				UserState.Add(id);
				//小于7位的为章节或地图代号，需要解析其中的子数据
				if(id.Length < 7){
					UserStateTraversal(TaskList, UserState, id);
				}
			}

		}
	}

	/// <summary>
	/// 遍历当前目录下所有的子目录并压入数据对应的List集合
	/// </summary>
	/// <param name="TaskList">包含相应目录的数据集</param>
	/// <param name="StateList">包含已解锁或完成的父级目录</param>
	/// <param name="key">用于索引的父级key</param>
	void UserStateTraversal(Dictionary<string, List<string>> TaskList, List<string> StateList, string key){
		// Adds every child of key without a duplicate check and recurses into children shorter
		// than seven characters. Recursion stops at longer IDs and at keys missing from TaskList.
		if(TaskList.ContainsKey(key)){
			for (int i = 0; i < TaskList[key].Count; i++) {
				StateList.Add(TaskList[key][i]);
				if(TaskList[key][i].Length < 7){
					UserStateTraversal(TaskList, StateList, TaskList[key][i]);
				}
			}
		}
	}

	/// <summary>
	/// 解析用户游戏的完成记录
	/// </summary>
	/// <param name="UserRecord">用户的已完成的记录数据（内存）</param>
	/// <param name="UserObj">用户的已完成的记录数据（数据库）</param>
	void RecordAnalytical (Dictionary<string, Record> UserRecord, DatabaseObject UserObj)
	{
		foreach (KeyValuePair<string,object> pair in UserObj) {
			if(UserRecord.ContainsKey(pair.Key)){
				// Each value is unboxed as int, so it must be stored as an integer.
				UserRecord[pair.Key].complete = (int)pair.Value;
			}
		}
	}
}

public class TaskConfigParsing
{
	/// <summary>
	/// Copies three fields from obj; GetInt and GetString are used directly, with no defaults.
	/// </summary>
	public TaskConfigParsing (TaskConfig config, DatabaseObject obj)
	{
		config.LastNode = obj.GetInt ("LastNode");
		config.FirstNode = obj.GetString ("FirstNode");
		config.DownloadNode = obj.GetInt ("DownloadNode");
	}
}

public class ContentsParsing
{
	public ContentsParsing (Dictionary<string, Record> UserRecord, List<string> Contents, DatabaseObject obj)
	{
		foreach (KeyValuePair<string,object> pair in obj) {
			Record record = new Record ();
			record.complete = 0;
			// Each value is the chapter's task count, unboxed as int. complete starts at 0 until
			// RecordAnalytical overwrites it.
			record.AllTask = (int)pair.Value;
			UserRecord.Add (pair.Key, record);

			Contents.Add (pair.Key);
		}
	}
}

public class MatchingParsing
{
	public MatchingParsing (Dictionary<string, List<string>> DownloadMatching, DatabaseObject obj)
	{
		// Each key maps to a string array, which is copied into a new list.
		foreach (KeyValuePair<string,object> item in obj) {
			string id = item.Key;
			List<string> value = new List<string>();
			DatabaseArray valueArray = obj.GetArray(item.Key);
			for (int i = 0; i < valueArray.Count; i++) {
				value.Add(valueArray.GetString(i));
			}

			DownloadMatching.Add(id, value);
		}
	}
}

public class DataParsing
{
	public DataParsing (List<string> dataLIst, Dictionary<string, List<string>> dataDictionary, DatabaseObject obj)
	{
		// dataLIst keeps the keys in enumeration order, while dataDictionary gives each key's
		// string list.
		foreach (KeyValuePair<string,object> item in obj) {
			dataLIst.Add (item.Key);
			dataDictionary.Add (item.Key, LIstItmeParsing ((DatabaseArray)item.Value));
		}
	}

	public List<string> LIstItmeParsing (DatabaseArray obj)
	{
		List<string> list = new List<string> ();

		for (int i = 0; i < obj.Count; i++) {
			list.Add(obj.GetString(i));
		}

		return list;
	}
}

public class TaskParsing
{
	public TaskParsing (Dictionary<string, TaskData> TaskDatas, DatabaseObject obj)
	{
		foreach (KeyValuePair<string,object> item in obj) {
			// Each value must be a DatabaseObject holding the seven task fields.
			TaskDatas.Add (item.Key, TaskDataParsing(item.Key, ((DatabaseObject)item.Value)));
		}
	}

	public TaskData TaskDataParsing (string TaskID, DatabaseObject obj)
	{
		return
		new TaskData (
			TaskID,
			obj.GetInt ("TaskType"),
			obj.GetInt ("Plan"),
			obj.GetString ("ObjectID"),
			obj.GetString ("SubQuest"),
			obj.GetBool ("Activate"),
			(float)Convert.ChangeType(obj.GetValue ("TimeLimit"), typeof(float)));
	}
}

/// <summary>
/// Starts with empty collections so that the first fill of each parser cannot hit duplicate keys.
/// </summary>
public class TaskDataContainer
{
	public List<string> Contents = new List<string> ();
	public List<string> UserUnlock = new List<string> ();
	public List<string> UserComplete = new List<string> ();

	public Dictionary<string, Record> UserRecord = new Dictionary<string, Record> ();
	public Dictionary<string, TaskData> TaskDatas = new Dictionary<string, TaskData> ();
	public Dictionary<string, List<string>> TaskList = new Dictionary<string, List<string>> ();

	public Dictionary<string, LevelConfigData> LevelConfigDatas = new Dictionary<string, LevelConfigData> ();
	public Dictionary<string, string> LevelConfig = new Dictionary<string, string> ();
	public Dictionary<string, ScenePath> ScenePaths = new Dictionary<string, ScenePath> ();

	public Dictionary<string, string[]> EnemyLists = new Dictionary<string, string[]> ();
	public Dictionary<string, ManagerConfig> ManagerConfigs = new Dictionary<string, ManagerConfig> ();
	public Dictionary<string,Additional> Additionals=new Dictionary<string, Additional>();
}

public class ScenePath
{
	public string Path = null;
	public int version = 0;

	/// <summary>
	/// Factory that pairs a scene path with its version number.
	/// </summary>
	public static ScenePath Create(string path, int version){
		return new ScenePath () {
			Path = path,
			version = version
		};
	}
}

public class Record
{
	/// <summary>
	/// complete is overwritten from the user's saved record; AllTask comes from the chapter list.
	/// </summary>
	public	int	complete;
	public	int	AllTask;
}

/// <summary>
/// Plain holder filled by TaskConfigParsing.
/// </summary>
public class TaskConfig
{
	private int _lastNode;
	private string _firstNode;
	private int _downloadNode;

	public TaskConfig ()
	{
	}

	public int LastNode {
		get {
			return _lastNode;
		}
		set {
			_lastNode = value;
		}
	}

	public string FirstNode {
		get {
			return _firstNode;
		}
		set {
			_firstNode = value;
		}
	}

	public int DownloadNode {
		get {
			return _downloadNode;
		}
		set {
			_downloadNode = value;
		}
	}
}

public class TaskData
{
	//    1:ID
	//    2:TaskType:0 普通任务,1 结束任务
	//    3:Plan:0 消灭所有5敌人,如果是杀特定数量的，这个字段为杀的个数
	//    4:ObjectID，5000999999：小兵 ，5000885850：英雄杰克 6000kill1：特定单位如：基地等
	//    5:SubQuest 完成后解锁的任务id（两位章节，二个地图，两位任务等）
	//    6:Activate 是否激活
	//    7:TimeLimit:时间限制

	private	string	TaskID;
	private	int	TaskType;
	private	int	Plan;
	private	string	ObjectID;
	private	string	SubQuest;
	private	bool	Activate;
	private	float	TimeLimit;

	/// <summary>
	/// The values are fixed at construction, since the class exposes only getters.
	/// </summary>
	public TaskData (string TaskID, int TaskType, int Plan, string ObjectID, string SubQuest, bool Activate, float TimeLimit)
	{
		this.TaskID = TaskID;
		this.TaskType = TaskType;
		this.Plan = Plan;
		this.ObjectID = ObjectID;
		this.SubQuest = SubQuest;
		this.Activate = Activate;
		this.TimeLimit = TimeLimit;
	}

	public string GetTask {
		get {
			return TaskID;
		}
	}

	public int GetTaskType {
		get {
			return TaskType;
		}
	}

	public int GetPlan {
		get {
			return Plan;
		}
	}

	public string GetObjectID {
		get {
			return ObjectID;
		}
	}

	public string GetSubQuest {
		get {
			return SubQuest;
		}
	}

	public bool GetActivate {
		get {
			return Activate;
		}
	}

	public float GetTimeLimit {
		get {
			return TimeLimit;
		}
	}
}
