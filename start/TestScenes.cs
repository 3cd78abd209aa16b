// The in-engine test scenes (job 30), built as their scene files would hold them: ManagerInitDataTools
// first (its Awake fills the managers from the fixtures, for a single or a network test, before any
// other component wakes), then the match objects the test drives, then the test component with the
// objects its fields name. The test's flags are fields: `set` them after `scene` and before the first
// `tick` (its Start reads them) to pick other checks.
using UnityEngine;
using UnityEngine.UI;

public static class TestScenes
{
	public static void Register()
	{
		EngineHost.RegisterScene("SceneUITest", () => Test<SceneUITest>(false).testBuildUnit = true);
		EngineHost.RegisterScene("SkillManagerTest", () =>
		{
			SkillManagerTest t = Skill<SkillManagerTest>();
			t.isFightGun = t.isFightBomber = t.isRecovery = t.isMissle = true;
		});
		// The skill comes from another player (testuser01, not this client), so a single set-up.
		EngineHost.RegisterScene("TestNetworkSkillManager", () => Skill<TestNetworkSkillManager>().isFightGun = true);
		EngineHost.RegisterScene("TeamControllTest", () =>
		{
			TeamControllTest t = Test<TeamControllTest>(false);
			t.testMove = true;
			// A squad set in the scene: it spawns its five units around itself.
			t.playerTeam = BattleScenes.At(new GameObject("playerTeam"), 20, 0, 40).AddComponent<teamControl>();
			t.playerTeam.iconName = "Marine_troop";
			t.playerTeam.isInspectorSet = t.playerTeam.isWork = true;
			Target(t.gameObject, "moveTarget", 40, 60);
			EnemyUnit("attackTarget", 0);
		});
		EngineHost.RegisterScene("TestNetworkTeamControll", () =>
		{
			TestNetworkTeamControll t = Test<TestNetworkTeamControll>(true);
			t.testDamge = true;
			// The player's squad placed in the scene: its units (level units, ids from 2011; the first
			// leads) and their squad.
			t.teamC = new GameObject("teamC").AddComponent<teamControl>();
			t.teamC.isWork = true;
			for (int i = 0; i < 5; i++)
			{
				GameObject u = BattleScenes.At(BattleScenes.Spawn("USA/Marine_troop", "Marine_troop"), 100 + 2 * i, 0, 60);
				u.GetComponent<unitManager>().SetAIData(1);
				Owner(u, "testuser01", 2011 + i);
				u.AddComponent<teamUnit>().teamController = t.teamC;
				t.teamC.teamUnits.Add(u);
			}
			Target(t.gameObject, "targetPos", 120, 80);
			EnemyUnit("targetObj", 3001);
		});
		EngineHost.RegisterScene("TestManagerDataInitTool", () =>
		{
			Network();
			EngineHost.Place<TestManagerDataInitTool>(GameObject.Find("Manager")).isSetDefaultUI = true;
		});
		EngineHost.RegisterScene("TestQuestLog", () => Test<TestQuestLog>(false).gameObject.AddComponent<GuideManager>());
		EngineHost.RegisterScene("TestQuestLog2", () => EngineHost.Place<TestQuestLog2>(new GameObject("TestQuestLog2")));
		// A button wired to the buff test's handler.
		EngineHost.RegisterScene("TestBuff", () =>
		{
			GameObject canvas = BattleScenes.Go(null, "Canvas", typeof(Canvas));
			TestBuff buff = EngineHost.Place<TestBuff>(canvas);
			BattleScenes.Go(canvas, "TestBuffButton", typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddPersistentListener(buff, "TestBuffButton");
		});
	}

	// The set-up, the level, and the test's own object.
	static T Test<T>(bool network) where T : Component
	{
		if (network) Network();
		else
		{
			Tools(false);
			Level();
		}
		return EngineHost.Place<T>(new GameObject(typeof(T).Name));
	}

	static void Tools(bool network) => new GameObject("ManagerInitDataTools").AddComponent<ManagerInitDataTools>().isNetworkTest = network;

	// The online match scene with the network set-up (its managers wake after the set-up's).
	static void Network()
	{
		Tools(true);
		BattleScenes.Battle(true);
	}

	// A campaign level as its scene file holds it (the level's objects placed, not rebuilt from a
	// scene config): the match's managers, music, ground and the player's base.
	static void Level()
	{
		BattleScenes.Go(null, "Manager", typeof(GameEventHandle), typeof(formTools), typeof(textureOverlays), typeof(ActingManager), BattleScenes.Script("AttackManager"),
			typeof(DamageManager), typeof(selectedManager), typeof(itemDataBase), typeof(UIGeneratorControll), typeof(manager), typeof(gui), typeof(SkillManager), typeof(LevelAIManager))
			.GetComponent<textureOverlays>().maskColor = new Color(0f, 0f, 0f, 0.5f);
		BattleScenes.Music();
		BattleScenes.Go(null, "EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
		BattleScenes.Ground();
		BattleScenes.At(BattleScenes.Spawn("Prefab/USABase", "USABase"), 20, 0, 20);
	}

	// A skill test: the run starts at startPoint and ends at endPoint.
	static T Skill<T>() where T : Component
	{
		T t = Test<T>(false);
		Target(t.gameObject, "startPoint", 30, 40);
		Target(t.gameObject, "endPoint", 30, 80);
		return t;
	}

	static void Target(GameObject test, string name, float x, float z) => BattleScenes.At(BattleScenes.Go(test, name), x, 0, z);

	// An enemy unit with the level's unit data (testuser02's online), for the test's field of that name.
	static void EnemyUnit(string name, int id)
	{
		GameObject u = BattleScenes.At(BattleScenes.Spawn("GER/Marine_troop", name), 120, 0, 120);
		u.GetComponent<unitManager>().SetAIData(1);
		Owner(u, "testuser02", id);
	}

	static void Owner(GameObject unit, string owner, int id)
	{
		unit.GetComponent<NetworkViewOBJ>().myOwnerID = owner;
		unit.GetComponent<NetworkViewOBJ>().networkViewID = id;
	}
}
