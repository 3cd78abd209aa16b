/*
 * Drives playerTeam from Start at 2 s. The move path sends the leader to moveTarget and
 * recalculates the formation. The attack path orders every team unit to attack attackTarget. Only
 * testMove schedules Judge at 15 s, so testMoveToAttack and testAttack assert nothing.
 */
using UnityEngine;

public class TeamControllTest : MonoBehaviour {

    public teamControl playerTeam;
    public Transform moveTarget;
    public Transform attackTarget;

    public bool testMove;
    public bool testMoveToAttack;
    public bool testAttack;
	// Use this for initialization
	void Start () {
	
        if(testMove)
        {
            Invoke("SetMove",2);
            Invoke("Judge", 15);
        }

        if (testMoveToAttack)
        {
            Invoke("SetMove", 2);
        }

        if (testAttack)
        {
            Invoke("SetAttack", 2);
        }
	}

    public void SetMove()
    {
        playerTeam.Leader.GetComponent<unitManager>().MoveToTargetPosition(moveTarget.position);
        playerTeam.NewCalculatePosition(moveTarget.position);
    }

    public void SetAttack()
    {
        for (int i = 0; i < playerTeam.teamUnits.Count; i++)
        {
            playerTeam.teamUnits[i].GetComponent<unitManager>().attack(attackTarget.gameObject,true);  
        }
    }

    public void Judge()
    {
        // The comparison is strict, so a distance of 1.5 passes and 2.0 fails.
        if (Vector3.Distance(playerTeam.GetTeamLocation(), moveTarget.position) < 2)
        {
            IntegrationTest.Assert(true, "Team Move Success!");
        }
        else
        {
            IntegrationTest.Assert(false, "Team Move Failed!");
        }
    }
}
