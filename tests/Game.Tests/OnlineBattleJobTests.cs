/*
 * Plays an online match through StartRun scripts, from a hosted 1v1 room to game over. ToFight and
 * Started build the shared prefix: both seats taken, the server's set-up, both bases and the
 * start. Units and Unit write the server's unit JSON; Move, Attack and Capture serialize protobuf
 * batches and encode them as Base64 text for the script. Run rewrites "S " lines into replies from
 * the fight room's server. Tests then match the output for messages sent (">> server [...]: ...")
 * and for UI text.
 */
using System;
using Xunit;

// Jobs 26-27, an online match (NetworkFight) reached from a 1v1 PvP room: player1 (simpleplayer1) in seat 0,
// player2 (simpleplayer2) in seat 3. Lines starting "S " are what the room's server sends (player2's batches
// relayed); binary batches are made with the game's own Serialization, as player2's game makes them.
public class OnlineBattleJobTests
{
	/// <summary>
	/// player1 hosts, the server seats player1 at 0 and player2 at 3, the start is confirmed, and
	/// SetPersonal maps both accounts to those seats.
	/// </summary>
	const string ToFight = StartRun.RegisterPlayer1 + StartRun.JoinServer + StartRun.ToGameHall + @"click Canvas2D/GameHallPanel/startGameButton
click Canvas2D/CreateRoomPanel/createGameButton
S IamJoined player1
tick
S UserChoice player1 0 player1
S UserChoice player2 3 player1
click Canvas2D/CombatRoom/StartGameButton
S ReadyToStartGame
tick 30
S SetPersonal simpleplayer1 0 simpleplayer2 3
";
	// The server's set-up (seats in order, the master last), both bases as the server sends them back, the start.
	static readonly string Started = ToFight + "S SetupGameData simpleplayer1 \"\" \"\" simpleplayer2 \"\" \"\" simpleplayer1\nS ChooseMaster simpleplayer1\n"
		+ Units(Unit("simpleplayer1", 1000, 0, "USA/Base_01", 100, 60), Unit("simpleplayer2", 4000, 0, "GER/Base_01", 100, 240)) + "S StartGame\ntick 30\n";

	static string Run(string script) => StartRun.Run(script.Replace("\nS ", "\nserver @UnityFightrooms "));

	// Units as the server sends them back (UID: the creator's unit number, with the unit's HP and speed).
	static string Units(params string[] units) => "S InstantieObj {\"Command\":[" + string.Join(",", units) + "]}\n";
	/// <summary>
	/// HP, speed, height and angle are always "100", "5", "1" and "180"; every number is written as
	/// a string, the way the game writes floats.
	/// </summary>
	static string Unit(string owner, int id, int team, string name, int x, int z) =>
		$"{{\"CID\":\"{owner}\",\"UID\":{id},\"TID\":{team},\"IN\":\"{name}\",\"HP\":\"100\",\"MS\":\"5\",\"PX\":\"{x}\",\"PY\":\"1\",\"PZ\":\"{z}\",\"AY\":\"180\"}}";

	/// <summary>
	/// Binary batches are Base64-encoded so they can travel as one word of a text script line.
	/// </summary>
	static string B64<T>(T batch) => Convert.ToBase64String(Serialization.P_Serialize(batch));
	/// <summary>
	/// The height is always 1, so only x and z vary.
	/// </summary>
	static string Move(string user, int id, float x, float z) { var d = new NewMoveData(); d.setUserID(user); d.setData(id, x, 1, z); return B64(d); }
	static string Attack(string user, int id, string rival, int target, bool toDie) { var d = new NewAttackData(); d.setUserID(user); d.setData(id, rival, target, toDie); return B64(d); }
	static string Capture(int point, string method, string player, bool holding) { var d = new OccupationData(); d.setData(point, method, player, holding); return B64(d); }

