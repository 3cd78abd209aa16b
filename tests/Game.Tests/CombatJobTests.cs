using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 19 (combat), 20 (support skills), 22 (enemy AI) and 25 (match tools) as a player drives them
// in campaign level CH001XA (Oil field): player1 registers, joins the server, starts the level from
// level select and closes its briefing. Besides the bases, the oil rig and the enemy commander, the
// level's scene config places an enemy bunker at (190, 160) whose machine gun faces south, and a
// rig with a ship's gun at (190, 115). A tap on the minimap and its click move the camera: 136 110
// looks at (189, 140) before the bunker, 136 123 at the bunker, 136 94 at the ship-gun rig, 110 164
// at the enemy's defence post (150, 221), 110 136 at the patrol's road (150, 179), 110 123 at
// (150, 159.5), 96 116 at the oil rig (129, 149). Looking at the defence post, a drag from 640 152
// to 640 522 runs from (150, 216) to (150, 228). Player riflemen have 126.67 health, the enemy's
// 86.67. Where no run reaches a class, or reaches it only by chance, it is called directly in a
// scene of its own.
[Collection("Engine")]
public class CombatJobTests
{
	const string Build = "click Canvas2D/BuildingUnitsMask/BuildingUnitsList/BuildButtonBG(Clone)";
	const string Team = "click Canvas2D/TeamScrollBaseMask/TeamScrollBaseParent/teamButtonPrefb(Clone)\n";
	const string Skill = "Canvas2D/SpecialSkillParent/";
	const string Defence = "call root/EnemyCommand AITeamControll.GetTeamLocation\n";

	static string Play(string script)
		=> StartRun.RunClean(StartRun.ToOilField + script);

	// A scene with the damage events and a main camera far above, for the classes called directly.
	static void Scene()
	{
		EngineHost.RegisterScene(nameof(CombatJobTests), () =>
		{
			new GameObject("GameEventHandle").AddComponent<GameEventHandle>();
			GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
			cam.transform.position = new Vector3(0, 200, 0);
			cam.AddComponent<Camera>();
		});
		EngineHost.LoadScene(nameof(CombatJobTests));
	}

	static GameObject Body(int layer, float x, float z)
	{
		GameObject g = new GameObject("Body") { layer = layer };
		g.transform.position = new Vector3(x, 0, z);
		g.AddComponent<BoxCollider>();
		return g;
	}

	static string Camera(int x, int y) => $"tap {x} {y}\nclick Canvas2D/MiniMap\n";

	// Calls member on the first n objects named name (both sides' riflemen share the name).
	static string Each(string name, int n, string member) => string.Concat(Enumerable.Range(0, n).Select(i => $"call {name}[{i}] {member}\n"));

	static int Count(string o, string line) => o.Split('\n').Count(l => l == line);

	// What each run of a call printed, in order.
	static string[] Results(string o, string call)
	{
		string[] l = o.Split('\n');
		return Enumerable.Range(1, l.Length - 1).Where(i => l[i - 1] == "> " + call.Trim()).Select(i => l[i]).ToArray();
	}

	static string Result(string o, string call) => Results(o, call)[0];

	static float Z(string position) => float.Parse(position.Trim('=', ' ', '(', ')').Split(", ")[2], System.Globalization.CultureInfo.InvariantCulture);

	[Fact]
	public void Combat_RiflemenDestroyTheBunker_ItsGunKillsOne()
	{
		string o = Play(Build + "\ntick 330\n" + Camera(136, 110) + "click Canvas2D/AllSelectButton\ntap 640 400\ntick 900\ncall root/Bunker building.getHealthRatio\ntick 1500\nshow root\nshow TurretBullet(Clone)\n"
			+ Each("Marine_troop(Clone)", 16, "Transform.get_tag"));
		// Two riflemen come within the gun's reach and shoot; its tracers fly, one rifleman falls and is
		// removed, the bunker (300 health, armour 2) is destroyed.
		Assert.StartsWith("= 0.", Result(o, "call root/Bunker building.getHealthRatio"));
		Assert.Contains("TurretBullet(Clone)", o);
		Assert.DoesNotContain("  Bunker [", o);
		Assert.Equal(4, Count(o, "= Player"));
		Assert.Equal(10, Count(o, "= npc"));
	}

