/*
 * Turns a unit's combat state into actual attacks. setAttack uses a fire-rate timer to decide
 * whether this frame fires, then picks one of the unit's scheme keys at random and plays the
 * sound, muzzle flash, projectile or direct damage that the scheme enables. Schemes come from a
 * dictionary loaded from DataManger in Start, and sounds, bullets and particles are spawned from
 * three named PathologicalGames pools fetched there too, so Start must run before any setAttack.
 * Damage goes to shells or GameEventHandle, with owner and view IDs passed only for networked
 * units.
 */
using PathologicalGames;
using System;
using System.Collections.Generic;
using Com.Gmail.SELRALIN;
using UnityEngine;

    
internal class AttackManager : MonoBehaviour
{
    /// <summary>
    /// Scheme table keyed by the strings in each unit's weightSchemes; a key missing from it makes
    /// setAttack throw.
    /// </summary>
    private Dictionary<string, NetworkDataManagement.SchemeData> AttackGroup;
    /// <summary>
    /// Holds the scheme chosen by the latest setAttack; it is overwritten on each shot and read
    /// only inside that call.
    /// </summary>
    private NetworkDataManagement.SchemeData AttackScheme;
    private SpawnPool audioPool;
    private SpawnPool BulletPool;
    public static AttackManager instance;
    private SpawnPool Particles;

    private void Start()
    {
        instance = this;
        this.AttackGroup = DataManger.instance.getData<Dictionary<string, NetworkDataManagement.SchemeData>>(1);
        this.audioPool = PoolManager.Pools["AudioPool"];
        this.BulletPool = PoolManager.Pools["BulletPool"];
        this.Particles = PoolManager.Pools["Particles"];
    }

    public void setAttack(unitData data)
    {
        bool attack = false;
        attack = this.attacksResultsDecision(data);
        if (attack && !data.isDeath)
        {
            // The pick is uniform over array entries, so a repeated key is proportionally
            // likelier: {"a","a","b"} gives "a" two chances in three.
            string key = this.RandomBuilder(data.weightSchemes);
            this.AttackScheme = this.AttackGroup[key];
            if (AttackScheme.isAudio)
            {
                // The sound spawns only within 90 units of the main camera.
                this.playAttackSound(AttackScheme.audioName, data._myTransf.position, 90);
            }
            if (AttackScheme.isFlame)
            {
                this.playMuzzleFlash(AttackScheme.flameName, AttackScheme.flameType, data);
            }
            if (AttackScheme.isBullet)
            {
                // bulletType serves both as the switch value and, converted to a string, as the
                // attack type label.
                this.playBullet(data, AttackScheme.bulletName, AttackScheme.bulletType, AttackScheme.bulletType.ToString());
            }
            if (AttackScheme.isAdditionalAttacks)
            {
                // Additional attacks need a GrenadeAnimation on the unit; networked units pass
                // their owner ID, local ones an empty string.
                if (data._isNetwork)
                    data._myTransf.GetComponent<GrenadeAnimation>().AttackScriptMethod(data.unitToAttack.transform.position, data._netView.myOwnerID);
                else
                    data._myTransf.GetComponent<GrenadeAnimation>().AttackScriptMethod(data.unitToAttack.transform.position, string.Empty);
            }
        }
    }

    private bool attacksResultsDecision(unitData data)
    {
        // fireCounter accumulates frame time until it passes rateOfFire and resets only when a
        // shot fires, so a waiting unit keeps its next shot ready. With rateOfFire 0.5 at 60 fps,
        // it reaches the threshold after about 30 frames.
        bool result = false;
        if (data.fireCounter <= data.rateOfFire)
        {
            data.fireCounter += Time.deltaTime;
        }
        // Firing needs all three ActingManager flags: a target, attack range and a turret locked
        // within one degree. isFire stays true on every engaged frame, even between shots.
        if (data.attacking && data.isAttackRange && data.locked)
        {
            if (data.fireCounter >= data.rateOfFire)
            {
                result = true;
                data.fireCounter = 0f;
            }
            data.isFire = true;
        }
        else
        {
            // Losing any of those conditions hides a persistent flame.
            if (data.flame != null)
            {
                data.flame.gameObject.SetActive(false);
            }
            result = false;
            data.isFire = false;
        }
        return result;
    }

    private void playAttackSound(string audioPref, Vector3 position, int range)
    {
        if (Vector3.Distance(Camera.main.transform.position, position) < (float)range)
        {
            this.audioPool.Spawn(audioPref, position, Quaternion.identity);
        }
    }

