/*
 * Lets the player call a ship strike with a touch. A UI button created by CaptureBuilding arms the
 * strike once the timeCycle cooldown ends. The next touch that is not on selected UI and hits
 * layer 30 fires a ShipBullet there. In single player the bullet spawns at once; in network play
 * the touch only sends a Fire request, and Fire spawns the bullet on arrival and resets the
 * cooldown on the owner's and friends' clients. LostBuilding disarms and hides the button.
 */
using UnityEngine;

public class ShipGunFire : MonoBehaviour
{
    public bool canFire;
    public Vector3 targetPos = Vector3.zero;
    public GameObject bullet;
    public float timeCycle = 120;
    public string ownerID;

    public GameObject shipFireButtonPref;
    private float _startTime;
    private GameObject _fireButton;
    /// <summary>
    /// Armed state toggled by the button; firing needs both this and canFire.
    /// </summary>
    private bool _ready;
    private UnityEngine.UI.Image _CDmask;


    private Ray _ray;
    private RaycastHit _rayHit;

    private bool _isNetwork;



    void Awake()
    {
        if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single)
        {
            _isNetwork = false;
        }
        else
        {
            _isNetwork = true;
        }
    }

    bool IsPointerOverGameObject(int fingerId)
    {
        UnityEngine.EventSystems.EventSystem eventSystem = UnityEngine.EventSystems.EventSystem.current;
        // A touch counts as on UI only when it is over a UI object and something is selected.
        return (eventSystem.IsPointerOverGameObject(fingerId) && eventSystem.currentSelectedGameObject != null);
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (canFire == true && _ready == true)
                {
                    if (!IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                    {
                        _ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                        if (Physics.Raycast(_ray, out _rayHit, 100, 1 << 30))
                        {
                            if (_rayHit.collider.gameObject.layer == 30)
                            {
                                Debug.DrawLine(_ray.origin, _rayHit.point);
                                targetPos = _rayHit.point;


                                if (_isNetwork == false)
                                {
                                    Instantiate(bullet, _rayHit.point, Quaternion.identity);
                                    _startTime = 0;
                                    canFire = false;
                                    _ready = false;
                                }
                                else
                                {
                                    // The cooldown is not reset here; it waits for Fire to come
                                    // back.
                                    GetComponent<NetworkViewOBJ>().MyConnection.Send("CallMethod", "Master", GetComponent<NetworkViewOBJ>().networkViewID, "Fire", targetPos.x, targetPos.y, targetPos.z, ownerID);
                                }
                            }
                        }
                    }
                }
            }
        }

        // canFire returns once the timer reaches timeCycle, 120 s by default, and the timer keeps
        // running after that.
        if (_startTime >= timeCycle)
        {
            canFire = true;
        }

        if (_CDmask != null)
        {
            // The mask empties as the cooldown runs: at 30 s of 120 it fills 0.75.
            _CDmask.fillAmount = 1 - (_startTime / timeCycle);
        }

        _startTime += Time.deltaTime;
    }

    public void Fire(object[] param)
    {
        bool isDamage = false;
        bool isVision = false;
        // Only the client whose user sent the strike deals its damage; friends of that user also
        // get the cooldown reset.
        if (YaHooNetworkManager.instance.UserID == param[3].ToString())
        {
            isDamage = true;
            isVision = true;
        }

        foreach (var item in YaHooNetworkManager.instance.FriendsID)
        {
            if (item == param[3].ToString())
            {
                isVision = true;
            }
        }

        Vector3 firePosition;
        // param[0..2] must be boxed floats, because unboxing to float fails for any other type.
        firePosition.x = (float)param[0];
        firePosition.y = (float)param[1];
        firePosition.z = (float)param[2];
        GameObject myBullet = Instantiate(bullet, firePosition, Quaternion.identity) as GameObject;
        myBullet.GetComponent<ShipBullet>().myOwnerID = param[3].ToString();
        myBullet.GetComponent<ShipBullet>().IsDamage = isDamage;
        
        if(isVision == true)
        {
            _startTime = 0;
            canFire = false;
            _ready = false;
        }
    }

    public void ReadyToFire()
    {
        if (!canFire) return;
        // Pressing again disarms; the press is ignored during cooldown.
        _ready = !_ready;
    }

    public void CaptureBuilding()
    {
        if (_fireButton == null)
        {
            GameObject shipBtnParent = GameObject.Find("SpecialSkillParent");
            _fireButton = UIGeneratorControll.temp.AddChild(shipBtnParent, shipFireButtonPref);
            _fireButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ReadyToFire);

            // The second Image found under the button serves as the cooldown mask.
            _CDmask = _fireButton.GetComponentsInChildren<UnityEngine.UI.Image>()[1];
        }

        _fireButton.SetActive(true);

        if (_isNetwork == true)
        {
            // In network play the local user becomes the owner and is sent with each Fire request.
            ownerID = YaHooNetworkManager.instance.UserID;
        }
    }

    public void LostBuilding()
    {
        // Assumes CaptureBuilding has already created the button.
        _ready = false;
        _fireButton.SetActive(false);
    }
}
