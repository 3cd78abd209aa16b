// The first scene (the OBB check screen, DownloadObbTools) and the scenes the code loads by name
// whose contents nothing shows: those are registered empty, so loading them works and leaves
// only the objects kept by DontDestroyOnLoad.
using UnityEngine;
using UnityEngine.UI;

public static class OtherScenes
{
	/// <summary>The scene the program starts with.</summary>
	public const string FirstScene = "DownloadObb";

	// Test: mainMenuManage.DownloadAssetAndScene, ConfigManage.SceneSkip, FileSynchronizationTool;
	// Level 5/6/7 and TestNetwork: MenuManagement (Level 7 also FileSynchronizationTool);
	// Level 8: TestQuestLog2; CH0: TestQuestLog.
	static readonly string[] Empty = { "Test", "Level 5", "Level 6", "Level 7", "Level 8", "TestNetwork", "CH0" };

	public static void Register()
	{
		foreach (string name in Empty)
			EngineHost.RegisterScene(name, () => { });
		EngineHost.RegisterScene(FirstScene, BuildDownloadObb);
	}

	// A canvas holding the checker and its notice panel (hidden until a download is needed): title,
	// prompt, notice text, and the Continue and Exit buttons with their labels. The checker's text
	// fields find these objects by name.
	static void BuildDownloadObb()
	{
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<Canvas>();
		DownloadObbTools tools = EngineHost.Place<DownloadObbTools>(canvas);
		GameObject notice = Child(canvas, "noticeObj");
		Label(notice, "Title");
		Label(notice, "Prompt");
		Label(notice, "noticeText");
		AddButton(notice, "Continue", "ContinueButton").onClick.AddListener(tools.StartDownLoadOBB);
		AddButton(notice, "Exit", "ExitButton").onClick.AddListener(tools.Exit);
		notice.SetActive(false);
		// The store channel and app version that yahooNetwork.LandOriginalServer compares with
		// GameConfig.AppVersion. It stands in the first scene: its Start has set ChannelCode.instance
		// before the menu wakes, where an automatic login (UIInitial.OnEnable) reads it at once.
		ChannelCode channel = new GameObject("ChannelCode").AddComponent<ChannelCode>();
		channel.ChannlName = "default";
		channel.bundleVersion = "1.0";
	}

	internal static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static Text Label(GameObject parent, string name) => Child(parent, name).AddComponent<Text>();

	static Button AddButton(GameObject parent, string name, string label)
	{
		GameObject go = Child(parent, name);
		Label(go, label);
		return go.AddComponent<Button>();
	}
}