	// A rocket squad sent at the bunker fires at it only if the bunker's gun leaves it time, so the
	// rocket (the pools' "Bullet") is fired directly.
	[Fact]
	public void Combat_Rocket_DealsTheDamageItIsFiredWith_OrNoneWhenTold()
	{
		Scene();
		GameObject target = Body(9, 0, 10);
		List<float> damage = new List<float>();
		GameEventHandle.instance.DamageEvent += (d, t, n, id, types) => damage.Add(d);
		foreach (bool isDamage in new[] { true, false })
		{
			new GameObject("Bullet").AddComponent<shellTrajectory>().Attack(target.transform, isDamage, 30, string.Empty, 0, 8, 14, 1, "1");
			EngineHost.RunFrames(15);
		}
		Assert.Equal(new[] { 30f }, damage);
	}

	[Fact]
	public void Combat_BurningShell_HurtsOnceOnImpact_ThenBurnsWithinItsRange()
	{
		Scene();
		Body(12, 0, 10).AddComponent<building>().health = 1000;
		building far = Body(12, 0, 25).AddComponent<building>();
		int hits = 0;
		GameEventHandle.instance.DamageEvent += (d, t, n, id, types) => hits++;
		Cannonball shell = new GameObject("Cannonball").AddComponent<Cannonball>();
		shell.flightSpeed = 10;
		shell.setTargetFire(new Vector3(0, 0, 10), 30, 20, 9, ShellType.BurningBomb);
		EngineHost.RunFrames(100);
		// The impact hurts what is at the target once; 2 s later the fire reaches 15 units out.
		Assert.Equal(1, hits);
		Assert.True(far.health < 100);
	}

	[Fact]
	public void Combat_SectorAttack_HitsTheAttackersEnemiesInItsCone()
	{
		Scene();
		GameObject attacker = Body(8, 0, 0), target = Body(9, 0, 10);
		Body(9, 7, 10);
		Body(8, 0, 11);
		List<GameObject> hit = new List<GameObject>();
		GameEventHandle.instance.DamageEvent += (d, t, n, id, types) => hit.Add(t);
		GameEventHandle.instance.DirectAttack(10, string.Empty, 0, 8, target, 4, "4", attacker.transform);
		// Of the enemies within 8 of the target only those in the cone from the attacker, and no friend.
		Assert.Equal(new[] { target }, hit);
	}

	[Fact]
	public void Combat_SquadHaltedOutOfRange_NeitherSideFires()
	{
		string o = Play(Build + "\ntick 330\n" + Camera(136, 110) + "click Canvas2D/AllSelectButton\ntap 640 93\ntick 900\ncall root/Bunker building.getHealthRatio\n"
			+ Each("Marine_troop(Clone)", 16, "unitManager.getHealth"));
		Assert.Equal("= 1", Result(o, "call root/Bunker building.getHealthRatio"));
		Assert.Equal(5, Count(o, "= 126.666664"));
	}

	[Fact]
	public void Skills_BarShowsTheUnlocked_StimulantLastsItsDuration_GunRunKillsTheDefenders()
	{
		string o = Play($"show {Skill}\n{Build}\ntick 330\nclick {Skill}CallExhilarant\ntap 640 360\ntick 300\nshow Canvas2D/MoneyLabel\ntick 200\n"
			+ Camera(110, 164) + $"click {Skill}CallFightGun\ndrag 640 152 640 522\ntick 150\n" + Each("Marine_troop(Clone)", 10, "Transform.get_tag"));
		foreach (string s in new[] { "CallFightGun", "CallFightBomb", "CallMissle", "CallRecovery", "CallExhilarant" })
			Assert.Contains("  " + s + " [Image, Button, CallSkillUI]", o);
		// The riflemen by the base take the stimulant for its 15 s, and lose it only after the first 10 s.
		Assert.Contains("持续时间:15", o);
		Assert.True(o.IndexOf("兴奋剂Over") > o.IndexOf("> show Canvas2D/MoneyLabel"));
		// The gun run, dragged along the enemy's defence post, cuts most of the defenders down.
		Assert.True(Count(o, "= Death") >= 3);
	}

