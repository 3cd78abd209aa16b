// The old start menu (MenuManagement), a scene that nothing loads by name: `scene StartMenu`. Its
// Image on its own object, the loading object (hidden until a level loads) and its buttons, each
// wired to a public method as in the scene file; the placeholder rule fills the anim (an Animator)
// and the toggle group.
using UnityEngine;
using UnityEngine.UI;

public static class OldMenuScene
{
	public const string Name = "StartMenu";

	public static void Register()
	{
		EngineHost.RegisterScene(Name, Build);
	}

	static void Build()
	{
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<Image>();
		MenuManagement menu = EngineHost.Place<MenuManagement>(canvas);
		OtherScenes.Child(canvas, "loading").SetActive(false);
		Button(canvas, "startGame", menu, "On_Start_Game");
		// Levels 1-3 are the scenes "Level 5", "Level 6" and "Level 7".
		for (int i = 1; i <= 3; i++) Button(canvas, "levelButton" + i, menu, "SelectLevel", i);
		Button(canvas, "backButton", menu, "On_Back");
		Button(canvas, "tipsButton", menu, "On_Game_Tips");
		Button(canvas, "exitButton", menu, "On_Exit_Game");
		Button(canvas, "lanButton", menu, "On_Lan_Button");
	}

	static void Button(GameObject parent, string name, MenuManagement menu, string method, object argument = null)
	{
		OtherScenes.Child(parent, name).AddComponent<Button>().onClick.AddPersistentListener(menu, method, argument);
	}
}
