/*
 * Each script starts with the stored records (db lines), so they exist before login. ToLobby and
 * the clicks into single play, chapter 1 and its start button follow, then the test's own lines,
 * run clean under a locale. Start adds the lines that start a level and give the server's fatigue
 * reply. Time then runs by ticks, 30 to a second, and the battle is driven by call lines on
 * objects under root.
 */
using System.Text.Json;
using Xunit;

// Jobs 10 (level select), 15 (mission set-up) and 16 (objectives), run from the start: player1
// registers, joins the server, opens the campaign from the lobby and picks chapter 1, whose node
// (Normandy) opens its levels: Oil field (CH001XA, complete) and Village (CH001XB, picked). What the
// server stores is typed with `db` first; targets rescued, captured or destroyed by the battle are
// driven through the handlers such a hit or capture calls.
public class CampaignJobTests
{
	const string Levels = "Canvas2D/PlayerCenterPanel/UILevelSelect/levelSelectPanel/";
	const string Dialog = "Canvas2D/QuestFadeUI(Clone)";
	/// <summary>
	/// Closes the objective dialog and waits 20 ticks before the next line runs.
	/// </summary>
	const string Continue = "click " + Dialog + "/ContinueButton\ntick 20\n";

	static string Run(string stored, string script, string locale = "en_US.UTF-8")
		=> StartRun.RunClean(stored + StartRun.ToLobby + $@"tick 5
click Canvas2D/PlayerCenterPanel/UILobby/battleButton
click Canvas2D/PlayerCenterPanel/UILobby/selectGameModelPanel/singlePlayButton
tick
show {Levels}levelChpterPanel
click {Levels}levelChpterPanel/levelChapterParent/LevelChapterSingleUI(Clone)/chapterButton
tick
show {Levels}levelDetailTextObj
click {Levels}levelStartButton
tick
" + script, null, locale);

	// Starts the level picked last and lets the server take one command point.
	static string Start(string level) => (level == null ? "" : $"click {Levels}levelSubPanel/levelSubParent/LevelSubSingleUI(Clone)[{level}]/levelButton\n")
		+ $"click {Levels}levelStartButton\ntick 5\nshow \"Main Camera\"\nserver Fatigue ReduceFatigue OK\ntick 30\n";

	[Fact]
	public void LevelSelect_ShowsChapterNodeAndLevels_StartsTheVillageInFightScene()
	{
		// The call line reads loading notice 0, whose "= Tip:" line is checked below.
		string output = Run("", $"show {Levels}levelSubPanel\nshow {Levels}levelMissionEnemyObj/levelMissioParent\ncall \"Main Camera\" LoadSceneFadeTool.GetNoticeText 0\n"
			+ Start(null) + "show Manager\n");
		foreach (string text in new[] { "chapterNameText [Text] text=\"Chapter 1: Beachhead\"", "processText [Text] text=\"1/2\"",
			"Normandy</color>\\nLand on the coast", "levelNameText [Text] text=\"Oil field\"", "levelNameText [Text] text=\"Village\"",
			"missionText [Text] text=\"Rescue the prisoners\"", "missionText [Text] text=\"Destroy the enemy base\"",
			">> server [Server01]: UserCode ReduceFatigue", "sceneNameText [Text] text=\"Village\"", "Manager [ScenarioReduction",
			"= Tip: build units at your base to reinforce your squads." })
			Assert.Contains(text, output);
	}

	[Fact]
	public void LevelStart_WithNoCommandPointsLeft_IsRefused()
	{
		// R003 holds the command points (10 in a new player's record). At 0, the start button
		// gives the prompt and no ReduceFatigue request reaches the server.
		string output = Run("db GameData simpleplayer1 Resource.R003 0\n", $"click {Levels}levelStartButton\ntick\nshow Canvas2D/PromptPanel(Clone)\n");
		Assert.Contains("tipText [Text] text=\"Not enough command points to start a mission.\"", output);
		Assert.DoesNotContain("ReduceFatigue", output);
	}

	[Fact]
	public void MissionSetup_RebuildsTheVillageFromItsSceneConfig_AndLoadsItsWaypoints()
	{
		// show root prints the rebuilt scene tree; the call prints the three points of Way_02.
		string output = Run("", Start(null) + "show root\ncall Manager SceneWayPointManager.LoadWayPointByIndex Way_02\n");
		foreach (string text in new[] { "Prisoners [QuestElement]", "GREBase(Clone) [BoxCollider, building, selectedBuilding, FOWRenderers, QuestElement]",
			"Convoy [QuestElement]", "EnemySquad [AITeamControll]", "EnemyCommand [AIBuildManager", "= (120.0, 0.0, 120.0), (140.0, 0.0, 110.0), (150.0, 0.0, 105.0)" })
			Assert.Contains(text, output);
	}

	[Fact]
	public void MissionSetup_UnderACommaDecimalLocale_ReadsTheSceneConfigsPoints()
	{
		// The stored scene config writes its numbers with a decimal point; en-DE writes 150,5.
		string config = """{"SceneTree":{"hasSceneTree":true,"root":{"USABase":{"Parent":["root"],"Transform":{"isKeep":false,"Prefab":"USABase","posX":"150.5","posY":"0","posZ":"100","rotX":"0","rotY":"0","rotZ":"0","scaleX":"1","scaleY":"1","scaleZ":"1","SiblingIndex":"0"}}}},"Active":{},"Way":{"Way_02":{"0":{"PosX":"120","PosY":"0","PosZ":"120.5"}}}}""";
		string output = Run("db Config CH001XB . " + JsonSerializer.Serialize(new { json = config }) + "\n",
			Start(null) + "call root/USABase Transform.get_position\ncall Manager SceneWayPointManager.LoadWayPointByIndex Way_02\n", "en_DE.UTF-8");
		// Vector3 prints with the current culture, hence the commas. Here 150,5 shows the text was
		// read as 150.5, where a culture-bound parse of "150.5" under en-DE would give 1505.
		Assert.Contains("= (150,5, 0,0, 100,0)", output);
		Assert.Contains("= (120,0, 0,0, 120,5)", output);
	}

	[Fact]
	public void LockedLevel_IsNotSetUp()
	{
		// Only CH000XA and CH001XA are unlocked, so the Village button (index 1) is refused.
		// Calling SceneChange directly returns False and shows the load-failed prompt, with no
		// fade object and no fatigue request.
		string output = Run("db TasksState simpleplayer1 Unlock [\"CH000XA\",\"CH001XA\"]\n", $@"click {Levels}levelSubPanel/levelSubParent/LevelSubSingleUI(Clone)[1]/levelButton
call ""Main Camera"" SceneManagement.SceneChange CH001XB
tick
show Canvas2D/PromptPanel(Clone)
show ""Main Camera""
");
		Assert.Contains("levelButton can't be clicked now", output);
		Assert.Contains("= False", output);
		Assert.Contains("tipText [Text] text=\"Failed to load the mission data.\"", output);
		Assert.DoesNotContain("loadSceneFadeObj", output);
		Assert.DoesNotContain("ReduceFatigue", output);
	}

	[Fact]
	public void Objectives_RescueEscortAndDestroy_WinTheVillage()
	{
		// At 30 ticks a second: 900 ticks (30 s) into the escort the log shows 1/3, and 525 more
		// make 1425 ticks, or 47.5 s, for 2/3. Another 465 ticks make 63 s before the next
		// continue; the 100000-damage hit on the enemy base and 150 ticks (5 s) then lead to the
		// game-over panel.
		string output = Run("", Start(null) + $@"tick 90
show {Dialog}
{Continue}show Canvas2D/QuestLogUI
call root/Prisoners QuestElement.AddQuestProgress
tick 90
{Continue}tick 900
show Canvas2D/QuestLogUI
tick 525
show Canvas2D/QuestLogUI
tick 465
{Continue}call root/GREBase(Clone) building.takeDamage 100000
tick 150
show Canvas2D/GameOverPanel
");
		// The convoy waits 3 s at each waypoint, so 47.5 s into the escort it has not reached the last one yet.
		foreach (string text in new[] { "QuestFadeText [Text] text=\"Rescue the prisoners\"", "Rescue the prisoners <color=#ffffff>(0/1)</color>",
			"Escort the convoy <color=#ffffff>(1/3)</color>", "Escort the convoy <color=#ffffff>(2/3)</color>", "Mission Complete!T112", "Mission Complete!T113",
			">> server [Server01]: Task CompleteLevel CH001XB", "gameoverText [Text] text=\"Victory\"" })
			Assert.Contains(text, output);
	}

	[Fact]
	public void Objectives_BaseLostWhileDefending_FailsTheOilField()
	{
		// Start("0") picks the first level, the Oil field. HoldPoint is captured through
		// CaptureBuilding, then the player's own base is hit for 100000 while the defence still
		// stands at 0/1.
		string output = Run("", Start("0") + $@"tick 90
{Continue}call root/HoldPoint QuestElement.CaptureBuilding
tick 90
{Continue}show Canvas2D/QuestLogUI
call root/USABase building.takeDamage 100000
tick 90
show Canvas2D/GameOverPanel
");
		// In the log, the capture reads as complete and the defence as still open, on the next
		// line.
		Assert.Contains("Capture the oil rig <color=#09F738>Mission complete</color>\\n    Defend your base against the attack <color=#ffffff>(0/1)</color>", output);
		Assert.Contains("Mission Failed!T102", output);
		Assert.Contains("gameoverText [Text] text=\"Defeat\"", output);
	}
}
