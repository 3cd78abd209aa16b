/*
 * Rebuilds a scene at startup from a JSON config: each node either reuses an existing child under
 * the "root" object or is created from a Resources prefab with a parsed pose, and then has
 * components attached and filled. The work runs in two passes: the tree walk records nodes by
 * Target name and queues data for three component kinds, and LoadScripts adds those components
 * only after every node exists. This lets a reference point at a node created later in the walk.
 * Finally the Active section toggles children of root. Nothing is restored unless
 * SceneTree.hasSceneTree is true.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Scene难度接管功能
/// </summary>
public class ScenarioReduction : MonoBehaviour
{
    /// <summary>
    /// Start runs once when the component first becomes active; TaskDataManage.instance must
    /// already be set by then.
    /// </summary>
    private void Start()
    {
        //尝试读取配置文件
        RestoreScene(TaskDataManage.instance.GetSceneConfig());
    }

    /// <summary>
    /// 还原难度场景，根据json进行操控
    /// </summary>
    /// <param name="sceneConfig"></param>
    private void RestoreScene(JsonData sceneConfig)
    {
        //要赋值的对象
        Dictionary<string, Transform> targetPoint = new Dictionary<string, Transform>();
        //要赋值脚本的对象列表
        Dictionary<GameObject, JsonData> AIBuildManagers = new Dictionary<GameObject, JsonData>();
        // Dictionary keys are GameObjects, so each node can carry at most one queued entry per
        // component kind; Add throws on a duplicate key.
        Dictionary<GameObject, JsonData> QuestElements = new Dictionary<GameObject, JsonData>();
        Dictionary<GameObject, JsonData> AITeamControlls = new Dictionary<GameObject, JsonData>();

        //查找根节点
        GameObject root = GameObject.Find("root");
        // When this flag is false, the Active section is skipped as well, not just the tree.
        if ((bool)sceneConfig["SceneTree"]["hasSceneTree"])
        {
            //还原结构
            JsonData SceneTree = sceneConfig["SceneTree"];
            ((IDictionary)SceneTree).Remove("hasSceneTree");
            // The flag is removed first so that its boolean entry is not iterated as a parent
            // group below; this changes the JsonData object passed in.
            foreach (string faName in ((IDictionary)SceneTree).Keys)
            {
                //遍历父节点
                foreach (string name in ((IDictionary)SceneTree[faName]).Keys)
                {
                    //遍历结点名

                    //查找自设设置的父节点
                    GameObject parent = root;
                    // Parent is a path walked down from root, one Find per entry, with "root"
                    // entries skipped; e.g. ["root","A","B"] resolves to root/A/B. Each name must
                    // exist at its level, or the .gameObject access throws.
                    for (int i = 0; i < SceneTree[faName][name]["Parent"].Count; i++)
                    {
                        //排除默认root和逻辑命名
                        string pName = (string)SceneTree[faName][name]["Parent"][i];
                        if (!pName.Equals("root"))
                            parent = parent.transform.Find(pName).gameObject;
                    }

                    // isKeep true means the node already exists under the parent and only its
                    // sibling order is restored; false means it is created from a prefab.
                    Transform child;
                    //是否存在
                    if ((bool)SceneTree[faName][name]["Transform"]["isKeep"])
                    {
                        //替代默认对象属性
                        child = parent.transform.Find(name);

                        // SiblingIndex is stored as a string and parsed with int.Parse under the
                        // current culture.
                        child.SetSiblingIndex(int.Parse((string)SceneTree[faName][name]["Transform"]["SiblingIndex"]));
                    }
                    else
                    {
                        // The path is relative to a Resources folder, so Prefab "Tank" loads
                        // Resources/Prefab/Tank.
                        string prefabName = (string)SceneTree[faName][name]["Transform"]["Prefab"];
                        string prefabPath = "Prefab/" + prefabName;
                        //生成新类
                        Vector3 pos = Vector3.zero;
                        Vector3 rot = Vector3.zero;
                        // Starting at zero is harmless because all three scale components are
                        // overwritten below.
                        Vector3 scale = Vector3.zero;

                        // Numbers are stored as strings and parsed with InvariantCulture, so "1.5"
                        // reads the same on systems whose locale uses a decimal comma.
                        pos.x = float.Parse((string)SceneTree[faName][name]["Transform"]["posX"], CultureInfo.InvariantCulture);
                        pos.y = float.Parse((string)SceneTree[faName][name]["Transform"]["posY"], CultureInfo.InvariantCulture);
                        pos.z = float.Parse((string)SceneTree[faName][name]["Transform"]["posZ"], CultureInfo.InvariantCulture);

                        rot.x = float.Parse((string)SceneTree[faName][name]["Transform"]["rotX"], CultureInfo.InvariantCulture);
                        rot.y = float.Parse((string)SceneTree[faName][name]["Transform"]["rotY"], CultureInfo.InvariantCulture);
                        rot.z = float.Parse((string)SceneTree[faName][name]["Transform"]["rotZ"], CultureInfo.InvariantCulture);

                        scale.x = float.Parse((string)SceneTree[faName][name]["Transform"]["scaleX"], CultureInfo.InvariantCulture);
                        scale.y = float.Parse((string)SceneTree[faName][name]["Transform"]["scaleY"], CultureInfo.InvariantCulture);
                        scale.z = float.Parse((string)SceneTree[faName][name]["Transform"]["scaleZ"], CultureInfo.InvariantCulture);

                        // Position and Euler rotation in degrees are applied in world space, with
                        // no parent yet. The cast requires the loaded asset to be a GameObject.
                        child = ((GameObject)Instantiate(Resources.Load(prefabPath), pos, Quaternion.Euler(rot))).transform;

                        // With no parent yet, localScale equals world scale. SetParent below keeps
                        // the world pose by default, so stored pos, rot and scale are all world
                        // values.
                        child.transform.localScale = scale;
                        child.name = name;
                        child.SetParent(parent.transform);

                        // The index is set after parenting because it is relative to the new
                        // parent's children.
                        child.SetSiblingIndex(int.Parse((string)SceneTree[faName][name]["Transform"]["SiblingIndex"]));
                    }

                    if (child != null)
                    {
                        //赋值二次加工所需要的对象
                        if (SceneTree[faName][name].Contains("Target"))
                        {
                            // The Target name lets later lookups find this node; Add throws
                            // ArgumentException if two nodes share a Target name.
                            targetPoint.Add((string)SceneTree[faName][name]["Target"], child);
                        }
                        //添加脚本，复制数据
                        if (SceneTree[faName][name].Contains("Script"))
                        {
                            // building and teamControl data are applied at once; the other three
                            // kinds are only queued here.
                            SetScript(SceneTree[faName][name]["Script"], child, AIBuildManagers, QuestElements, AITeamControlls);
                        }
                    }
                }
            }
            //进行二次加工
            LoadScripts(targetPoint,AIBuildManagers, QuestElements, AITeamControlls);

            //设置激活
            foreach (string rechName in ((IDictionary)sceneConfig["Active"]).Keys)
                root.transform.Find(rechName).gameObject.SetActive((bool)sceneConfig["Active"][rechName]);
        }
    }

    /// <summary>
    /// 那些一次添加 二次加工添加组件
    /// </summary>
    /// <param name="nodeJs"></param>
    /// <param name="obj"></param>
    private void SetScript(JsonData nodeJs, Transform obj, Dictionary<GameObject, JsonData> AIBuildManagers, Dictionary<GameObject, JsonData> QuestElements, Dictionary<GameObject, JsonData> AITeamControlls)
    {
        // These three kinds are queued rather than added now because their fields refer to Target
        // names that may belong to nodes not yet built.
        if (nodeJs.Contains("AIBuildManager"))
            AIBuildManagers.Add(obj.gameObject, nodeJs["AIBuildManager"]);

        if (nodeJs.Contains("QuestElement"))
            QuestElements.Add(obj.gameObject, nodeJs["QuestElement"]);

        if (nodeJs.Contains("AITeamControll"))
            AITeamControlls.Add(obj.gameObject, nodeJs["AITeamControll"]);

        if (nodeJs.Contains("building"))
        {
            JsonData sh = nodeJs["building"];
            // GetComponent only reads, so building must already be on the prefab or the existing
            // object, or script is null when its fields are assigned.
            building script = obj.GetComponent<building>();
            script.modelName = (string)sh["modelName"];
            // The int cast on JsonData expects the JSON value to be an integer, not a string.
            script.health = (int)sh["health"];
            script.armour = (int)sh["armour"];
        }

        if (nodeJs.Contains("teamControl"))
        {
            JsonData sh = nodeJs["teamControl"];
            // Like building, teamControl must already be present; this branch fills it but never
            // adds it.
            teamControl script = obj.GetComponent<teamControl>();

            script.iconName = (string)sh["iconName"];
            script.teamUnitNum = (int)sh["teamUnitNum"];
            script.isInspectorSet = (bool)sh["isInspectorSet"];
            script.isWork = (bool)sh["isWork"];
        }
    }

    /// <summary>
    /// 根据配置文件添加组件并二次加工
    /// </summary>
    /// <param name="targetPoint"></param>
    /// <param name="AIBuildManagers"></param>
    /// <param name="QuestElements"></param>
    /// <param name="AITeamControlls"></param>
    private void LoadScripts(Dictionary<string, Transform> targetPoint, Dictionary<GameObject, JsonData> AIBuildManagers, Dictionary<GameObject, JsonData> QuestElements, Dictionary<GameObject, JsonData> AITeamControlls)
    {
        // By this point the whole tree has been walked, so targetPoint holds every Target name the
        // config declares.
        foreach (KeyValuePair<GameObject, JsonData> pair in AIBuildManagers)
        {
            GameObject obj = pair.Key;
            JsonData nodeJs = pair.Value;

            AIBuildManager script = obj.AddComponent<AIBuildManager>();
            // buildCnter is a Target name; an unknown name yields null rather than an exception.
            script.buildCnter = GetTargetPoint((string)nodeJs["buildCnter"], targetPoint);
            script.defenseRange = (int)nodeJs["defenseRange"];
            script.costMoney = (bool)nodeJs["costMoney"];
            script.defenseTeamLimit = (int)nodeJs["defenseTeamLimit"];
            script.attackTeamLimit = (int)nodeJs["attackTeamLimit"];
            script.patrolTeamLimit = (int)nodeJs["patrolTeamLimit"];

            // buildUnitCode is optional; when absent, the array keeps whatever value the newly
            // added component starts with.
            if (nodeJs.Contains("buildUnitCode"))
            {
                JsonData buildUnitCode = nodeJs["buildUnitCode"];
                script.buildUnitCode = new string[buildUnitCode.Count];
                for (int i = 0; i < buildUnitCode.Count; i++)
                {
                    script.buildUnitCode[i] = (string)buildUnitCode[i];
                }
            }

            //巡逻节点单独设置
            if (nodeJs.Contains("wayPointList"))
            {
                JsonData wayPointList = nodeJs["wayPointList"];

                // The array length matches the JSON array, and each slot gets a fresh WayPoint
                // before its fields are set.
                script.wayPointList = new AIBuildManager.WayPoint[wayPointList.Count];
                for (int i = 0; i < script.wayPointList.Length; i++)
                {
                    JsonData rpointJs = wayPointList[i];

                    script.wayPointList[i] = new AIBuildManager.WayPoint();
                    script.wayPointList[i].wayPointName = (string)rpointJs["wayPointName"];
                    script.wayPointList[i].waitingTime = (int)rpointJs["waitingTime"];
                }

            }

        }

        foreach (KeyValuePair<GameObject, JsonData> pair in QuestElements)
        {
            GameObject obj = pair.Key;
            JsonData nodeJs = pair.Value;

            QuestElement script = obj.AddComponent<QuestElement>();
            
            // Unknown names here leave null slots in defenceObj rather than shortening the array.
            if (nodeJs.Contains("defenceObj"))
            {
                JsonData defenceObjJs = nodeJs["defenceObj"];
                script.defenceObj = new Transform[defenceObjJs.Count];

                for (int i = 0; i < defenceObjJs.Count; i++)
                {
                    script.defenceObj[i] = GetTargetPoint((string)defenceObjJs[i], targetPoint);
                }
            }

            // questType is stored as an integer and cast to the enum with no range check, so a
            // number outside the named values is kept as-is.
            script.questType = (QuestLogType)(int)nodeJs["questType"];
            script.objectID = (string)nodeJs["objectID"];
            script.escortTargetPrefName = (string)nodeJs["escortTargetPrefName"];
            script.wayPointName = (string)nodeJs["wayPointName"];
            script.waitingTime = (int)nodeJs["waitingTime"];
        }

        foreach (KeyValuePair<GameObject, JsonData> pair in AITeamControlls)
        {
            GameObject obj = pair.Key;
            JsonData nodeJs = pair.Value;

            AITeamControll script = obj.AddComponent<AITeamControll>();

            script.attackObj = GetTargetPoint((string)nodeJs["attackObj"], targetPoint);
            script.defenceObj = GetTargetPoint((string)nodeJs["defenceObj"], targetPoint);
            script.teamUnitsNumber = (int)nodeJs["teamUnitsNumber"];
            script.teamUnitBuildCode = (string)nodeJs["teamUnitBuildCode"];
            script.action = (AITeamControll.TeamAction)(int)nodeJs["action"];
            script.isInspectorSet = (bool)nodeJs["isInspectorSet"];
            script.isWork = (bool)nodeJs["isWork"];
            // delayTime is the only field stored as a string, parsed with InvariantCulture like
            // the transform values; the others are native JSON ints and bools.
            script.delayTime = float.Parse((string)nodeJs["delayTime"], CultureInfo.InvariantCulture);
            script.wayPointName = (string)nodeJs["wayPointName"];
            script.waitingTime = (int)nodeJs["waitingTime"];
        }
    }

    /// <summary>
    /// 安全地获取target.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="targetPoint"></param>
    /// <returns></returns>
    private Transform GetTargetPoint(string name, Dictionary<string, Transform> targetPoint)
    {
        // A missing name returns null so callers can assign optional references directly. A null
        // name would make ContainsKey throw ArgumentNullException.
        if (targetPoint.ContainsKey(name))
            return targetPoint[name];

        return null;
    }
}
