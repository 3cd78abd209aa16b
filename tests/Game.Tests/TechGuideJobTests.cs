/*
 * Runs scripted sessions against the tech tree and the lobby tutorials, checking the transcript
 * for panel dumps and the messages sent to the server. Scripts are built from shared prefixes: db
 * writes to the player's record, the route to the lobby, and optionally opening the tech tree and
 * waiting. Most steps pair a request with its reply: a click sends a message, a db write stores
 * what the server would keep, and the typed reply makes the game reload and redraw. Tutorial
 * progress is traced through the UserCode CourseSchedule messages the game sends when a tutorial
 * ends.
 */
using Xunit;

// Jobs 9 (tech tree) and 12 (lobby tutorials), run from the start: player1 registers, joins the
// server and reaches the lobby (its record has tutorials A-C done, so D runs next); server replies
// are typed.
public class TechGuideJobTests
{
	const string Lobby = StartRun.ToLobby + "tick 30\n";
	/// <summary>
	/// Opens the tech tree and waits 30 ticks so the panel is ready for the next click.
	/// </summary>
	const string Tech = "click Canvas2D/PlayerCenterPanel/UILobby/techButton\ntick 30\n";
	const string Tree = "Canvas2D/PlayerCenterPanel/UITechTree/";
	/// <summary>
	/// Prefix for writes to simpleplayer1's stored record; the key and value follow.
	/// </summary>
	const string Db = "db GameData simpleplayer1 ";
	const string Slots = "Canvas2D/PlayerCenterPanel/UILobby/buttomTabParent/SelectArmyItem(Clone)";

	static string Run(string script) => StartRun.RunClean(script);

