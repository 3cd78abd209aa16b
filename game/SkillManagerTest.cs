/*
 * Checks that SkillManager spawns its support objects. At 2 s, Start calls each skill whose flag
 * is set. At assertionTime it checks for the expected clone objects by name and asserts pass or
 * fail for each enabled flag. Several flags can be on at once. The gun and bomber checks both look
 * for AirSupport(Clone), so with both enabled one spawn satisfies both.
 */
using UnityEngine;

public class SkillManagerTest : MonoBehaviour {

    public Transform startPoint;
    public Transform endPoint;

    public bool isFightGun;
    public bool isFightBomber;
    public bool isRecovery;
    public bool isMissle;


    public float damage = 10;

    public float assertionTime = 3;
	// Use this for initialization
	void Start () {
        Invoke("CallSkillByType",2);
        // If assertionTime is 2 or less, the check can run before the skills are called. With the
        // default of 3, the check runs one second after the calls.
        Invoke("JudgeSuccess", assertionTime);
	}

    public void CallSkillByType()
    {
        if (isFightGun)
        {
            // This call differs from the bomber call only in its first argument, 0 here and 1
            // there.
            SkillManager.instance.CallFight(0, startPoint.position, endPoint.position,damage,8);
        }
        
        if (isFightBomber)
        {
            SkillManager.instance.CallFight(1, startPoint.position, endPoint.position, damage, 8);
        }

        if (isRecovery)
        {
            SkillManager.instance.CallRecovery(startPoint.position,damage,8);  
        }

        if (isMissle)
        {
            SkillManager.instance.CallMissle(startPoint.position, damage, 8); 
        }
    }

    public void JudgeSuccess()
    {
        if (isFightGun)
        {
            // Find only sees active objects, so a clone that is already destroyed or inactive by
            // assertionTime fails the test.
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
