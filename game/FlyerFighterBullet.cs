/*
 * Drives a fighter strafing run or a bomber run. Start tunes the linked AirController, plays a
 * flyover sound and, after two seconds, calls BoomEffect repeatedly. Each call spawns muzzle or
 * bomb effects further along a fixed flat heading and, when IsDamage is set, deals circular area
 * damage at that point through GameEventHandle. _count advances with each call, marching the hits
 * forward until a count limit ends the run and the object is destroyed two seconds later.
 * SetFightData must be called before Start so that the chosen type and damage are used.
 */
using UnityEngine;
using PathologicalGames;

public class FlyerFighterBullet : MonoBehaviour
{
    public AirController airFlyer;
    public BulletType bulletType;
    [HideInInspector]
    public Vector3 targetDir = Vector3.zero;

    public GameObject gunBulletPref;
    public GameObject boomPref;
    public GameObject gunFireAudio;
    public GameObject boomAudio;

    public string myOwnerID;
    public float gunBulletDamage = 150;
    public float boomDamage = 300;
    public int attackerLayer = 8;

    private Transform _myTransf;
    private Vector3 _direction;

    private string _fighterAudioName = "FighterAudio";
    private string _bomberAudioName = "BomberAudio";
    /// <summary>
    /// Step index along _direction; Start sets it to 0 for guns and 1 for bombs.
    /// </summary>
    private int _count = 1;
    private bool _isDamage = true;
    public bool IsDamage
    {
        set { _isDamage = value; }
        get { return _isDamage; }
    }

    public enum BulletType
    {
        Type_Gun,
        Type_Boom
    }

    void Awake()
    {
        _myTransf = transform;
    }

    void Start()
    {
        switch (bulletType)
        {
            case BulletType.Type_Gun:
                _count = 0;
                InvokeRepeating("BoomEffect", 2, 0.1f);

                airFlyer.flySpeed = 25;
                airFlyer.rotationSpeed = 40;

                PoolManager.Pools["AudioPool"].Spawn(_fighterAudioName, _myTransf.position, Quaternion.identity);
                break;
            case BulletType.Type_Boom:
                _count = 1;
                InvokeRepeating("BoomEffect", 2, 0.25f);

                airFlyer.flySpeed = 40;
                airFlyer.rotationSpeed = 45;

                PoolManager.Pools["AudioPool"].Spawn(_bomberAudioName, _myTransf.position, Quaternion.identity);
                break;
            default:
                break;
        }


        // Flattening the target to the flyer's own height keeps the heading horizontal. A target
        // at the same x and z would give a zero vector, so forward is used instead.
        targetDir = new Vector3(targetDir.x, _myTransf.position.y, targetDir.z);
        _myTransf.LookAt(targetDir);
        _direction = targetDir - _myTransf.position;
        if (_direction.Equals(Vector3.zero)) _direction = _myTransf.forward;
        _direction.Normalize();

    }

    void TakeDamage()
    {
        switch (bulletType)
        {
            case BulletType.Type_Gun:
                // Gun hits land (_count+1) units ahead with radius 5, e.g. 6 units ahead when
                // _count is 5.
                GameEventHandle.instance.Damage(5, gunBulletDamage, myOwnerID, 0, "building", _myTransf.position + _direction * (_count + 1), 5, attackerLayer);
                break;
            case BulletType.Type_Boom:
                // Bomb hits are spaced 2 units apart and land one step ahead of the bomb effect:
                // at _count 3 the effect is 6 units ahead and the damage centre 8.
                GameEventHandle.instance.Damage(5, boomDamage, myOwnerID, 0, "building", _myTransf.position + _direction * (_count + 1) * 2, 6, attackerLayer);
                break;
            default:
                break;
        }

    }

