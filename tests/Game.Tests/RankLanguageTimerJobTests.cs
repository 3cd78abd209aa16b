/*
 * Drives the game through text scripts and asserts on the transcript they print, covering the
 * leaderboard tabs, the language picker and the timed fatigue and rank refresh. Each test joins
 * the shared lobby prefix with its own clicks, shows, ticks, typed replies and db writes, and runs
 * the whole script once. Checks either search the whole output or cut it at a command echo such as
 * "> show", so they read only the dump printed after that command. Values stored with db before
 * the lobby prefix are in place when the player's record is first read.
 */
using System;
using Xunit;

// Jobs 11 (leaderboard), 13 (language) and 14 (timed rewards), run from the start. Server replies
// are typed; what the server stores in the player's record is typed with `db` (a DateTime can't
// come from the shipped JSON, which goes through DataGenerator).
public class RankLanguageTimerJobTests
{
	// player1 registers, joins the listed server and reaches the lobby.
	const string Lobby = StartRun.ToLobby + "tick 30\n";
	/// <summary>
	/// Kept with its trailing slash because tests append child names such as rankButtonImage2
	/// straight onto it.
	/// </summary>
	const string Rank = "Canvas2D/PlayerCenterPanel/UIRankList/";
	const string Language = "Canvas2D/initialPanel/LanguageButton";
	/// <summary>
	/// A db write missing its value: each test appends a UTC time in yyyy-MM-ddTHH:mm:ssZ form as
	/// the stored fatigue restore time.
	/// </summary>
	const string Fatigue = "db GameData simpleplayer1 DevelopmentTime.R003 ";

	static string Run(string script) => StartRun.RunClean(script);

	/// <summary>
	/// Returns the text from the last echo of the command to the end, so with two show commands it
	/// picks the second dump; if the command never ran, LastIndexOf gives -1 and Substring throws,
	/// failing the test.
	/// </summary>
	static string After(string output, string line) => output.Substring(output.LastIndexOf("> " + line));

