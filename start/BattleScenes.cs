// The battle scenes that the code loads by name, FightScene (a campaign mission) and NetworkFight
// (an online match), and the prefabs that the battle code loads (Resources.Load paths, pool spawn
// names, the unit folders), built as their scene and prefab files would hold them: each object
// named as the code finds it, with the tags, layers and components the code expects on it.
// Everything else a mission holds comes from its scene config, which ScenarioReduction rebuilds
// under "root" from the Prefab/ objects below. Prefabs that a component only references (effects,
// the score card, the ship gun's bullet and button) are registered under their own names. The
// buttons inside prefabs run what their comments name: the wired ones (AddPersistentListener, kept
// by a copy) through `click`, the others through `call` (a copy keeps no run-time listeners).
// Layers: 8 the player's units, 9 enemy units, 12 the player's buildings, 13 enemy buildings,
// 15 neutral buildings, 17 escorted units, 30 the ground (taps, skills and ground height).
using System;
using Pathfinding.RVO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class BattleScenes
{
	// The unit prefab names, as manager.GetNameByCode maps the unit codes (U001..U006, U101..U205).
	static readonly string[] InfantryNames = { "Marine_troop", "Marine_Troop_Assault", "Marine_Troop_RPG", "Marine_Troop_Mortar", "Marine_Troop_Grenadier", "Marine_Troop_Flame" };
	static readonly string[] VehicleNames = { "HalftrackArtillery", "Halftrack", "CarArmoredCO", "TankLight", "TankCO3", "TankHeavy", "TankSPA", "TankDestroyer" };

	public static void Register()
	{
		Prefabs();
		EngineHost.RegisterScene("FightScene", () => Battle(false));
		EngineHost.RegisterScene("NetworkFight", () => Battle(true));
	}

	// ---- scenes ----

	// The match objects both scenes share; the campaign adds the mission's own managers (scene
	// config, waypoints, enemy commander), the online match the network hub, its seats and the
	// room's capture points.
	internal static void Battle(bool online)
	{
		GameObject m = Go(null, "Manager");
		if (!online)
		{
			// First, so that the mission's objects exist when the others start.
			m.AddComponent<ScenarioReduction>();
			m.AddComponent<SceneWayPointManager>();
		}
		else
		{
			// The Master's object: SkillManager relays skills through it (NetFire).
			m.AddComponent<NetworkViewOBJ>().objType = NetworkViewOBJ.ObjType.Type_Static;
			m.GetComponent<NetworkViewOBJ>().myOwnerID = "Master";
			m.AddComponent<ManagerNetwork>();
			m.AddComponent<NetWorkActingManager>();
		}
		Add(m, typeof(GameEventHandle), typeof(formTools), typeof(textureOverlays), typeof(ActingManager), Script("AttackManager"),
			typeof(DamageManager), typeof(selectedManager), typeof(itemDataBase), typeof(UIGeneratorControll), typeof(manager), typeof(gui), typeof(SkillManager));
		m.GetComponent<textureOverlays>().maskColor = new Color(0f, 0f, 0f, 0.5f);
		if (!online) m.AddComponent<LevelAIManager>();

		Music();
		Go(null, "EventSystem", typeof(EventSystem));
		Ground();
		if (!online)
		{
			Go(null, "root");
			if (TaskDataManage.instance.Mission == "CH000XA") Tips();
		}
		else
		{
			// Seats 0-2 (USA) in the south, 3-5 (GER) in the north of the minimap's world, two oil
			// rigs between them; the rigs belong to the room's Master, which numbers them.
			for (int seat = 0; seat < 6; seat++) At(Go(null, "Born_" + seat), 100 + 50 * (seat % 3), 0, seat < 3 ? 60 : 240);
			At(Spawn("Prefab/HoldPoint", "HoldPoint"), 100, 0, 150);
			At(Spawn("Prefab/HoldPoint", "HoldPoint"), 200, 0, 150);
		}
	}

	// Music and voices: the first AudioSource below plays the songs, the second the voices.
	internal static void Music()
	{
		GameObject music = Go(null, "musicPlaylist");
		Go(music, "music", typeof(AudioSource));
		Go(music, "voice", typeof(AudioSource));
		musicPlaylist list = music.AddComponent<musicPlaylist>();
		list.songs = new[] { Clip("BattleMusic", 120f) };
		list.voiceClipArray = new[] { Clip("Success", 2f), Clip("VICTORY", 4f), Clip("DEFEAT", 4f) };
	}

	static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

	// The ground that taps and skills aim at and units stand on, over the minimap's world (0 to
	// 300), where the missions lie, and around it.
	internal static void Ground()
	{
		GameObject ground = At(Go(null, "Ground"), 0, -0.5f, 0);
		ground.layer = 30;
		ground.AddComponent<BoxCollider>().size = new Vector3(600, 1, 600);
	}

	// The tutorial's tips overlay: the mask and the tip image show when the tips start; a tap on
	// the mask shows the next tip (NextTip).
	static void Tips()
	{
		GameObject tips = Go(null, "GameTips", typeof(Canvas));
		GameObject mask = Go(tips, "mask", typeof(Image), typeof(Button));
		mask.SetActive(false);
		GameObject image = Go(tips, "gameTipsImage", typeof(Image));
		Label(image, "text_Name");
		Label(image, "text_Instruction");
		Label(image, "touchText");
		image.SetActive(false);
		GameTips gameTips = EngineHost.Place<GameTips>(tips);
		gameTips.gameTips = new[] { Sprite("Tip_GroupSelect"), Sprite("Tip_MoveUnits"), Sprite("Tip_CaptureOilrig"), Sprite("Tip_Regeneration") };
		mask.GetComponent<Button>().onClick.AddListener(gameTips.NextTip);
	}

	// ---- prefabs ----

	static void Prefabs()
	{
		Effects();
		Cameras();
		Canvases();
		SceneUI();
		Skills();
		foreach (string side in new[] { "USA", "GER" })
		{
			foreach (string name in InfantryNames) Infantry(side, name);
			foreach (string name in VehicleNames) Vehicle(side, name);
			Base(side);
		}
		Level();
	}

	// Effects, sounds and projectiles, spawned from the pools by name: the ones the code names and
	// the ones the attack schemes name (GameData DataBase: Audio, Flame, Bullet).
	static void Effects()
	{
		foreach (string name in new[] { "TankGun", "RifleShot", "MortarShot", "FighterAudio", "BomberAudio", "VWeaponsAudio", "ReHealth" }) Sound(name, 1.5f);
		Effect("MuzzleFlash", 0.2f);
		Effect("Tank_Explosion", 2f);
		Effect("BuildingExp", 2f);
		Effect("Explosion", 1.5f);
		// A looping flame kept under the gun (flame type 2).
		Go(EngineHost.NewPrefab("Flame/FlameJet"), null, typeof(ParticleSystem));
		// Rockets fly at their target and hit it; shells and grenades arc to the target's place
		// and hit all around it.
		made["Bullet"] = Go(EngineHost.NewPrefab("Bullet"), null, typeof(shellTrajectory));
		made["Bullet"].GetComponent<shellTrajectory>().explosive = Made("Explosion");
		Missile("Shell", 20f);
		Missile("grenade", 15f);
		// A machine-gun turret's tracer (the turret deals the damage).
		made["TurretBullet"] = Go(EngineHost.NewPrefab("TurretBullet"), null, typeof(bulletTrajectory));
		made["TurretBullet"].GetComponent<bulletTrajectory>().speed = 40f;
	}

	// models/Camera: the rig (found as "Camera") holding the main camera, looking down at 45
	// degrees; models/miniMapCamera: the minimap's camera, found by its tag.
	static void Cameras()
	{
		GameObject rig = EngineHost.NewPrefab("models/Camera");
		GameObject cam = Go(rig, "Main Camera", typeof(Camera), typeof(mainCamera), typeof(FOWEffect), typeof(CameraShake));
		cam.tag = "MainCamera";
		cam.transform.localRotation = Quaternion.Euler(45, 0, 0);
		GameObject mini = EngineHost.NewPrefab("models/miniMapCamera");
		mini.tag = "mmCamera";
		Add(mini, typeof(Camera), typeof(FOWEffect));
		At(mini, 150, 200, 150).transform.rotation = Quaternion.Euler(90, 0, 0);
		EngineHost.NewPrefab("models/SceneUI/Canvas3D").AddComponent<Canvas>();
	}

	// models/SceneUI/Canvas2D: the match's screen UI, each part named as the code finds it.
	static void Canvases()
	{
		GameObject c = EngineHost.NewPrefab("models/SceneUI/Canvas2D");
		c.AddComponent<Canvas>();
		Label(c, "MoneyLabel");
		Ui(Ui(c, "BuildingUnitsMask"), "BuildingUnitsList");
		Ui(Ui(c, "TeamScrollBaseMask"), "TeamScrollBaseParent");
		Label(Go(c, "AllSelectButton", typeof(Image), typeof(Button)), "Text");
		Ui(c, "SpecialSkillParent");
		// The minimap (a click on it moves the camera to the mouse's place: ClickMiniMap), 200 pixels wide at the bottom left.
		GameObject miniMap = At(Go(c, "MiniMap", typeof(Image), typeof(MiniMapNew), typeof(Button)), 110, 110, 0);
		miniMap.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
		miniMap.GetComponent<Button>().onClick.AddPersistentListener(miniMap.GetComponent<MiniMapNew>(), "ClickMiniMap");

		// The quest log (its own text, questLogUI) and the countdown under it.
		GameObject quests = Go(c, "QuestLogUI", typeof(Text));
		Label(quests, "timeLimitUI");
		EngineHost.Place<QuestLogManager>(quests);

		// The result panel; its button runs GameOverPanel.ContinueButton.
		GameOverPanel over = Go(c, "GameOverPanel", typeof(GameOverPanel)).GetComponent<GameOverPanel>();
		over.gameoverText = Label(over.gameObject, "gameoverText");
		over.gameoverText_sub = Label(over.gameObject, "gameoverText_sub");
		over.gameOverButton = Go(over.gameObject, "gameOverButton", typeof(Image), typeof(Button));
		over.gameOverButton.GetComponent<Button>().onClick.AddPersistentListener(over, "ContinueButton");
		over.gameoverButtonText = Label(over.gameOverButton, "gameoverButtonText");
		over.gameOverButton.SetActive(false);
		over.victoryEffectObj = Ui(over.gameObject, "victoryEffectObj");
		over.victoryEffectObj.SetActive(false);
		over.victoryEffectPref = Effect("VictoryEffect", 3f);

		// Online only (the campaign removes them): score card, pause and the match chat.
		GameObject card = EngineHost.NewPrefab("models/SceneUI/ScoreCard");
		Label(card, "name");
		Label(card, "score");
		Go(c, "ScoreCardUI", typeof(ScoreCardUI)).GetComponent<ScoreCardUI>().scoreCardPref = card;
		GameObject mask = Ui(c, "PauseMask");
		Text continueText = Label(Go(mask, "continueButton", typeof(Image), typeof(Button)), "continueButtonText");
		Label(mask, "PauseNoticeText");
		PauseUI pause = Go(c, "PauseUIButton", typeof(Image), typeof(Button), typeof(PauseUI)).GetComponent<PauseUI>();
		pause.pauseButtonText = Label(pause.gameObject, "pauseButtonText");
		pause.continueButtonText = continueText;
		GameObject chat = Go(c, "NetChatWindow_Dialog", typeof(Animator));
		Go(chat, "NetChatWindow_InputField", typeof(InputField));
		Text area = Label(chat, "NetChatWindow_TextArea");
		Go(chat, "NetChatWindow_Send", typeof(Text), typeof(Button));
		Go(chat, "NetChatWindow_Open", typeof(Image), typeof(Button));
		chat.AddComponent<ChatWindowsText>().textWindow = area;
	}

	// The UI pieces the match adds as it goes.
	static void SceneUI()
	{
		Go(EngineHost.NewPrefab("models/SceneUI/NoticeTextUI"), null, typeof(Text), typeof(NoticeTextUI));
		Go(EngineHost.NewPrefab("models/SceneUI/HoldUI"), null, typeof(Image), typeof(HoldUI));
		Go(EngineHost.NewPrefab("models/SceneUI/teamButtonPrefb"), null, typeof(Image), typeof(Button), typeof(TeamButton));
		Go(EngineHost.NewPrefab("models/SceneUI/Efx_Click_Green"), null, typeof(DisplayTargetIcon)).GetComponent<DisplayTargetIcon>().is3D = true;
		Go(EngineHost.NewPrefab("models/SceneUI/TargetIcon"), null, typeof(Image), typeof(Animation), typeof(DisplayTargetIcon));

		// A build button: tapping it queues a unit (BuildButton.OnClickBuild), its cancel button
		// takes one back (OnClickNEC).
		BuildButton build = Go(EngineHost.NewPrefab("models/SceneUI/BuildButtonBG"), null, typeof(Image), typeof(Button), typeof(BuildButton)).GetComponent<BuildButton>();
		build.unitIcon = Go(build.gameObject, "unitIcon", typeof(Image)).GetComponent<Image>();
		build.costText = Label(build.gameObject, "costText");
		build.UIText = Label(build.gameObject, "UIText");
		build.maskImage = Go(build.gameObject, "maskImage", typeof(Image)).GetComponent<Image>();
		build.cancelButton = Go(build.gameObject, "cancelButton", typeof(Image), typeof(Button));
		build.GetComponent<Button>().onClick.AddPersistentListener(build, "OnClickBuild");
		build.cancelButton.GetComponent<Button>().onClick.AddPersistentListener(build, "OnClickNEC");

		// A skill button (a tap arms it: CallSkillUI.ReadyToFire): its own Image shows the skill,
		// the second Image is the cooldown mask.
		GameObject s = Go(EngineHost.NewPrefab("models/SceneUI/CallSkillUI"), null, typeof(Image), typeof(Button));
		Go(s, "CDMask", typeof(Image));
		CallSkillUI skill = s.AddComponent<CallSkillUI>();
		skill.skillIconArray = new[] { Sprite("Skill_FightGun"), Sprite("Skill_FightBomb"), Sprite("Skill_Missle"), Sprite("Skill_Recovery"), Sprite("Skill_Exhilarant") };
		skill.selectLightEffect = Ui(s, "selectLightEffect");
		skill.selectLightEffect.SetActive(false);
		s.GetComponent<Button>().onClick.AddPersistentListener(skill, "ReadyToFire");

		// The quest dialog, hidden until a quest is announced (its continue button runs
		// QuestDialogAnim.PlayAnimationBack), and the tutorial's mask (its maskButton, which
		// GuideSceneMask wires itself, runs the next step).
		GameObject q = Go(EngineHost.NewPrefab("models/UI/QuestFadeUI"), null, typeof(Image), typeof(Animator));
		Label(q, "QuestFadeText");
		Label(Go(q, "ContinueButton", typeof(Image), typeof(Button)), "ContinueButtonText");
		q.transform.Find("ContinueButton").GetComponent<Button>().onClick.AddPersistentListener(EngineHost.Place<QuestDialogAnim>(q), "PlayAnimationBack");
		q.SetActive(false);
		GameObject g = Go(EngineHost.NewPrefab("models/UI/GuideSceneMask"), null, typeof(Image));
		Go(g, "maskButton", typeof(Image), typeof(Button));
		Label(g, "guideText");
		Ui(g, "guideArrow");
		EngineHost.Place<GuideSceneMask>(g);
	}

	// models/SkillPref: the support skills. A fly-over's plane climbs away once it passes its
	// target point, ahead of where the run starts.
	static void Skills()
	{
		FlyerFighterBullet run = Go(EngineHost.NewPrefab("models/SkillPref/AirSupport"), null, typeof(FlyerFighterBullet), typeof(FOWRevealer)).GetComponent<FlyerFighterBullet>();
		run.airFlyer = At(Go(run.gameObject, "airFlyer", typeof(AirController)), 0, 15, -50).GetComponent<AirController>();
		run.airFlyer.target = At(Go(run.gameObject, "target"), 0, 15, 15).transform;
		run.gunBulletPref = Effect("GunRunHit", 0.5f);
		run.boomPref = Made("Explosion");
		run.gunFireAudio = Made("RifleShot");
		run.boomAudio = Made("TankGun");
		Go(EngineHost.NewPrefab("models/SkillPref/MissleBomber"), null, typeof(MissleBomberBullet), typeof(FOWRevealer))
			.GetComponent<MissleBomberBullet>().boomPref = Made("Explosion");
		Go(EngineHost.NewPrefab("models/SkillPref/Recovery"), null, typeof(ReHealthEffect)).GetComponent<ReHealthEffect>().reHealthEffectPref = Effect("ReHealthEffect", 1.5f);
		Go(EngineHost.NewPrefab("models/SkillPref/Exhilarant"), null, typeof(Exhilarant));
	}

	// ---- units and buildings ----

	// USA/ units are the player's (tag Player, layer 8), GER/ units the enemy's (npc, layer 9);
	// online, NetworkViewOBJ sets both from the owner, and in the campaign it strips what an enemy
	// unit doesn't use. A squad's teamUnit is added when the unit joins the squad.
	static GameObject Unit(string side, string name, Type collider)
	{
		GameObject u = EngineHost.NewPrefab(side + "/" + name);
		bool friend = side == "USA";
		u.tag = friend ? "Player" : "npc";
		u.layer = friend ? 8 : 9;
		// NetworkViewOBJ first, so that online its Awake sets isFriend before unitManager's Awake.
		Add(u, typeof(NetworkViewOBJ), collider, typeof(Seeker), typeof(RVOController), typeof(Movement), typeof(FollowMove));
		unitManager m = u.AddComponent<unitManager>();
		m.unitCode = name;
		m.isFriend = friend;
		Add(u, typeof(selected), typeof(FOWRevealer));
		Go(u, "teamColor", typeof(MeshRenderer), typeof(ColorControll));
		return u;
	}

	// Infantry turn as a whole to aim and fire from the rifle; the grenadier throws grenades.
	static void Infantry(string side, string name)
	{
		GameObject u = Unit(side, name, typeof(CapsuleCollider));
		u.GetComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
		Add(u, typeof(Animator), typeof(infantryAnimatorControl));
		unitManager m = u.GetComponent<unitManager>();
		m.RotateForm = u.transform;
		m.gun = At(Go(u, "gun"), 0, 1.2f, 0.6f).transform;
		if (name == "Marine_Troop_Grenadier") u.AddComponent<GrenadeAnimation>();
	}

	// Vehicles aim with their turret, fire from its barrel and tilt with the ground.
	static void Vehicle(string side, string name)
	{
		GameObject u = Unit(side, name, typeof(BoxCollider));
		u.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
		u.GetComponent<BoxCollider>().size = new Vector3(2.5f, 2, 4);
		u.AddComponent<VehicleAngleTool>();
		unitManager m = u.GetComponent<unitManager>();
		m.RotateForm = At(Go(u, "turret"), 0, 1.5f, 0).transform;
		m.gun = At(Go(m.RotateForm.gameObject, "gun"), 0, 0.3f, 2).transform;
	}

	// A building that takes damage, can be tapped (selectedBuilding) and shows on the minimap;
	// the player's reveal the fog around them, the others are hidden by it.
	static GameObject Building(string path, string tag, int layer, string modelName, float health)
	{
		GameObject b = EngineHost.NewPrefab(path);
		b.tag = tag;
		b.layer = layer;
		Add(b, typeof(BoxCollider), typeof(building), typeof(selectedBuilding), tag == "fBuilding" ? typeof(FOWRevealer) : typeof(FOWRenderers));
		b.GetComponent<BoxCollider>().center = new Vector3(0, 2, 0);
		b.GetComponent<BoxCollider>().size = new Vector3(8, 4, 8);
		b.GetComponent<building>().modelName = modelName;
		b.GetComponent<building>().health = health;
		return b;
	}

	// An online player's base, spawned at the player's seat (its owner sets tag and layer).
	static void Base(string side) =>
		Building(side + "/Base_01", "fBuilding", 8, "Base_01", 3000).AddComponent<NetworkViewOBJ>().objType = NetworkViewOBJ.ObjType.Type_Building;

	// An oil rig: units standing by take it (holdTrigger), then it pays (Oir) and reveals the fog.
	static GameObject HoldPoint(string path)
	{
		GameObject h = EngineHost.NewPrefab(path);
		h.tag = "wp";
		Add(h, typeof(NetworkViewOBJ), typeof(holdTrigger), typeof(Oir), typeof(FOWRevealer));
		h.GetComponent<NetworkViewOBJ>().objType = NetworkViewOBJ.ObjType.Type_Static;
		h.GetComponent<NetworkViewOBJ>().myOwnerID = "Master";
		h.GetComponent<holdTrigger>().range = 8f;
		h.GetComponent<FOWRevealer>().enabled = false;
		return h;
	}

	// The objects the missions' scene configs build (Prefab/, the scripts they name added on top)
	// and the building models that their buildings name (models/).
	static void Level()
	{
		// The player's base: the first friendly building is where units come out, and the camera
		// starts at its PlayerBornPos.
		At(Go(Building("Prefab/USABase", "fBuilding", 12, "Base_01", 1000), "PlayerBornPos"), 0, 0, 10);
		Building("Prefab/GREBase", "eBuilding", 13, "Base_01", 1000);
		HoldPoint("Prefab/HoldPoint");
		// Markers that the configs give their squad (AITeamControll) or objective (QuestElement).
		foreach (string name in new[] { "AITeam", "Prisoners", "Convoy" }) EngineHost.NewPrefab("Prefab/" + name);

		// An enemy bunker whose machine gun (models/Bunker_MG) fires at what comes in front of it.
		Building("Prefab/Bunker", "eBuilding", 13, "Bunker_MG", 400);
		fixedTurretControl gun = Go(EngineHost.NewPrefab("models/Bunker_MG"), null, typeof(fixedTurretControl)).GetComponent<fixedTurretControl>();
		gun.myWeaponsType = weaponsType.MachineGun;
		gun.Turret = At(Go(gun.gameObject, "Turret"), 0, 3, 0);
		gun.bulletPosition = new[] { At(Go(gun.Turret, "barrel"), 0, 0, 2).transform };
		gun.Muzzle = Go(gun.bulletPosition[0].gameObject, "Muzzle");
		gun.bullet = Made("TurretBullet");
		gun.audioPrefb = Made("RifleShot").transform;

		// An oil rig with a ship's gun: once taken, its button arms a barrage (ShipGunFire.ReadyToFire).
		ShipGunFire ship = HoldPoint("Prefab/ShipGunPoint").AddComponent<ShipGunFire>();
		ship.bullet = Go(EngineHost.NewPrefab("ShipBullet"), null, typeof(ShipBullet));
		ship.bullet.GetComponent<ShipBullet>().boomPref = Made("Explosion");
		ship.shipFireButtonPref = Go(EngineHost.NewPrefab("models/SceneUI/ShipFireButton"), null, typeof(Image), typeof(Button));
		Go(ship.shipFireButtonPref, "CDMask", typeof(Image));
	}

	// ---- effects, sounds and projectiles ----

	static readonly System.Collections.Generic.Dictionary<string, GameObject> made = new System.Collections.Generic.Dictionary<string, GameObject>();

	static GameObject Made(string name) => made[name];

	// A one-shot effect that removes itself once played.
	static GameObject Effect(string name, float life)
	{
		GameObject e = made[name] = Go(EngineHost.NewPrefab(name), null, typeof(ParticleSystem), typeof(WaitForDestoryOrHidden));
		e.GetComponent<ParticleSystem>().loop = false;
		e.GetComponent<ParticleSystem>().duration = life;
		e.GetComponent<WaitForDestoryOrHidden>().lifeTime = life;
		return e;
	}

	static GameObject Sound(string name, float life)
	{
		GameObject s = made[name] = Go(EngineHost.NewPrefab(name), null, typeof(AudioSource), typeof(WaitForDestoryOrHidden));
		s.GetComponent<AudioSource>().clip = Clip(name, life);
		s.GetComponent<WaitForDestoryOrHidden>().lifeTime = life;
		return s;
	}

	// A shell that arcs to where its target stood and hits all around it.
	static void Missile(string name, float speed)
	{
		v3missileTrajectory m = Go(EngineHost.NewPrefab(name), null, typeof(v3missileTrajectory)).GetComponent<v3missileTrajectory>();
		m.speed = speed;
		m.explosion = Made("Explosion");
	}

	// ---- helpers ----

	// A new object named name under parent (a scene root when parent is null), on the parent's layer
	// and with the UI transform under a UI parent, carrying the components in order. With a null
	// name the components go on parent itself.
	internal static GameObject Go(GameObject parent, string name, params Type[] components)
	{
		GameObject go = parent;
		if (name != null)
		{
			go = new GameObject(name);
			if (parent != null)
			{
				go.transform.SetParent(parent.transform, false);
				go.layer = parent.layer;
				if (parent.transform is RectTransform) go.AddComponent<RectTransform>();
			}
		}
		Add(go, components);
		return go;
	}

	static void Add(GameObject go, params Type[] components)
	{
		foreach (Type t in components) go.AddComponent(t);
	}

	static GameObject Ui(GameObject parent, string name)
	{
		GameObject go = Go(parent, name);
		go.AddComponent<RectTransform>();
		return go;
	}

	static Text Label(GameObject parent, string name) => Go(parent, name, typeof(Text)).GetComponent<Text>();

	internal static GameObject At(GameObject go, float x, float y, float z)
	{
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static Sprite Sprite(string name) => new Sprite { name = name };

	// A game script that is not public (AttackManager), found by name as a scene file names it.
	internal static Type Script(string name) => typeof(manager).Assembly.GetType(name, true);

	// A copy of a registered prefab placed in the scene being built, named as the scene names it.
	internal static GameObject Spawn(string path, string name)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path));
		go.name = name;
		return go;
	}
}
