/*
 * Runs per-frame targeting and turret aiming for networked units; the caller passes each unit's
 * unitData, and all combat state lives there. setAction does state upkeep, refreshes the animator,
 * lets only the owning client search, then aims at whatever target is set. A search never assigns
 * the target itself: it sends the nearest hit through _netView and raises isSendSearchAttackUnit,
 * and the target comes back through attack(), which clears that flag. FromTheTarget writes
 * isAttackRange and locked, which AttackManager reads before it fires.
 */
using Com.Gmail.SELRALIN;
using UnityEngine;

/// <summary>
/// Networked version of ActingManager; only the owning client searches for targets.
/// </summary>
public class NetWorkActingManager : MonoBehaviour
{
    public static NetWorkActingManager instance;
    /// <summary>
    /// Scratch buffer shared by all units handled here; SearchTarget nulls it on each call, so one
    /// unit's hits never carry over to the next unit.
    /// </summary>
    private Collider[] objectsInRange;

    private void Awake()
    {
        // Other components reach this manager through instance; if several of these components
        // wake, the last one to wake is kept.
        instance = this;
    }

    public void setAction(unitData data)
    {
        // Upkeep runs before the isDeath check, so a dead unit still has its flame hidden even
        // though the rest of the frame is skipped.
        UnitStateMachine(data);
        if (!data.isDeath)
        {
            if (data.iac != null)
            {
                data.iac.setAnimator(data.isFire, this.isMoving(data), data.isAlert);
            }
            // Non-owner copies get their target through attack() from the network.
            if (data._netView.IsMine)
            {
                SearchTarget(data);
            }
            // Runs on every client, owner or not, so each copy turns its own turret once attack()
            // has set the target.
            FromTheTarget(data);
        }
    }

    public void UnitStateMachine(unitData data)
    {
        // As offline, a forced move ends once the unit stops moving.
        if (data.isForcedMove && !this.isMoving(data))
        {
            data.isForcedMove = false;
        }
        // The timer runs whether or not the unit is alert. With alertTimeMax 5, alert clears on
        // the first frame the summed deltaTime passes 5, and counting restarts from 0.
        if ((data.alertTime += Time.deltaTime) > data.alertTimeMax)
        {
            data.isAlert = false;
            data.alertTime = 0f;
        }
        if (data.isDeath && data.flame != null)
        {
            // Dropping the reference after hiding it means a later muzzle flash will not switch
            // this flame back on.
            data.flame.gameObject.SetActive(false);
            data.flame = null;
        }
    }

    private void SearchTarget(unitData data)
    {
        this.objectsInRange = null;
        // The nearest hit is held locally, so the unit's data does not change until the network
        // reply comes back.
        GameObject nearest = null;
        // isSendSearchAttackUnit blocks a second request until attack() answers the first.
        if (data.unitToAttack == null && !data.isSendSearchAttackUnit)
        {
            if (data._netView.IsMine)
            {
                if (data.isFriend)
                {
                    this.objectsInRange = Physics.OverlapSphere(data._myTransf.position, data.sightRange, 41472);
                }
                else
                {
                    // Enemy mask here differs from the offline one.
                    this.objectsInRange = Physics.OverlapSphere(data._myTransf.position, data.sightRange, 37120);
                }
            }
            // Chooses by straight-line distance, and a tie keeps the earlier collider because the
            // test is a strict less-than. For example, hits at 12 and 8 give the one at 8.
            if (this.objectsInRange != null && this.objectsInRange.Length > 0)
            {
                for (int i = 0; i < this.objectsInRange.Length; i++)
                {
                    if (nearest == null)
                    {
                        nearest = this.objectsInRange[i].gameObject;
                    }
                    else if (Vector3.Distance(data._myTransf.position, this.objectsInRange[i].transform.position) < Vector3.Distance(data._myTransf.position, nearest.transform.position))
                    {
                        nearest = this.objectsInRange[i].gameObject;
                    }
                }
                if (nearest != null)
                {
                    // The flag is set before sending, so frames that run before the reply arrives
                    // skip the search.
                    data.isSendSearchAttackUnit = true;
                    // The target is not set locally; it is sent on the network and arrives back
                    // through attack().
                    data._netView.SendAttackTarget(nearest, false);
                }
            }
        }
    }

