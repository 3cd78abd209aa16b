/*
 * Start schedules CallSkillByType two seconds in and JudgeSuccess at assertionTime seconds.
 * CallSkillByType packs the user, damage, the start and end positions and the chosen skill type
 * into one object array and hands it to SkillManager.NetFire. JudgeSuccess then searches the scene
 * by name for the clone that skill should spawn and reports the result through
 * IntegrationTest.Assert. The four flags set both the skill type sent and which checks run, so the
 * two methods must agree on them.
 */
using UnityEngine;

/// <summary>
/// Sends a skill through NetFire, as if it had come over the network, then checks for its effect
/// object.
/// </summary>
public class TestNetworkSkillManager : MonoBehaviour
{

    public Transform startPoint;
    public Transform endPoint;

    public bool isFightGun;
    public bool isFightBomber;
    public bool isRecovery;
    public bool isMissle;


    public float damage = 10;

    /// <summary>
    /// Both Invoke delays count from Start, so with the default of 3 the check runs 1 second after
    /// NetFire. A value of 2 or less checks before the skill is sent.
    /// </summary>
    public float assertionTime = 3;
    // Use this for initialization
    void Start()
    {

        Invoke("CallSkillByType", 2);
        Invoke("JudgeSuccess", assertionTime);
        
    }

    public void CallSkillByType()
    {

        // The payload holds 9 slots: user, damage, start x/y/z, skill type, end x/y/z.
        object[] args = new object[8 + 1];
        
        args[0] = "testuser01";
        // Damage and the six coordinates go in as boxed floats, while slot 5 holds a boxed int.
        args[1] = damage;
        args[2] = startPoint.position.x;
        args[3] = startPoint.position.y;
        args[4] = startPoint.position.z;
        // If several flags are set, the last one checked wins slot 5. If none is set, slot 5 stays
        // null.
        if (isFightGun)
        {
            args[5] = (int)CallSkillUI.TriggerSkillType.TYPE_FIGHTGUN;
            
        }

        if (isFightBomber)
        {
            args[5] = (int)CallSkillUI.TriggerSkillType.TYPE_FIGHTBOMB;

        }

        if (isRecovery)
        {
            args[5] = (int)CallSkillUI.TriggerSkillType.TYPE_RECOVERY;
        
        }

        if (isMissle)
        {
            args[5] = (int)CallSkillUI.TriggerSkillType.TYPE_MISSLEBOMB; 
   
        }
        args[6] = endPoint.position.x;
        args[7] = endPoint.position.y;
        args[8] = endPoint.position.z;

       

        SkillManager.instance.NetFire(args);
    }

    public void JudgeSuccess()
    {
        if (isFightGun)
        {
            // The fight gun and bomber checks look for the same AirSupport(Clone) name, so either
            // passes if any object with that name is in the scene. Each set flag runs its own
            // assert.
            if (GameObject.Find("AirSupport(Clone)"))
            {
                IntegrationTest.Assert(true, "Call Fight Swing Success");
            }
            else
            {
                IntegrationTest.Assert(false, "Call Fight Swing Failed");

            }
        }

        if (isFightBomber)
        {
            if (GameObject.Find("AirSupport(Clone)"))
            {
                IntegrationTest.Assert(true, "Call Bomber Success");
            }
            else
            {
                IntegrationTest.Assert(false, "Call Bomber Failed");

            }
        }

        if (isRecovery)
        {
            if (GameObject.Find("Recovery(Clone)"))
            {
                IntegrationTest.Assert(true, "Call Recovery Success");
            }
            else
            {
                IntegrationTest.Assert(false, "Call Recovery Failed");

            }
        }

        if (isMissle)
        {
            if (GameObject.Find("MissleBomber(Clone)"))
            {
                IntegrationTest.Assert(true, "Call Missle Success");
            }
            else
            {
                IntegrationTest.Assert(false, "Call Missle Failed");

            }
        }
    }
}
