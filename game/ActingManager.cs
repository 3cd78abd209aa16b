/*
 * Runs per-frame targeting and movement decisions for a unit whose state lives in the unitData
 * object the caller passes in. The manager itself keeps only a scratch array of overlap results,
 * so one instance serves every unit through the static instance set in Awake. setAction runs the
 * steps in a fixed order: refresh timers and flags, push animator flags, pick the nearest target
 * if none is held, aim at or drop that target, then start a chase when the unit is idle. attack
 * and stopAttack are the entry points for ordered attacks, and every movement call is routed to
 * either followMove or moveMent depending on team role.
 */
using UnityEngine;

public class ActingManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it stays null until that Awake runs, and a later instance replaces it.
    /// </summary>
    public static ActingManager instance;
    /// <summary>
    /// Scratch buffer shared by all units; SearchTarget resets and refills it on each call and is
    /// the only method that reads it.
    /// </summary>
    private Collider[] objectsInRange;

    private void Awake()
    {
        instance = this;
    }

    public void setAction(unitData data)
    {
        // UnitStateMachine runs even for dead units so their flame is cleaned up. The later steps
        // are skipped once isDeath is set, and their order matters: SearchTarget fills
        // unitToAttack before FromTheTarget sets isAttackRange and locked, and ChasingTarget reads
        // the attacking flag those steps leave.
        UnitStateMachine(data);
        if (!data.isDeath)
        {
            // iac is optional; a unit without it still targets and moves.
            if (data.iac != null)
            {
                data.iac.setAnimator(data.isFire, isMoving(data), data.isAlert);
            }
            SearchTarget(data);
            FromTheTarget(data);
            ChasingTarget(data);
        }
    }

    public void UnitStateMachine(unitData data)
    {
        // A forced move ends as soon as the unit stops moving.
        if (data.isForcedMove && !isMoving(data))
        {
            data.isForcedMove = false;
        }
        // alertTime is incremented inside the condition, so it grows every frame and resets only
        // after passing the limit; with alertTimeMax 5 at 60 fps, alert clears about 300 frames
        // after the timer was last zero.
        if ((data.alertTime += Time.deltaTime) > data.alertTimeMax)
        {
            data.isAlert = false;
            data.alertTime = 0f;
        }
        // The dead unit's flame is hidden and its reference dropped.
        if (data.isDeath && data.flame != null)
        {
            data.flame.gameObject.SetActive(false);
            data.flame = null;
        }
    }

    private void SearchTarget(unitData data)
    {
        this.objectsInRange = null;
        // Searches only while no target is held, so a unit keeps its current target even when a
        // closer one appears.
        if (data.unitToAttack == null)
        {
            if (data.isFriend)
            {
                // Friendly and hostile units query different layer masks within sightRange.
                this.objectsInRange = Physics.OverlapSphere(data._myTransf.position, data.sightRange, 41472); //查找敌人
            }
            else
            {
                this.objectsInRange = Physics.OverlapSphere(data._myTransf.position, data.sightRange, 168192);
            }
            if (this.objectsInRange != null && this.objectsInRange.Length > 0)
            {
                // Nearest-target pass: the first collider seeds the choice and each later one
                // replaces it only if strictly closer, so on a tie the earlier collider wins.
                for (int i = 0; i < this.objectsInRange.Length; i++)
                {
                    if (data.unitToAttack == null)
                    {
                        data.unitToAttack = this.objectsInRange[i].gameObject;
                        data.attacking = true;
                    }
                    else if (Vector3.Distance(data._myTransf.position, this.objectsInRange[i].transform.position) < Vector3.Distance(data._myTransf.position, data.unitToAttack.transform.position))
                    {
                        data.unitToAttack = this.objectsInRange[i].gameObject;
                        data.attacking = true;
                    }
                }
            }
        }
    }

    private void FromTheTarget(unitData data)
    {
        // A target counts only while attacking, present and not tagged Death; otherwise control
        // falls through to the reset below.
        if (data.attacking && data.unitToAttack != null && data.unitToAttack.tag != "Death")
        {
            // moveToAttack, set by an ordered attack with attackToDie, keeps the target even
            // beyond sightRange.
            if (Vector3.Distance(data._myTransf.position, data.unitToAttack.transform.position) < data.sightRange || data.moveToAttack)
            {
                // The strict less-than means a target exactly at attackRange is out of range.
                if (Vector3.Distance(data._myTransf.position, data.unitToAttack.transform.position) < data.attackRange)
                {
                    data.isAttackRange = true;
                }
                else
                {
                    data.isAttackRange = false;
                    // Leaving attack range clears isChase so ChasingTarget can issue a fresh chase
                    // order.
                    if (data.isChase)
                    {
                        data.isChase = false;
                    }
                }
                // The aim point is flattened to the turret's own height so the rotation only yaws.
                Vector3 to = new Vector3(data.unitToAttack.transform.position.x, data.RotateForm.position.y, data.unitToAttack.transform.position.z);
                if (!this.isMoving(data) || data.isRotateTuret)
                {
                    // Slerp by turretSpeed * deltaTime covers a fraction of the remaining angle
                    // each frame, so the turret approaches the target asymptotically.
                    data.RotateForm.rotation = Quaternion.Slerp(data.RotateForm.rotation, Quaternion.LookRotation(to - data.RotateForm.position), data.turretSpeed * Time.deltaTime);
                }
                float angle = Vector3.Angle(data.RotateForm.forward, to - data.RotateForm.position);
                // locked gates firing in AttackManager and needs the facing within one degree; it
                // is computed even on frames when the turret did not rotate.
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
        // Reached when the target is lost, dead or out of sight without moveToAttack: the attack
        // is dropped and, unless a forced move is running, the unit holds its current position.
        if (data.attacking)
        {
            data.moveToAttack = false;
            this.stopAttack(data, true);
            data.isChase = false;
            if (!data.isForcedMove && data.moveMent != null)
            {
                data.moveMent.SetTargetPosition(data._myTransf.position);
            }
        }
        if (data.isRotateTuret)
        {
            // With no live target, a rotating turret eases back to the hull's facing.
            data.RotateForm.rotation = Quaternion.Slerp(data.RotateForm.rotation, data._myTransf.rotation, data.turretSpeed * Time.deltaTime);
        }
    }

    private void ChasingTarget(unitData data)
    {
        if (data.isChaseTarget)
        {
            // A chase starts only once per engagement: chasing must be enabled, no chase active, a
            // target held and the unit idle. isChase stays true until FromTheTarget sees the
            // target leave attack range or attack resets it.
            if (!data.isChase && data.attacking && !this.isMoving(data))
            {
                data.isChase = true;
                if (data.isTeamUnit)
                {
                    // Non-leader team members move through followMove; leaders and solo units use
                    // moveMent. The same split recurs in attack, stopAttack and isMoving.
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
    }

    /// <summary>
    /// Orders an attack on target; attackToDie makes the unit chase beyond sight range.
    /// </summary>
    public void attack(GameObject target, bool attackToDie, unitData data)
    {
        // Chase flags are reset and any forced move is cancelled so the new order takes over;
        // FromTheTarget picks up the target on the next setAction.
        data.isChase = false;
        data.isChase2 = false;
        data.moveToAttack = attackToDie;
        data.isForcedMove = false;
        data.unitToAttack = target;
        data.attacking = true;
        // Movement toward the target is issued immediately only for attack-to-die orders or when
        // the unit is already moving; an idle unit waits for ChasingTarget.
        if (data.moveToAttack || this.isMoving(data))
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

    public void stopAttack(unitData data, bool isAttackUnitClear)
    {
        // With isAttackUnitClear false the target and attacking flag are kept, but moveToAttack
        // and the mover's attack order are still cancelled.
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

    public bool isMoving(unitData data)
    {
        // Non-leader team units report followMove; other units use moveMent unless it is disabled,
        // in which case followMove is asked instead.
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
