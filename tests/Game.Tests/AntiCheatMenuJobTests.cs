/*
 * Runs cheat and old-menu scripts from a clean start; Assert.Single over Regex.Matches checks that
 * a line appears exactly once, which tells one watch and one panel from two.
 */
using System.Text.RegularExpressions;
using Xunit;

// Job 31: the anti-cheat watch (in the main menu) and the old start menu (scene StartMenu), run from the start.
public class AntiCheatMenuJobTests
{
	[Fact]
	public void AntiCheat_ADetectedCheatIsLoggedAndShowsTheWarningPanel()
	{
		string output = StartRun.RunClean(StartRun.ToMenu + "cheat speed\ntick\nshow Canvas2D\n");
		Assert.Contains("GoogleAnalytics exception: user cheating by Speed!!! (fatal: True)", output);
		Assert.Contains("ob False sp True in False", output);
		Assert.Contains("\n  CheatWarningPanel(Clone)\n", output);
	}

	[Fact]
	public void AntiCheat_MenuLoadedAgainAndASecondCheat_StillOneWatchAndOnePanel()
	{
		// GameMainMenu is loaded a second time before the two cheats; the injection line, the
		// watch object and the panel must each appear only once.
		string output = StartRun.RunClean(StartRun.ToMenu + "scene GameMainMenu\ntick\ncheat injection\ntick\ncheat obscured\ntick\nshow\n");
		Assert.Contains("user cheating by Obscured!!!", output);
		Assert.Single(Regex.Matches(output, "ob False sp False in True"));
		Assert.Single(Regex.Matches(output, "AntiCheatObj \\["));
		Assert.Single(Regex.Matches(output, "CheatWarningPanel"));
	}

	[Fact]
	public void OldMenu_StartSelectLevelStart_LogsTheLevelAndLoadsItAfterTwoSeconds()
	{
		// At 30 ticks a second, 60 ticks make the two seconds; the final show then prints nothing
		// after its own prompt.
		string output = StartRun.RunClean(@"scene StartMenu
click Canvas/startGame
click Canvas/levelButton2
click Canvas/startGame
tick
show Canvas
tick 60
show
");
		Assert.Contains("GoogleAnalytics screen: Level 6", output);
		Assert.Contains("\n  loading\n", output);
		Assert.EndsWith("> show\n", output);
	}
}
