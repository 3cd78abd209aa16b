/*
 * Drives the pre-match room screen: seat choice, the room owner's start controls, ready toggling
 * and chat. It subscribes to YaHooNetworkManager events in Start and removes them in OnDestroy.
 * Seat events update the userItem slots and decide whether the local user owns the room, which
 * shows or hides the direct-start button and controls whether setPeopleNumber acts. Owner-state
 * events choose what that button sends next. When GameReadyStart fires, the game type is switched
 * to network and the NetworkFight scene loads asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class NetworkManger : MonoBehaviour {

    //Chat system data
    public InputField inputField;
    public Text textArea;
    public GameObject go;
    public Button ChatRoomButton;
    public Button ChatHallButton;
    /// <summary>
    /// 1 sends chat through yahooNetwork, and 2 sends it through YaHooNetworkManager;
    /// OnChatLocation sets this value, and OnEnable always selects 2.
    /// </summary>
    private int ChatState = 2;

    /// <summary>
    /// People Information part
    /// </summary>
    public Button OnOff1;
    public Button OnOff2;
    public Button OnOff3;
    public UserItem[] userItem;

    private List<string> userName = new List<string>();

    public Text DirectlyStartGameText;
    public Button DirectlyStartGame;

    /// <summary>
    /// True when the latest seat event names the local user as owner; only then does
    /// setPeopleNumber act.
    /// </summary>
    private bool _isHomeowners;
    private bool _isConnected;
    private bool _isJoin;
    /// <summary>
    /// Ready state last confirmed by the server in GameReadyListening, not the last click;
    /// StartGame requests its opposite.
    /// </summary>
    private bool _isReadyForStart;
    /// <summary>
    /// What homeownersMandatory sends: 1 means start, 2 means undo; it starts at 1 and is changed
    /// by setHomeownersData.
    /// </summary>
    private int homeownersStart = 1;



    // Use this for initialization
    void Start()
    {

        YaHooNetworkManager.instance.OnDisconnect += OnLeftRoom;
        YaHooNetworkManager.instance.GameReadyStart += ChangeScene;
        YaHooNetworkManager.instance.UserChoiceEvent += UserChoice;
        YaHooNetworkManager.instance.UserChoiceErrorEvent += UserChoiceError;
        YaHooNetworkManager.instance.HomeownersEvent += setHomeownersData;
        YaHooNetworkManager.instance.GameReadyEvent += GameReadyListening;

        initFightingRoomShow();

    }



    /// <summary>
    /// Resets every slot to the localized locked label with its index and a dash, and gives each
    /// slot userItemButtonBack as its click callback.
    /// </summary>
    public void initFightingRoomShow()
    {

        for (int i = 0; i < userItem.Length; i++)
        {
            userItem[i].setInitialize(multiLanguageText.instance.Get("MENU_LOCKED"), i, "-", userItemButtonBack);
        }

    }

    /// <summary>
    /// userName 是当前的userName, location是选择的位置, homeowners是房主 
    /// </summary>
    public void UserChoice(string userName, int location, string homeowners)
    {
        // The slot is drawn as the local user's own when the names match; location must be a valid
        // index into userItem.
        if (userName.Equals(YaHooNetworkManager.instance.UserName))
        {
            userItem[location].setAttribute(userName, true, homeowners);
        }
        else
        {
            userItem[location].setAttribute(userName, false, homeowners);
        }


        // Ownership is checked again on every seat event, so the start button appears or hides
        // when the owner changes.
        if (homeowners.Equals(YaHooNetworkManager.instance.UserName))
        {
            _isHomeowners = true;

            if (!DirectlyStartGame.gameObject.activeInHierarchy)
            {
                DirectlyStartGame.gameObject.SetActive(true);
            }
        }
        else
        {
            _isHomeowners = false;
            if (DirectlyStartGame.gameObject.activeInHierarchy)
            {
                DirectlyStartGame.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Any homeownersStart value other than 1 or 2 sends nothing.
    /// </summary>
    public void homeownersMandatory()
    {


        switch (homeownersStart)
        {
            case 1 :
                YaHooNetworkManager.instance.SendHomeownersMessage("start", 0);
                break;
            case 2 :
                YaHooNetworkManager.instance.SendHomeownersMessage("undo", 0);
                break;
            default:
                break;


        }
    }

    /// <summary>
    /// For the owner, index 1 to 3 disables the matching OnOff button and the index is sent; other
    /// indexes are sent without disabling a button.
    /// </summary>
    public void setPeopleNumber(int index)
    {
        if (_isHomeowners)
        {
            switch (index)
            {
                case 1:
                    OnOff1.interactable = false;
                    break;
                case 2:
                    OnOff2.interactable = false;
                    break;
                case 3:
                    OnOff3.interactable = false;
                    break;

            }
            YaHooNetworkManager.instance.SendHomeownersMessage("PeopleNumber", index);

        }

    }

    /// <summary>
    /// homeownersStart must box an int. 0 disables start and shows the unbalanced label without
    /// changing homeownersStart; 1 and 2 enable start and set what homeownersMandatory sends; other
    /// values change nothing.
    /// </summary>
    public void setHomeownersData(object homeownersState, object Two)
    {

        switch ((int)homeownersState)
        {
            case 0:
                //within room condition , if data is 0 , homeowners can`t start
                DirectlyStartGame.interactable = false;
                DirectlyStartGameText.text = multiLanguageText.instance.Get("MENU_UNBALANCE");
                break;
            case 1 :
                DirectlyStartGame.interactable = true;
                homeownersStart = 1;
                DirectlyStartGameText.text = multiLanguageText.instance.Get("MENU_IMMEDIATE_START");
                break;
            case 2 :
                DirectlyStartGame.interactable = true;
                homeownersStart = 2;
                DirectlyStartGameText.text = multiLanguageText.instance.Get("MENU_CANCEL2");
                break;
            default:
                break;

        
        }

    }

    /// <summary>
    /// 用户选择失败 
    /// </summary>
    public void UserChoiceError(int myLocation, string rivalName, int rivalLocation,string homeowners)
    {

        //failed cause location had other people
        userItem[myLocation].setAttribute(YaHooNetworkManager.instance.UserName, true,homeowners);
        // The rival is drawn in the seat they took and that seat flashes, while the local user is
        // drawn back at myLocation.
        userItem[rivalLocation].setAttribute(rivalName, false,homeowners);

        //meesage feedback of rival and position flash
        userItem[rivalLocation].gridFlash();

        // Same owner check as in UserChoice, since a failed choice also reports the current owner.
        if (homeowners.Equals(YaHooNetworkManager.instance.UserName))
        {
            _isHomeowners = true;

            if (!DirectlyStartGame.gameObject.activeInHierarchy)
            {
                DirectlyStartGame.gameObject.SetActive(true);
            }
        }
        else
        {
            _isHomeowners = false;
            if (DirectlyStartGame.gameObject.activeInHierarchy)
            {
                DirectlyStartGame.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Click callback set in initFightingRoomShow; it asks the server for the seat at location.
    /// </summary>
    public void userItemButtonBack(string key,int location)
    {

        YaHooNetworkManager.instance.sendInformation(location);
    }


    public void LeftRoom()
    {
        YaHooNetworkManager.instance.LeftRoom();

    }

    /// <summary>
    /// Only the local user's ready-button label follows this event, but every user's slot gets its
    /// ready image; location must be a valid index into userItem.
    /// </summary>
    void GameReadyListening(int location, bool isReady, string userId)
    {

        if (userId == YaHooNetworkManager.instance.UserID)
        {
            _isReadyForStart = isReady;
            if (_isReadyForStart)
            {
                readyButtonImage.text = multiLanguageText.instance.Get("MENU_UNREADY");
            }
            else
            {
                readyButtonImage.text = multiLanguageText.instance.Get("MENU_READY");
            }
        }

        userItem[location].setReadyImage(isReady);
        

    }

    public Text readyButtonImage;

    /// <summary>
    /// Because _isReadyForStart changes only when the server replies, clicks made before that reply
    /// send the same request again.
    /// </summary>
    public void StartGame()
    {

        if (_isReadyForStart)
        {
            YaHooNetworkManager.instance.ReadyForStart(false);
        }
        else
        {
            YaHooNetworkManager.instance.ReadyForStart(true);
        }

    }

    /// <summary>
    /// Empty input is never sent, and a ChatState other than 1 or 2 sends nothing.
    /// </summary>
    public void SendChatWindowsText()
    {
        if (ChatState == 1)
        {

            if (inputField.text != string.Empty)
            {
                yahooNetwork.instance.sendChatMessage(inputField.text);
                inputField.text = string.Empty;

            }

        }
        else if (ChatState == 2)
        {
            if (inputField.text != string.Empty)
            {
                YaHooNetworkManager.instance.SendChatMessage(inputField.text);
                inputField.text = string.Empty;

            }
        }
    }

    void OnConnectedToSever()
    {
        Debug.Log("Connected To Sever");
        _isConnected = true;
    }

    /// <summary>
    /// Subscribed to OnDisconnect, so a disconnect takes the user back to the hall screen.
    /// </summary>
    public void OnLeftRoom()
    {
        mainMenuManage.instance.JumpToTheHall();
    }

    /// <summary>
    /// Setting the network type before loading means ManagerNetwork.Awake in NetworkFight keeps its
    /// component instead of destroying it.
    /// </summary>
    public void ChangeScene()
    {
        GameNetworkType.instance.gameType = GameNetworkType.GNType.Type_Network;

        Camera.main.GetComponent<LoadSceneFadeTool>().InitLoadSceneFadeTool();
        StartCoroutine(Wait());
    }

    AsyncOperation async;



    /// <summary>
    /// The coroutine waits for the NetworkFight load to finish, and async holds the load operation.
    /// </summary>
    IEnumerator Wait()
    {
        async = Application.LoadLevelAsync("NetworkFight");
        yield return async;
    }

    public void RefreshOnlineState()
    {
        yahooNetwork.instance.RefreshOnlineState(UImanage.instance.userName, UImanage.instance.showOnlineState);
    }

    /// <summary>
    /// 1 points messageText at the server chat and clears the fighting-chat target, and 2 does the
    /// reverse; each case disables one chat button and enables the other, and other values change
    /// nothing.
    /// </summary>
    public void OnChatLocation(int i)
    {
        switch (i)
        {
            case 1:
                ChatRoomButton.interactable = false;
                ChatHallButton.interactable = true;
                messageText.instance.ServerChatText = this.textArea;
                messageText.instance.FightingChatText = null;
                messageText.instance.setServerText();
                ChatState = 1;
                break;

            case 2:
                ChatRoomButton.interactable = true;
                ChatHallButton.interactable = false;
                messageText.instance.ServerChatText = null;
                messageText.instance.FightingChatText = this.textArea;
                messageText.instance.setFightingText();
                ChatState = 2;

                break;

            default :
                break;
        
        }
    }

    /// <summary>
    /// Each enable starts the 30-second online refresh, selects chat state 2 and refreshes the
    /// fighting chat; OnDisable cancels the refresh, so successive enables do not stack it.
    /// </summary>
    public void OnEnable()
    {
        UImanage.instance.setOnlineParent(go, null, false);
        InvokeRepeating("RefreshOnlineState", 0.5f, 30f);
        OnChatLocation(2);
        messageText.instance.setFightingText();
    }

    /// <summary>
    /// Clears the online list and the chat text so the next enable starts empty.
    /// </summary>
    public void OnDisable()
    {
        UImanage.instance.ClearOnline();
        CancelInvoke("RefreshOnlineState");

        textArea.text = string.Empty;
    }

    /// <summary>
    /// Removes the six handlers added in Start, then calls UImanage.setPersonnelItem.
    /// </summary>
    void OnDestroy()
    {
        YaHooNetworkManager.instance.OnDisconnect -= OnLeftRoom;
        YaHooNetworkManager.instance.GameReadyStart -= ChangeScene;
        YaHooNetworkManager.instance.UserChoiceEvent -= UserChoice;
        YaHooNetworkManager.instance.UserChoiceErrorEvent -= UserChoiceError;
        YaHooNetworkManager.instance.HomeownersEvent -= setHomeownersData;
        YaHooNetworkManager.instance.GameReadyEvent -= GameReadyListening;

        UImanage.instance.setPersonnelItem();

    }

}
