/*
 * Start reads the test flags and schedules the matching steps. The move test sends the leader's
 * target through NetworkViewOBJ, then feeds a FightMove message back through
 * YaHooNetworkManager.CallUnitMessageEvent. The attack test sends an attack target for each team
 * unit, then feeds back a single Fighting message. The damage test feeds FightDamage messages on
 * the leader. Judge runs at 15 seconds and checks the move and damage results. teamC, targetPos
 * and targetObj are shared by all paths and must be assigned before Start runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Feeds made-up network messages to a team to test moving, attacking and damage.
/// </summary>
public class TestNetworkTeamControll : MonoBehaviour {

    public Transform targetPos;
    public GameObject targetObj;
    public teamControl teamC;
    public bool testMove;
    public bool testAttack;
    public bool testMoveToSearch;
    public bool testDamge;

	// Use this for initialization
	void Start () {
        #region Single
	    if(testMove)
        {
            Invoke("SetMove",2);
            // With testMove and testDamge both set, Judge is scheduled twice, and each run
            // performs both checks.
            Invoke("Judge",15);
        }

        if (testAttack)
        {
            StartCoroutine(WaitAttackMessage());
        }
        if (testMoveToSearch)
        {
            // This path schedules no Judge, so its outcome is never asserted. If testMove is also
            // set, SetMove runs twice.
            Invoke("SetMove",2);
        }
        #endregion
        
        //Test Damage
        if(testDamge)
        {
            StartCoroutine(WaitDamageMessage());
            Invoke("Judge", 15);
        }
	}

    #region Single
    public void SetMove()
    {
        Debug.Log("Leader Send Move Message!");
        // Sends the move, then 2 seconds later feeds the matching FightMove message back as if the
        // server had answered.
        teamC.Leader.GetComponent<NetworkViewOBJ>().SendTargetPosition(targetPos.position);
        Invoke("GetMove", 2);
 
    }

    public void GetMove()
    {
        Debug.Log("Leader Get Move Message!");
        //Get Move
        NewMoveData data = new NewMoveData();
        data.setUserID("testuser01");
        // The echoed message carries the leader's networkViewID and the target coordinates, so it
        // matches the move the leader sent.
        data.setData(teamC.Leader.GetComponent<NetworkViewOBJ>().networkViewID, targetPos.position.x, targetPos.position.y, targetPos.position.z);
        YaHooNetworkManager.instance.CallUnitMessageEvent("FightMove", data);
    }

    IEnumerator WaitAttackMessage()
    {
        yield return new WaitForSeconds(2);

        // With an empty teamUnits list nothing is sent here, yet the Fighting message below is
        // still fed in.
        for (int unitIndex = 0; unitIndex < teamC.teamUnits.Count; unitIndex++)
        {
            teamC.teamUnits[unitIndex].GetComponent<NetworkViewOBJ>().SendAttackTarget(targetObj, true);
        }

        Debug.Log("Send Attack Target Message Success!");

        yield return new WaitForSeconds(2);

        // The owner and ID are read after the second wait and are put into every unit's attack
        // entry.
        string tn = targetObj.GetComponent<NetworkViewOBJ>().myOwnerID;
        int tid = targetObj.GetComponent<NetworkViewOBJ>().networkViewID;

        NewAttackData na = new NewAttackData();
        na.setUserID("testuser01");
        // Every setData call goes to the same NewAttackData object, so what it ends up holding
        // depends on setData.
        for (int unitIndex = 0; unitIndex < teamC.teamUnits.Count; unitIndex++)
        {
            na.setData(teamC.teamUnits[unitIndex].GetComponent<NetworkViewOBJ>().networkViewID,tn,tid, true);
        }
        YaHooNetworkManager.instance.CallUnitMessageEvent("Fighting", na);
        Debug.Log("Get Attack Target Message Success!");
    }
    #endregion

    #region Distributed
    IEnumerator WaitDamageMessage()
    {
        List<DamageItem> damageItems = new List<DamageItem>();

        // Builds two damage items on the leader with HP 90 (210-120) and -30 (210-240). The same
        // list is sent twice, 6 seconds apart.
        for (int i = 0; i < 2; i++)
        { 
           DamageItem damageItem = new DamageItem();
           damageItem.ByAttacker = "testuser01";
           damageItem.BeingAttacked = teamC.Leader.GetComponent<NetworkViewOBJ>().networkViewID;
           damageItem.AttackerID = "testuser02";
           damageItem.HP = 210 - (i + 1) * 120;
           damageItems.Add(damageItem);
        }

        // The list is built before the first wait, so both sends carry the same leader ID, read at
        // the start of the coroutine.
        yield return new WaitForSeconds(2); 
        Debug.Log("First Damage!");
        YaHooNetworkManager.instance.CallUnitMessageEvent("FightDamage", damageItems);
        yield return new WaitForSeconds(6); 
        Debug.Log("Second Damage!");
        YaHooNetworkManager.instance.CallUnitMessageEvent("FightDamage", damageItems);
        

        
    }
    #endregion

    #region Singel
    public void Judge()
    {
        if (testMove)
        {
            // The team location is read at 15 seconds, 13 seconds after the move was sent. It must
            // lie within 2 units of the target for the test to pass.
            if (Vector3.Distance(teamC.GetTeamLocation(), targetPos.position) < 2)
            {
                IntegrationTest.Assert(true, "Team Move Success!");
            }
            else
            {
                IntegrationTest.Assert(false, "Team Move Failed!");
            }
        }

        if (testDamge)
        {
            // Passes whenever the leader's networkViewID is not 2011.
            if (teamC.Leader.GetComponent<NetworkViewOBJ>().networkViewID != 2011)
            {
                IntegrationTest.Assert(true, "Test Damage Success!");
            }
            else
            {
                IntegrationTest.Assert(false, "Test Damage Failed!");
            }
        }
    } 
    #endregion


}