    public void GunFire()
    {
        //计算发射出去的炮弹在发射器的X轴方向的偏移量
        Vector3 offsetXAQxis = new Vector3(_direction.x + 2, _direction.y, _direction.z + 2);
        // OrthoNormalize normalizes _direction and turns the offset into a unit vector
        // perpendicular to it, giving a sideways axis for spreading shots.
        Vector3.OrthoNormalize(ref _direction, ref offsetXAQxis);
        Vector3 spawnPos = _myTransf.position + _direction * _count;

        if (gunFireAudio != null)
        {
            if (Vector3.Distance(Camera.main.transform.position, transform.position) < 85)
            {
                // Random.Range with ints excludes the upper bound, so each spawn is shifted -2 to
                // 2 units sideways, drawn separately for the shot and its sound.
                PoolManager.Pools["Particles"].Spawn(gunBulletPref, spawnPos + offsetXAQxis * UnityEngine.Random.Range(-2, 3), Quaternion.identity);
                PoolManager.Pools["AudioPool"].Spawn(gunFireAudio, spawnPos + offsetXAQxis * UnityEngine.Random.Range(-2, 3), Quaternion.identity);
            }
        }
    }

    void BoomEffect()
    {
        
        switch (bulletType)
        {
            case BulletType.Type_Gun:
                Vector3 spawnPos;
                Vector3 offsetXAQxis = new Vector3(_direction.x + 2, _direction.y, _direction.z + 2);
                Vector3.OrthoNormalize(ref _direction, ref offsetXAQxis);
                spawnPos = _myTransf.position + _direction * _count;

                if (gunFireAudio != null)
                {
                    if (Vector3.Distance(Camera.main.transform.position, transform.position) < 85)
                    {
                        PoolManager.Pools["Particles"].Spawn(gunBulletPref, spawnPos + offsetXAQxis * UnityEngine.Random.Range(-1, 2), Quaternion.identity);
                        PoolManager.Pools["AudioPool"].Spawn(gunFireAudio, spawnPos, Quaternion.identity);
                    }
                }

                // A second volley from GunFire 0.05 s later doubles the visible fire rate without
                // dealing more damage.
                Invoke("GunFire", 0.05f);
                if (_isDamage == true)
                {
                    TakeDamage();
                }
                
                // Guns run for _count 0 through 13, fourteen calls at 0.1 s, because this check
                // comes before the increment.
                if (_count > 12)
                {
                    DestroySelf();
                }
                break;
            case BulletType.Type_Boom:
                spawnPos = _myTransf.position + _direction * _count * 2;
                if (boomAudio != null)
                {
                    if (Vector3.Distance(Camera.main.transform.position, transform.position) < 90)
                    {
                        PoolManager.Pools["Particles"].Spawn(boomPref, spawnPos, Quaternion.identity);
                        PoolManager.Pools["AudioPool"].Spawn(boomAudio, spawnPos, Quaternion.identity);
                    }
                }
                if (_isDamage == true)
                {
                    TakeDamage();
                }
                
                // Bombs run for _count 1 through 6, six calls at 0.25 s.
                if (_count > 5)
                {
                    DestroySelf();
                }
                break;
            default:
                break;
        }

        

        if (Vector3.Distance(Camera.main.transform.position, transform.position) < 85)
        {
            CameraShake.instance.SetShake(0.25f);
        }
        _count++;
    }
    /// <summary>
    /// fightType 0 selects the gun run and any other value the bomber; isFow false disables the
    /// FOWRevealer on this object.
    /// </summary>
    public void SetFightData(int fightType, Vector3 endPos, float damageValue, bool isFow,string ownerID="", bool isDamage = true, int actLayer = 8)
    {
        targetDir = endPos;
        if (fightType == 0)
        {
            bulletType = BulletType.Type_Gun;
            gunBulletDamage = damageValue;
        }
        else
        {
            bulletType = BulletType.Type_Boom;
            boomDamage = damageValue;
        }
        myOwnerID = ownerID;
        _isDamage = isDamage;
        attackerLayer = actLayer;
        if (isFow == false)
        {
            GetComponent<FOWRevealer>().enabled = false;
        }
    }

    void DestroySelf()
    {
        // The object still lives for 2 s after this, so cancelling the repeat stops further
        // volleys and damage.
        CancelInvoke("TakeDamage");
        CancelInvoke("BoomEffect");
        
        Destroy(gameObject, 2.0f);
    }
}
