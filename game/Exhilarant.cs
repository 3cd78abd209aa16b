/*
 * Applies a one-shot buff. On Start, if IsDamage is set, it adds a Buffer_Exhilarant to each
 * collider within 8 units on attackerLayer, set up with the stored duration and buffPercent. It
 * removes itself about two seconds later.
 */
using UnityEngine;
using PathologicalGames;

public class Exhilarant : MonoBehaviour
{
    public string myOwnerID;
    public GameObject reHealthEffectPref;
    public int attackerLayer = 8;
    public float buffPercent = 0.5f;

    private float _startTime;
    private float _duration;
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
            Collider[] col = Physics.OverlapSphere(_myTransf.position, 8, 1 << attackerLayer);
            for (int i = 0; i < col.Length; i++)
            {
                col[i].gameObject.AddComponent<Buffer_Exhilarant>().SetupData(_duration, buffPercent);
            }
        }
    }
    void BoomEffect()
    {
    }

    void Update()
    {
        // Once 1.5 s have passed, destruction is requested with a further 0.5 s delay.
        if (_startTime >= 1.5f)
        {
            DestroySelf();
        }
        _startTime += Time.deltaTime;
    }

    /// <summary>
    /// Takes effect only if called before Start, since the buff is applied there; damageValue
    /// becomes the buff percent, not damage.
    /// </summary>
    public void SetExhilarantData(float damageValue,string ownerID="",bool isDamage = true,float duration = 0,int actLayer = 8)
    {
        buffPercent = damageValue;
        myOwnerID = ownerID;
        _isDamage = isDamage;
        _duration = duration;
        attackerLayer = actLayer;
    }

    void DestroySelf()
    {
        Destroy(gameObject, 0.5f);
    }
}
