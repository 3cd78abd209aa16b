using UnityEngine;
using PlayerIOClient;

public class ManagerInitDataTools : MonoBehaviour {
	public bool isNetworkTest;
	/// <summary>
	/// Runs in Awake so the managers hold their data before any Start method reads it.
	/// </summary>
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
        
		DataGenerator tempDG = new DataGenerator();
		// The file must hold every key read below; a missing key makes the indexer throw and stops
		// the setup.
		string fixtures = System.Environment.GetEnvironmentVariable("GAME_FIXTURES_PATH");
		tempDG.CreateBaseData(fixtures, "unitytestgame.json");
		
		
		// The array order is the order DataManger.initialization receives, so keep the slots
		// fixed.
		DatabaseObject[] TD = new DatabaseObject[7];
		TD[0] = tempDG.testData["DataBase"];
		TD[1] = tempDG.testData["unitDataCollection"];
		TD[2] = tempDG.testData["PreData"];
		TD[3] = tempDG.testData["testuser03"];
		TD[4] = tempDG.testData["AttackScenario"];
		TD[5] = tempDG.testData["UnitsCreateData"];
		TD[6] = tempDG.testData["ChargeItem"];
		
		// The config is saved before initialization, which may read it.
		DataManger.instance.SaveConfig(tempDG.testData["GameConfig"]);
		DataManger.instance.initialization (TD, null);

        // A fresh generator keeps TasksState keys apart from the first file, so a shared name like
        // testuser03 cannot make Add throw.
        tempDG = new DataGenerator();
        tempDG.CreateBaseData(fixtures, "TasksState.json");
        TaskDataManage.instance.initialization(tempDG.testData["Task"]);
        TD = new DatabaseObject[6];
        TD[0] = tempDG.testData["CH001_Task"];
        TD[1] = tempDG.testData["CH001_LevelConfig"];
        TD[2] = tempDG.testData["CH001_EnemyList"];
        TD[3] = tempDG.testData["CH001_Additional"];
        TD[4] = tempDG.testData["CH001_TaskList"];
        TD[5] = tempDG.testData["testuser03"];
        TaskDataManage.instance.UpdateTaskData(TD);
        SelectArmyList.instance.SelectArmyArray.Add("U001");
        SelectArmyList.instance.SelectArmyArray.Add("U002");
    }

    void Start()
    {
        SkillManager.instance.SetSingleInit();
    }
}
