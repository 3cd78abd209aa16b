/*
 * Runs the in-match side of a networked game: it wires up the chat window, subscribes to
 * YaHooNetworkManager events, sends a ready message and polls the network manager on a timer. Unit
 * messages from UnitMessageEvent are routed by key to attack, move or damage handlers. These
 * handlers find a player's NetworkAImanager in the shared NetAI dictionary and act on the unit
 * with the matching network ID. InitGameEvent spawns the local base at a spawn point,
 * StartGameEvent sets IsSetup, and CreateFriendEvent fills the friend list from seat numbers;
 * OnDestroy removes the same four handlers that Start adds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Pathfinding;

public class ManagerNetwork : MonoBehaviour {

    /// <summary>
    /// Set only in Awake, and only when the game type is not single-player; in single-player it is
    /// left unset.
    /// </summary>
    public static ManagerNetwork instance;

    public InputField inputField;
    public Text textArea;

    public GameObject backButton;
    public Text backButtonText;
    public Text promptText;
    public Text sendText;

    bool _isSetupDefaultUI = false;
    public bool _isShowDialog = false;

    /// <summary>
    /// Guards SetDefaultUI so the button listeners are added once; setting it back to false lets
    /// the next SetDefaultUI call find the objects and add the listeners again.
    /// </summary>
    public bool IsSetupDefaultUI
    {
        set { _isSetupDefaultUI = value; }
        get { return  _isSetupDefaultUI; }
    }

    public int timeForWaitPlayerConnect = 120;



    /// <summary>
    /// Becomes true only when StartGameEvent fires; nothing in this class sets it back to false.
    /// </summary>
    private bool _isSetup = false;

    public bool IsSetup
    {
        get { return _isSetup; }

    }

    void Awake()
    {
        // Destroy(this) removes only this component, not its GameObject.
        if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single)
        {
            Destroy(this);
        }
        else
        {
            instance = this;
        }

    }

    /// <summary>
    /// Finds the chat window parts by fixed scene names, so those objects must exist and be active
    /// when this runs, because GameObject.Find does not return inactive objects.
    /// </summary>
    public void SetDefaultUI()
    {
        if (!_isSetupDefaultUI)
        {
            inputField = GameObject.Find("NetChatWindow_InputField").GetComponent<InputField>();
            textArea = GameObject.Find("NetChatWindow_TextArea").GetComponent<Text>();
            // The dialog Animator is looked up on every click rather than stored, so the dialog
            // object must be active whenever the open button is clicked.
            GameObject.Find("NetChatWindow_Open").GetComponent<Button>().onClick.AddListener(() => {
            OnShowDialog(GameObject.Find("NetChatWindow_Dialog").GetComponent<Animator>());
            });

            GameObject.Find("NetChatWindow_Send").GetComponent<Button>().onClick.AddListener(SendChatWindowsText);

            sendText = GameObject.Find("NetChatWindow_Send").GetComponent<Text>();
            sendText.text = multiLanguageText.instance.Get("MENU_SEND");

            //设置屏幕不会休眠
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // Hands this text area to messageText as the in-match chat output, then has
            // messageText refresh it.
            messageText.instance.FightingChatText = this.textArea;
            messageText.instance.setFightingText();

            _isSetupDefaultUI = true;

        }
    }

    /// <summary>
    /// Prefab name that SetupLocalData passes twice to InstantieObj when it spawns the local base.
    /// </summary>
    public string baseBuildingName = "Base_01";
    //default born Point
    GameObject _parent;

    /// <summary>
    /// Replaced in Start by the network manager's NetAI dictionary, so both names refer to the same
    /// map, keyed by player ID, that NetworkAImanager.Start adds to and NetworkAImanager.OnDestroy
    /// removes from.
    /// </summary>
    public Dictionary<string, NetworkAImanager> _netAi = new Dictionary<string, NetworkAImanager>();

    // Use this for initialization
    void Start () {


        SetDefaultUI();

        // Handlers are attached before SetReadyForGame tells the server this client is ready.
        _netAi = YaHooNetworkManager.instance.NetAI;
        YaHooNetworkManager.instance.InitGameEvent += SetupLocalData;
        YaHooNetworkManager.instance.StartGameEvent += SetIsSetupTrue;
        YaHooNetworkManager.instance.UnitMessageEvent += UnitMessage;
        YaHooNetworkManager.instance.CreateFriendEvent += CreateFriend;
        SetReadyForGame();


        // Config entry 3 is read as milliseconds and converted to seconds; for example, a value of
        // 200 gives a 0.2 s polling interval.
        float wait = (int)DataManger.instance.GetConfig(3)/1000f;

        // YaHooNetworUpdate is called by name, first after 0.5 s and then every wait seconds,
        // which drives YaHooNetworkManager.GameUpdate.
        InvokeRepeating("YaHooNetworUpdate",0.5f, wait);
    }

    /// <summary>
    /// Flips the isShowDialog bool on the given Animator, so each click opens the dialog if it is
    /// closed and closes it if it is open.
    /// </summary>
    public void OnShowDialog(Animator animator)
    {
        Debug.Log("点击对话框");
        if (animator.GetBool("isShowDialog"))
        {
            animator.SetBool("isShowDialog", false);
        }
        else
        {
            animator.SetBool("isShowDialog", true);
        }
    }


    /// <summary>
    /// Treats seats 0 to 2 and seats 3 to 5 as two sides and adds the IDs of the filled seats on
    /// the local player's side, except the local seat, to FriendsID. For example, at Location 4
    /// with seats 0, 1, 3, 4 and 5 filled, the IDs at seats 3 and 5 are added.
    /// </summary>
    public void CreateFriend(object key, object place)
    {
        Dictionary<int, string> seats = place as Dictionary<int, string>;
        int myPlace = YaHooNetworkManager.instance.Location;

        //add 2 friends

        if (myPlace < 3)
        {

            if (seats.ContainsKey(0) && myPlace != 0)
            {
                YaHooNetworkManager.instance.FriendsID.Add(seats[0]);

            }

            if (seats.ContainsKey(1) && myPlace != 1)
            {
                YaHooNetworkManager.instance.FriendsID.Add(seats[1]);

            }

            if (seats.ContainsKey(2) && myPlace != 2)
            {
                YaHooNetworkManager.instance.FriendsID.Add(seats[2]);

            }

        }
        else
        {

            if (seats.ContainsKey(3) && myPlace != 3)
            {
                YaHooNetworkManager.instance.FriendsID.Add(seats[3]);

            }

            if (seats.ContainsKey(4) && myPlace != 4)
            {
                YaHooNetworkManager.instance.FriendsID.Add(seats[4]);

            }

            if (seats.ContainsKey(5) && myPlace != 5)
            {
                YaHooNetworkManager.instance.FriendsID.Add(seats[5]);

            }

        }
    }

    /// <summary>
    /// Dispatches on the message key, and keys other than these three do nothing; the payload is
    /// cast with as, so its type must match the key.
    /// </summary>
    void UnitMessage(object key, object data)
    {
        key = key as string;
        if (key.Equals("Fighting"))
        {
            Fighting(data as NewAttackData);
        }
        else if (key.Equals("FightMove"))
        {
            FightMove(data as NewMoveData);
        }
        else if (key.Equals("FightDamage"))
        {
            newFightDamage(data as List<DamageItem>);
        }

    }


    /// <summary>
    /// Each entry names an attacker unit owned by data.userID and a target unit owned by playerID;
    /// the attack runs only when both units are found. Both player IDs must already be keys in
    /// _netAi, because the indexer is used directly.
    /// </summary>
    void Fighting(NewAttackData data)
    {
        
        for (int i = 0; i < data.getCount(); i++)
        {
            int ID;
            string playerID;
            int targetID;
            bool isSkill;

            if (data.getData(out ID, out playerID, out targetID, out isSkill, i))
            {

                if (_netAi[data.userID].getUnitOBj(ID) != null && _netAi[playerID].getUnitOBj(targetID) != null)
                {
                    _netAi[data.userID].getUnitOBj(ID).myUnitManager.attack(_netAi[playerID].getUnitOBj(targetID).gameObject, isSkill);
                }

            }

        }
        
    }

    /// <summary>
    /// Each accepted entry moves the sender's unit with that network ID to (X, Y, Z); setMove does
    /// nothing for an ID it does not hold.
    /// </summary>
    void FightMove(NewMoveData data)
    {
        
        for (int i = 0; i < data.getCount(); i++)
        {
            int ID;
            float X;
            float Y;
            float Z;

            if (data.getData(out ID, out X, out Y, out Z, i))
            {

                _netAi[data.userID].setMove(ID, X, Y, Z);
            }

        }
        
    }

    void FightDamage(NewDamageData data)
    {
        
        for (int i = 0; i < data.getCount(); i++)
        {
            int unitID;
            float damage;
            string userID;
            string messageName;

            if (data.getData(out unitID, out damage, out messageName, out userID, i))
            {

                _netAi[userID].SetDamageInfo(unitID, damage, messageName);
            }
        }
        
    }

    /// <summary>
    /// Each item goes to the manager keyed by ByAttacker, with BeingAttacked as the unit ID, HP as
    /// the damage value and AttackerID as the attack name; a missing or null manager is logged
    /// instead of throwing.
    /// </summary>
    void newFightDamage(List<DamageItem> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            NetworkAImanager attacked;
            if (_netAi.TryGetValue(data[i].ByAttacker, out attacked) && attacked != null)
            {
                attacked.SetDamageInfo(data[i].BeingAttacked, data[i].HP, data[i].AttackerID);
            }
            else
            {
                Debug.Log("不存在被攻击者 ：" + data[i].ByAttacker + "  攻击者是 : " + data[i].AttackerID);
            }
        }
    }

    /// <summary>
    /// Called only through InvokeRepeating in Start, so its name must match the string used there.
    /// </summary>
    void YaHooNetworUpdate()
    {
        YaHooNetworkManager.instance.GameUpdate();
    }

    /// <summary>
    /// With no connection, only a log line is written and the ready message is not sent later.
    /// </summary>
    void SetReadyForGame()
    {

        if (YaHooNetworkManager.instance.Pioconnection != null)
        {
            YaHooNetworkManager.instance.Pioconnection.Send("GameReady");
        }
        else
        {
            Debug.Log("没有网络连接");
        }

    }

    void SetIsSetupTrue()
    {
        _isSetup = true;

    }

    /// <summary>
    /// index names the spawn point, so index 2 looks up Born_2; that object must exist in the scene
    /// before the base can be spawned at its position.
    /// </summary>
    void SetupLocalData(object sender, object index)
    {
        string parentName = "Born_" + index;
        _parent = GameObject.Find(parentName);
        YaHooNetworkManager.instance.InstantieObj(baseBuildingName, baseBuildingName,_parent.transform.position, Quaternion.identity);

    }

    /// <summary>
    /// 1 shows the win prompt and 2 the loss prompt; any other value keeps the current prompt text,
    /// and the back button is shown in every case.
    /// </summary>
    public void setBackButton(int i)
    {
        switch (i) {
            case 1 :
                promptText.text = multiLanguageText.instance.Get("PROMPT_WIN");
                break;
            case 2 :
                promptText.text = multiLanguageText.instance.Get("PROMPT_LOST");
                break;

        }

        backButton.SetActive(true);

    }


    public void LeftRoom()
    {
        YaHooNetworkManager.instance.LeftRoom();
        Application.LoadLevel("GameMainMenu");
    }

    public void Disconnected()
    {

    }

    

    /// <summary>
    /// Empty input is not sent, and the field is cleared after each send.
    /// </summary>
    public void SendChatWindowsText()
    {
        if (inputField.text != string.Empty)
        {
            YaHooNetworkManager.instance.SendChatMessage(inputField.text);
            inputField.text = string.Empty;

        }
    }

    void OnPhotonJoinRoomFailed()
    {
        Debug.Log("Join Room Failed!!");
    }

    void OnLeftRoom()
    {
        Debug.Log("Left Room");
    }

    void OnJoinedRoom()
    {
        Debug.Log("Join Room Scucess");
    }

    /// <summary>
    /// Removes the four handlers added in Start, so YaHooNetworkManager no longer calls into this
    /// destroyed component.
    /// </summary>
    void OnDestroy()
    {
        YaHooNetworkManager.instance.InitGameEvent -= SetupLocalData;
        YaHooNetworkManager.instance.StartGameEvent -= SetIsSetupTrue;
        YaHooNetworkManager.instance.UnitMessageEvent -= UnitMessage;
        YaHooNetworkManager.instance.CreateFriendEvent -= CreateFriend;
    }
}
