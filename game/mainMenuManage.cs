/*
 * Drives the main menu scene: it shows one menu panel at a time and fills the on-screen labels
 * with text from the active language. Every Jump method first calls HiddenScene to turn off
 * whichever panels are visible, then turns on its own panel. Four serializable label groups each
 * copy language entries into Text fields they are given in the Inspector, and SetGameText
 * refreshes all four. Awake registers the static instance, prepares the canvas, and chooses a
 * start path from the network game type. It then fills every label once, and OnSetLanguage refills
 * them whenever the language file changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class mainMenuManage : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach the menu without holding a reference; if a second
    /// menu wakes, it replaces the first.
    /// </summary>
    public static mainMenuManage instance;
    public GameObject mainmenuP;
    public GameObject initialPanel;
    public GameObject ServerPanel;
    public GameObject PlayerCenterPanel;
    public GameObject GameHallPanel;
    public GameObject CreateRoomPanel;
    public GameObject CombatRoom;
    public UIGameOver gameOverPanel;

    public GameObject TestPanel;
    /// <summary>
    /// Static, so the bundle reference survives the scene change in DownloadAssetAndScene and the
    /// next download can unload it.
    /// </summary>
    static AssetBundle bundle;

    [System.Serializable]
    public class menuInit
    {
        public Text userNameText;
        public Text userNamePlaceholder;
        public Text PasswordText;
        public Text PasswordPlaceholder;
        public Text userEmailText;
        public Text userEmailPlaceholder;
        public Text SaveThePasswordText;
        public Text AutomaticLoginText;
        public Text loginTabText;
        public Text registeredTab;
        public Text confirmText;

        public void SetUI()
        {
            userNameText.text = multiLanguageText.instance.Get("MENU_USER");
            userNamePlaceholder.text = multiLanguageText.instance.Get("MENU_NIKE_NAME");
            PasswordText.text = multiLanguageText.instance.Get("MENU_PASSWORD");
            PasswordPlaceholder.text = multiLanguageText.instance.Get("MENU_INPUT_PASSWORD");
            userEmailText.text = multiLanguageText.instance.Get("MENU_EMAIL");
            userEmailPlaceholder.text = multiLanguageText.instance.Get("MENU_INPUT_EMAIL");
            SaveThePasswordText.text = multiLanguageText.instance.Get("MENU_REMENBER");
            AutomaticLoginText.text = multiLanguageText.instance.Get("MENU_AUTOLOGIN");
            loginTabText.text = multiLanguageText.instance.Get("MENU_ALREADY");
            registeredTab.text = multiLanguageText.instance.Get("MENU_NEW_ID");
            confirmText.text = multiLanguageText.instance.Get("MENU_JOIN");
        }
    }
     public menuInit menuInitText = new menuInit();

    [System.Serializable]
    public class menuGameHall
    {
        public Text startGameText;
        public Text backText;
        public Text adText;
        
        public Text serverNameText;
        public Text playerCountText;
        public Text sendText;
        public Text dialoguePlaceholder;
        public void SetUI()
        {
            startGameText.text =   multiLanguageText.instance.Get("MENU_NEW_GAME");
            backText.text = multiLanguageText.instance.Get("MENU_BACK");
            // The localized label gets a fixed suffix that is not translated, so switching
            // language changes only the part before the colon.
            adText.text = multiLanguageText.instance.Get("MENU_DISCUSSION")+":123456789";
            serverNameText.text = multiLanguageText.instance.Get("MENU_SERVER")+":";
            playerCountText.text = multiLanguageText.instance.Get("MENU_PLAYERS") + ":";
            sendText.text = multiLanguageText.instance.Get("MENU_SEND");
            dialoguePlaceholder.text = multiLanguageText.instance.Get("MENU_INPUT_HERE");
        }
    }
     public menuGameHall menuGameHallText = new menuGameHall();

    [System.Serializable]
    public class menuCreateRoom
    {
        public Text roomName;
        public Text roomNamePlaceholder;

        public Text cancelCreateText;
        public Text createGameText;
        public void SetUI()
        {
            roomName.text = multiLanguageText.instance.Get("MENU_GAME_NAME");
            // The room name placeholder and the create button use the same language key, so they
            // always show the same words.
            roomNamePlaceholder.text = multiLanguageText.instance.Get("MENU_NEW_GAME");
            cancelCreateText.text =  multiLanguageText.instance.Get("MENU_CANCEL1");
            createGameText.text = multiLanguageText.instance.Get("MENU_NEW_GAME");
        }
    }
     public menuCreateRoom menuCreateRoomText = new menuCreateRoom();
    [System.Serializable]
    public class menuCombatRoom
    {
        public Text allianceText;
        public Text axisText;

        public Text StartGameText;
        public Text LeaveButtonText;
        public Text DirectlyStartGameText;
        public Text SendText;
        public Text dialoguePlaceholder;
        public Text roomText;
        public Text hallText;
        public void SetUI()
        {
            allianceText.text = multiLanguageText.instance.Get("TITLE_ALLIES");
            axisText.text = multiLanguageText.instance.Get("TITLE_AXIS");
            StartGameText.text = multiLanguageText.instance.Get("MENU_READY");
            LeaveButtonText.text = multiLanguageText.instance.Get("MENU_EXIT");
            DirectlyStartGameText.text = multiLanguageText.instance.Get("MENU_UNBALANCE");
            SendText.text = multiLanguageText.instance.Get("MENU_SEND");
            dialoguePlaceholder.text = multiLanguageText.instance.Get("MENU_INPUT_HERE");
            roomText.text = multiLanguageText.instance.Get("MENU_LOCAL");
            hallText.text = multiLanguageText.instance.Get("MENU_WORLD");
        }
    }
     public menuCombatRoom menuCombatRoomText = new menuCombatRoom();

    /// <summary>
    /// Labels are refreshed only when the file name differs. A second call with the current name,
    /// for example "en" while "en" is loaded, does nothing.
    /// </summary>
    public void OnSetLanguage(string fileName)
    {
        if (multiLanguageText.instance.FileName != fileName)
        {
            multiLanguageText.instance.FileName = fileName;
            SetGameText();
        }
    }

    public void Awake()
    {
        instance = this;

        GameObject canvas = GameObject.Find("Canvas2D");
        // The canvas is passed to UImanage twice, first for online setup and then as its canvas,
        // before any panel is switched.
        UImanage.instance.initOnline(canvas);
        UImanage.instance.setCanvas(canvas);

        // Stops the device from dimming or sleeping while the menu runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Coming back from a single-player or network match opens the results panel. Only a fresh
        // start, the empty type, resets preferences and loads the language table.
        switch (GameNetworkType.instance.gameType)
        {
            case GameNetworkType.GNType.Type_Single:
                JumpToGameOver();
                break;
            case GameNetworkType.GNType.Type_Network:
                JumpToGameOver();
                break;
            case GameNetworkType.GNType.Type_empty:
                // Preferences are wiped unless "version" exists and equals 1. For example, a
                // stored 0 or no key at all clears every saved preference, then writes version 1
                // so later launches skip the wipe.
                if (!(PlayerPrefs.HasKey("version") && PlayerPrefs.GetInt("version") == 1))
                {
                    PlayerPrefs.DeleteAll();
                    PlayerPrefs.Save();
                    PlayerPrefs.SetInt("version", 1);
                }
              multiLanguageText.instance.Init();
                break;
            default:
                break;
        }
        // Runs after the switch, so on a fresh start the language table is loaded and any reset is
        // finished before the labels call Get.
        SetGameText();
    }

    public void SetGameText()
    {
        menuInitText.SetUI();
        menuGameHallText.SetUI();
        menuCreateRoomText.SetUI();
        menuCombatRoomText.SetUI();
    }
    public void test()
    {
        // Clears the engine's cache of downloaded asset bundles, so later bundle loads are fetched
        // again.
        Caching.CleanCache();
    }
    /// <summary>
    /// Coroutine that downloads an LZMA-compressed bundle and writes it, decompressed, to
    /// Test.unity3d under persistent storage. It opens the bundle from that file, frees unused
    /// assets, and loads the "Test" scene. If the download fails, it only logs the error and leaves
    /// the current scene in place.
    /// </summary>
    IEnumerator DownloadAssetAndScene(string BundleURL)
    {
        Debug.Log(BundleURL);
        using (WWW data = new WWW(BundleURL))
        {
            yield return data;
            if (string.IsNullOrEmpty(data.error))
            {
                // Unload(false) releases the previous bundle container but keeps assets already
                // loaded from it; the new one stays open, as the scene load happens at the end of
                // the frame.
                if (bundle != null)
                {
                    bundle.Unload(false);
                }
                Compression.instance.DecompressFileLZMA(data.bytes, Application.persistentDataPath + "/Test.unity3d");
                bundle = AssetBundle.CreateFromFile(Application.persistentDataPath + "/Test.unity3d");
                Resources.UnloadUnusedAssets();
                Application.LoadLevel("Test");
            }
            else
            {
                Debug.Log(data.error);
            }
        }
    }

    /// <summary>
    /// Loads the config, asks ConfigManage to move to the "Test" scene, and then hides the login
    /// panel.
    /// </summary>
    public void UpdateCheck()
    {
        ConfigManage.instance.loadConfig();
        ConfigManage.instance.SceneSkip("Test");
        initialPanel.SetActive(false);
    }

    public void JumpToTheLogin()
    {
        HiddenScene();
        initialPanel.SetActive(true);
    }
    public void JumpToCombatTheRoom()
    {
        HiddenScene();
        CombatRoom.SetActive(true);
    }

    public void JumpToTheHall()
    {
        HiddenScene();
        GameHallPanel.SetActive(true);
    }
    public void JumpToCreateRoom()
    {
        HiddenScene();
        CreateRoomPanel.SetActive(true);
    }
    public void JumpToTheServerSelection()
    {
        HiddenScene();
        ServerPanel.SetActive(true);
    }
    /// <summary>
    /// The player center covers the main menu, so mainmenuP is hidden here. HiddenScene turns it
    /// back on when the player center closes.
    /// </summary>
    public void JumpToPlayerCenter()
    {
        HiddenScene();
        PlayerCenterPanel.SetActive(true);
        mainmenuP.SetActive(false);
    }
    /// <summary>
    /// Hides the other panels but does not turn on a panel object itself; showing the results is
    /// left to SetGameOverPanel.
    /// </summary>
    public void JumpToGameOver()
    {
        HiddenScene();
        gameOverPanel.SetGameOverPanel();
    }

    /// <summary>
    /// Checks activeInHierarchy, so a panel under an inactive parent counts as hidden and is
    /// skipped, even if its own active flag is still on.
    /// </summary>
    public void HiddenScene()
    {
        if (initialPanel.activeInHierarchy)
        {
            initialPanel.SetActive(false);
        }
        if (ServerPanel.activeInHierarchy)
        {
            ServerPanel.SetActive(false);
        }
        if (PlayerCenterPanel.activeInHierarchy)
        {
            PlayerCenterPanel.SetActive(false);
            // mainmenuP is restored only when the player center was visible, which undoes the
            // hiding done in JumpToPlayerCenter.
            mainmenuP.SetActive(true);
        }
        if (GameHallPanel.activeInHierarchy)
        {
            GameHallPanel.SetActive(false);
        }
        if (CreateRoomPanel.activeInHierarchy)
        {
            CreateRoomPanel.SetActive(false);
        }
        if (CombatRoom.activeInHierarchy)
        {
            CombatRoom.SetActive(false);
        }
        if (gameOverPanel.gameObject.activeInHierarchy)
        {
            gameOverPanel.gameObject.SetActive(false);
        }
    }
}