	[Fact]
	public void Skills_SpeedBuff_ShortensTheFireInterval()
	{
		Scene();
		GameObject unit = new GameObject("Unit");
		foreach (System.Type t in new[] { typeof(FollowMove), typeof(Pathfinding.RVO.RVOController), typeof(unitManager) })
			unit.AddComponent(t);
		unit.GetComponent<unitManager>().data.rateOfFire = 2;
		// Half a second more attack speed: the unit fires every 1.5 s instead of every 2 s.
		unit.AddComponent<Buffer_Speed>().SetupData(5, 1, 0.5f);
		Assert.Equal(1.5f, unit.GetComponent<unitManager>().data.rateOfFire);
	}

	[Fact]
	public void Skills_GunRunTapped_MissileOnCooldown_ShipGunCharging_FireNothing_ChargedShipGunHurtsTheBunker()
	{
		string o = Play(Camera(110, 164) + $"click {Skill}CallMissle\ntap 640 360\nshow MissleBomber(Clone)\ntick 150\nclick {Skill}CallMissle\ntap 640 360\nshow MissleBomber(Clone)\ncall {Skill}CallMissle/CDMask Image.get_fillAmount\n"
			+ $"click {Skill}CallFightGun\ntap 640 360\nshow {Skill}CallFightGun\nshow AirSupport(Clone)\n"
			+ Build + "\ntick 330\n" + Camera(136, 94) + Team + "tap 640 360\ntick 600\nshow " + Skill + "ShipFireButton(Clone)\nclick " + Skill + "ShipFireButton(Clone)\ntap 640 500\nshow ShipBullet(Clone)\ntick 2700\n" + Camera(136, 123) + "click " + Skill
			+ "ShipFireButton(Clone)\ntap 640 360\nshow ShipBullet(Clone)\ntick 70\nshow Explosion(Clone)\ncall root/Bunker building.getHealthRatio\n");
		// A gun run is aimed by a drag: a tap disarms it, firing nothing.
		Assert.DoesNotContain("selectLightEffect", o);
		Assert.Contains("Error: No object at AirSupport(Clone)", o);
		Assert.Equal(1, Count(o, "MissleBomber(Clone) [MissleBomberBullet, FOWRevealer]"));
		Assert.Contains("Error: No object at MissleBomber(Clone)", o);
		Assert.True(float.Parse(Result(o, $"call {Skill}CallMissle/CDMask Image.get_fillAmount").Substring(2), System.Globalization.CultureInfo.InvariantCulture) > 0.5f);
		// The rig taken, its gun's button shows; pressed before the gun has charged (120 s) it fires
		// nothing, once charged a tap on the bunker brings the barrage down there, and its first
		// damage tick hurts the bunker.
		Assert.Contains("ShipFireButton(Clone) [Image, Button]", o);
		Assert.Equal("Error: No object at ShipBullet(Clone)", Result(o, "show ShipBullet(Clone)"));
		Assert.Contains("ShipBullet(Clone) [ShipBullet]", o);
		Assert.Contains("Explosion(Clone) [ParticleSystem, WaitForDestoryOrHidden]", o);
		Assert.StartsWith("= 0.", Result(o, "call root/Bunker building.getHealthRatio"));
	}

	[Fact]
	public void AI_BuildsSquadsWithItsMoney_TheyDefendPatrolAttack_CommanderCallsAGunRun()
	{
		string o = Play("call Manager LevelAIManager.GetMoney\n" + Build + "[1]\n" + Build + "[1]\ntick 1500\n" + Defence + "call Marine_troop(Clone)[5] Transform.get_position\ncall TankLight(Clone) Transform.get_position\n"
			+ Camera(110, 136) + "click Canvas2D/AllSelectButton\ntick 200\ntap 640 360\n" + string.Concat(Enumerable.Repeat("tick 60\nshow AirSupport(Clone)\n", 20)) + Defence
			+ string.Concat(Enumerable.Repeat("tick 60\nshow AirSupport(Clone)\n", 20)));
		// 3000 less the first two squads it builds (riflemen and a light tank).
		Assert.Equal("= 2250", Result(o, "call Manager LevelAIManager.GetMoney"));
		string[] defence = Results(o, Defence);
		// The defenders hold their post north of the base, the patrol walks its road, the tank goes
		// for the player's base; once the player's squads come near, the defenders come out to meet
		// them and the commander calls in a gun run on the fight (sent off after 200 frames, the
		// squads fight through one of its 15 s judgements).
		Assert.True(Z(defence[0]) > 219, defence[0]);
		Assert.InRange(Z(Result(o, "call Marine_troop(Clone)[5] Transform.get_position")), 183, 193);
		Assert.True(Z(Result(o, "call TankLight(Clone) Transform.get_position")) < 140);
		Assert.True(Z(defence[1]) < 215, defence[1]);
		Assert.Contains("AirSupport(Clone) [FlyerFighterBullet, FOWRevealer]", o);
	}

