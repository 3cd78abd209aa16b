/*
 * Each test hands StartRun a script with one command per line (tick, show, set, click, call,
 * server) and looks for expected lines in the transcript it returns. A test that spans two runs
 * makes one device folder with NewDevice and passes it to each Run, because the second run reads
 * what the first one saved there.
 */
using System.IO;
using Xunit;

// Jobs 1-3 as a player drives them from the start: the first start (OBB screen, menu texts in the
// system language, prefs of an older version wiped), registering, logging in.
public class AccountJobTests
{
	/// <summary>
	/// Prints the menu's first panel with its fields as they stand at that point in the script.
	/// </summary>
	const string Panel = "show Canvas2D/initialPanel\n";
	/// <summary>
	/// Prints the cloned prompt panel; tests add it right after the step whose message they check.
	/// </summary>
	const string Prompt = "show Canvas2D/PromptPanel(Clone)\n";

	[Fact]
	public void Start_MovesOnToTheMenuWithItsTexts()
	{
		// After three ticks, Canvas must still carry the OBB download tool; a call line's result
		// is printed after "= ".
		string o = StartRun.Run("tick 3\nshow Canvas\n" + StartRun.ToMenu + Panel + "call Canvas2D/CombatRoom/allianceText Text.get_text\n");
		Assert.Contains("Canvas [Canvas, DownloadObbTools]", o);
		Assert.Contains("userNamePlaceholder [Text] text=\"Enter user name\"", o);
		Assert.Contains("confirmText [Text] text=\"Register\"", o);
		Assert.Contains("= Allies", o);
	}

	[Fact]
	public void Start_AfterAnOlderVersion_WipesItsPrefs()
	{
		string device = StartRun.NewDevice();
		// Prefs as an older version left them; each entry is a pair of type name and value.
		File.WriteAllText(Path.Combine(device, "PlayerPrefs.json"), "{\"NewGame\":[\"int\",\"1\"],\"email\":[\"string\",\"old@example.com\"]}");
		string o = StartRun.Run(StartRun.ToMenu + Panel, device);
		Assert.Contains("userEmailInput [InputField] input=\"\"", o);
		Assert.Contains("confirmText [Text] text=\"Register\"", o);
	}

	[Fact]
	public void Register_ReachesServerSelection()
	{
		string o = StartRun.Run(StartRun.RegisterPlayer1 + "show Canvas2D/ServerPanel\n");
		Assert.Contains("roomName [Text] text=\"Server 01\"", o);
	}

	[Fact]
	public void Register_NewPlayer_TheServerMakesTheRecords_ReachesServerSelection()
	{
		// The db lines store what a server makes for a new player before Init is answered:
		// GameData with one U001 unit, R003 at 10 and a team of U001 and two Empty slots, and
		// TasksState with CH000XA unlocked.
		string o = StartRun.RunClean(StartRun.RegisterPlayer1.Replace("player1", "newbie").Replace("server Init OK", @"db GameData simplenewbie . {""Unit"":{""U001"":1},""Science"":{},""Extend"":{},""DevelopmentTime"":{},""Resource"":{""R001"":1000,""R002"":0,""R003"":10,""R004"":0},""Teamlist"":[""U001"",""Empty"",""Empty""],""CourseSchedule"":""""}
db TasksState simplenewbie . {""Unlock"":[""CH000XA""],""Complete"":[],""Record"":{}}
server Init OK") + "show Canvas2D/ServerPanel\n");
		Assert.Contains("roomName [Text] text=\"Server 01\"", o);
	}

	[Fact]
	public void Register_ReservedOrEmptyName_IsRefusedWithItsMessage()
	{
		// The assertions don't tie each message to either of the two prompt prints, only to the
		// whole transcript.
		string o = StartRun.Run(StartRun.ToMenu + @"set Canvas2D/initialPanel/userNamePanel/userNameInput InputField.text Lock
" + Prompt + @"set Canvas2D/initialPanel/userEmailPanel/userEmailInput InputField.text a@b.c
set Canvas2D/initialPanel/userPassWoedPanel/userPasswordInput InputField.text pw
click Canvas2D/initialPanel/confirmButton
" + Prompt);
		Assert.Contains("This account is already registered.", o);
		Assert.Contains("titleText [Text] text=\"Registration failed\"", o);
		Assert.Contains("A username is required", o);
	}

	[Fact]
	public void Login_RemembersThePasswordAndLogsInByItselfNextStart()
	{
		string device = StartRun.NewDevice();
		StartRun.Run(StartRun.RegisterPlayer1, device);
		// string.Replace puts both toggle lines before every click in LoginPlayer1, so both
		// toggles are on when login is confirmed.
		string o = StartRun.Run(StartRun.LoginPlayer1.Replace("click", @"set Canvas2D/initialPanel/SaveThePassword Toggle.isOn true
set Canvas2D/initialPanel/AutomaticLogin Toggle.isOn true
click") + "show Canvas2D/ServerPanel\n", device);
		Assert.Contains("roomName [Text] text=\"Server 01\"", o);
		string prefs = File.ReadAllText(Path.Combine(device, "PlayerPrefs.json"));
		Assert.Contains("\"password\"", prefs);
		Assert.DoesNotContain("secret1", prefs);
		Assert.True(File.Exists(Path.Combine(device, "assets/Scene/CH001XB.txt")));   // synced from the service's config
		// This run has no login clicks, only Init and 30 ticks, so reaching the server panel shows
		// that the saved login was used.
		o = StartRun.Run(StartRun.ToMenu + "server Init OK\ntick 30\nshow Canvas2D/ServerPanel\n", device);
		Assert.Contains("roomName [Text] text=\"Server 01\"", o);
	}

	[Fact]
	public void Login_WrongPasswordOrOldApp_ShowsWhy()
	{
		string device = StartRun.NewDevice();
		StartRun.Run(StartRun.RegisterPlayer1, device);
		// Version 0.9 is set before the menu opens. A wrong password is confirmed first, then the
		// right one, and the last click accepts the update prompt.
		string o = StartRun.Run("set ChannelCode ChannelCode.bundleVersion 0.9\n" + StartRun.ToMenu + @"set Canvas2D/initialPanel/userPassWoedPanel/userPasswordInput InputField.text wrong
click Canvas2D/initialPanel/confirmButton
" + Prompt + @"set Canvas2D/initialPanel/userPassWoedPanel/userPasswordInput InputField.text secret1
click Canvas2D/initialPanel/confirmButton
" + Prompt + "click Canvas2D/PromptPanel(Clone)/confirmBut\n", device);
		Assert.Contains("tipText [Text] text=\"Invalid password for user: player1@example.com\"", o);
		Assert.Contains("tipText [Text] text=\"A new version is available. Update now?\"", o);
		Assert.Contains("Application.OpenURL https://example.com/download", o);
	}
}
