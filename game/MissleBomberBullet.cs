/*
 * Times a missile strike at its spawn point. Start plays a launch sound; once missleArriveTime
 * passes, Update shows the blast and, if IsDamage is set, deals circular area damage a single
 * time. From 4 s on, the object is destroyed half a second later.
 */
using UnityEngine;
using PathologicalGames;

public class MissleBomberBullet : MonoBehaviour
{
    public string myOwnerID;
    public GameObject boomPref;
    public string _vWeaponsName = "VWeaponsAudio";
    public int attackerLayer = 8;

    public float boomDamage = 4000;
    public float missleArriveTime = 3;
    private float _startTime;
    private Transform _myTransf;
    /// <summary>
    /// Keeps the blast from repeating on later frames.
    /// </summary>
    private bool _isFire;

    private bool _isDamage = true;
    public bool IsDamage
    {
        set { _isDamage = value; }
        get { return _isDamage; }
    }

    void Start()
    {
        _myTransf = transform;

        PoolManager.Pools["AudioPool"].Spawn(_vWeaponsName, _myTransf.position, Quaternion.identity);
    }

    void TakeDamage()
    {
        if (_isDamage == true)
        {
            // Radius 8 with falloff by distance, e.g. 4000 damage at 4 units deals 1000.
            GameEventHandle.instance.Damage(5, boomDamage, myOwnerID, 0, "building", _myTransf.position, 8, attackerLayer);
        }
    }
    void BoomEffect()
    {
        // Blasts more than 85 units from the camera skip sound, particles and shake, but damage
        // still applies.
        if (Vector3.Distance(Camera.main.transform.position, transform.position) < 85)
        {
            PoolManager.Pools["AudioPool"].Spawn("TankGun", _myTransf.position, Quaternion.identity);
            PoolManager.Pools["Particles"].Spawn(boomPref, _myTransf.position, boomPref.transform.rotation);
            CameraShake.instance.SetShake(0.1f);
        }
    }

    void Update()
    {
        if (_startTime >= missleArriveTime && _isFire == false)
        {
            BoomEffect();
            TakeDamage();
            _isFire = true;
        }

        if (_startTime >= 4)
        {
            DestroySelf();
        }
        _startTime += Time.deltaTime;
    }

    /// <summary>
    /// isFOW false disables this object's FOWRevealer; the values only matter if set before the
    /// strike time.
    /// </summary>
    public void SetMissleData(float damageValue, bool isFOW, string ownerID = "", bool isDamage = true, int actLayer = 8)
    {
        boomDamage = damageValue;
        myOwnerID = ownerID;
        _isDamage = isDamage;
        attackerLayer = actLayer;

        if (isFOW == false)
        {
            GetComponent<FOWRevealer>().enabled = false;
        }
    }

    void DestroySelf()
    {
        Destroy(gameObject, 0.5f);
    }
}
