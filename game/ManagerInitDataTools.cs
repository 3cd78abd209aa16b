/*
 * Sets up managers with fixture data for tests, without a server. Awake picks single or network
 * mode and loads unitytestgame.json from the directory named by GAME_FIXTURES_PATH. It passes the
 * named top-level objects to DataManger in a fixed array order. It then loads TasksState.json into
 * TaskDataManage and preselects two army entries. Start calls SkillManager.SetSingleInit, which
 * runs after every Awake has finished.
 */
using UnityEngine;
using PlayerIOClient;

public class ManagerInitDataTools : MonoBehaviour {
	public bool isNetworkTest;
	void Awake(){
		if (!isNetworkTest) {
			GameNetworkType.instance.gameType = GameNetworkType.GNType.Type_Single;
			TaskDataManage.instance.Mission = "CH001XA";
		} else {
			GameNetworkType.instance.gameType = GameNetworkType.GNType.Type_Network;
			YaHooNetworkManager.instance.UserID = "testuser01";
			YaHooNetworkManager.instance.teamColor.Add("testuser01", 0);
			YaHooNetworkManager.instance.teamColor.Add("testuser02", 3);
		}
        
		DataGenerator dataGenerator = new DataGenerator();
		// If the variable is unset this returns null, and that null is passed to CreateBaseData as
		// the path.
		string fixtures = System.Environment.GetEnvironmentVariable("GAME_FIXTURES_PATH");
		dataGenerator.CreateBaseData(fixtures, "unitytestgame.json");
		
		
		// Each lookup below throws KeyNotFoundException if the fixture lacks that key. The slot
		// order is the order passed to initialization.
		DatabaseObject[] dataObjects = new DatabaseObject[7];
		dataObjects[0] = dataGenerator.testData["DataBase"];
		dataObjects[1] = dataGenerator.testData["unitDataCollection"];
		dataObjects[2] = dataGenerator.testData["PreData"];
		dataObjects[3] = dataGenerator.testData["testuser03"];
		dataObjects[4] = dataGenerator.testData["AttackScenario"];
		dataObjects[5] = dataGenerator.testData["UnitsCreateData"];
		dataObjects[6] = dataGenerator.testData["ChargeItem"];
		
		// The GameConfig entry is saved before initialization runs.
		DataManger.instance.SaveConfig(dataGenerator.testData["GameConfig"]);
		DataManger.instance.initialization (dataObjects, null);

        // A fresh generator keeps keys found in both files, such as testuser03, from colliding in
        // Dictionary.Add.
        dataGenerator = new DataGenerator();
        dataGenerator.CreateBaseData(fixtures, "TasksState.json");
        TaskDataManage.instance.initialization(dataGenerator.testData["Task"]);
        dataObjects = new DatabaseObject[6];
        dataObjects[0] = dataGenerator.testData["CH001_Task"];
        dataObjects[1] = dataGenerator.testData["CH001_LevelConfig"];
        dataObjects[2] = dataGenerator.testData["CH001_EnemyList"];
        dataObjects[3] = dataGenerator.testData["CH001_Additional"];
        dataObjects[4] = dataGenerator.testData["CH001_TaskList"];
        dataObjects[5] = dataGenerator.testData["testuser03"];
        TaskDataManage.instance.UpdateTaskData(dataObjects);
        SelectArmyList.instance.SelectArmyArray.Add("U001");
        SelectArmyList.instance.SelectArmyArray.Add("U002");
    }

    void Start()
    {
        SkillManager.instance.SetSingleInit();
    }
}
