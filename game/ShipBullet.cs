/*
 * Bombards a fixed point. Two seconds after Start it repeats scattered explosion effects every 0.1
 * s and, if IsDamage is set, circular area damage every 0.5 s. Both repeats are cancelled once
 * lifeTime has passed.
 */
using UnityEngine;
using PathologicalGames;

public class ShipBullet : MonoBehaviour
{
    public string myOwnerID;
    public GameObject boomPref;
    public float boomDamage = 300;
    public int lifeTime = 3;
    private float _startTime;
    private Transform _myTransf;

    /// <summary>
    /// Flips sign after each burst, so bursts alternate between a narrow scatter of -1.5 to 2.5
    /// units on x and z and the wider one.
    /// </summary>
    private float _noisy = -1.5f;
    private bool _isDamage = true;
    public bool IsDamage
    {
        set { _isDamage = value; }
        get { return _isDamage; }
    }

    void Start()
    {
        _myTransf = transform;

        // IsDamage must be set before Start, as ShipGunFire.Fire does right after Instantiate.
        if (_isDamage == true)
        {
            InvokeRepeating("TakeDamage", 2, 0.5f);
        }

        InvokeRepeating("BoomEffect", 2, 0.1f);

    }

    void TakeDamage()
    {
        // Radius 5 covers the bursts' wide scatter (-4.5..5.5); layer 8 is the shooter's side.
        GameEventHandle.instance.Damage(5, boomDamage, myOwnerID, 0, "building", _myTransf.position, 5, 8);
    }
    void BoomEffect()
    {
        Vector3 effectPos = new Vector3(_myTransf.position.x + UnityEngine.Random.Range(-1 * (3 + _noisy), 4 + _noisy), _myTransf.position.y, _myTransf.position.z + UnityEngine.Random.Range(-1 * (3 + _noisy), 4 + _noisy));
        PoolManager.Pools["Particles"].Spawn(boomPref, effectPos, boomPref.transform.rotation);

        _noisy *= -1;

        if (Vector3.Distance(Camera.main.transform.position, transform.position) < 85)
        {
            CameraShake.instance.SetShake(0.1f);
        }
    }

    void Update()
    {
        if (_startTime >= lifeTime)
        {
            DestroySelf();
        }
        _startTime += Time.deltaTime;
    }

    void DestroySelf()
    {
        if (_isDamage == true)
        {
            CancelInvoke("TakeDamage"); 
        }
        // Non-damaging shells never scheduled TakeDamage, so only BoomEffect needs cancelling for
        // them.
        CancelInvoke("BoomEffect");
        
        Destroy(gameObject, 0.5f);
    }
}
