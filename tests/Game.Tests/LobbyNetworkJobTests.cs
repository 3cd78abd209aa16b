/*
 * Plays the lobby as a player would, through StartRun scripts. Each script is a list of commands:
 * register, tick, show, click, set, call, and server replies. The tests search the printed output
 * for UI text and for lines the client sent, which are printed as ">> server [name]: ...". Join
 * builds the shared registration and server-join prefix. InRoom also enters the game hall and
 * rewrites "S " lines so they come from the fight room's server. One test drives UICreateRoom
 * in-process through EngineHost instead of a script.
 */
using System.Collections.Generic;
using System.Linq;
using PlayerIOClient;
using UnityEngine;
using Xunit;

// Jobs 4-6 as a player drives them from the start: pick a server, the game hall, a PvP room.
// The server's replies are typed (`server @ROOM` when only that room's server sends it).
// One case drives the create-room form in this process, so the class shares the engine stand-in.
[Collection("Engine")]
public class LobbyNetworkJobTests
{
	// Registered (server: Init OK), the server list shown and its first server joined.
	static string Join(string user = "player1") => StartRun.RegisterPlayer1.Replace("player1", user) + @"tick 10
show Canvas2D/ServerPanel
" + StartRun.JoinServer;
	const string Room = "Canvas2D/CombatRoom/";
	/// <summary>
	/// Path of the hall's fight room entries; an index in brackets picks among entries with the
	/// same name.
	/// </summary>
	const string Fights = "Canvas2D/GameHallPanel/fightingRoomGroup/FightingRoomItem(Clone)";

	/// <summary>
	/// With Start OK the lobby shows the server and player name; the "rookie" account is sent on
	/// through a fatigue reduction into the boot camp scenario.
	/// </summary>
	[Fact]
	public void Servers_JoinOpensTheLobby_OrSendsARookieToTheTutorial()
	{
		string o = StartRun.Run(Join() + "server Start OK\ntick 10\nshow Canvas2D/PlayerCenterPanel/UILobby\n");
		Assert.Contains("roomName [Text] text=\"Server 01\"", o);
		Assert.Contains("numberText [Text] text=\"<color=#99CC66>Good</color>\"", o);
		Assert.Contains("PlayerNameText [Text] text=\"player1\"", o);
		// Join("rookie") swaps the name into the registration script, so only the account differs
		// from the first run.
		o = StartRun.Run(Join("rookie") + "server Start OK\ntick\nshow \"Main Camera\"\nserver Fatigue ReduceFatigue OK\ntick 5\nshow Manager\n");
		Assert.Contains(">> server [Server01]: UserCode ReduceFatigue", o);
		Assert.Contains("sceneNameText [Text] text=\"Boot camp\"", o);
		Assert.Contains("Manager [ScenarioReduction", o);
	}

	[Fact]
	public void Servers_RefusedStart_ShowsTheRefusal()
	{
		// A refused Start opens the error prompt and leaves the player center panel inactive.
		string o = StartRun.Run(Join() + "server Start No\ntick\nshow Canvas2D/PromptPanel(Clone)\nshow Canvas2D/PlayerCenterPanel\n");
		Assert.Contains("titleText [Text] text=\"Server error\"", o);
		Assert.Contains("tipText [Text] text=\"The server refused the connection.\"", o);
		Assert.Contains("PlayerCenterPanel (inactive)", o);
	}

