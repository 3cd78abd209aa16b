/*
 * Groups unit GameObjects into a team that follows one leader. AddTeamUnit switches each new unit
 * to follow mode and gives it a formation offset, and ChooseLeader promotes the unit at list index
 * 0 to steer and points every member at it. Update re-runs leader selection whenever the leader
 * flag is cleared while units remain. It also destroys this component once the team has become
 * active and then emptied. On destruction the component removes itself from the team list of the
 * AI entry keyed by owenrID.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding.RVO;
using PathologicalGames;

public class NetworkTeamControll : MonoBehaviour {

    public enum teamType {
        Type_Soilder = 0,
        Type_Tank = 1,
        Type_Halftrack = 2,
    }

    /// <summary>
    /// Order matters: index 0 becomes the leader in ChooseLeader, and NewCalculatePosition skips
    /// that entry.
    /// </summary>
    public List<GameObject> teamUnits = new List<GameObject>();

    #region 成員變數
    
    public int  teamID;
    
    public teamType TeamType;

    private Transform _leader;

    /// <summary>
    /// Can be cleared from outside through IsLeader; while it is false and units remain, Update
    /// picks a leader again on every frame.
    /// </summary>
    private bool _isLeader = false;

    /// <summary>
    /// Set by ChooseLeader or SetupTeamControl; until it is true, an empty team is not destroyed
    /// and Update does not pick a new leader.
    /// </summary>
    private bool _isWork = false;

    /// <summary>
    /// Counts AddTeamUnit calls and is never decremented, so only the first five added units get
    /// distinct offsets and every later unit gets zero.
    /// </summary>
    private int indexOffset = 0;

    public string owenrID = string.Empty;
    public bool IsLeader { get {return _isLeader; } set {_isLeader = value;} }

    #endregion
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // The empty-team check runs only on every tenth frame.
        if(Time.frameCount%10==0){
            if(_isWork && teamUnits.Count == 0){
                DestroySelf();
            }        
        }

        if(!_isLeader && teamUnits.Count > 0 && _isWork){
            ChooseLeader();
            for(int i = 0; i < teamUnits.Count; i++) {
                teamUnits[i].GetComponent<teamUnit>().leader = _leader;
            }
        }

	}

    public void ChooseLeader() {
        if(teamUnits.Count <= 0){
            return;
        }
        
	    // The leader gets its RVO and Movement steering back and FollowMove switched off; the
	    // other members keep the follow mode set in AddTeamUnit.
	    teamUnits[0].GetComponent<teamUnit>().UnitType = UnitType.UNIT_TYPE_LEADER;
        _leader = teamUnits[0].transform;
        _leader.GetComponent<RVOController>().enabled = true;
        _leader.GetComponent<Movement>().enabled = true;
        _leader.GetComponent<FollowMove>().enabled = false;

        _isLeader = true;
        _isWork = true;
        
	    // The loop includes the leader itself, so its FollowMove.leader points at its own
	    // unitManager.
	    for(int i = 0; i < teamUnits.Count; i++) {
            teamUnits[i].GetComponent<teamUnit>().leader = _leader;
            teamUnits[i].GetComponent<FollowMove>().leader = _leader.GetComponent<unitManager>();
        }
    }

    public void AddTeamUnit(GameObject g) {
        teamUnits.Add(g);
        // Each new member starts in follow mode; if ChooseLeader below promotes it, these
        // components are switched back for that unit.
        g.GetComponent<RVOController>().enabled = false;
        g.GetComponent<Movement>().enabled = false;
        g.GetComponent<FollowMove>().enabled = true;
        g.GetComponent<teamUnit>().networkTeamController = this;
        g.GetComponent<unitManager>().SetUnitToTeam(true);

        // With no leader yet, ChooseLeader sets this unit's FollowMove.leader in its loop;
        // otherwise that link is set here directly.
        if(!_isLeader) {
            ChooseLeader();
        }
        else {
            g.GetComponent<FollowMove>().leader = _leader.GetComponent<unitManager>();
        }
        g.GetComponent<teamUnit>().leader = _leader;

        // Example: the third unit ever added uses index 2 and gets offset (-2, 0, 2).
        g.GetComponent<teamUnit>().offset = SetOffsetPosition(indexOffset);  
        indexOffset++;
      
    }

    /// <summary>
    /// Maps a slot index to a local offset around the leader; slot 0 and any index above 4 give
    /// zero.
    /// </summary>
    private Vector3 SetOffsetPosition(int i) {
        switch(i) {
            case 0:
                return Vector3.zero;
            case 1:
                return new Vector3(2, 0, 2);
            case 2:
                return new Vector3(-2, 0, 2);
            case 3:
                return new Vector3(-2, 0, -2);
            case 4:
                return new Vector3(2, 0, -2);
            default:
                return Vector3.zero;
        }
    }

    /// <summary>
    /// Calls stopAttack(false) on every member except index 0, the leader.
    /// </summary>
    public void NewCalculatePosition(Vector3 targetPos) {
        for(int i = 1; i < teamUnits.Count; i++) {
            teamUnits[i].GetComponent<unitManager>().stopAttack(false);
        }
    }

    #region 已棄用

    public void SetupTeamControl(teamType t,int ID) {
        TeamType = t;
        _isWork = true;
    }

    #endregion
    public void DestroySelf() {
        Destroy(this);
       
    }

    /// <summary>
    /// If the owner has no entry in the network manager's AI table, this only logs the missing ID.
    /// </summary>
    void OnDestroy() { 
        if(YaHooNetworkManager.instance.NetAI.ContainsKey(owenrID))
        YaHooNetworkManager.instance.NetAI[owenrID].TeamControlList.Remove(this);
        else
            Debug.Log("不存在托管AI ："+owenrID);
    }

}
