/*
 * Runs a login and registration screen: the player's typing is copied into private fields, login
 * or registration requests go out through yahooNetwork, and every server reply is routed through
 * one switch that shows a dialog or moves on. The tab state set by OnRegisteredOrLogin(int)
 * decides whether the confirm button logs in or registers. On enable the class subscribes to
 * server messages and refills the email, password and toggles from PlayerPrefs, and may log in at
 * once. On disable it unsubscribes and clears the form. A successful task-profile parse, or a
 * resource-update result of "ConfigComparing" or "Don'tUpdate", ends in JumpInterface, which saves
 * the preferences and opens server selection.
 */
using System;
using PlayerIOClient;
using UnityEngine;
using UnityEngine.UI;

public class UIInitial : MonoBehaviour
{
	/// <summary>
	/// Set only by the validation methods or restored from PlayerPrefs, so it stays null until
	/// then, and a null value makes OnLogin or OnRegistered send nothing.
	/// </summary>
	private string userName;

	private string userEmail;

	private string userPassword;

	/// <summary>
	/// Starts at 0, so the confirm button sends nothing until OnRegisteredOrLogin(int) sets 1 for
	/// login or 2 for register.
	/// </summary>
	private int mainMenutabState;

	public GameObject userNamePanel;

	public GameObject userEmailPanel;

	public GameObject userPassWoedPanel;

	public InputField userNameInput;

	public InputField userEmailInput;

	public InputField userPasswordInput;

	public Button registeredTab;

	public Button loginTab;

	public Toggle SaveThePassword;

	public Toggle AutomaticLogin;

	public Text confirmText;

	public ResourceUpdateTools RUTools;

    public void OnEnable()
    {
        // The handler is removed again in OnDisable, which keeps it registered at most once per
        // enable and stops replies from being handled twice.
        yahooNetwork.instance.InitServerListening += OnListeningValidation;

        //判断玩家的点击是继续游戏还是开始游戏,加载不同界面
        if (PlayerPrefs.HasKey("NewGame"))
        {
            // NewGame is written only by JumpInterface, so a returning player shown the register
            // layout is moved to the login tab, while a first-time player always gets the register
            // tab.
            if (userNamePanel.activeInHierarchy)
            {
                OnRegisteredOrLogin(1);
            }
        }
        else
        {
            OnRegisteredOrLogin(2);
        }

        //检测本地储存
        if (PlayerPrefs.HasKey("email"))
        {
            userEmail = PlayerPrefs.GetString("email");
            userEmailInput.text = userEmail;
        }

        //检测本地储存
        if (PlayerPrefs.HasKey("SaveThePassword") && PlayerPrefs.GetInt("SaveThePassword") == 1)
        {
            SaveThePassword.isOn = true;
            // JumpInterface stores 1 for on and 2 for off, so only 1 restores the saved password,
            // read back through encryption.Decode.
            userPassword = encryption.Decode(PlayerPrefs.GetString("password"));
            userPasswordInput.text = userPassword;
        }

        //检测本地储存
        if (PlayerPrefs.HasKey("AutomaticLogin") && PlayerPrefs.GetInt("AutomaticLogin") == 1)
        {
            AutomaticLogin.isOn = true;
            // Logs in straight away with the restored values; if no password was saved,
            // userPassword can still be null and OnLogin then only stores the email.
            OnLogin();
        }
    }

    public void OnDisable()
    {
        yahooNetwork.instance.InitServerListening -= OnListeningValidation;

        // Resets the form so that the next enable is filled only from what PlayerPrefs holds.
        SaveThePassword.isOn = false;
        AutomaticLogin.isOn = false;
        userNameInput.text = string.Empty;
        userEmailInput.text = string.Empty;
        userPasswordInput.text = string.Empty;
    }

    /// <summary>
    /// Does the same restore as OnEnable after clearing the form first, but it neither subscribes
    /// to server messages nor forces the register tab when NewGame is missing.
    /// </summary>
    public void InitializeUserData()
    {
        SaveThePassword.isOn = false;
        AutomaticLogin.isOn = false;
        userNameInput.text = string.Empty;
        userEmailInput.text = string.Empty;
        userPasswordInput.text = string.Empty;

        //判断玩家的点击是继续游戏还是开始游戏,加载不同界面
        if (PlayerPrefs.HasKey("NewGame"))
        {
            if (userNamePanel.activeInHierarchy)
            {
                OnRegisteredOrLogin(1);
            }
        }

        //检测本地储存的邮箱地址,填写好
        if (PlayerPrefs.HasKey("email"))
        {
            userEmail = PlayerPrefs.GetString("email");
            userEmailInput.text = userEmail;
        }

        //检测本地储存的密保按钮状态
        if (PlayerPrefs.HasKey("SaveThePassword") && PlayerPrefs.GetInt("SaveThePassword") == 1)
        {
            SaveThePassword.isOn = true;
            userPassword = encryption.Decode(PlayerPrefs.GetString("password"));
            userPasswordInput.text = userPassword;
        }

        //检测本地储存的自动登录按钮状态，并判断执行
        if (PlayerPrefs.HasKey("AutomaticLogin") && PlayerPrefs.GetInt("AutomaticLogin") == 1)
        {
            AutomaticLogin.isOn = true;
            OnLogin();
        }
    }

