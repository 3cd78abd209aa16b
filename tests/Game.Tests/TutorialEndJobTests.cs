using Xunit;

// Jobs 23-24 as a player drives them from the start: the tutorial level CH000XA (its guide mask and
// tips), and the end of a campaign match (result panel, result reported, results screen in the menu).
public class TutorialEndJobTests
{
	// A player registered and joined to the first server, which lets him in.
	static string Join(string user) => StartRun.ToLobby.Replace("player1", user) + "tick 5\n";
	const string Mask = "Canvas2D/GuideSceneMask(Clone)";
	const string Levels = "Canvas2D/PlayerCenterPanel/UILevelSelect/levelSelectPanel/";

	[Fact]
	public void Tutorial_MaskStepsThroughItsTexts_TipsCycle()
	{
		string o = StartRun.Run(Join("rookie") + "server Fatigue ReduceFatigue OK\ntick 80\nshow " + Mask + "\nclick GameTips/mask\nshow GameTips\n"
			+ string.Concat(System.Linq.Enumerable.Repeat("click " + Mask + "/maskButton\nshow " + Mask + "\n", 6)) + "tick 150\nshow Canvas2D/QuestFadeUI(Clone)\nshow root\n"
			+ "click Canvas2D/QuestFadeUI(Clone)/ContinueButton\ntick 30\ncall Canvas2D/QuestLogUI QuestLogManager.AddQuestProgress T998\ntick 70\nshow Canvas2D/QuestFadeUI(Clone)\n");
		Assert.Contains("guideText [Text] text=\"Welcome, commander. This is your base.\"", o);
		Assert.Contains("touchText [Text] text=\"Skip...(2/4)\"", o);
		Assert.Contains("guideText [Text] text=\"Build units with these buttons.\"\n  guideArrow", o);
		Assert.Contains("guideText [Text] text=\"Good luck!\"", o);
		Assert.Contains("GuideSceneMask(Clone) (inactive)", o);
		Assert.Contains("QuestFadeText [Text] text=\"Take the oil rig, then destroy the enemy base.\"", o);
		// The enemy base keeps its objective (destroy it) until it falls.
		Assert.Contains("GREBase(Clone) [BoxCollider, building, selectedBuilding, FOWRenderers, QuestElement]", o);
		// The rig taken, the second quest is announced with its own text.
		Assert.Contains("QuestFadeText [Text] text=\"Destroy the enemy base.\"", o);
	}

	[Fact]
	public void Tutorial_NoCommandPoints_StaysInTheMenu()
	{
		string o = StartRun.Run(Join("rookie") + "server Fatigue ReduceFatigue NO\ntick 5\nshow Canvas2D/PromptPanel(Clone)\nshow \"Main Camera\"\n");
		Assert.Contains("tipText [Text] text=\"Not enough command points to start a mission.\"", o);
		Assert.DoesNotContain("loadSceneFadeObj", o);
		Assert.DoesNotContain("GuideLevelManager", o);
	}

	// The match won (what the quest log calls once the last objective is done), the service's answer
	// to the report, the result panel's button: back in the menu on the results screen.
	const string Won = StartRun.ToOilField + @"call Canvas2D/QuestLogUI QuestLogManager.MissionComplete NO
server Task CompleteLevel
tick 130
show Canvas2D/GameOverPanel
click Canvas2D/GameOverPanel/gameOverButton
tick 5
";

	[Fact]
	public void EndOfMatch_Won_ReportsTheLevel_MenuShowsTheRewards()
	{
		string o = StartRun.Run(Won + "tick 150\nshow Canvas2D/gameOverPanel\nclick Canvas2D/gameOverPanel/continueButton\nshow Canvas2D/gameOverPanel\nshow " + Levels + "levelSubPanel\n");
		Assert.Contains(">> server [Server01]: Task CompleteLevel CH001XA", o);
		Assert.Contains("gameoverText_sub [Text] text=\"Mission complete\"", o);
		Assert.Contains("overText [Text] text=\"Victory\"", o);
		Assert.Contains("rewardGoldText [Text] text=\"800\"", o);
		Assert.Contains("rewardRankText [Text] text=\"20\"", o);
		// Continue leaves the results for the campaign's levels.
		Assert.Contains("gameOverPanel (inactive) [UIGameOver]", o);
		Assert.Contains("levelNameText [Text] text=\"Oil field\"", o);
	}

	// An experience reward (the panel gives none today) counts up from the current experience, 0.
	[Fact]
	public void EndOfMatch_ExperienceReward_BarCountsUpToIt()
	{
		string o = StartRun.Run(Won.Replace("gameOverButton\n", "gameOverButton\nset GameOverData GameOverData._overRewardExp 500\n") + "tick 210\nshow Canvas2D/gameOverPanel/expBar\n");
		Assert.Contains("processText [Text] text=\"500/10000\"", o);
	}

	[Fact]
	public void EndOfMatch_ContinueWhileCounting_ShowsTheRewardsInFull()
	{
		string o = StartRun.Run(Won + "click Canvas2D/gameOverPanel/continueButton\nshow Canvas2D/gameOverPanel\n");
		Assert.Contains("gameOverPanel [UIGameOver]", o);
		Assert.Contains("rewardGoldText [Text] text=\"800\"", o);
		Assert.Contains("rewardRankText [Text] text=\"20\"", o);
	}
}
