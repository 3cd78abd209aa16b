// The main menu scene (GameMainMenu) and the UI prefabs that its code loads (Resources.Load) or that
// its inspector fields name. This stands in for the scene file: each object stands where the code
// finds it (by name, path or tag) or where a field names it, and the engine stand-in's placeholder
// rule fills every other reference by name. An object is made here only where the code finds it,
// where a field needs a particular part (a wired button, an Image, a RectTransform, a progress bar of
// its own), where fields of other panels carry the same name (so each gets its own), where a panel
// must start hidden, or where the order of waking matters.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class MenuScene
{
	public const string Name = "GameMainMenu";

	// The units in the order UILobby, UILevelSelect and UnitModelCamera index their icons and models.
	static readonly string[] Units = { "U001", "U002", "U003", "U004", "U005", "U006", "U101", "U102", "U103", "U201", "U202", "U203", "U204", "U205" };

	// The technologies the code names (DataAdapterManagement.getSkillItem, SkillManager): the tech tree's nodes.
	static readonly string[] Techs = { "S103", "S109", "S112", "S113", "S117", "S120", "S121" };

	// The voices the menu code asks musicPlaylist for by name.
	static readonly string[] Voices = { "ChargeSucess", "Tech_anim_front", "Tech_anim_back", "Tech_levelUp", "Tech_attributeLevelUp", "Hero_LevelUp" };

	public static void Register()
	{
		Prefabs();
		EngineHost.RegisterScene(Name, Build);
	}

	static void Prefabs()
	{
		// Loaded by UImanage: the prompt dialog (a Canvas it sorts), the online players panel (with the
		// personnelGroup it finds) and its rows.
		GameObject prompt = Prefab("models/UI/PromptPanel");
		prompt.AddComponent<Canvas>();
		Bar(prompt, "ProgressBar");
		EngineHost.Place<Prompt>(prompt);
		GameObject online = Prefab("models/UI/OnlinePersonnel");
		EngineHost.Place<RectTransform>(online);
		At(online, "personnelGroup");
		EngineHost.Place<PersonnelItem>(Prefab("models/UI/personnelItem"));

		// Loaded by TechUpdateManager: the finished-upgrade notice (its Animator) and the waiting overlay (a Canvas).
		GameObject notice = Prefab("models/UI/LevelUp_Global");
		notice.AddComponent<Animator>();
		// Clicking the notice opens the tech tree.
		notice.AddComponent<Button>().onClick.AddPersistentListener(EngineHost.Place<TechLevelUpGlobalNotice>(notice), "JumpToTechTree");
		GameObject waiting = Prefab("models/UI/WaitingForCallback");
		waiting.AddComponent<Canvas>();
		EngineHost.Place<WaitingForCallback>(waiting);

		// Named by inspector fields only.
		EngineHost.Place<RectTransform>(Prefab("models/UI/CheatWarningPanel"));
		EngineHost.Place<GuideUIEffect>(Prefab("models/UI/GuideUIEffect"));
		EngineHost.Place<ServerItem>(Prefab("models/UI/ServerItem"));
		EngineHost.Place<FightingRoomItem>(Prefab("models/UI/FightingRoomItem"));
		Hide(EngineHost.Place<UserItem>(Prefab("models/UI/UserItem")).ReadyImage);
		EngineHost.Place<PlayerRankObj>(Prefab("models/UI/PlayerRankObj")).raiseIcon = new Sprite[3];
		EngineHost.Place<MissionText>(Prefab("models/UI/LevelMission"));
		// UILevelSelect shows the enemy on the Image of the icon's second child.
		GameObject enemy = Prefab("models/UI/LevelEnemyIcon");
		At(enemy, "frame");
		Add<Image>(enemy, "unitIcon");
		GameObject chapter = Prefab("models/UI/LevelChapterSingleUI");
		Bar(chapter, "chapterProcess");
		LevelChapterSingleUI chapterUI = EngineHost.Place<LevelChapterSingleUI>(chapter);
		chapterUI.chapterButton.onClick.AddPersistentListener(chapterUI, "ClickChapterButton");
		GameObject level = Prefab("models/UI/LevelSubSingleUI");
		level.AddComponent<Image>();
		LevelSubSingleUI levelUI = EngineHost.Place<LevelSubSingleUI>(level);
		levelUI.levelButton.onClick.AddPersistentListener(levelUI, "ClickLevelButton");
		GameObject charge = Prefab("models/UI/ChargeButton");
		charge.AddComponent<Button>();
		EngineHost.Place<MissionText>(charge);
		GameObject language = Prefab("models/UI/LanguageItem");
		language.AddComponent<Text>();
		language.AddComponent<Button>();
		GameObject node = Prefab("models/UI/TechTreeNode");
		node.AddComponent<Image>();
		node.AddComponent<Button>();
		EngineHost.Place<TechTreeNodeBase>(node);

		// Shop goods and inventory rows; the first row's button is the tutorials' ITEMBUTTON.
		GameObject goods = Prefab("models/UI/InventoryItem");
		Guide(goods, "ITEMBUTTON", false, EngineHost.Place<InventoryItem>(goods).leftButton, true);

		// A lobby army slot: locked (unlock button), empty (add button) or holding a unit; its clear
		// button shows in delete mode. These buttons are the tutorials' BOTTOMBUTTON_0/1/2: the first
		// of each to be shown registers (a hidden one starts, and registers, once shown).
		GameObject slot = Prefab("models/UI/SelectArmyItem");
		Button unlock = Add<Button>(slot, "lockStatePanel/unlockButton");
		Add<Text>(slot, "lockStatePanel/unlockButton/unlockButtonText");
		Button add = Add<Button>(slot, "emptyStatePanel/addArmyButton");
		Add<Text>(slot, "emptyStatePanel/addArmyButton/addArmyButtonText");
		Button clear = Add<Button>(slot, "clearButtonObj");
		Add<Text>(slot, "equipmentStatePanel/armyNameText");
		Add<Image>(slot, "equipmentStatePanel/armyLevel");
		Add<Image>(slot, "equipmentStatePanel/armyIcon");
		SelectArmyItem slotItem = EngineHost.Place<SelectArmyItem>(slot);
		// Wired as in the prefab (so each copy calls its own slot): a unit's panel opens its details.
		unlock.onClick.AddPersistentListener(slotItem, "UnlockTabButton");
		add.onClick.AddPersistentListener(slotItem, "AddArmyButton");
		clear.onClick.AddPersistentListener(slotItem, "ClearSelectButton");
		slotItem.equipmentStatePanel.AddComponent<Button>().onClick.AddPersistentListener(slotItem, "ShowUnitDetailPanel");
		Hide(clear.gameObject);
		Guide(unlock.gameObject, "BOTTOMBUTTON_0", false, unlock);
		Guide(add.gameObject, "BOTTOMBUTTON_1", false, add);
		Guide(clear.gameObject, "BOTTOMBUTTON_2", false, clear);
	}

	static void Build()
	{
		// Camera.main carries the loading screen (NetworkManger) and SceneManagement, which uses the
		// loading screen on its own object.
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		LoadSceneFadeTool fade = EngineHost.Place<LoadSceneFadeTool>(camera);
		Own(fade, Hide(At(camera, "loadSceneFadeObj")), "sceneNameText", "loadSceneNoticeText");
		EngineHost.Place<SceneManagement>(camera);
		new GameObject("EventSystem").AddComponent<EventSystem>();
		// Music on the first AudioSource below it, voices on the second.
		GameObject music = new GameObject("musicPlaylist");
		Add<AudioSource>(music, "music");
		Add<AudioSource>(music, "voice");
		musicPlaylist playlist = EngineHost.Place<musicPlaylist>(music);
		playlist.songs = new AudioClip[1];
		playlist.voiceClipArray = Voices.Select(v => Resources.Load<AudioClip>(v)).ToArray();
		GameObject models = new GameObject("UnitModelCamera");
		EngineHost.Place<UnitModelCamera>(models).unitModel = Units.Select(u => Hide(At(models, "unitModelRotObj/" + u))).ToArray();

		// The UI: found as "Canvas2D" by mainMenuManage, GuideManager and TechUpdateManager. The menu
		// manager wakes first (it loads the language the panels read).
		GameObject canvas = new GameObject("Canvas2D");
		canvas.AddComponent<Canvas>();
		mainMenuManage menu = EngineHost.Place<mainMenuManage>(canvas);
		EngineHost.Place<GuideManager>(canvas).heighLightMaskPref = Pref("GuideUIEffect");
		At(canvas, "GlobalNoticeParent");
		// The anti-cheat watch: kept across scenes; a copy made by a later load of the menu destroys itself.
		EngineHost.Place<AntiCheatToolObj>(new GameObject("AntiCheatObj")).cheatUI = Pref("CheatWarningPanel");

		// Log in / register.
		GameObject login = At(canvas, "initialPanel");
		UIInitial initial = EngineHost.Place<UIInitial>(login);
		foreach ((string panel, string input, string label, string hint) in new[] {
			("userNamePanel", "userNameInput", "userNameText", "userNamePlaceholder"),
			("userEmailPanel", "userEmailInput", "userEmailText", "userEmailPlaceholder"),
			("userPassWoedPanel", "userPasswordInput", "PasswordText", "PasswordPlaceholder") })
		{
			Own(initial, At(login, panel), input);
			Own(menu.menuInitText, At(login, panel), label);
			Own(menu.menuInitText, At(login, panel + "/" + input), hint);
		}
		// Typing into a field hands it to its check.
		initial.userNameInput.onValueChanged.AddListener(_ => initial.userNameValidation());
		initial.userEmailInput.onValueChanged.AddListener(_ => initial.userEmailValidation());
		initial.userPasswordInput.onValueChanged.AddListener(_ => initial.userPassWordValidation());
		Own(initial, login, "SaveThePassword", "AutomaticLogin", "loginTab", "registeredTab");
		Own(menu.menuInitText, initial.SaveThePassword.gameObject, "SaveThePasswordText");
		Own(menu.menuInitText, initial.AutomaticLogin.gameObject, "AutomaticLoginText");
		Own(menu.menuInitText, initial.loginTab.gameObject, "loginTabText");
		Own(menu.menuInitText, login, "registeredTab");   // the register tab is its own label
		initial.loginTab.onClick.AddListener(() => initial.OnRegisteredOrLogin(1));
		initial.registeredTab.onClick.AddListener(() => initial.OnRegisteredOrLogin(2));
		Own(initial, Btn(login, "confirmButton", initial.OnRegisteredOrLogin).gameObject, "confirmText");
		// The language picker: its button opens the list of languages.
		LanguageButton language = Add<LanguageButton>(login, "LanguageButton");
		language.gameObject.AddComponent<Button>().onClick.AddListener(language.setShowlanguagePanel);
		Own(language, Hide(At(language.gameObject, "languagePanel")), "languageGroup");
		language.languageItem = Pref("LanguageItem");

		// Server list.
		Hide(Add<UIServer>(canvas, "ServerPanel")).serverListItem = Pref("ServerItem").GetComponent<ServerItem>();

		// The player centre. Its parts wake together when it first opens; UILobby's Awake uses the
		// tech tree, the shop and the guide, so it comes last.
		GameObject center = Hide(At(canvas, "PlayerCenterPanel"));
		UITechTree tech = Add<UITechTree>(center, "UITechTree");
		UIInventoryAndShop shop = Add<UIInventoryAndShop>(center, "UIInventoryAndShop");
		UIRankList rank = Add<UIRankList>(center, "UIRankList");
		UILevelSelect levels = Add<UILevelSelect>(center, "UILevelSelect");
		UILobby lobby = Add<UILobby>(center, "UILobby");

		// Tech tree: the whole panel (hidden until opened) with the unit tree shown and the tech tree
		// behind its tab; the detail, unlock and upgrade panels stand beside it, as the lobby opens
		// them too. The four panels share field names, so each gets its own parts.
		GameObject techAll = Hide(At(tech.gameObject, "UI_Tech_All"));
		Guide(techAll, "TECHPANEL", true, null);
		Own(tech, techAll, "UI_Tech_AnimObj", "UI_Tech_Animator", "UI_Tech_Name", "loadingObj", "animMask", "UI_Unit_Tree", "UI_Tech_Tree");
		Hide(tech.UI_Tech_Tree);
		Own(tech, Btn(techAll, "UI_Tech_Tree_ShowButton", tech.ShowTechTreeUI).gameObject, "UI_Tech_Tree_ShowButtonText");
		Own(tech, Btn(techAll, "UI_Unit_Tree_ShowButton", tech.ShowUnitTreeUI).gameObject, "UI_Unit_Tree_ShowButtonText");
		foreach (string id in Units) Node(tech.UI_Unit_Tree, id, 1);
		foreach (string id in Techs) Node(tech.UI_Tech_Tree, id, 2);
		GameObject node1 = tech.UI_Unit_Tree.transform.Find("U002").gameObject;
		Guide(node1, "NODE1", false, node1.GetComponent<Button>());
		TechNodeUnlock unlock = Hide(Add<TechNodeUnlock>(tech.gameObject, "UI_Tech_NodeUnlockPanel"));
		Own(unlock, unlock.gameObject, "nodeIcon", "nodeNameText", "nodeUnlockButton");
		unlock.nodeUnlockButton.onClick.AddListener(unlock.NodeUnlock);
		unlock.unlockIcon = new Sprite[2];
		Guide(unlock.gameObject, "UNLOCKPANEL", true, unlock.nodeUnlockButton);
		TechLevelUpSubmit techLevel = Hide(Add<TechLevelUpSubmit>(tech.gameObject, "UI_Tech_LevelUpPanel"));
		Own(techLevel, techLevel.gameObject, "nodeIcon", "nodeNameText", "levelProcess", "nodeLevelupGoldText", "nodeLevelupButton", "levelupButtonText");
		techLevel.nodeLevelupButton.onClick.AddListener(techLevel.LevelupButton);
		techLevel.levelGoldIcon = new Sprite[2];
		UnitLevelUpSubmit unitLevel = Hide(Add<UnitLevelUpSubmit>(tech.gameObject, "UI_Unit_LevelUpPanel"));
		Own(unitLevel, unitLevel.gameObject, "nodeIcon", "nodeNameText", "levelProcess", "nodeLevelupGoldText", "nodeLevelupButton", "levelupButtonText");
		unitLevel.nodeLevelupButton.onClick.AddListener(unitLevel.LevelupButton);
		UnitDetail detail = Hide(Add<UnitDetail>(tech.gameObject, "UI_Unit_DetailPanel"));
		Guide(detail.gameObject, "UNITDETAIL", true, null);
		Own(detail, detail.gameObject, "levelProcess", "attributeLevelProcess", "unitLevelupButton", "attributeLevelupButton");
		detail.unitLevelupButton.onClick.AddListener(detail.UnitLevelupButton);
		detail.attributeLevelupButton.onClick.AddListener(detail.AttributeLevelupButton);
		Btn(detail.gameObject, "closeButton", detail.ClosePanel);
		Guide(detail.attributeLevelupButton.gameObject, "UNIT_A_LEVELUPBUTTON", false, detail.attributeLevelupButton);
		// The add-on picked for levelling: damage, armour (the tutorials' UNITARMOUR), health, speed.
		string[] addOns = { "damageButton", "armourButton", "healthButton", "speedButton" };
		for (int i = 0; i < addOns.Length; i++)
		{
			int index = i;
			Button pick = Btn(detail.gameObject, addOns[i], () => detail.SelectAttribute(index));
			if (index == 1) Guide(pick.gameObject, "UNITARMOUR", false, pick);
		}
		detail.attributeLevelUpEffect = Hide(Animated<AttributeLevelUpUIEffect>(detail.gameObject, "attributeLevelUpEffect", "AttributeLvAnim"));
		detail.attributeLevelUpNotice = Hide(Animated<AttributeLevelUpNoticeUIEffect>(detail.gameObject, "attributeLevelUpNotice", "AttributeLvNoticeAnim"));
		tech.levelUpUI = Animated<TechLevelUpUIEffect>(tech.gameObject, "levelUpUI", "LevelUpUI");

		// Inventory and shop: the store panel (hidden) holds the inventory and the shop, whose lists
		// are sized through their RectTransforms.
		GameObject store = Hide(At(shop.gameObject, "storeUIPanel"));
		Own(shop, store, "panelName", "loadingUIObj", "inventoryObj", "shopObj", "goldButtonImage", "goldButtonText", "emptyTabButtonImage", "emptyTabButtonText", "unitButtonImage", "unitButtonText", "weaponButtonImage", "weaponButtonText");
		Own(shop, shop.inventoryObj, "inventoryList");
		// The shop's tabs: gold, slots, units, weapons.
		Image[] tabs = { shop.goldButtonImage, shop.emptyTabButtonImage, shop.unitButtonImage, shop.weaponButtonImage };
		for (int i = 0; i < tabs.Length; i++)
		{
			int tab = i;
			tabs[i].gameObject.AddComponent<Button>().onClick.AddListener(() => shop.OpenShop(tab));
		}
		Own(shop, shop.shopObj, "shopList");
		Guide(shop.inventoryObj, "STOREPANEL", true, null);
		Guide(shop.shopObj, "SHOPPANEL", true, null);
		shop.itemGoodsPref = Pref("InventoryItem");
		shop.goodsSpriteArray = new Sprite[4];

		// Leaderboard: awake from the first opening of the player centre (its instance is used as soon
		// as it opens); three tabs, the player's own row, the rows below.
		rank.rankTitleObj = Many<Text>(rank.gameObject, "rankTitleObj", 3).Select(t => t.gameObject).ToArray();
		rank.rankButtonImage = Many<Image>(rank.gameObject, "rankButtonImage", 3);
		// The tabs (league 0, season 1, ranking 2; GameConstDefine.RANK_LIST_SELECT_TYPE_*) open their list, each with its label.
		string[] tabLabels = { "weekRankButtonText", "dayRankButtonText", "totalRankButtonText" };
		for (int i = 0; i < 3; i++)
		{
			int tab = i;
			rank.rankButtonImage[i].gameObject.AddComponent<Button>().onClick.AddListener(() => rank.OpenRankPanel(tab));
			Own(rank.rankPanelDefaultText, rank.rankButtonImage[i].gameObject, tabLabels[i]);
		}
		rank.weekRankLevelHeighLightImage = Many<Image>(rank.gameObject, "weekRankLevelHeighLightImage", 3);
		rank.weekRankLevelRewardText = Many<Text>(rank.gameObject, "weekRankLevelRewardText", 3);
		rank.rankButtonSprite = new Sprite[2];
		rank.rankLevelSprite = new Sprite[1];
		Hide(At(rank.gameObject, "rankLevelUpEffect"));
		PlayerRankObj own = Add<PlayerRankObj>(rank.gameObject, "ownerPlayerRankInfo");
		own.isAlwaysShow = true;
		own.raiseIcon = new Sprite[3];
		Own(own, own.gameObject, "PlayerNameText");
		rank.rankListPlayerPref = Pref("PlayerRankObj");

		// Campaign level select: chapters, then sub nodes and levels, with the level's details.
		GameObject select = Hide(At(levels.gameObject, "levelSelectPanel"));
		Own(levels, select, "levelChpterPanel", "levelSubPanel", "levelDetailTextObj", "levelMissionEnemyObj", "levelStartButton", "levelSubCompleteEffectObj");
		// The details, the enemies and the start button show once a node or a level is picked.
		foreach (GameObject go in new[] { levels.levelDetailTextObj, levels.levelMissionEnemyObj, levels.levelStartButton, levels.levelSubCompleteEffectObj }) Hide(go);
		Own(levels, levels.levelChpterPanel, "levelChapterParent");
		Own(levels, levels.levelSubPanel, "levelSubParent");
		Own(levels, levels.levelDetailTextObj, "levelDetailText");
		Own(levels, levels.levelMissionEnemyObj, "levelMissioParent", "levelMissionText", "levelEnemyParent", "levelEnemyText");
		Own(levels, levels.levelStartButton, "levelStartBttonText");
		levels.levelStartButton.AddComponent<Button>().onClick.AddListener(levels.StartMission);
		// Back one step: levels to nodes, nodes to chapters, chapters closed.
		Btn(select, "closeButton", levels.CloseLevelPanel);
		levels.levelChapterPref = Pref("LevelChapterSingleUI");
		levels.levelSubPref = Pref("LevelSubSingleUI");
		levels.levelMissionPref = Pref("LevelMission");
		levels.levelEnemyIconPref = Pref("LevelEnemyIcon");
		levels.levelChapterIcon = new Sprite[2];
		levels.unitNodeSprite = new Sprite[16];

		// Lobby: its buttons (the tutorials' TECHBUTTON, BATTLEBUTTON and DELETE among them), the game
		// mode panel, the army slots (BOTTOMPANEL), the payment panel; the tech tree's panels are the
		// ones it hides.
		foreach ((string name, UnityAction action, string guideID) in new (string, UnityAction, string)[] {
			("techButton", tech.ShowTechAllPanel, "TECHBUTTON"),
			("shopButton", () => shop.OpenShop(0), null),
			("rankButton", rank.OpenRankPanelAndRefernce, null),
			("battleButton", () => lobby.ShowSelectGameModePanel(true), "BATTLEBUTTON"),
			("deleteButton", lobby.ShowClearSelectButton, "DELETE") })
		{
			Button button = Btn(lobby.gameObject, name, action);
			Own(lobby.uiLobbyPanelText, button.gameObject, name + "Text");
			if (guideID != null) Guide(button.gameObject, guideID, true, button);
		}
		GameObject mode = Hide(At(lobby.gameObject, "selectGameModelPanel"));
		Own(lobby.uiLobbyPanelText, Btn(mode, "singlePlayButton", levels.OpenLevelChapterPanel).gameObject, "singlePlayButtonText");
		Own(lobby.uiLobbyPanelText, Btn(mode, "multiPlayButton", menu.JumpToTheHall).gameObject, "multiPlayButtonText");
		Own(lobby, lobby.gameObject, "PlayerNameText", "PlayerExpBar", "buttomTabParent");
		Guide(lobby.buttomTabParent, "BOTTOMPANEL", true, null);
		lobby.buttomTabPref = Pref("SelectArmyItem");
		lobby.buttomTabUnitIcon = new Sprite[Units.Length];
		Hide(At(lobby.gameObject, "chargeSucessEffectObj"));
		Hide(Add<ChargePanel>(lobby.gameObject, "chargePanelContrl")).chargeButtonPref = Pref("ChargeButton");
		lobby.unitDetailPanel = detail.gameObject;
		lobby.unitLevelPanel = unitLevel.gameObject;
		lobby.nodeUnlockPanel = unlock.gameObject;
		lobby.techLevelPanel = techLevel.gameObject;

		// Game hall: the hall's texts (the combat room has texts of the same names), the place the
		// online players panel moves to, the buttons to a new room, to send the chat line and back to the lobby.
		UIGameHall hall = Hide(Add<UIGameHall>(canvas, "GameHallPanel"));
		Own(hall, hall.gameObject, "go", "massageInput");
		Own(menu.menuGameHallText, Btn(hall.gameObject, "startGameButton", menu.JumpToCreateRoom).gameObject, "startGameText");
		Own(menu.menuGameHallText, Btn(hall.gameObject, "sendButton", hall.SendChatMessage).gameObject, "sendText");
		Own(menu.menuGameHallText, Btn(hall.gameObject, "backButton", menu.JumpToPlayerCenter).gameObject, "backText");
		Own(menu.menuGameHallText, hall.gameObject, "adText", "serverNameText", "playerCountText");
		Own(menu.menuGameHallText, hall.massageInput.gameObject, "dialoguePlaceholder");
		hall.fightingListItem = Pref("FightingRoomItem");

		// Create a room: 1v1, 2v2 or 3v3, one at a time, 1v1 first.
		UICreateRoom create = Hide(Add<UICreateRoom>(canvas, "CreateRoomPanel"));
		ToggleGroup crew = create.gameObject.AddComponent<ToggleGroup>();
		Own(create, create.gameObject, "toggle1V1", "toggle2V2", "toggle3V3", "MultiplayerRoomName");
		create.toggle1V1.isOn = true;
		foreach (Toggle toggle in new[] { create.toggle1V1, create.toggle2V2, create.toggle3V3 }) toggle.group = crew;
		Own(menu.menuCreateRoomText, Btn(create.gameObject, "createGameButton", create.createJoin).gameObject, "createGameText");
		Own(menu.menuCreateRoomText, Btn(create.gameObject, "cancelCreateButton", create.cancelCreate).gameObject, "cancelCreateText");
		Own(menu.menuCreateRoomText, create.gameObject, "roomName");
		Own(menu.menuCreateRoomText, create.MultiplayerRoomName.gameObject, "roomNamePlaceholder");

		// The room being prepared: six seats (0-2 allies, 3-5 axis), the host's start button (shown to
		// the host only), the player count buttons, ready (its label is the ready button's), leave, send,
		// and the room and hall chat tabs.
		NetworkManger room = Hide(Add<NetworkManger>(canvas, "CombatRoom"));
		Own(room, room.gameObject, "go", "inputField", "DirectlyStartGame", "OnOff1", "OnOff2", "OnOff3", "ChatRoomButton", "ChatHallButton");
		room.userItem = Enumerable.Range(0, 6).Select(i => Copy("UserItem", room.gameObject, "userItem" + i).GetComponent<UserItem>()).ToArray();
		room.DirectlyStartGame.onClick.AddListener(room.homeownersMandatory);
		Hide(room.DirectlyStartGame.gameObject);
		room.OnOff1.onClick.AddListener(() => room.setPeopleNumber(1));
		room.OnOff2.onClick.AddListener(() => room.setPeopleNumber(2));
		room.OnOff3.onClick.AddListener(() => room.setPeopleNumber(3));
		Own(menu.menuCombatRoomText, room.DirectlyStartGame.gameObject, "DirectlyStartGameText");
		Own(menu.menuCombatRoomText, Btn(room.gameObject, "StartGameButton", room.StartGame).gameObject, "StartGameText");
		room.readyButtonImage = menu.menuCombatRoomText.StartGameText;
		Own(menu.menuCombatRoomText, Btn(room.gameObject, "LeaveButton", room.LeftRoom).gameObject, "LeaveButtonText");
		Own(menu.menuCombatRoomText, Btn(room.gameObject, "SendButton", room.SendChatWindowsText).gameObject, "SendText");
		// OnChatLocation leaves ChatRoomButton clickable while the room's chat shows and ChatHallButton
		// while the hall's shows: each is the way to the other chat, and carries that chat's label.
		room.ChatRoomButton.onClick.AddListener(() => room.OnChatLocation(1));
		room.ChatHallButton.onClick.AddListener(() => room.OnChatLocation(2));
		Own(menu.menuCombatRoomText, room.ChatRoomButton.gameObject, "hallText");
		Own(menu.menuCombatRoomText, room.ChatHallButton.gameObject, "roomText");
		Own(menu.menuCombatRoomText, room.gameObject, "allianceText", "axisText");
		Own(menu.menuCombatRoomText, room.inputField.gameObject, "dialoguePlaceholder");

		// After a match: the results, and the button that skips their count-up, then leaves.
		UIGameOver over = Hide(Add<UIGameOver>(canvas, "gameOverPanel"));
		Own(over, over.gameObject, "expBar");
		Own(over, Btn(over.gameObject, "continueButton", over.ContinueButton).gameObject, "continueButtonText");
		Hide(At(over.gameObject, "PlayerLevelEffect"));
	}

	// ---- helpers ----

	static GameObject Prefab(string path) => EngineHost.NewPrefab(path);

	static GameObject Pref(string name) => Resources.Load<GameObject>("models/UI/" + name);

	// A child object; below a UI object (one with a RectTransform) it is a UI object too.
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		if (parent.transform is RectTransform) EngineHost.Place<RectTransform>(go);
		return go;
	}

	// The object at a path of names below root, made where missing.
	static GameObject At(GameObject root, string path)
	{
		GameObject go = root;
		foreach (string part in path.Split('/'))
		{
			Transform t = go.transform.Find(part);
			go = t != null ? t.gameObject : Child(go, part);
		}
		return go;
	}

	static T Add<T>(GameObject root, string path) where T : Component => EngineHost.Place<T>(At(root, path));

	static GameObject Hide(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static T Hide<T>(T c) where T : Component
	{
		c.gameObject.SetActive(false);
		return c;
	}

	static Button Btn(GameObject parent, string path, UnityAction action)
	{
		Button button = Add<Button>(parent, path);
		if (button.GetComponent<Image>() == null) button.gameObject.AddComponent<Image>();
		button.onClick.AddListener(action);
		return button;
	}

	// A component that plays through the Animator on its own object, whose controller enters the
	// state when the bool isOn is true and leaves it at the trigger Trigger_Back.
	static T Animated<T>(GameObject parent, string name, string state) where T : Component
	{
		GameObject go = At(parent, name);
		Animator anim = go.AddComponent<Animator>();
		anim.AddTransition(null, "isOn", state);
		anim.AddTransition(state, "Trigger_Back", null);
		return EngineHost.Place<T>(go);
	}

	// n objects name0..name(n-1) carrying a T each, for an array field.
	static T[] Many<T>(GameObject parent, string name, int n) where T : Component =>
		Enumerable.Range(0, n).Select(i => Add<T>(parent, name + i)).ToArray();

	// A progress bar with its own slider and text (ProcessBarTool measures its RectTransform).
	static ProcessBarTool Bar(GameObject parent, string name)
	{
		GameObject go = At(parent, name);
		EngineHost.Place<RectTransform>(go);
		RectTransform slider = Add<RectTransform>(go, "processBarSlider");
		Text text = Add<Text>(go, "processText");
		ProcessBarTool bar = EngineHost.Place<ProcessBarTool>(go);
		bar.processBarSlider = slider;
		bar.processText = text;
		return bar;
	}

	// Gives each named field of target (a component or one of its [Serializable] groups) its own
	// object under parent, named after the field (an object already there of that name is used).
	static void Own(object target, GameObject parent, params string[] fields)
	{
		foreach (string name in fields)
		{
			FieldInfo f = target.GetType().GetField(name);
			object value;
			if (f.FieldType == typeof(ProcessBarTool)) value = Bar(parent, name);
			else
			{
				GameObject go = At(parent, name);
				value = f.FieldType == typeof(GameObject) ? go : go.GetComponent(f.FieldType) ?? Place(go, f.FieldType);
			}
			f.SetValue(target, value);
		}
	}

	static Component Place(GameObject go, Type type) =>
		(Component)typeof(EngineHost).GetMethod(nameof(EngineHost.Place)).MakeGenericMethod(type).Invoke(null, new object[] { go });

	// A live copy of a prefab under parent.
	static GameObject Copy(string prefab, GameObject parent, string name)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Pref(prefab));
		go.name = name;
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// A tech tree node (its id and type as the inspector sets them); its button opens the node.
	static void Node(GameObject tree, string id, int type)
	{
		TechTreeNodeBase node = Copy("TechTreeNode", tree, id).GetComponent<TechTreeNodeBase>();
		node.nodeID = id;
		node.nodeType = type;
		node.GetComponent<Button>().onClick.AddListener(node.ShowDescription);
	}

	// Registers go (to highlight) and/or button with the lobby tutorials under id (GuideRegister);
	// in groups, only the first of its siblings registers.
	static void Guide(GameObject go, string id, bool highlight, Button button, bool groups = false)
	{
		GuideRegister register = go.AddComponent<GuideRegister>();
		register.guideRegisterID = id;
		register.isHeighLight = highlight;
		register.clickButton = button;
		register.isGroups = groups;
	}
}