	[Fact]
	public void AI_Broke_WaitsForTheMoneyToBuild()
	{
		const string Sixth = "call Marine_troop(Clone)[5] Transform.get_tag";
		string o = Play($"call Manager LevelAIManager.CostMoney 2250\ntick 900\ncall Manager LevelAIManager.GetMoney\n{Sixth}\ncall Manager LevelAIManager.AddMoney 200\ntick 300\n{Sixth}\n");
		// Left with nothing after its first two squads, the AI pays for the patrol's riflemen (200)
		// only once it has the money.
		Assert.True(int.Parse(Result(o, "call Manager LevelAIManager.GetMoney").Substring(2)) >= 0);
		Assert.Equal(new[] { "Error: No object at Marine_troop(Clone)[5]", "= npc" }, Results(o, Sixth));
	}

	[Fact]
	public void AI_SquadOutsideTheBaseRange_DefendersHoldTheirPost()
	{
		string o = Play(Build + "[1]\ntick 330\n" + Camera(110, 123) + Team + "tap 640 360\ntick 900\n" + Defence);
		Assert.True(Z(Result(o, Defence)) > 219);
	}

	[Fact]
	public void MatchTools_MinimapMovesTheCamera_MarkerNoticesMusicAndVoice()
	{
		string o = Play("call musicPlaylist/music AudioSource.get_clip\ncall musicPlaylist/music AudioSource.get_isPlaying\nshow Canvas2D\n" + Build + "\ntick 330\n" + Camera(96, 116)
			+ "call Camera Transform.get_position\n" + Team + "tap 640 360\ncall Efx_Click_Green(Clone) Transform.get_position\n"
			+ string.Concat(Enumerable.Repeat("tick 30\nshow Canvas2D/NoticeTextUI(Clone)\nshow Canvas2D/NoticeTextUI(Clone)[1]\n", 24)) + "call musicPlaylist/voice AudioSource.get_clip\n");
		Assert.Equal("= BattleMusic (UnityEngine.AudioClip)", Result(o, "call musicPlaylist/music AudioSource.get_clip"));
		Assert.Equal("= True", Result(o, "call musicPlaylist/music AudioSource.get_isPlaying"));
		// Pausing is for online matches: the campaign removes the pause button.
		Assert.DoesNotContain("PauseUIButton", o);
		Assert.Equal("= (129.0, 10.0, 139.0)", Result(o, "call Camera Transform.get_position"));
		Assert.Equal("= (129.0, 0.0, 149.0)", Result(o, "call Efx_Click_Green(Clone) Transform.get_position"));
		Assert.Contains("NoticeTextUI(Clone) [Text, NoticeTextUI] text=\"Oil rig captured\"", o);
		Assert.Contains("NoticeTextUI(Clone) [Text, NoticeTextUI] text=\"Mission complete\"", o);
		Assert.Equal("= Success (UnityEngine.AudioClip)", Result(o, "call musicPlaylist/voice AudioSource.get_clip"));
	}

	[Fact]
	public void MiniMap_ClickAtItsCorner_KeepsTheCameraInsideTheMap_TheBackKeyQuits()
	{
		string o = Play(Camera(12, 208) + "call Camera Transform.get_position\nkey Escape\nshow Camera\n");
		Assert.Equal("= (38.0, 10.0, 248.0)", Result(o, "call Camera Transform.get_position"));
		Assert.DoesNotContain("> show Camera", o);
	}
}