    private void FromTheTarget(unitData data)
    {
        // Dead units are tagged Death before they are destroyed, so a dying target is dropped at
        // once.
        if (data.attacking && data.unitToAttack != null && data.unitToAttack.tag != "Death")
        {
            // moveToAttack waives only the sight check; attack range still alone decides
            // isAttackRange.
            if (Vector3.Distance(data._myTransf.position, data.unitToAttack.transform.position) < data.sightRange || data.moveToAttack)
            {
                if (Vector3.Distance(data._myTransf.position, data.unitToAttack.transform.position) < data.attackRange)
                {
                    data.isAttackRange = true;
                }
                else
                {
                    data.isAttackRange = false;
                }
                Vector3 lookPoint = new Vector3(data.unitToAttack.transform.position.x, data.RotateForm.position.y, data.unitToAttack.transform.position.z);
                if (!this.isMoving(data) || data.isRotateTuret)
                {
                    // Each frame covers a fraction of the remaining turn. With turretSpeed 5 and a
                    // 0.02 s frame, that is about 10%, so the turret eases toward the target.
                    data.RotateForm.rotation = Quaternion.Slerp(data.RotateForm.rotation, Quaternion.LookRotation(lookPoint - data.RotateForm.position), data.turretSpeed * Time.deltaTime);
                }
                float angle = Vector3.Angle(data.RotateForm.forward, lookPoint - data.RotateForm.position);
                // locked is needed together with attacking and isAttackRange before
                // AttackManager's timer can fire a shot.
                if (angle <= 1f)
                {
                    data.locked = true;
                }
                else
                {
                    data.locked = false;
                }
                return;
            }
        }
        // Only the attack is dropped here; isChase and the movement target are left as they are.
        if (data.attacking)
        {
            data.moveToAttack = false;
            this.stopAttack(data, true);
        }
        if (data.isRotateTuret)
        {
            // Eases back to the hull's facing at the same per-frame rate used for aiming.
            data.RotateForm.rotation = Quaternion.Slerp(data.RotateForm.rotation, data._myTransf.rotation, data.turretSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Never called from setAction; it also returns at once for networked units.
    /// </summary>
    private void ChasingTarget(unitData data)
    {
        if (data._isNetwork)
        {
            return;
        }
        if (data.isChaseTarget)
        {
            if (!data.isChase && data.attacking && !isMoving(data))
            {
                data.isChase = true;
                // attack() clears isChase2, so each new order records a fresh start point, while
                // later legs of the same chase keep the first one.
                if (!data.isChase2)
                {
                    // Saves where the chase began; chasing past sight range from there sends the
                    // unit back.
                    data._lastTargetPos = Vector3.zero + data._myTransf.position;
                    data.isChase2 = true;
                }
                if (data.isTeamUnit)
                {
                    if (data.team.UnitType != UnitType.UNIT_TYPE_LEADER)
                    {
                        data.followMove.SetAttackTarget(data.unitToAttack.transform);
                    }
                    else
                    {
                        data.moveMent.SetAttackTarget(data.unitToAttack.transform);
                    }
                }
                else
                {
                    data.moveMent.SetAttackTarget(data.unitToAttack.transform);
                }
            }
            else if (data.isChase && Vector3.Distance(data._myTransf.position, data._lastTargetPos) >= data.sightRange)
            {
                // Leash: with sightRange 20, once the unit is 20 or more from where the chase
                // began, the target is cleared and the unit walks back there.
                this.stopAttack(data, true);
                if (data.isTeamUnit)
                {
                    if (data.team.UnitType != UnitType.UNIT_TYPE_LEADER)
                    {
                        data.followMove.SetTargetPosition(data._lastTargetPos);
                    }
                    else
                    {
                        data.moveMent.SetTargetPosition(data._lastTargetPos);
                    }
                }
                else
                {
                    data.moveMent.SetTargetPosition(data._lastTargetPos);
                }
                data.isChase = false;
            }
            else if (data.isChase && !data.attacking)
            {
                // A chase whose target was cleared elsewhere also walks the unit back to its start
                // point.
                this.stopAttack(data, true);
                if (data.isTeamUnit)
                {
                    if (data.team.UnitType != UnitType.UNIT_TYPE_LEADER)
                    {
                        data.followMove.SetTargetPosition(data._lastTargetPos);
                    }
                    else
                    {
                        data.moveMent.SetTargetPosition(data._lastTargetPos);
                    }
                }
                else
                {
                    data.moveMent.SetTargetPosition(data._lastTargetPos);
                }
                data.isChase = false;
            }
        }
    }

    /// <summary>
    /// Entry point for targets that arrive from the network, and for direct orders. It resets both
    /// chase flags so a fresh chase can begin.
    /// </summary>
    public void attack(GameObject target, bool attackToDie, unitData data)
    {
        data.isChase = false;
        data.isChase2 = false;
        data.moveToAttack = attackToDie;
        data.unitToAttack = target;
        data.attacking = true;
        // Clears the pending-request flag so a search can run again after this target ends.
        data.isSendSearchAttackUnit = false;
        // Here movement is redirected when the unit is standing still, unlike the offline
        // attack().
        if (data.moveToAttack || !this.isMoving(data))
        {
            if (data.isTeamUnit)
            {
                if (data.team.UnitType != UnitType.UNIT_TYPE_LEADER)
                {
                    data.followMove.SetAttackTarget(data.unitToAttack.transform);
                }
                else
                {
                    data.moveMent.SetAttackTarget(data.unitToAttack.transform);
                }
            }
            else
            {
                data.moveMent.SetAttackTarget(data.unitToAttack.transform);
            }
        }
    }

    /// <summary>
    /// With isAttackUnitClear false the target and attacking stay set, but moveToAttack is still
    /// cleared and the mover is told to stop attacking.
    /// </summary>
    public void stopAttack(unitData data, bool isAttackUnitClear)
    {
        if (isAttackUnitClear)
        {
            data.unitToAttack = null;
            data.attacking = false;
        }
        data.moveToAttack = false;
        if (data.isTeamUnit)
        {
            if (data.team.UnitType != UnitType.UNIT_TYPE_LEADER)
            {
                data.followMove.stopAttack();
            }
            else
            {
                data.moveMent.stopAttack();
            }
        }
        else
        {
            data.moveMent.stopAttack();
        }
    }

    /// <summary>
    /// Non-leader team members, and any unit whose moveMent is disabled, are read from followMove,
    /// so those units must have one.
    /// </summary>
    public bool isMoving(unitData data)
    {
        if (data.isTeamUnit && data.team.UnitType != UnitType.UNIT_TYPE_LEADER)
        {
            return data.followMove.isMoving2();
        }
        if (!data.moveMent.enabled)
        {
            return data.followMove.isMoving2();
        }
        return data.moveMent.isMoving2();
    }
}
