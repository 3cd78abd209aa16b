/*
 * Abstract projectile contract; AttackManager.SendBullet calls Attack on each spawned shell.
 */
using UnityEngine;

public abstract class BaseShell : MonoBehaviour
{
    public abstract void Attack(Transform target, bool isDamage, float damage, string ownerID, int attackID, int layer, float AttackRange, int isLine, string AttackTypes);
}