    //登陆
    public void OnLogin()
    {
        // The email is stored before the null check, so it is written even when no request is
        // sent.
        PlayerPrefs.SetString("email", userEmail);

        if (userEmail != null && userPassword != null)
        {
            UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("TITLE_LOGIN"), 
                multiLanguageText.instance.Get("PROMPT_LOGIN1"), true, false);
            // The reply arrives in RegisteredOrLoginCallBack, which passes it on to
            // CallBackAnalysis.
            yahooNetwork.instance.userLanding(userEmail, userPassword, RegisteredOrLoginCallBack);
        }
    }

    //注册
    public void OnRegistered()
    {
        if (userName != null && userEmail != null && userPassword != null)
        {
            UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("TITLE_REGISTER"), 
                multiLanguageText.instance.Get("PROMPT_REGISTER1"), true, false);
            yahooNetwork.instance.userRegister(userName, userPassword, userEmail, RegisteredOrLoginCallBack);
        }
    }

    //页面跳转
    public void JumpInterface()
    {
        UImanage.instance.hideDialog();

        // Marks the player as returning, so later enables open on the login tab.
        PlayerPrefs.SetInt("NewGame", 1);
        PlayerPrefs.SetString("email", userEmail);
        // Stored as 1 or 2, never 0, so OnEnable and InitializeUserData restore a toggle only when
        // it reads exactly 1.
        if (SaveThePassword.isOn)
        {
            PlayerPrefs.SetString("password", encryption.Encode(userPassword));
            PlayerPrefs.SetInt("SaveThePassword", 1);
        }
        else
        {
            PlayerPrefs.DeleteKey("password");
            PlayerPrefs.SetInt("SaveThePassword", 2);
        }

        if (AutomaticLogin.isOn)
        {
            PlayerPrefs.SetInt("AutomaticLogin", 1);
        }
        else
        {
            PlayerPrefs.SetInt("AutomaticLogin", 2);
        }

        mainMenuManage.instance.JumpToTheServerSelection();
    }

    //从旧的回调函数迁移过来的用来接收文件下载反馈的接口
    public void NetFileBack(string key, params object[] obj)
    {
        // Every message stops the progress timer, and only "Download" starts it again, so the bar
        // is polled every 0.2 seconds only while a download is the latest step.
        if (IsInvoking("showDownloadProgress"))
        {
            CancelInvoke("showDownloadProgress"); //先取消掉一个旧的进度条显示的定时器
        }

        switch (key)
        {
            case "ConfigComparing"://配置比对
                JumpInterface();
                break;
            case "Download"://文件下载
                // For every key except ConfigComparing, Start and error, obj[0] must be a string,
                // or the cast throws.
                UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("MENU_RESOURCE_UPDATE"), ((string)obj[0]), true);
                InvokeRepeating("showDownloadProgress", 0.05f, 0.2f);
                break;
            case "Finished"://压缩包下载完成
                UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("MENU_RESOURCE_UPDATE"), ((string)obj[0]), true, false);
                break;
            case "DeleteFile"://删除文件
                UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("MENU_RESOURCE_UPDATE"), ((string)obj[0]), true, false);
                break;
            case "END"://解压完毕，资源更新完成
                UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("MENU_RESOURCE_UPDATE"), ((string)obj[0]), false, true);
                break;
            case "Start":
                UImanage.instance.hideDialog();
                break;
            case "DownloadPrepare":
                UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("MENU_RESOURCE_UPDATE"), ((string)obj[0]), false, false);
                break;
            case "DownloadEnd":
                UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("MENU_RESOURCE_UPDATE"), ((string)obj[0]), false, true);
                break;
            case "Don'tUpdate":
                UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("MENU_RESOURCE_UPDATE"), ((string)obj[0]), false, false);
                JumpInterface();
                break;
            case "error":
                break;
        }
    }

    //更新进度条，不适合在全局监听
    public void showDownloadProgress()
    {
        //更新进度条
        UImanage.instance.setDialogProgressBar(RUTools.DownloadProgress());
    }

    //监听验证服务器返回消息
    public void OnListeningValidation(string key, InitServerType type)
    {
        // Server messages pushed through InitServerListening are handled the same way as direct
        // login replies.
        CallBackAnalysis(key, type);
    }

    //登陆或注册回调函数
    public void RegisteredOrLoginCallBack(string key, InitServerType type)
    {
        // Given to userLanding and userRegister as the callback for their replies.
        CallBackAnalysis(key, type);
    }

    //对ValidationServer返回的消息进行分析处理
    private void CallBackAnalysis(string key, InitServerType type)
    {
        switch (type)
        {
            case InitServerType.Success:
                //服务器验证成功，任务配置表解析
                yahooNetwork.instance.TaskProfile(CallBackAnalysis);
                break;
            case InitServerType.JoinSuccess:
            case InitServerType.UserDataLoadSuccess:
            case InitServerType.UserDataUpdateSuccess:
                //服务器验证成功
                UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("TITLE_LOGIN"), key, true, false);

                break;
            case InitServerType.JoinFailed:
            case InitServerType.UserDataLoadFailed:
            case InitServerType.UserDataUpdateFailure:
            case InitServerType.UserDataAnalyticalFailure:
            case InitServerType.UserLoginFailed:
                //接收到错误回退，错误提示框
                UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("PROMPT_LOGIN2"), key, false, true);
                break;
            case InitServerType.UserRegistrationFailed:
                //接收到错误回退，错误提示框
                UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("PROMPT_REGISTER2"), key, false, true);
                break;
            case InitServerType.taskParse:
                // Only the exact key "OK" counts as success and moves on to server selection; any
                // other text is shown as an error.
                if (key.Equals("OK"))
                {
                    UImanage.instance.hideDialog();
                    JumpInterface();
                }
                else
                {
                    UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("TITLE_LOGIN"), key, false, true);
                }

                break;
            case InitServerType.VersionUpdate:
                // Here the key becomes the dialog's first argument, and the callback opens
                // whatever string the dialog passes back as a URL.
                UImanage.instance.CreateOrLoadDialog(key, multiLanguageText.instance.Get("InitialData"), multiLanguageText.instance.Get("InitialData"),
                    (string call) => {
                        Application.OpenURL(call);
                    });
                break;
            case InitServerType.ConfigurationFileLoadingFailure:
                //接收到错误回退，错误提示框
                UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("PROMPT_LOGIN2"), key, false, true);
                break;
        }
    }

    //响应登陆或注册按钮并根据登陆注册页面切换设置相应的值
    public void OnRegisteredOrLogin()
    {
        //设置游戏ID
        yahooNetwork.instance.setGameID(1);
        // The game ID is set before dispatch. With the tab state still 0, no request is sent.
        if (mainMenutabState == 1)
            OnLogin();
        else if (mainMenutabState == 2)
            OnRegistered();
    }

    //参考上一函数,页面改变
    public void OnRegisteredOrLogin(int index)
    {
        if (index == 1)
        {
            userNamePanel.SetActive(false);
            registeredTab.interactable = true;
            loginTab.interactable = false;
            confirmText.text = multiLanguageText.instance.Get("MENU_LOGIN");
			mainMenutabState = 1;
        }
        else if (index == 2)
        {
            userNamePanel.SetActive(true);
            registeredTab.interactable = false;
            loginTab.interactable = true;
            confirmText.text = multiLanguageText.instance.Get("MENU_REGISTER");
			mainMenutabState = 2;
        }
    }

    //对输入值进行检测处理
    public void userNameValidation()
    {
        if (userNameInput.text != null)
        {
            // "Waiting" and "Lock" are refused and the input is cleared, while userName keeps its
            // earlier value, which may still be null.
            switch (userNameInput.text)
            {
                case "Waiting":
                case "Lock":
                    //现提示用户该用户名不可用
                    UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("FRIENDLY_REMINDER"), 
                        multiLanguageText.instance.Get("ACCOUNT_HAS_BEEN_REGISTERED"), false, true);

                    userNameInput.text = string.Empty;
                    break;
                default:
                    userName = userNameInput.text;
                    break;
            }
        }
    }

    public void userEmailValidation()
    {
        if (userEmailInput.text != null)
        {
            // The email is copied without any format check; OnLogin and OnRegistered check it only
            // for null.
            userEmail = userEmailInput.text;
        }
    }

    //参考上一函数
    public void userPassWordValidation()
    {
        if (userPasswordInput.text != null)
        {
            // The password is copied as typed, and JumpInterface encodes it only if saving is
            // switched on.
            userPassword = userPasswordInput.text;
        }
    }
}
