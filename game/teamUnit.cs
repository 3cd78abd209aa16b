using UnityEngine;

/// <summary>
/// A unit's place in its squad. Units of the player's own squads (isSelect) belong to a
/// teamControl; other players' units (isSelect false) belong to a NetworkTeamControll.
/// </summary>
public class teamUnit : MonoBehaviour {

	// A follower until its squad makes it leader.
	public UnitType UnitType;

	public bool isSelect = true;

	public Transform leader;

	// Where this unit stands around the squad's move target.
	public Vector3 offset = Vector3.zero;

	public teamControl teamController;

	public NetworkTeamControll networkTeamController;

	// Another player's follower keeps to its leader plus its offset while the leader moves, unless
	// it is attacking (teamControl moves the player's own followers).
	void Update() {
		if(!isSelect && UnitType != UnitType.UNIT_TYPE_LEADER && leader.GetComponent<unitManager>().isMoving() && !GetComponent<unitManager>().GetHaveAttacking()) {
			GetComponent<FollowMove>().SetTargetPosition(leader.position + offset);
		}
	}

	/// <summary>
	/// The squad's level badge shows the level of its units.
	/// </summary>
	public void SetTeamLv(int lv) {
		if(isSelect) {
			teamController.TeamUnitLv = lv;
		}
	}

	void OnDestroy() {
		// Like AITeamUnit, a destroyed unit leaves its squad's list. A lost leader clears the
		// squad's leader flag, so the squad chooses a new one.
		if(isSelect) {
			teamController.teamUnits.Remove(gameObject);
			if(UnitType == UnitType.UNIT_TYPE_LEADER) {
				teamController.IsLeader = false;
			}
		}
		else {
			networkTeamController.teamUnits.Remove(gameObject);
			if(UnitType == UnitType.UNIT_TYPE_LEADER) {
				networkTeamController.IsLeader = false;
			}
		}
	}
}