	// The server's side of each reply (what it stores in the player's record) is typed with db first.
	[Fact]
	public void TechTree_TimerEndsUnlockAndLevelUp_EachSentAndAnswered()
	{
		// A past DevelopmentTime for U003 means its upgrade ended before entry, so the global
		// level-up notice appears; clearing DevelopmentTime and storing level 2 before the
		// TimeOver reply completes it.
		string output = Run(Db + "DevelopmentTime.U003 2020-01-01T00:00:00Z\n" + Lobby + $@"show Canvas2D/GlobalNoticeParent
click Canvas2D/GlobalNoticeParent/LevelUp_Global(Clone)
tick 30
{Db}DevelopmentTime {{}}
{Db}Unit.U003 2
server TimeOver U003
tick
show Canvas2D/GlobalNoticeParent
show {Tree}levelUpUI
show {Tree}UI_Tech_All/UI_Unit_Tree/U004
click {Tree}UI_Tech_All/UI_Unit_Tree/U004
tick
show {Tree}UI_Tech_NodeUnlockPanel
click {Tree}UI_Tech_NodeUnlockPanel/nodeUnlockButton
show Canvas2D/WaitingForCallback
{Db}Unit.U004 1
server UnlockU U004
tick
show Canvas2D/WaitingForCallback
click {Tree}UI_Tech_All/UI_Unit_Tree/U004
tick
click {Tree}UI_Unit_DetailPanel/unitLevelupButton
tick
show {Tree}UI_Unit_LevelUpPanel
click {Tree}UI_Unit_LevelUpPanel/nodeLevelupButton
{Db}DevelopmentTime.U004 {System.DateTime.UtcNow.AddHours(2):yyyy-MM-ddTHH:mm:ssZ}
server UpU OK
tick 10
show {Tree}UI_Tech_All/UI_Unit_Tree/U004
");
		Assert.Contains("TechLevelUpGlobalNotice]\n    noticeText [Text] text=\"Bazooka team\"", output);
		Assert.Contains(">> server [Server01]: TimeOver U003 1", output);
		// The notice parent dumps with no children once the notice has been handled.
		Assert.Contains("show Canvas2D/GlobalNoticeParent\nGlobalNoticeParent\n>", output);
		Assert.Contains("noticeText [Text] text=\"Bazooka team\"\n  noticeSubText [Text] text=\"Level up complete\"", output);
		Assert.Contains("lockTime [Text] text=\"Can unlock\"", output);
		Assert.Contains("Needs unit:\\nBazooka team  Level:<color=#09F738>2</color>", output);
		Assert.Contains("nodeUnlockGoldText [Text] text=\"<color=#09F738>500</color>\"", output);
		// The waiting overlay is up right after the unlock is sent, and turns inactive once
		// UnlockU is answered.
		Assert.Contains(">> server [Server01]: UnlockU U004 1\n> show Canvas2D/WaitingForCallback\nWaitingForCallback [Canvas, WaitingForCallback]", output);
		Assert.Contains("WaitingForCallback (inactive)", output);
		Assert.Contains("nodeLevelupGoldText [Text] text=\"<color=#09F738>150</color>\"", output);
		Assert.Contains(">> server [Server01]: UpU U004 1", output);
		// The timer stored two hours ahead shows as a 1:59: countdown on U004's node.
		Assert.Contains("lockTime [Text] text=\"1:59:", output);
	}

	[Fact]
	public void TechTree_NotEnoughFeatsToUnlock_NothingIsSent()
	{
		// Only 100 feats are stored, so S109's price is drawn in the red colour and its unlock
		// button refuses the click.
		string output = Run(Db + "Resource.R002 100\n" + Lobby + Tech + $@"click {Tree}UI_Tech_All/UI_Tech_Tree_ShowButton
tick
click {Tree}UI_Tech_All/UI_Tech_Tree/S109
tick
show {Tree}UI_Tech_NodeUnlockPanel
click {Tree}UI_Tech_NodeUnlockPanel/nodeUnlockButton
");
		Assert.Contains("nodeUnlockGoldText [Text] text=\"<color=#EE1111>150</color>\"", output);
		Assert.Contains("nodeUnlockButton can't be clicked now", output);
		Assert.DoesNotContain("UnlockU", output);
	}

	[Fact]
	public void TechTree_UnitDetail_ShowsTheReloadTimeOfTheRateOfFire()
	{
		string output = Run(Lobby + Tech + $@"click {Tree}UI_Tech_All/UI_Unit_Tree/U002
tick 30
show {Tree}UI_Unit_DetailPanel/reloadSpeedText
");
		// U002's detail panel gives the rate of fire as a reload time.
		Assert.Contains("reloadSpeedText [Text] text=\"Reload: 1.000\"", output);
	}

	[Fact]
	public void Guide_NextTutorialRunsToItsEnd_IsReported_AndTheNextStarts()
	{
		string output = Run(Lobby + Tech + $@"show Canvas2D/GuideUIEffect(Clone)
click {Tree}UI_Tech_All/UI_Unit_Tree/U002
tick 30
click {Tree}UI_Unit_DetailPanel/armourButton
tick 30
show Canvas2D/GuideUIEffect(Clone)
click {Tree}UI_Unit_DetailPanel/attributeLevelupButton
server UpA OK
tick 60
show Canvas2D/GuideUIEffect(Clone)
");
		Assert.Contains("guideText [Text] text=\"Pick one of your units.\"", output);
		Assert.Contains("heighLightName : UI_Unit_DetailPanel", output);
		Assert.Contains("guideText [Text] text=\"Level the attribute up.\"", output);
		// Finishing the attribute upgrade reports tutorial D done straight after the UpA message.
		Assert.Contains(">> server [Server01]: UpA U002E002\n>> server [Server01]: UserCode CourseSchedule D", output);
		Assert.Contains("guideText [Text] text=\"Remove a unit from your army.\"", output);
	}

	// Tutorial G (the last) ended early while its one step is shown: a later click on its button records nothing more.
	[Fact]
	public void Guide_EndedEarly_ItsButtonNoLongerEndsItAgain()
	{
		// With A to F stored, tutorial G runs; EndGuide is called directly before its button is
		// clicked, and exactly one G report may appear.
		string output = Run(Db + "CourseSchedule ABCDEF\n" + Lobby + "call Canvas2D GuideManager.EndGuide\nclick Canvas2D/PlayerCenterPanel/UILobby/battleButton\ntick 5\n");
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "UserCode CourseSchedule G"));
	}

	[Fact]
	public void Guide_ClickOffTheArrow_DoesNotMoveItOn()
	{
		string output = Run(Lobby + Tech + $@"click {Tree}UI_Tech_All/UI_Unit_Tree/U002
tick 30
click {Tree}UI_Unit_DetailPanel/damageButton
tick 30
show Canvas2D/GuideUIEffect(Clone)
");
		// Clicking damage instead of armour leaves the tutorial on its armour step.
		Assert.Contains("guideText [Text] text=\"Choose the armour attribute.\"", output);
	}

	// The second finished upgrade's notice shows once the first has played (a second); then the notice closes.
	[Fact]
	public void TechTree_TwoUpgradesFinish_EachNoticeShowsInTurn_ThenItCloses()
	{
		// Two TimeOver replies queue two notices: after 45 ticks the second one is shown, and
		// after 45 more the animator's isOn flag reads False.
		string output = Run(Lobby + $@"server TimeOver U003
tick
server TimeOver U005
tick 45
show {Tree}levelUpUI
tick 45
call {Tree}levelUpUI Animator.GetBool isOn
");
		Assert.Contains("levelUpUI [Animator, TechLevelUpUIEffect]\n  noticeText [Text] text=\"Grenadiers\"", output);
		Assert.Contains("Animator.GetBool isOn\n= False", output);
	}

	// Tutorial C (A and B done, Riflemen not in the army) points at slot 2; the inventory was opened from slot 3 first.
	[Fact]
	public void Guide_InventoryOpenedAgainFromTheTutorialSlot_ItsFirstRowMovesItOn()
	{
		// Tutorials A and B are stored as done along with a shorter team list; opening slot 3
		// first and then slot 2 checks that the first inventory row still completes C.
		string output = Run(Db + "CourseSchedule AB\n" + Db + "Teamlist [\"U002\",\"U201\",\"Empty\",\"Empty\",\"Empty\"]\n" + Lobby + $@"click {Slots}[3]/emptyStatePanel/addArmyButton
tick
click {Slots}[2]/emptyStatePanel/addArmyButton
tick 10
click Canvas2D/PlayerCenterPanel/UIInventoryAndShop/storeUIPanel/inventoryObj/inventoryList/InventoryItem(Clone)/leftButton
");
		Assert.Contains(">> server [Server01]: UserCode CourseSchedule C", output);
	}
}