	[Fact]
	public void Leaderboard_LoadsTheLeagueWithOwnRank_RankingTabSwitchesTheList()
	{
		string output = Run(Lobby + $@"click Canvas2D/PlayerCenterPanel/UILobby/rankButton
show {Rank}
click {Rank}rankButtonImage2
show {Rank}
");
		// league starts at the first show echo and ranking at the last, so the two dumps of the
		// same panel are checked apart.
		string league = output.Substring(output.IndexOf("> show")), ranking = After(output, "show");
		// Cut at the following click so that names from the Ranking list can't satisfy the League
		// checks.
		league = league.Substring(0, league.IndexOf("> click"));
		Assert.Contains("rankTitleText [Text] text=\"League\"", league);
		// The newline and indentation tie a name to the value on its next sibling line, so both
		// must belong to the same list entry.
		Assert.Contains("PlayerNameText [Text] text=\"player3\"\n      rankPointText [Text] text=\"1800\"", league);
		Assert.Contains("PlayerNameText [Text] text=\"player1\"\n    rankSortNumberText [Text] text=\"2\"", league);
		Assert.Contains("recordText_Sub [Text] text=\"总场次：18 -- 胜：12 - 负：5 - 逃：1\"", league);
		Assert.Contains("rankTitleText [Text] text=\"Ranking\"", ranking);
		Assert.Contains("PlayerNameText [Text] text=\"player2\"\n      rankPointText [Text] text=\"2600\"", ranking);
		// player3 is in the League dump, so its absence shows the Ranking tab replaced the list.
		Assert.DoesNotContain("player3", ranking);
	}

	[Fact]
	public void Leaderboard_SeasonTabHasNoList_TheShownListStays()
	{
		string output = Run(Lobby + $@"click Canvas2D/PlayerCenterPanel/UILobby/rankButton
click {Rank}rankButtonImage1
show {Rank}
");
		// The season tab gives an error prompt, yet the show after it still lists player3 from the
		// League list opened before.
		Assert.Contains("所选榜单错误", output);
		string season = After(output, "show");
		Assert.Contains("rankTitleText [Text] text=\"赛季\"", season);
		Assert.Contains("PlayerNameText [Text] text=\"player3\"", season);
	}

	[Fact]
	public void Language_PickingChineseChangesTheMenuTexts()
	{
		string output = Run(StartRun.ToMenu + $@"click {Language}
click {Language}/languagePanel/languageGroup/LanguageItem(Clone)[1]
show Canvas2D/initialPanel
");
		Assert.Contains("LanguageItem(Clone) [Text, Button] text=\"中文\"", output);
		Assert.Contains("userNameText [Text] text=\"用户名\"", output);
		Assert.Contains("PasswordPlaceholder [Text] text=\"请输入密码\"", output);
		Assert.Contains("MyLanguangeName [Text] text=\"中文\"", output);
	}

	[Fact]
	public void Language_PickingTheLanguageInUseChangesNothing()
	{
		string output = Run(StartRun.ToMenu + $@"click {Language}
click {Language}/languagePanel/languageGroup/LanguageItem(Clone)[0]
show Canvas2D/initialPanel
");
		// Switching would set the confirm button to MENU_JOIN; it keeps the register tab's text.
		Assert.Contains("confirmText [Text] text=\"Register\"", output);
		Assert.Contains("userNameText [Text] text=\"User\"", output);
	}

	[Fact]
	public void TimedRewards_FatigueRegainedWhenDue_HourlyRankRefreshArmed_MissionPromptShown()
	{
		// The restore time is stored in the past so fatigue is due on entering the lobby; then 9
		// points and a time an hour ahead are stored before the IncreasedFatigue reply, giving
		// 9/10 and a countdown under an hour.
		string output = Run(Fatigue + "2020-01-01T00:00:00Z\n" + Lobby + $@"db GameData simpleplayer1 Resource.R003 9
{Fatigue}{DateTime.UtcNow.AddHours(1):yyyy-MM-ddTHH:mm:ssZ}
server Fatigue IncreasedFatigue OK
tick
show Canvas2D/PlayerCenterPanel/UILobby
click Canvas2D/PlayerCenterPanel/UILobby/rankButton
{StartRun.ToCampaignLevels}show Canvas2D/PlayerCenterPanel/UILevelSelect/levelSelectPanel
");
		Assert.Contains(">> server [Server01]: UserCode IncreasedFatigue", output);
		Assert.Contains("text=\"Command points 9/10\"", output);
		Assert.Contains("text=\"Restores in 0:59:", output);
		// Matched by pattern because the date and hour come from the clock; only the whole hour is
		// fixed.
		Assert.Matches(@"RankUpdate: \S+ \d+:00:00", output);
		Assert.Contains("levelSubCompleteEffectObj", After(output, "show"));
	}

	// rookie, with player1's campaign progress, has no mission prompt stored yet.
	[Fact]
	public void TimedRewards_NoMissionPromptStoredYet_EveryLevelIsListed()
	{
		// Rewrites the registration script so every player1 becomes rookie and, before the Init
		// reply, stores campaign progress and tutorials A to C as done.
		string output = Run(StartRun.RegisterPlayer1.Replace("player1", "rookie").Replace("server Init OK", @"db TasksState simplerookie . {""Unlock"":[""CH000XA"",""CH001XA"",""CH001XB""],""Complete"":[""CH000"",""CH001XA""],""Record"":{}}
db GameData simplerookie CourseSchedule ABC
server Init OK") + StartRun.JoinServer + "tick 5\nserver Start OK\ntick 5\n" + StartRun.ToCampaignLevels + "tick\nshow Canvas2D/PlayerCenterPanel/UILevelSelect/levelSelectPanel/levelSubPanel\n");
		Assert.Contains("levelNameText [Text] text=\"Village\"", output);
	}

	[Fact]
	public void TimedRewards_FatigueNotDueYet_NothingAskedOfTheServer()
	{
		// Restore time ten minutes ahead: 300 ticks in the lobby don't reach it, so the countdown
		// reads 0:9: and no IncreasedFatigue is sent.
		string output = Run(Fatigue + $"{DateTime.UtcNow.AddMinutes(10):yyyy-MM-ddTHH:mm:ssZ}\n" + Lobby + "tick 300\nshow Canvas2D/PlayerCenterPanel/UILobby/PlayerFightPointRecoverTimeText\n");
		Assert.Contains("text=\"Restores in 0:9:", output);
		Assert.DoesNotContain("IncreasedFatigue", output);
	}
}
