using Xunit;

// Jobs 23-24 as a player drives them from the start: the tutorial level CH000XA (its guide mask and
// tips), and the end of a campaign match (result panel, result reported, results screen in the menu).
public class TutorialEndJobTests
{
	// A player registered and joined to the first server, which lets him in.
	static string Join(string user) => StartRun.RegisterPlayer1.Replace("player1", user) + @"click Canvas2D/ServerPanel/serverListGroup/ServerItem(Clone)/JoinButton
tick 5
server Start OK
tick 5
";
	const string Mask = "Canvas2D/GuideSceneMask(Clone)";
	const string Levels = "Canvas2D/PlayerCenterPanel/UILevelSelect/levelSelectPanel/";

	// player1 starts campaign level CH001XA (Oil field) from level select and closes its briefing.
	static readonly string Mission = Join("player1") + @"click Canvas2D/PlayerCenterPanel/UILobby/battleButton
click Canvas2D/PlayerCenterPanel/UILobby/selectGameModelPanel/singlePlayButton
click " + Levels + @"levelChpterPanel/levelChapterParent/LevelChapterSingleUI(Clone)/chapterButton
click " + Levels + @"levelStartButton
tick
click " + Levels + @"levelSubPanel/levelSubParent/LevelSubSingleUI(Clone)[0]/levelButton
click " + Levels + @"levelStartButton
server Fatigue ReduceFatigue OK
tick 90
call Canvas2D/QuestFadeUI(Clone) QuestDialogAnim.PlayAnimationBack
tick 30
";

	[Fact]
	public void Tutorial_MaskStepsThroughItsTexts_TipsCycle()
	{
		string o = StartRun.Run(Join("rookie") + "server Fatigue ReduceFatigue OK\ntick 80\nshow " + Mask + "\nclick GameTips/mask\nshow GameTips\n"
			+ string.Concat(System.Linq.Enumerable.Repeat("click " + Mask + "/maskButton\nshow " + Mask + "\n", 6)) + "tick 150\nshow Canvas2D/QuestFadeUI(Clone)\n");
		Assert.Contains("guideText [Text] text=\"Welcome, commander. This is your base.\"", o);
		Assert.Contains("touchText [Text] text=\"Skip...(2/4)\"", o);
		Assert.Contains("guideText [Text] text=\"Build units with these buttons.\"\n  guideArrow", o);
		Assert.Contains("guideText [Text] text=\"Good luck!\"", o);
		Assert.Contains("GuideSceneMask(Clone) (inactive)", o);
		Assert.Contains("QuestFadeText [Text] text=\"Take the oil rig, then destroy the enemy base.\"", o);
	}

	[Fact]
	public void Tutorial_NoCommandPoints_StaysInTheMenu()
	{
		string o = StartRun.Run(Join("rookie") + "server Fatigue ReduceFatigue NO\ntick 5\nshow Canvas2D/PromptPanel(Clone)\nshow \"Main Camera\"\n");
		Assert.Contains("tipText [Text] text=\"Not enough command points to start a mission.\"", o);
		Assert.DoesNotContain("loadSceneFadeObj", o);
		Assert.DoesNotContain("GuideLevelManager", o);
	}

	[Fact]
	public void EndOfMatch_Won_ReportsTheLevel_MenuShowsTheRewards()
	{
		string o = StartRun.Run(Mission + @"call Canvas2D/QuestLogUI QuestLogManager.MissionComplete NO
server Task CompleteLevel
tick 130
show Canvas2D/GameOverPanel
click Canvas2D/GameOverPanel/gameOverButton
tick 5
click Canvas2D/gameOverPanel/continueButton
show Canvas2D/gameOverPanel
");
		Assert.Contains(">> server [Server01]: Task CompleteLevel CH001XA", o);
		Assert.Contains("gameoverText_sub [Text] text=\"Mission complete\"", o);
		Assert.Contains("overText [Text] text=\"Victory\"", o);
		Assert.Contains("rewardGoldText [Text] text=\"800\"", o);
		Assert.Contains("rewardRankText [Text] text=\"20\"", o);
	}

	[Fact]
	public void EndOfMatch_BaseLost_DefeatWithoutReport()
	{
		string o = StartRun.Run(Mission + @"call root/USABase building.takeDamage 20000
tick 100
show Canvas2D/GameOverPanel
click Canvas2D/GameOverPanel/gameOverButton
tick 5
show Canvas2D/gameOverPanel
");
		Assert.Contains("gameoverText_sub [Text] text=\"Mission failed\"", o);
		Assert.Contains("overText [Text] text=\"Defeat\"", o);
		Assert.DoesNotContain("CompleteLevel", o);
	}
}
