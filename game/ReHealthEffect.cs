/*
 * Heals in one burst when started. It shows a heal effect near the camera and then, if IsDamage is
 * set, sends each collider within 8 units on attackerLayer a single-target damage event of negated
 * reHealth. It is destroyed about two seconds later.
 */
using UnityEngine;
using PathologicalGames;

public class ReHealthEffect : MonoBehaviour
{
    public string myOwnerID;
    public GameObject reHealthEffectPref;
    public int attackerLayer = 8;

    public float reHealth = 4000;
    private float _startTime;
    private Transform _myTransf;

    private bool _isDamage = true;
    public bool IsDamage
    {
        set { _isDamage = value; }
        get { return _isDamage; }
    }




    void Start()
    {
        _myTransf = transform;

        BoomEffect();
        TakeDamage();
    }

    void TakeDamage()
    {
        if (_isDamage == true)
        {
            // 1 << attackerLayer builds a mask of that single layer, unlike the mapped masks used
            // by area damage.
            Collider[] col = Physics.OverlapSphere(_myTransf.position, 8, 1 << attackerLayer);
            for (int i = 0; i < col.Length; i++)
            {
                // Negating turns the heal into negative damage, e.g. 4000 becomes -4000, with no
                // distance falloff.
                GameEventHandle.instance.Damage(reHealth * -1, string.Empty, 0, col[i].gameObject, "building");
            }
        }
    }
    void BoomEffect()
    {
        if (Vector3.Distance(Camera.main.transform.position, transform.position) < 85)
        {
            PoolManager.Pools["AudioPool"].Spawn("ReHealth", _myTransf.position, Quaternion.identity);
            PoolManager.Pools["Particles"].Spawn(reHealthEffectPref, _myTransf.position, reHealthEffectPref.transform.rotation);
        }
    }

    void Update()
    {
        if (_startTime >= 1.5f)
        {
            DestroySelf();
        }
        _startTime += Time.deltaTime;
    }

    /// <summary>
    /// Must run before Start to affect the heal.
    /// </summary>
    public void SetRecoveryData(float damageValue, string ownerID = "", bool isDamage = true, int actLayer = 8)
    {
        reHealth = damageValue;
        myOwnerID = ownerID;
        _isDamage = isDamage;
        attackerLayer = actLayer;
    }

    void DestroySelf()
    {
        Destroy(gameObject, 0.5f);
    }
}