	/// <summary>
	/// Sets unit 4003 to 0 HP as damage from simpleplayer1, which should remove it and credit the
	/// kill.
	/// </summary>
	const string Kill = "S FightDamage {\"Command\":[{\"BUID\":4003,\"BAID\":\"simpleplayer2\",\"AID\":\"simpleplayer1\",\"HP\":\"0\"}]}\ntick\n";

	/// <summary>
	/// Checks the start sequence: GameReady, this player's base sent with IID 1000, InitGame, a
	/// built unit sent as 1001, and units tagged Player or npc by owner.
	/// </summary>
	[Fact]
	public void Start_SeatsBasesAndUnits_SpawnWithTheirOwners()
	{
		string o = Run(Started + @"click Canvas2D/BuildingUnitsMask/BuildingUnitsList/BuildButtonBG(Clone)
tick 160
" + Units(Unit("simpleplayer1", 1001, 0, "USA/Marine_troop", 102, 60), Unit("simpleplayer2", 4001, 0, "GER/Marine_troop", 102, 240)) + @"tick
show simpleplayer2
call Marine_troop(Clone) Component.CompareTag Player
call Marine_troop(Clone)[1] Component.CompareTag npc
call Marine_troop(Clone)[1] Transform.get_eulerAngles
show Canvas2D/ScoreCardUI
");
		Assert.Contains("]: GameReady", o);
		// The base is sent with UID "Base_01", IID 1000 and PY "0", not the height 1 the server
		// later sends back.
		Assert.Contains("]: InstantieObj {\"Command\":[{\"CID\":\"simpleplayer1\",\"UID\":\"Base_01\",\"IID\":1000,\"TID\":0,\"IN\":\"USA/Base_01\",\"PX\":\"100\",\"PY\":\"0\",\"PZ\":\"60\"", o);
		Assert.Contains("]: InitGame", o);
		Assert.Contains("\"IID\":1001,\"TID\":0,\"IN\":\"USA/Marine_troop\"", o);
		Assert.Contains("simpleplayer2 [NetworkAImanager, NetworkTeamControll]", o);
		Assert.Contains("CompareTag Player\n= True", o);
		Assert.Contains("CompareTag npc\n= True", o);
		// The y angle 180 is the AY value the server sends back.
		Assert.Matches(@"get_eulerAngles\n= \(-?0\.0, 180\.0, 0\.0\)", o);   // the angle the server sends
		Assert.Contains("name [Text] text=\"player2\"", o);
	}

	[Fact]
	public void Start_SetupWithoutThisPlayer_SpawnsNoBase()
	{
		// The set-up names only simpleplayer2, so no base is sent for this player.
		string o = Run(ToFight + "S SetupGameData simpleplayer2 simpleplayer2\ntick 5\n");
		Assert.Contains("]: GameReady", o);
		Assert.DoesNotContain("]: InstantieObj", o);
	}

	[Fact]
	public void Sync_MovesTargetsDamageCapturesPauseChatAndLeaving()
	{
		// Places player1's 1001 at (100, 60), beside player2's 4002 at (110, 60), with artillery
		// 4003 and another rifleman further off.
		string o = Run(Started + Units(Unit("simpleplayer1", 1001, 0, "USA/Marine_troop", 100, 60), Unit("simpleplayer2", 4001, 0, "GER/Marine_troop", 200, 170),
			Unit("simpleplayer2", 4002, 0, "GER/Marine_troop", 110, 60), Unit("simpleplayer2", 4003, 1, "GER/HalftrackArtillery", 100, 100)) + @"tick
S FightMove " + Move("simpleplayer1", 1001, 100, 60) + @"
S Fighting " + Attack("simpleplayer2", 4003, "simpleplayer1", 1001, true) + @"
S FightMove " + Move("simpleplayer2", 4001, 200, 150) + @"
tick 180
" + Kill + "S Occupation " + Capture(2, "Holding", "simpleplayer2", true) + @"
S CallMethod simpleplayer2 Master 0 NetFire simpleplayer2 120.0 100.0 0.0 60.0 2
tick 460
show Canvas2D/ScoreCardUI
click Canvas2D/PauseUIButton
S Pause simpleplayer2 true
tick 40
show Canvas2D/PauseMask
S Pause simpleplayer2 false
set Canvas2D/NetChatWindow_Dialog/NetChatWindow_InputField InputField.text gg
click Canvas2D/NetChatWindow_Dialog/NetChatWindow_Send
S Chat player2 hi
show Canvas2D/NetChatWindow_Dialog
S DestroyObjAll simpleplayer2
tick 150
show Canvas2D/GameOverPanel
click Canvas2D/GameOverPanel/gameOverButton
tick
show Canvas2D
");
		// 1001 targets the nearby 4002 and sends the attack with the last flag false.
		Assert.Contains("]: Fighting " + Attack("simpleplayer1", 1001, "simpleplayer2", 4002, false), o);
		Assert.Contains("\"AUID\":4003,\"BAID\":\"simpleplayer1\",\"BUID\":1001,\"AT\":\"5\",\"AD\":\"45\"", o);
		Assert.Contains("]: Occupation " + Capture(2, "Holding", "simpleplayer2", true), o);
		// After player2's Holding report, the master sends SetHoldedName for point 2.
		Assert.Contains("]: Occupation " + Capture(2, "SetHoldedName", "simpleplayer2", false), o);
		Assert.Contains("网络技能调用", o);
		// The Kill line credits player1 with one kill on the score card.
		Assert.Contains("text=\"player1\"\n    score [Text] text=\"1\"", o);
		Assert.Contains("]: Pause True", o);
		Assert.Contains("PauseNoticeText [Text] text=\"player2 Pause!\"", o);
		Assert.Contains("]: Chat gg", o);
		Assert.Contains("NetChatWindow_TextArea [Text] text=\"player2: hi\\n\"", o);
		// Once all of player2's units are destroyed, player1 gets Victory, and the game-over
		// button leads back to the main menu.
		Assert.Contains("gameoverText [Text] text=\"Victory\"", o);
		Assert.Contains("Canvas2D [Canvas, mainMenuManage", o);
	}

	[Fact]
	public void Sync_CaptureBatchNamingAnUnknownPoint_TheRestStillApplies()
	{
		var batch = new OccupationData();
		batch.setData(99, "SetHoldedName", "simpleplayer1", true);
		batch.setData(2, "SetHoldedName", "simpleplayer1", true);
		// Point 99 does not exist, but the entry for point 2 in the same batch still applies and
		// shows its capture notice.
		string o = Run(Started + "S Occupation " + B64(batch) + "\ntick\nshow Canvas2D/NoticeTextUI(Clone)\n");
		Assert.Contains("NoticeTextUI(Clone) [Text, NoticeTextUI] text=\"Oil rig captured\"", o);
	}

	[Fact]
	public void Leaving_Defeated_WhileTheRivalsSquadLives_BackToTheMenu()
	{
		// Runs with RunClean, doing the "S " rewrite inline; player1's own units are destroyed
		// while player2's rifleman still stands.
		string o = StartRun.RunClean((Started + Units(Unit("simpleplayer2", 4001, 0, "GER/Marine_troop", 200, 170))
			+ "tick\nS DestroyObjAll simpleplayer1\ntick 150\nclick Canvas2D/GameOverPanel/gameOverButton\ntick 5\nshow Canvas2D\n").Replace("\nS ", "\nserver @UnityFightrooms "));
		Assert.Contains("Canvas2D [Canvas, mainMenuManage", o);
	}

	/// <summary>
	/// After winning, player1 continues into player2's new room, where player2 is master, so
	/// player1 does not send capture progress.
	/// </summary>
	[Fact]
	public void Leaving_TheMasterWinsAndJoinsPlayer2sGame_IsNotItsMaster()
	{
		string o = Run(Started + @"S DestroyObjAll simpleplayer2
tick 150
click Canvas2D/GameOverPanel/gameOverButton
tick 150
click Canvas2D/gameOverPanel/continueButton
tick 10
click Canvas2D/GameHallPanel/fightingRoomGroup/FightingRoomItem(Clone)/JoinButton
S IamJoined player1
tick
S UserChoice player2 0 player2
S UserChoice player1 3 player2
click Canvas2D/CombatRoom/StartGameButton
S ReadyToStartGame
tick 30
S SetPersonal simpleplayer2 0 simpleplayer1 3
" + "S SetupGameData simpleplayer2 \"\" \"\" simpleplayer1 \"\" \"\" simpleplayer2\nS ChooseMaster simpleplayer2\n"
			+ Units(Unit("simpleplayer2", 1000, 0, "USA/Base_01", 100, 60), Unit("simpleplayer1", 4000, 0, "GER/Base_01", 100, 240))
			+ "S StartGame\ntick 30\nS Occupation " + Capture(2, "Holding", "simpleplayer2", true) + "\ntick 10\n");
		// The capture's progress is the master's (player2's) to send.
		Assert.Contains(">> server [Fight01]: InitGame", o);
		// InitGame is sent, so the match started, yet no Occupation leaves player1.
		Assert.DoesNotContain(">> server [Fight01]: Occupation", o);
	}

	/// <summary>
	/// player2's leader 4001 is moved to (150, 150); its follower 4002 moves along and keeps its
	/// offset instead of standing still.
	/// </summary>
	[Fact]
	public void Sync_RemoteLeaderMoves_ItsFollowerKeepsToItsOffset()
	{
		string o = Run(Started + Units(Unit("simpleplayer2", 4001, 0, "GER/Marine_troop", 150, 200), Unit("simpleplayer2", 4002, 0, "GER/Marine_troop", 152, 200))
			+ "tick\nS FightMove " + Move("simpleplayer2", 4001, 150, 150) + "\ntick 450\ncall Marine_troop(Clone)[1] Transform.get_position\n");
		// The leader stops by (150, 150); its follower's offset is (2, 0, 2).
		Assert.Contains("= (152.0, 0.0, 153.1)", o);
	}

	/// <summary>
	/// Parks 1001, spawns 4001 ten units away, then orders it to attack 1001; a damage message from
	/// 4001 to 1001 shows it turned and fired.
	/// </summary>
	[Fact]
	public void Sync_RemoteRiflemanGivenATargetInRange_TurnsAndFires()
	{
		string o = Run(Started + Units(Unit("simpleplayer1", 1001, 0, "USA/Marine_troop", 130, 100)) + "tick\nS FightMove " + Move("simpleplayer1", 1001, 130, 100) + "\ntick 60\n"
			+ Units(Unit("simpleplayer2", 4001, 0, "GER/Marine_troop", 130, 110)) + "tick\nS Fighting " + Attack("simpleplayer2", 4001, "simpleplayer1", 1001, false) + "\ntick 300\n");
		// 1001 holds where it stands; 4001, 10 units off (within its range) and facing away, turns to it.
		Assert.Contains("]: FightDamage {\"Command\":[{\"AID\":\"simpleplayer2\",\"AUID\":4001,\"BAID\":\"simpleplayer1\",\"BUID\":1001", o);
	}

	/// <summary>
	/// The second Kill names a unit already destroyed, so it is logged as an old message and the
	/// score stays at 1.
	/// </summary>
	[Fact]
	public void Sync_DamageForADestroyedUnit_IsAnOldMessage()
	{
		string o = Run(Started + Units(Unit("simpleplayer2", 4003, 1, "GER/HalftrackArtillery", 100, 100)) + "tick\n" + Kill + Kill + "show Canvas2D/ScoreCardUI\n");
		Assert.Contains("Old message, unit ID : 4003 has destroyed!!", o);
		Assert.Contains("text=\"player1\"\n    score [Text] text=\"1\"", o);
	}
}
