/*
 * Maps the coarse flags that ActingManager passes through setAnimator to Animator parameters for
 * an infantry model. Two enums track body pose and action. Each Update first lets the alert flag
 * switch between standing and crouching, then syncs the Fire and Walking booleans for the current
 * pose and action, writing a parameter only when its value differs. setDeath picks a random death
 * animation and stops all further updates, so the parameters freeze at their last values.
 * Parameter names must match the Animator controller: Fire, Walking, Squat, deathNum and the two
 * triggers.
 */
using System;
using UnityEngine;

    public enum poseState
{
    stand,
    Squat,
    getDown
}
    public enum actionState
{
    wait,
    walking,
    Running
}
    
public class infantryAnimatorControl : MonoBehaviour
{
    //行为状态与身体姿势状态
    private poseState myPoseState;
    private actionState myActionState;
    private bool isFire;

    public Animator animator;

    /// <summary>
    /// Written by setAnimator, where it only selects the action state.
    /// </summary>
    private bool moving = false;

    private bool facingTarget = false;

    private bool oldMove = false;

    private bool oldShoot;
    private float fireCounter;

    /// <summary>
    /// Once true, Update does nothing further; nothing here sets it back.
    /// </summary>
    private bool isDie = false;
    private bool isAlert = false;
    
    private void Start()
    {
        //设置动画节点
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (!isDie)
        {
            // Alert handling runs first so playAction sees a pose change in the same frame.
            playHealthAction();
            playAction();
        }
    }

    //播放步兵动画设置
    private void playAction()
    {
        switch (myPoseState)
        {
            case poseState.stand://现在全身姿势
                switch (myActionState)
                {
                    case actionState.wait:
                        // Standing idle: Fire follows isFire and Walking is cleared. Each
                        // parameter is read before writing so it changes only on a real
                        // transition.
                        if (isFire)
                        {
                            if (!animator.GetBool("Fire"))
                            {
                                animator.SetBool("Fire", true);
                            }
                        }
                        else if (animator.GetBool("Fire"))
                        {
                            animator.SetBool("Fire", false);
                        }
                        if (animator.GetBool("Walking"))
                        {
                            animator.SetBool("Walking", false);
                        }
                        break;
                    // The walking state changes no parameters in either pose.
                    case actionState.walking:
                        break;
                    case actionState.Running:
                        if (isFire)
                        {
                            if (!animator.GetBool("Fire"))
                            {
                                animator.SetBool("Fire", true);
                            }
                           
                        }
                        else if (animator.GetBool("Fire"))
                        {
                            animator.SetBool("Fire", false);
                        }
                        // The walking trigger fires only when Walking was false, so it is not
                        // resent while running continues.
                        if (!animator.GetBool("Walking"))
                        {
                            animator.SetTrigger("to_walking_trigger");
                            animator.SetBool("Walking", true);
                        }
                        break;
                    default:
                        break;
                }
                break;
            case poseState.Squat:
                switch (myActionState)
                {
                    case actionState.wait:
                        if (isFire)
                        {
                            if (!animator.GetBool("Fire"))
                            {
                                animator.SetBool("Fire", true);
                            }
                        }
                        else if (animator.GetBool("Fire"))
                        {
                            animator.SetBool("Fire", false);
                        }
                        break;
                    case actionState.walking:
                        break;
                    case actionState.Running:
                        if (isFire)
                        {
                            if (!animator.GetBool("Fire"))
                            {
                                animator.SetBool("Fire", true);
                            }
                        }
                        else if (animator.GetBool("Fire"))
                        {
                            animator.SetBool("Fire", false);
                        }
                        // Moving while crouched stands the unit up: Squat is cleared alongside the
                        // trigger and the pose becomes stand, so the next frame takes the standing
                        // branch.
                        if (!animator.GetBool("Walking"))
                        {
                            animator.SetTrigger("to_walking_trigger");
                            animator.SetBool("Squat", false);
                            animator.SetBool("Walking", true);
                        }
                        myPoseState = poseState.stand;
                        break;
                    default:
                        break;
                }
                break;
            // getDown has no animation handling and is reached only through setPoseState.
            case poseState.getDown:
                break;
            default:
                break;
        }
    }

    //设置死亡
    public void setDeath()
    {
        // Integer Range excludes the upper bound, so deathNum is 1, 2 or 3.
        int deathNum = UnityEngine.Random.Range(1, 4);
        animator.SetInteger("deathNum", deathNum);
        isDie = true;
    }

    //播放健康状态动画设置
    private void playHealthAction()
    {
        // Alert crouches only an idle unit that is not already squatting, so a moving alert unit
        // keeps its pose; the Squat trigger is sent only when the unit was firing.
        if (isAlert)
        {
            if (myActionState == actionState.wait)
            {
                if (myPoseState != poseState.Squat)
                {
                    animator.SetBool("Squat", true);
                    if (animator.GetBool("Walking"))
                    {
                        animator.SetBool("Walking", false);
                    }
                    if (animator.GetBool("Fire"))
                    {
                        animator.SetTrigger("to_Squat_trigger");
                    }
                    myPoseState = poseState.Squat;
                    return;
                }
            }
        }
        else
        {
            // When alert ends, a crouched unit stands again, with Squat cleared only if still set.
            if (myPoseState == poseState.Squat)
            {
                if (animator.GetBool("Squat"))
                {
                    animator.SetBool("Squat", false);
                }
                myPoseState = poseState.stand;
            }
        }
    }

    /// <summary>
    /// setAnimator replaces the action state on each call, so a value set here lasts only until
    /// then.
    /// </summary>
    public void setActionState(actionState type)
    {
        myActionState = type;
    }

    public void setPoseState(poseState type)
    {
        myPoseState = type;
    }

    public void setFireState(bool isFire)
    {
        this.isFire = isFire;
    }

    public void setInjured(bool isInjured)
    {
    }

    /// <summary>
    /// ActingManager calls this each frame for a living unit. Moving maps to Running and standing
    /// still maps to wait.
    /// </summary>
    public void setAnimator(bool isFire, bool isMove, bool isAlert)
    {
        this.isFire = isFire;
        this.moving = isMove;
        this.isAlert = isAlert;
        if (this.moving)
        {
            this.myActionState = actionState.Running;
        }
        else
        {
            this.myActionState = actionState.wait;
        }
    }
}