	/// <summary>
	/// The hall shows player2's room as 1/2 in green; own chat goes to Server01, and joining the
	/// listed room leads to the combat room's Ready button.
	/// </summary>
	[Fact]
	public void Hall_ListsRoomsAndPlayers_ChatsAndJoinsARoom()
	{
		string o = StartRun.Run(Join() + StartRun.ToGameHall + @"show Canvas2D/GameHallPanel
set Canvas2D/GameHallPanel/massageInput InputField.text hello
click Canvas2D/GameHallPanel/sendButton
server @Server01 Chat player2 hi
show Canvas2D/GameHallPanel/massageText
click " + Fights + @"/JoinButton
server @Fight01 IamJoined player1
tick
show Canvas2D/CombatRoom/StartGameButton
");
		Assert.Contains("roomName [Text] text=\"player2's game\"", o);
		Assert.Contains("numberText [Text] text=\"<color=#99CC66>1/2</color>\"", o);
		Assert.Contains("userName [Text] text=\"player2\"", o);
		Assert.Contains(">> server [Server01]: Chat hello", o);
		Assert.Contains("massageText [Text] text=\"player2: hi\\n\"", o);
		Assert.Contains("StartGameText [Text] text=\"Ready\"", o);
	}

	/// <summary>
	/// Own messages are shown in orange with braces kept as typed; after 50 more messages the list
	/// starts at player2's m1, so the first one was dropped.
	/// </summary>
	[Fact]
	public void Hall_Chat_OwnBracesShown_OldestDroppedPast50()
	{
		string o = StartRun.Run(Join() + StartRun.ToGameHall + "server @Server01 Chat player1 {hi}\nshow Canvas2D/GameHallPanel/massageText\n"
			+ string.Concat(Enumerable.Range(1, 50).Select(i => "server @Server01 Chat player2 m" + i + "\n")) + "show Canvas2D/GameHallPanel/massageText\n");
		Assert.Contains("massageText [Text] text=\"<color=#F47920>player1: {hi}\\n</color>\"", o);
		Assert.Contains("massageText [Text] text=\"player2: m1\\nplayer2: m2\\n", o);
	}

	/// <summary>
	/// The second room is shown as Busy in red, its join button refuses clicks and no join happens;
	/// the back button returns to the lobby.
	/// </summary>
	[Fact]
	public void Hall_FullRoom_CannotBeJoined_BackGoesToTheLobby()
	{
		string o = StartRun.Run(Join() + StartRun.ToGameHall + "show " + Fights + "[1]\nclick " + Fights + "[1]/JoinButton\nclick Canvas2D/GameHallPanel/backButton\nshow Canvas2D/PlayerCenterPanel/UILobby/PlayerNameText\n");
		Assert.Contains("numberText [Text] text=\"<color=#FF0033>Busy</color>\"", o);
		Assert.Contains("JoinButton can't be clicked now", o);
		Assert.DoesNotContain("Joined Room.", o);
		Assert.Contains("PlayerNameText [Text] text=\"player1\"", o);
	}

	// Lines starting "S " are sent by the server of the player's fight room.
	static string InRoom(string script) => StartRun.Run((Join() + StartRun.ToGameHall + script).Replace("\nS ", "\nserver @UnityFightrooms "));

	/// <summary>
	/// As host of a 2v2 room, the player moves to seat 1, readies, forces the start, chats, and
	/// starts the game when the server says ReadyToStartGame.
	/// </summary>
	[Fact]
	public void Room_Created2v2_SeatedReadyAndStarted_LoadsNetworkFight()
	{
		string o = InRoom(@"click Canvas2D/GameHallPanel/startGameButton
set Canvas2D/CreateRoomPanel/MultiplayerRoomName InputField.text duel
set Canvas2D/CreateRoomPanel/toggle2V2 Toggle.isOn true
click Canvas2D/CreateRoomPanel/createGameButton
S IamJoined player1
tick
S UserChoice player1 0 player1
S UserChoice Waiting 1 player1
S Homeowners 1
click Canvas2D/CombatRoom/userItem1/JoinButton
S UserChoice player1 1 player1
click Canvas2D/CombatRoom/StartGameButton
S GameReady 1 true simpleplayer1
click Canvas2D/CombatRoom/DirectlyStartGame
set Canvas2D/CombatRoom/inputField InputField.text gg
click Canvas2D/CombatRoom/SendButton
S Chat player2 hi
S Chat player1 {gg}
show Canvas2D/CombatRoom
S ReadyToStartGame
tick 30
");
		// Clicking seat 1's join button sends UserChoice 1 to the room's server.
		Assert.Contains("]: UserChoice 1", o);
		Assert.Contains("StartGameText [Text] text=\"Not ready\"", o);
		// DirectlyStartGame sends "Mandatory start 0".
		Assert.Contains("]: Mandatory start 0", o);
		Assert.Contains("]: Chat gg", o);
		Assert.Contains("textArea [Text] text=\"player2: hi\\n<color=#F47920>player1: {gg}\\n</color>\"", o);
		Assert.Contains("]: GameReady", o);
	}

	/// <summary>
	/// Fills the create-room form directly and checks that the name and password reach the room
	/// data kept in Multiplayer.Rooms.
	/// </summary>
	[Fact]
	public void Room_CreatedWithAPassword_PassesItToTheService()
	{
		// No script shows a room's data, so the form is driven here (the dialog it opens needs its prefab).
		GameObject prompt = EngineHost.NewPrefab("models/UI/PromptPanel");
		prompt.AddComponent<Canvas>();
		EngineHost.Place<Prompt>(prompt);
		// createJoin needs a client set on YaHooNetworkManager.
		YaHooNetworkManager.instance.MyClient = new Client("simpleplayer1");
		UICreateRoom form = EngineHost.Place<UICreateRoom>(new GameObject("CreateRoomPanel"));
		form.MultiplayerRoomName.text = "locked";
		form.MultiplayerpassWord.text = "pw1";
		form.toggle1V1.isOn = true;
		form.createJoin();
		Assert.Contains(Multiplayer.Rooms.Values, r => r.RoomData.GetValueOrDefault("RoomName") == "locked" && r.RoomData.GetValueOrDefault("RoomPassword") == "pw1");
	}

	[Fact]
	public void Room_NotTheHost_CannotStartOrSetThePlayerCount_AndLeaves()
	{
		string o = InRoom("click " + Fights + @"/JoinButton
S IamJoined player1
tick
S UserChoice player1 1 player2
click Canvas2D/CombatRoom/OnOff1
show Canvas2D/CombatRoom
click Canvas2D/CombatRoom/LeaveButton
tick
show Canvas2D/GameHallPanel
");
		Assert.DoesNotContain("Mandatory", o);
		Assert.DoesNotContain("DirectlyStartGame [", o);
		Assert.Contains("userName [Text] text=\"player1\"", o);
		Assert.Contains("GameHallPanel [UIGameHall]", o);
	}
}
