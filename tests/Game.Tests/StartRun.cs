using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

/// <summary>
/// Runs the start program (as `dotnet run --project start SCRIPT` does) on a typed script in a
/// process of its own, so each run begins as a fresh start of the game; returns what it printed.
/// </summary>
public static class StartRun
{
	/// <summary>A fresh folder for persistentDataPath (PlayerPrefs, accounts); pass it again to start the game a second time on the same device.</summary>
	public static string NewDevice() => Directory.CreateTempSubdirectory("game-device").FullName;

	public static string Run(string script, string device = null, string locale = "en_US.UTF-8")
	{
		device ??= NewDevice();
		string file = Path.Combine(device, "script.txt");
		File.WriteAllText(file, script.Replace("\n            ", "\n"));
		var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
		psi.ArgumentList.Add(Path.Combine(System.AppContext.BaseDirectory, "Start.dll"));
		psi.ArgumentList.Add(file);
		psi.Environment["GAME_DATA_PATH"] = device;
		psi.Environment["LC_ALL"] = locale;   // the device's system language: English unless a test names another (the game's first start picks it)
		psi.WorkingDirectory = Repo();
		using Process p = Process.Start(psi);
		var err = p.StandardError.ReadToEndAsync();
		string output = p.StandardOutput.ReadToEnd() + err.Result;
		p.WaitForExit();
		Assert.True(p.ExitCode == 0, output);
		return output;
	}

	/// <summary>Run, checking that the game threw nothing on the way.</summary>
	public static string RunClean(string script, string device = null, string locale = "en_US.UTF-8")
	{
		string output = Run(script, device, locale);
		Assert.DoesNotContain("Exception", output);
		return output;
	}

	static string Repo([CallerFilePath] string self = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(self), "..", ".."));

	/// <summary>The script lines that let the first scene move on to the main menu.</summary>
	public const string ToMenu = "tick 70\n";

	/// <summary>Registers player1 (the account whose record ships in Data/) from the menu's first panel on a new device
	/// (the server answering Init OK) and waits until the server selection lists the servers.</summary>
	public const string RegisterPlayer1 = ToMenu + @"set Canvas2D/initialPanel/userNamePanel/userNameInput InputField.text player1
set Canvas2D/initialPanel/userEmailPanel/userEmailInput InputField.text player1@example.com
set Canvas2D/initialPanel/userPassWoedPanel/userPasswordInput InputField.text secret1
click Canvas2D/initialPanel/confirmButton
tick 5
server Init OK
tick 30
";

	/// <summary>The click that joins the first server the server selection lists.</summary>
	public const string JoinServer = "click Canvas2D/ServerPanel/serverListGroup/ServerItem(Clone)/JoinButton\n";

	/// <summary>RegisterPlayer1, then the first server joined and the server letting player1 in (tick after it for the lobby).</summary>
	public const string ToLobby = RegisterPlayer1 + JoinServer + "tick 5\nserver Start OK\n";

	/// <summary>After JoinServer: the server lets the player in; the lobby's battle button, then multiplayer: the game hall.</summary>
	public const string ToGameHall = @"server Start OK
tick 10
click Canvas2D/PlayerCenterPanel/UILobby/battleButton
click Canvas2D/PlayerCenterPanel/UILobby/selectGameModelPanel/multiPlayButton
tick 10
";

	const string Levels = "Canvas2D/PlayerCenterPanel/UILevelSelect/levelSelectPanel/";

	/// <summary>From the lobby: the battle button, then the campaign; chapter 1 picked and its levels opened.</summary>
	public const string ToCampaignLevels = @"click Canvas2D/PlayerCenterPanel/UILobby/battleButton
click Canvas2D/PlayerCenterPanel/UILobby/selectGameModelPanel/singlePlayButton
click " + Levels + @"levelChpterPanel/levelChapterParent/LevelChapterSingleUI(Clone)/chapterButton
click " + Levels + @"levelStartButton
";

	/// <summary>player1 in the lobby starts campaign level CH001XA (Oil field) from level select (the server taking
	/// one command point) and closes its briefing.</summary>
	public const string ToOilField = ToLobby + "tick 5\n" + ToCampaignLevels + @"tick
click " + Levels + @"levelSubPanel/levelSubParent/LevelSubSingleUI(Clone)[0]/levelButton
click " + Levels + @"levelStartButton
server Fatigue ReduceFatigue OK
tick 90
click Canvas2D/QuestFadeUI(Clone)/ContinueButton
tick 30
";

	/// <summary>Logs player1 in at a later start on a device where RegisterPlayer1 ran (the menu then opens on the
	/// login tab) and waits until the server selection lists the servers. In the run that registered, registering
	/// has already logged in.</summary>
	public const string LoginPlayer1 = ToMenu + @"set Canvas2D/initialPanel/userEmailPanel/userEmailInput InputField.text player1@example.com
set Canvas2D/initialPanel/userPassWoedPanel/userPasswordInput InputField.text secret1
click Canvas2D/initialPanel/confirmButton
tick 5
server Init OK
tick 30
";
}