    private void playMuzzleFlash(string FlameName, int FlameType, unitData data)
    {
        // Type 1 spawns a one-shot pooled particle and destroys any persistent flame left by type
        // 2. Type 2 keeps one flame loaded from Resources under Flame/, parented to the gun and
        // reused by reactivation. Any other type shows nothing.
        if (FlameType != 1)
        {
            if (FlameType != 2)
            {
                return;
            }
            data.isFire = true;
            if (data.flame == null)
            {
                GameObject flame = UnityEngine.Object.Instantiate(Resources.Load("Flame/" + FlameName)) as GameObject;
                flame.transform.SetParent(data.gun);
                data.flame = flame.transform;
                data.flame.localPosition = Vector3.zero;
                data.flame.localRotation = Quaternion.identity;
            }
            else
            {
                data.flame.gameObject.SetActive(true);
            }
        }
        else
        {
            if (data.flame != null)
            {
                Destroy(data.flame.gameObject);
                data.flame = null;
            }
            this.Particles.Spawn(FlameName, data.gun.position, data.gun.rotation);
        }
    }

    private void playBullet(unitData data, string BulletName, int bulletType, string AttackTypes)
    {
        // Type 0 deals direct damage, 1 and 2 spawn a shell, 3 does both, and 4 and 5 deal damage
        // around the target with a fixed 3f argument; other values do nothing.
        switch (bulletType)
        {
            case 0:
                this.DirectAttack(data, AttackTypes);
                return;
            case 1:
                this.SendBullet(data, BulletName, bulletType, AttackTypes);
                return;
            case 2:
                this.SendBullet(data, BulletName, bulletType, AttackTypes);
                return;
            case 3:
                this.SendBullet(data, BulletName, bulletType, AttackTypes);
                this.DirectAttack(data, AttackTypes);
                return;
            case 4:
                DirectRangeAttack(data, bulletType, AttackTypes);
                return;
            case 5:
                DirectRangeAttack(data, bulletType, AttackTypes);
                return;
            default:
                return;
        }
    }
    //单位放出子弹（球）
    public void SendBullet(unitData data, string BulletName, int bulletType, string AttackTypes)
    {
        // The shell comes from BulletPool at the gun's position and rotation; its BaseShell child
        // receives the target and damage.
        Transform shell = this.BulletPool.Spawn(BulletName, data.gun.position, data.gun.rotation);       
        if (data._isNetwork)
        {//联网 发送网络攻击信息
            // On the network, only the owning view's shell gets isDamage true and the owner ID;
            // copies on other clients get false and an empty owner.
            if (data._netView.IsMine)
            {
                shell.GetComponentInChildren<BaseShell>().Attack(data.unitToAttack.transform, true, data.damage, data._netView.myOwnerID, data._netView.networkViewID, data._myTransf.gameObject.layer, data.attackRange, bulletType, AttackTypes);
            }
            else
            {
                shell.GetComponentInChildren<BaseShell>().Attack(data.unitToAttack.transform, false, data.damage, string.Empty, data._netView.networkViewID, data._myTransf.gameObject.layer, data.attackRange, bulletType, AttackTypes);
            }
        }
        else
        {   //非联网下只会发生伤害传给blank的子弹脚本
            shell.GetComponentInChildren<BaseShell>().Attack(data.unitToAttack.transform, true, data.damage, string.Empty, 0, data._myTransf.gameObject.layer, data.attackRange, bulletType, AttackTypes);
        }
    }

    public void DirectAttack(unitData data, string AttackTypes)
    {
        // Networked damage carries the owner and view IDs; offline damage passes an empty string
        // and 0.
        if (data._isNetwork)
        {
            GameEventHandle.instance.Damage(data.damage, data._netView.myOwnerID, data._netView.networkViewID, data.unitToAttack, AttackTypes);
        }
        else
        {
            GameEventHandle.instance.Damage(data.damage, string.Empty, 0, data.unitToAttack, AttackTypes);
        }
    }

    public void DirectRangeAttack(unitData data, int bulletType, string AttackTypes)
    {
        if (data._isNetwork)
        {
            GameEventHandle.instance.Damage(bulletType, data.damage, data._netView.myOwnerID, data._netView.networkViewID, AttackTypes, data.unitToAttack.transform.position, 3f, data._myTransf.gameObject.layer, data._myTransf.position);
        }
        else
        {
            GameEventHandle.instance.Damage(bulletType, data.damage, string.Empty, 0, AttackTypes, data.unitToAttack.transform.position, 3f, data._myTransf.gameObject.layer, data._myTransf.position);
        }
    }

    public void DirectAttack(unitData data, int bulletType, string AttackTypes)
    {
        // This overload calls GameEventHandle.DirectAttack, passing attackRange, bulletType and
        // the attacker's transform.
        if (data._isNetwork)
        {
            GameEventHandle.instance.DirectAttack(data.damage, data._netView.myOwnerID, data._netView.networkViewID, data.attackRange, data.unitToAttack, bulletType, AttackTypes, data._myTransf);
        }
        else
        {
            GameEventHandle.instance.DirectAttack(data.damage, string.Empty, 0, data.attackRange, data.unitToAttack, bulletType, AttackTypes, data._myTransf);
        }
    }

    public string RandomBuilder(string[] scheme)
    {
        // Integer Range excludes its upper bound, so every index from 0 to Length - 1 can come
        // out; an empty array throws.
        return scheme[UnityEngine.Random.Range(0, scheme.Length)];
    }
}
