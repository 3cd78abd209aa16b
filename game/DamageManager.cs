/*
 * Applies hits to a unit's unitData and handles its death. The name-taking takeDamage first checks
 * whether the hit will be lethal and credits the scorer, then delegates to the plain takeDamage.
 * That method changes health (subtracting armour-scaled damage offline, or taking the value as the
 * new health online), clamps it to maxHealth, refreshes overlays and calls Death once health
 * reaches zero. Death removes the unit from selection and unit lists and spawns an explosion. It
 * then destroys the object or, for infantry, stops movement and hands off to setDeath, which
 * detaches it from its team, retags it and destroys it after a delay.
 */
using System;
using UnityEngine;

public class DamageManager : MonoBehaviour
{
    public static DamageManager instance;

    private void Awake()
    {
        instance = this;
    }

    public void takeDamage(float damage, string attackName, unitData data)
    {
        if (!data.isDeath)
        {
            // The lethality test mirrors the later health update. Offline, health 100 hit by 150
            // with armour 1.5 gives 100 - 100 = 0, which scores; online, the incoming value is the
            // new health. Only a hit starting from positive health can score.
            if (data.health > 0f && (data._isNetwork ? damage : data.health - damage / data.armour) <= 0f)
            {
                if (ScoreCardUI.instance != null)
                {
                    ScoreCardUI.instance.UpdatePlayerScore(attackName);
                }
                else
                {
                    Debug.Log("<color=red>ScoreCardUI not found!</color>");
                }

            }
            takeDamage(damage, data);
        }
    }

    public void takeDamage(float damage, unitData data)
    {
        if (data.isDeath)
        {
            return;
        }
        // Any hit, including a heal, puts the unit on alert, which the animator control turns into
        // a crouch when idle.
        data.isAlert = true;
        if (!data._isNetwork)
        {
            // Negative damage heals and bypasses armour: -20 adds 20, and the clamp below caps the
            // result at maxHealth.
            if (damage < 0f)
            {
                data.health -= damage;
            }
            else
            {
                // Armour divides damage, so armour 2 halves each hit.
                data.health -= damage / data.armour;
            }
        }
        else
        {
            // Online, damage is the new health value set elsewhere, not an amount to subtract.
            data.health = damage;
        }
        if (data.health >= data.maxHealth)
        {
            data.health = data.maxHealth;
        }
        data._myTransf.GetComponent<selected>().updateOverlay(data.health / data.maxHealth);
        // The team overlay refreshes only for Player-tagged units on layer 8 that belong to a
        // team.
        if (data._myTransf.gameObject.CompareTag("Player") && data._myTransf.gameObject.layer == 8 && data.team != null)
        {
            data.team.teamController.updateOverlay();
        }
        // isDeath is set before Death so later takeDamage calls return early, and the Death-tag
        // check stops an already retagged corpse from dying again.
        if (data.health <= 0f && !data._myTransf.gameObject.CompareTag("Death"))
        {
            data.isDeath = true;
            Death(data);
        }
    }

    public void Death(unitData data)
    {
        if (data.flame != null)
        {
            data.flame.gameObject.SetActive(false);
            data.flame = null;
        }
        if (data._myTransf.GetComponent<selected>().isSelected)
        {
            // A selected unit is removed from the selection list so commands no longer address it.
            selectedManager.temp.objects.Remove(data._myTransf.gameObject);
        }
        if (manager.temp != null)
        {
            manager.temp.units.Remove(data._myTransf.gameObject);
        }
        // An explosionName of "no" disables the effect; otherwise it spawns only within 90 units
        // of the main camera, the same cutoff as attack sounds.
        if (!data.explosionName.Equals("no") && Vector3.Distance(Camera.main.transform.position, data._myTransf.position) < 90f)
        {
            PathologicalGames.PoolManager.Pools["Particles"].Spawn(data.explosionName, data._myTransf.position, Quaternion.identity);
        }
        // Non-infantry units vanish immediately; infantry stay to play a death animation.
        if (!data.unitArmType.Equals(UnitArmType.UNIT_TYPE_INFANTRY))
        {
            UnityEngine.Object.Destroy(data._myTransf.gameObject);
        }
        else
        {
            // Stop failures are logged and reported but do not prevent setDeath.
            try
            {
                if (data.isTeamUnit)
                {
                    if (data.team.UnitType != UnitType.UNIT_TYPE_LEADER)
                    {
                        data.followMove.stop();
                    }
                    else
                    {
                        data.moveMent.stop();
                    }
                }
                else
                {
                    data.moveMent.stop();
                }
            }
            catch (Exception e)
            {
                Debug.Log("设置死亡错误:" + e.Message);
                yahooNetwork.instance.myClient.ErrorLog.WriteError("死亡异常", e);
            }
            setDeath(data);
        }
    }

    private void setDeath(unitData data)
    {
        // Team removal goes through teamController when the team is selected, otherwise through
        // networkTeamController; losing the leader makes that controller choose a new one.
        if (data.isTeamUnit)
        {
            if (data.team.isSelect)
            {
                data.team.teamController.teamUnits.Remove(data._myTransf.gameObject);
                if (data.team.UnitType == UnitType.UNIT_TYPE_LEADER)
                {
                    data.team.teamController.ChooseLeader();
                }
            }
            else
            {
                data.team.networkTeamController.teamUnits.Remove(data._myTransf.gameObject);
                if (data.team.UnitType == UnitType.UNIT_TYPE_LEADER)
                {
                    data.team.networkTeamController.ChooseLeader();
                }
            }
        }
        data._myTransf.GetComponent<Seeker>().ReleaseClaimedPath();
        // The Death tag makes FromTheTarget drop this unit as a target.
        data._myTransf.gameObject.tag = "Death";
        data._myTransf.gameObject.layer = 0;
        if (!data._isNetwork)
        {
            // The object is destroyed 3.5 seconds later, which leaves time for the death animation
            // started below.
            Destroy(data._myTransf.gameObject, 3.5f);
        }
        if (data._isNetwork)
        {
            Destroy(data._myTransf.gameObject, 3.5f);
        }
        data.canAttack = false;
        // iac must be set here; after setDeath the infantry animator control stops updating its
        // parameters.
        data.iac.setDeath();
    }
}
