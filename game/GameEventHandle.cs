/*
 * Acts as the central damage dispatcher, held in the static instance set in Awake. Single-target
 * damage is raised as DamageEvent for listeners to apply, and area damage is turned into such
 * events. Bullet type 4 hits a cone and type 5 a sphere; both find colliders with OverlapSphere on
 * the mask that AttackLayer picks from the attacker's layer. Other bullet or attack types do
 * nothing.
 */
using UnityEngine;

public class GameEventHandle : MonoBehaviour
{
    public static GameEventHandle instance;

    public delegate void DamageEventHandler(float damage, GameObject target, string attackName, int attackID, string AttackTypes);
    public event DamageEventHandler DamageEvent;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Event 单体目标伤害
    /// </summary>
    public void Damage(float damage, string attackName, int attackID, GameObject target, string AttackTypes)
    {
        // With no subscribers the damage is dropped.
        if (DamageEvent != null)
            DamageEvent(damage, target, attackName, attackID, AttackTypes);
    }

    /// <summary>
    /// Event 通过监听完成直接伤害(即时命中，无弹道)
    /// </summary>
    public void DirectAttack(float damage, string attackName, int attackID, float attackRange, GameObject target, int attackType,string AttackTypes, Transform attacker)
    {
        switch (attackType)
        {
            case 1:
            case 2:
            case 3:
            case 8:
            case 9:

                break;
            case 4://Sector  扇形攻击
                // Only the sector type acts here: it centres on the target, uses the attacker's
                // layer, and takes the range as its radius.
                sectorHit(damage, attackName, attackID, target.transform.position, attackRange, attacker.gameObject.layer, AttackTypes, attacker.position);
                break;
            case 5://Circular  圆形攻击
                break;
            case 6://Bofore buildup  Close gap attack  先摇后攻
            case 7://Stop buildup  Static attack  先摇后攻  静态
                break;
        }

    }

    /// <summary>
    /// Event 抛物弹道伤害
    /// </summary>
    public void Damage(int bulletType, float damage, string attackName, int attackID, string AttackTypes, Vector3 damagePos, float damageDist = 3, int attackerLayer = 0, Vector3 attackerPos = default(Vector3))
    {
        // Callers that omit attackerPos get the world origin, which only the sector hit uses as
        // the cone's apex.
        AttackRangeCalculation(bulletType, damage, attackName, attackID, damagePos, damageDist, attackerLayer, AttackTypes, attackerPos);
    }
    public void AttackRangeCalculation(int bulletType, float damage, string attackName, int attackID, Vector3 damagePos, float damageDist, int layer, string AttackTypes, Vector3 attackerPos)
    {
        switch (bulletType)
        {
            case 4:
                //扇形
                sectorHit(damage, attackName, attackID, damagePos, damageDist, layer, AttackTypes, attackerPos);
                break;
            case 5:
                //圆形
                CircularHit(damage, attackName, attackID, damagePos, damageDist, layer, AttackTypes);
                break;
            default:
                break;
        }
    }

    //圆形攻击
    public void CircularHit(float damage, string attackName, int attackID, Vector3 position, float attackRange, int layer, string AttackTypes)
    {
        Collider[] hit = Physics.OverlapSphere(position, attackRange, AttackLayer(layer));
        for (int i = 0; i < hit.Length; i++)
        {
            float dis = Vector3.Distance(hit[i].transform.position, position);
            // OverlapSphere accepts colliders whose bounds touch the sphere, so a collider's
            // transform can lie outside it; those colliders are skipped.
            if (dis <= attackRange)//在攻击距离内才处理伤害
            {
                // Flooring distance at 1 caps damage at its full value: 300 at 3 units deals 100,
                // and at 0.4 units deals 300.
                if (dis < 1) dis = 1;
                Damage(damage / dis, attackName, attackID, hit[i].gameObject, AttackTypes);
            }
        }
    }
    //扇形攻击
    public void sectorHit(float damage, string attackName, int attackID, Vector3 position, float attackRange, int layer, string AttackTypes, Vector3 attackerPos)
    {
        Collider[] hit = Physics.OverlapSphere(position, attackRange, AttackLayer(layer));
        for (int i = 0; i < hit.Length; i++)
        {
            // The cone opens from the attacker through the impact point.
            if (Vector3.Dot((position - attackerPos).normalized, (hit[i].transform.position - attackerPos).normalized) > 0.85f)
            {
                Damage(damage, attackName, attackID, hit[i].gameObject, AttackTypes);
            }
        }

    }

    /// <summary>
    /// Layers 8 and 12 map to one mask, and every other layer maps to the other.
    /// </summary>
    public int AttackLayer(int layer)//根据攻击者的layer返回应该攻击的层级
    {
        if (layer == 8 || layer == 12)
        {
            return 41472;
        }
        else
        {
            return 37120;
        }
    }

}
