/*
 * A singleton that holds chapter task data and the user's progress, and manages scene config files
 * cached under persistentDataPath. Chapter data is fetched through yahooNetwork into a
 * TaskDataContainer, parsed by TaskDataAnalysis and read through getters keyed by task, level or
 * the current Mission. UpdateTask refreshes only user progress and reports the result through
 * ListeningHandler. The scene-config part compares a server JSON manifest with the saved local
 * copy, lists entries to download, writes them and loads one into _sceneConfig. ComparisonConfig
 * has to run before the create and open methods, because they read the _netConfig it sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using LitJson;
public class TaskDataManage
{
    public delegate void EventHandler(int key);
    /// <summary>
    /// Handlers receive 0 after a successful user-data refresh and 1 on "error".
    /// </summary>
    public event EventHandler ListeningHandler;

    private TaskDataContainer taskDataContainer = new TaskDataContainer();  //管理数据
    private TaskDataAnalysis taskDataAnalysis = new TaskDataAnalysis();     //解析数据
    private List<string> _selectMissonNodeKeys = new List<string>();  //记录章节下节点信息

    private int LastLayer = 0;  //存储最后一层

    /// <summary>
    /// The keys form a stack of the selected node path. A key already present is not added again,
    /// and the two methods below work on the end of the list, so they must not be called when it is
    /// empty.
    /// </summary>
    public void AddNodeKey(string nodeKey)
    {
        if (!_selectMissonNodeKeys.Contains(nodeKey))
        {
            _selectMissonNodeKeys.Add(nodeKey);
        }
    }
    public void RemoveLastNodeKey()
    {
        _selectMissonNodeKeys.RemoveAt(_selectMissonNodeKeys.Count - 1);
    }
    public string GetLastNodeKey()
    {
        return _selectMissonNodeKeys[_selectMissonNodeKeys.Count - 1];
    }

    /// <summary>
    /// Eager static instance; the private constructor below keeps other code from creating more.
    /// </summary>
    public static readonly TaskDataManage instance = new TaskDataManage();

    private string _mission;       //记录当前关卡
    public string Mission
    {
        get { return _mission; }
        set { _mission = value; }
    }

    private TaskDataManage() { }

    #region 数据更新
    public void UpdateTask()
    {
        // Requests the current user's object from "TasksState"; the outcome key arrives in
        // UpdateParsing.
        yahooNetwork.instance.GetData("TasksState", yahooNetwork.instance.myClient.ConnectUserId, new CallBackDataBase(UpdateParsing));
    }
    public void UpdateParsing(string key, PlayerIOClient.DatabaseObject obj)
    {
        // Only "OK" and "error" are handled; any other key raises no event. On "OK", the unlock
        // and complete sets are cleared before parsing so stale entries do not survive.
        switch (key)
        {
            case "OK":
                ClearUserData();
                taskDataAnalysis.UserDataParsing(taskDataContainer.UserRecord, taskDataContainer.TaskList, taskDataContainer.UserUnlock, taskDataContainer.UserComplete, obj);
                if (ListeningHandler != null)
                {
                    ListeningHandler(0);
                }
                break;
            case "error":
                if (ListeningHandler != null)
                {
                    ListeningHandler(1);
                }
                break;
        }
    }

    //加载章节数据配置
    private string _loadChapter;
    /// <summary>
    /// If this chapter is already loaded, the callback gets "OK" at once with no request.
    /// _loadChapter is set only after success, so a failed load is retried on the next call.
    /// </summary>
    public void loadChapterData(string ChapterName, CallBackSingle callback)
    {
        if (ChapterName.Equals(_loadChapter))
        {
            callback("OK");
        }
        else
        {
			// UpdateTaskData reads the result by position: obj[0] to obj[4] go to
			// loadChapterConfig and obj[5] is parsed as the user row. This key order must stay in
			// step with that.
			string[] dataKeys = new string[] { ChapterName + "_Task", ChapterName + "_LevelConfig", ChapterName + "_EnemyList", ChapterName + "_Additional", ChapterName + "_TaskList", yahooNetwork.instance.myClient.ConnectUserId };
            yahooNetwork.instance.GetData("TasksState", dataKeys, new CallBackDataBases((key, obj) =>
            {
                if (key.Equals("OK"))
                {
                    UpdateTaskData(obj);
                    _loadChapter = ChapterName;
                }
                callback(key);
            }));
        }
    }
    //数据第一次库中拿取
    public void UpdateTaskData(PlayerIOClient.DatabaseObject[] obj)
    {
        // The six chapter collections are emptied first so entries from a previously loaded
        // chapter do not mix in.
        taskDataContainer.TaskDatas.Clear();
        taskDataContainer.LevelConfig.Clear();
        taskDataContainer.EnemyLists.Clear();
        taskDataContainer.ManagerConfigs.Clear();
        taskDataContainer.Additionals.Clear();
        taskDataContainer.TaskList.Clear();
        taskDataAnalysis.loadChapterConfig(taskDataContainer.TaskDatas, taskDataContainer.LevelConfig, taskDataContainer.EnemyLists, taskDataContainer.ManagerConfigs, taskDataContainer.Additionals, taskDataContainer.TaskList, obj[0], obj[1], obj[2], obj[3], obj[4]);
        ClearUserData();
        taskDataAnalysis.UserDataParsing(taskDataContainer.UserRecord, taskDataContainer.TaskList, taskDataContainer.UserUnlock, taskDataContainer.UserComplete, obj[5]);
    }

    public void initialization(PlayerIOClient.DatabaseObject obj)
    {
        // Replaces the whole container, which drops any chapter data already loaded. _loadChapter
        // is reset with it, so a later loadChapterData for the same chapter loads it again.
        taskDataContainer = new TaskDataContainer();
        _loadChapter = null;
        taskDataAnalysis.initialization(taskDataContainer.UserRecord, taskDataContainer.Contents, obj);
    }
    #endregion

    #region  提供外界接口
    //基本数据
    //GetData(taskID, DATAType)
    public object GetData(string TID, TaskDataType type)
    {
        // Returns one field of the task, boxed, so callers cast it; a type not listed returns
        // null.
        switch (type)
        {
            case TaskDataType.TaskType:
                return taskDataContainer.TaskDatas[TID].GetTaskType;
            case TaskDataType.Plan:
                return taskDataContainer.TaskDatas[TID].GetPlan;
            case TaskDataType.ObjectID:
                return taskDataContainer.TaskDatas[TID].GetObjectID;
            case TaskDataType.SubQuest:
                return taskDataContainer.TaskDatas[TID].GetSubQuest;
            case TaskDataType.Activate:
                return taskDataContainer.TaskDatas[TID].GetActivate;
            case TaskDataType.TimeLimit:
                return taskDataContainer.TaskDatas[TID].GetTimeLimit;
            default:
                return null;
        }
    }

    public List<string> GetList()
    {
        return taskDataContainer.Contents;
    }
    public List<string> GetList(string key)
    {
        // Returns null rather than throwing when the key has no list.
        if (taskDataContainer.TaskList.ContainsKey(key))
        {
            return taskDataContainer.TaskList[key];
        }
        else
        {
            return null;
        }
    }

    //用户数据
    public bool isUnlock(string key)
    {
        if (taskDataContainer.UserUnlock.Contains(key))
        {
            return true;
        }
        return false;
    }
    public bool isComplete(string key)
    {
        if (taskDataContainer.UserComplete.Contains(key))
        {
            return true;
        }
        return false;
    }
    public void ClearUserData()
    {
        // Only the unlock and complete sets are cleared; UserRecord is left as it is.
        taskDataContainer.UserComplete.Clear();
        taskDataContainer.UserUnlock.Clear();
    }

    public List<string> GetUserDownloadData() { return null; }
    public List<string> GetHaveDownloaded() { return null; }

    #endregion

    #region 任务数据
    public void itemComplete(string key)
    {
        // Only sends the completion to the server; UserComplete is not changed here, so isComplete
        // reflects it after the next UpdateParsing.
        yahooNetwork.instance.sendMessage("Task", new object[] { "CompleteLevel", key });
    }
    public int[] GetIntegrity(string key)           //任务完成
    {
        // Element 0 is the completed count and element 1 the total, e.g. {3, 10} for 3 of 10
        // tasks.
        int[] integrity = new int[2];
        integrity[0] = taskDataContainer.UserRecord[key].complete;
        integrity[1] = taskDataContainer.UserRecord[key].AllTask;
        return integrity;
    }
    public Dictionary<string, LevelConfigData> getLevelData()
    {
        return taskDataContainer.LevelConfigDatas;
    }
	public bool setLevelData(string key)
    {
        // Cleared before the lookup, so a missing key leaves the parsed level data empty and
        // returns false.
        taskDataContainer.LevelConfigDatas.Clear();
        if (taskDataContainer.LevelConfig.ContainsKey(key))
        {
            taskDataAnalysis.LevelConfigDataParsing(taskDataContainer.LevelConfigDatas, taskDataContainer.LevelConfig[key]);
			return true;
        }
		return false;
    }

	public void LevelConfigClear(){
		taskDataContainer.LevelConfigDatas.Clear ();
	}
    public Dictionary<string, ScenePath> GetScenePath()
    {
        return taskDataContainer.ScenePaths;
    }
    public String[] getEnemyList(string key)
    {
        return taskDataContainer.EnemyLists[key];
    }
    #endregion

    //语言
    #region 语言
    private JsonData _sceneConfig;

    private JsonData _netConfig;        //服务器数据
    private JsonData _myConfig;         //本地配置文件

    public JsonData GetSceneConfig()
    {
        return _sceneConfig;
    }
    public string[] ComparisonConfig(string netConfig, List<string> nodes)
    {
        // Appends to the caller's nodes list and returns it as an array. With a local
        // SceneConfig.txt, a key is listed when it is missing locally or its "version" differs;
        // e.g. server 3 against local 2 lists it, while equal versions skip it. Without the file,
        // every server key is listed.
        if (FileHelper.havePathAndFile(Application.persistentDataPath + "/assets/Scene/", "SceneConfig.txt"))
        {
            string info = FileHelper.OpenFile(Application.persistentDataPath + "/assets/Scene/", "SceneConfig.txt");
            _myConfig = JsonMapper.ToObject(info);
            _netConfig = JsonMapper.ToObject(netConfig);

            foreach (string key in _netConfig.Inst_Object.Keys)
            {
                            
                if (!((IDictionary)_myConfig).Contains(key) || (int)_netConfig[key]["version"] != (int)_myConfig[key]["version"] )
                {
                    nodes.Add(key);                
                }

               
            }
            return nodes.ToArray();
        }
        // _netConfig is set on both paths, which the create and open methods below rely on.
        _netConfig = JsonMapper.ToObject(netConfig);
        foreach (string key in _netConfig.Inst_Object.Keys)
        {
            nodes.Add(key);
        }
        return nodes.ToArray();
    }


    public void CreateNewLanguageConfig()
    {
        // Saves the whole server manifest as the local config, so the next ComparisonConfig treats
        // these versions as current.
        FileHelper.CreateFile(Application.persistentDataPath, "/assets/Scene/", "SceneConfig.txt", _netConfig.ToJson());
        _myConfig = _netConfig;
    }
    public void CreateNewLanguageTxt(string key, string node)
    {
        // The target path and name come from the server manifest for this key; a path that
        // resolves outside persistentDataPath is skipped without writing.
        string filePath = (string)_netConfig[key]["FilePath"];
        string fileName = (string)_netConfig[key]["FileName"];
        if (!IsInsideDataPath(filePath, fileName))
        {
            return;
        }
        FileHelper.CreateFile(Application.persistentDataPath, filePath, fileName, node);
    }
    public bool OpenSceneConfig(string SceneName)
    {
        // Returns false when the manifest path leaves the data folder, when OpenFile gives null,
        // or when the parsed JSON has type None.
        string filePath = (string)_netConfig[SceneName]["FilePath"];
        string fileName = (string)_netConfig[SceneName]["FileName"];
        if (!IsInsideDataPath(filePath, fileName))
        {
            return false;
        }
        string info = FileHelper.OpenFile(Application.persistentDataPath + filePath, fileName);
        if (info != null)
        {
            _sceneConfig = JsonMapper.ToObject(info);
            if (_sceneConfig.GetJsonType() != JsonType.None)
            {
                return true;
            }
        }
        return false;
    }
    private static bool IsInsideDataPath(string filePath, string fileName)
    {
        // GetFullPath collapses ".." segments, so a FilePath such as "/assets/../../x/" resolves
        // above the root and fails. The trailing separator stops a sibling folder whose name
        // merely begins with the root's name from matching. A rooted fileName replaces dir in
        // Path.Combine and is then rejected by the same check.
        string root = Path.GetFullPath(Application.persistentDataPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string dir = root + (filePath ?? string.Empty).TrimStart('/', '\\');
        string full = Path.GetFullPath(Path.Combine(dir, fileName ?? string.Empty));
        return full.StartsWith(root, StringComparison.Ordinal);
    }
    public JsonData GetWayConfig()
    {
        // Call only after OpenSceneConfig has parsed a file, since _sceneConfig starts null.
        if (_sceneConfig.Contains("Way"))
        {
            return _sceneConfig["Way"];
        }
        return null;
    }
    #endregion

    public ManagerConfig  getManagerConfig()
    {
        // This method and getAdditional both look up the current Mission, so Mission must hold a
        // key from the loaded chapter.
        return taskDataContainer.ManagerConfigs[_mission];
    }

    public object[] getAdditional()
    {
        // Element 0 is the mission's Money and element 1 its Feats.
        object[] additional = new object[2];
        additional[0] = taskDataContainer.Additionals[_mission].Money;
        additional[1] = taskDataContainer.Additionals[_mission].Feats;
        return additional;
    }
    
}
