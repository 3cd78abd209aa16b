using System.Collections.Generic;
using System.Reflection;
using NetworkDataManagement;
using UnityEngine;
using UnityEngine.UI;

// The part of the campaign battle scene that building and commanding units run in: the match's
// managers, the camera, the UI bars they fill, the spawn point, one unit type's data and prefab.
static class FightSetup
{
	public const string Unit = "Marine_troop";
	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

	public static void Load(string scene)
	{
		GameNetworkType.instance.gameType = GameNetworkType.GNType.Type_Single;
		// What the service's data would hold (TaskDataManage and DataManger keep it private): the
		// mission's config (300 money), an army with no build buttons (the tests start the items),
		// and one unit type, a squad of 3 costing 120 and built in 1 s.
		var tasks = (TaskDataContainer)typeof(TaskDataManage).GetField("taskDataContainer", Private).GetValue(TaskDataManage.instance);
		tasks.ManagerConfigs["T4"] = new ManagerConfig { startingMoney = 300, defaultArmyNumber = 5 };
		TaskDataManage.instance.Mission = "T4";
		SelectArmyList.instance.SelectArmyArray.Clear();
		var data = new DataStorageManagement();
		data.UnitList["CreateUnit"] = new List<string> { Unit };
		data.UnitBaseDataCollection[Unit] = new UnitBaseData { UID = "U001", BuildTime = 1, ModelName = Unit, name = Unit, TeamUnit = 3 };
		data.UserUnitStats["U001"] = new UnitDataCollection(100, 10);
		data.UserUnitStats["U001"].Attribute["P007"] = 120f;
		data.UserUnitStats["U001"].Ratio["P007"] = 0f;
		typeof(DataManger).GetField("dataStorage", Private).SetValue(DataManger.instance, data);
		typeof(DataManger).GetField("dataAdapter", Private).SetValue(DataManger.instance, new DataAdapterManagement());

		// The unit's combat data is not loaded here, so its own update (unitManager) stays off.
		GameObject unit = EngineHost.NewPrefab("USA/" + Unit);
		foreach (System.Type t in new[] { typeof(Seeker), typeof(Pathfinding.RVO.RVOController), typeof(Movement), typeof(FollowMove), typeof(selected), typeof(unitManager) })
			unit.AddComponent(t);
		unit.GetComponent<unitManager>().enabled = false;
		GameObject teamButton = EngineHost.NewPrefab("models/SceneUI/teamButtonPrefb");
		foreach (System.Type t in new[] { typeof(Image), typeof(Button), typeof(TeamButton) })
			teamButton.AddComponent(t);

		EngineHost.RegisterScene(scene, () =>
		{
			new GameObject("PlayerBornPos").transform.position = new Vector3(0, 0, 20);
			foreach (System.Type t in new[] { typeof(manager), typeof(itemDataBase), typeof(formTools), typeof(selectedManager), typeof(gui), typeof(ActingManager), typeof(GameEventHandle), typeof(GameOverPanel) })
				new GameObject(t.Name).AddComponent(t);
			GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
			cam.transform.SetParent(new GameObject("CameraRig").transform);
			cam.AddComponent<Camera>();
			cam.AddComponent<FOWEffect>();
			cam.AddComponent<mainCamera>();
			new GameObject("mmCamera") { tag = "mmCamera" }.AddComponent<FOWEffect>();
			// The UI objects that UIGeneratorControll and TeamButton find by name.
			GameObject bar = new GameObject("Canvas");
			bar.AddComponent<UIGeneratorControll>();
			Child(bar, "BuildingUnitsList");
			Child(bar, "BuildingUnitsMask");
			Child(Child(bar, "TeamScroll"), "TeamScrollBaseParent");
			Child(bar, "MoneyLabel").AddComponent<Text>();
			GameObject all = Child(bar, "AllSelectButton");
			all.AddComponent<Button>();
			Child(all, "Label").AddComponent<Text>();
		});
		EngineHost.LoadScene(scene);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<RectTransform>().SetParent(parent.transform, false);
		return go;
	}
}
