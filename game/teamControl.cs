using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Pathfinding.RVO;

/// <summary>
/// The player's own squad. The first unit in teamUnits leads with pathfinding, and the others
/// follow it via FollowMove. Offline twin of NetworkTeamControll.
/// </summary>
public class teamControl : MonoBehaviour {

	public List<GameObject> teamUnits = new List<GameObject>();

	#region 成員變數

	// Name of the squad's unit: the team button's sprite and, for a squad set in the scene, the
	// prefab under USA/.
	public string iconName = string.Empty;

	public int teamUnitNum = 5;

	public bool isInspectorSet = false;

	public bool isWork = false;

	private Transform _leader;

	private bool _isLeader = false;

	private int indexOffset = 0;

	private int _teamUnitLv;

	private GameObject _teamButton;

	private int _overlayIndex = 0;

	public Transform Leader { get {return _leader; } }

	public bool IsLeader { get {return _isLeader; } set {_isLeader = value;} }

	// The squad counts as selected while its leader is, so selecting or clearing the units
	// anywhere shows here too.
	public bool IsSelected { get {return _leader != null && _leader.GetComponent<selected>().isSelected; } }

	public int TeamUnitLv { get {return _teamUnitLv; } set {_teamUnitLv = value;} }

	#endregion

	// A squad whose units are set in the scene leads from the start, so scripts can read its Leader
	// in their Start.
	void Awake () {
		ChooseLeader();
	}

	void Start () {
		gui.temp.selectPlayerTeam.Add(this);

		// A squad set in the scene spawns its own units, as AITeamControll does.
		if(isInspectorSet && isWork) {
			SetTeamUnits();
		}
	}

	void Update () {

		// Every 10th frame a working squad with no units removes itself.
		if(Time.frameCount%10==0){
			if(isWork && teamUnits.Count == 0){
				DestroySelf();
			}
		}

		// If the leader flag has been cleared while units remain, a new leader is chosen.
		if(!_isLeader && teamUnits.Count > 0 && isWork){
			ChooseLeader();
		}
	}

	public void ChooseLeader() {
		if(teamUnits.Count <= 0){
			return;
		}

		// The leader is always index 0. It alone keeps RVO avoidance and Movement; followers use
		// FollowMove instead.
		teamUnits[0].GetComponent<teamUnit>().UnitType = UnitType.UNIT_TYPE_LEADER;
		_leader = teamUnits[0].transform;
		_leader.GetComponent<RVOController>().enabled = true;
		_leader.GetComponent<Movement>().enabled = true;
		_leader.GetComponent<FollowMove>().enabled = false;

		_isLeader = true;
		isWork = true;

		for(int i = 0; i < teamUnits.Count; i++) {
			teamUnits[i].GetComponent<teamUnit>().leader = _leader;
			teamUnits[i].GetComponent<FollowMove>().leader = _leader.GetComponent<unitManager>();
		}
	}

	public void AddTeamUnit(GameObject unit) {
		teamUnits.Add(unit);
		// Joining units lose their own steering and follow the leader.
		unit.GetComponent<RVOController>().enabled = false;
		unit.GetComponent<Movement>().enabled = false;
		unit.GetComponent<FollowMove>().enabled = true;

		// The player's units come without a teamUnit; YaHooNetworkManager adds one only to other
		// players' units.
		teamUnit teamMember = unit.GetComponent<teamUnit>();
		if(teamMember == null) {
			teamMember = unit.AddComponent<teamUnit>();
		}
		teamMember.teamController = this;
		unit.GetComponent<unitManager>().SetUnitToTeam(true);

		// The first unit added becomes leader. Later units just get the existing leader.
		if(!_isLeader) {
			ChooseLeader();
		}
		else {
			unit.GetComponent<FollowMove>().leader = _leader.GetComponent<unitManager>();
		}
		teamMember.leader = _leader;

		teamMember.offset = SetOffsetPosition(indexOffset);
		indexOffset++;
	}

	/// <summary>
	/// Slot 0 is the leader's centre. Slots 1–4 are the diagonal corners 2 units out.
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
	/// The leader gets its own move order; the rest of the squad heads for its offsets around the
	/// target.
	/// </summary>
	public void NewCalculatePosition(Vector3 targetPos) {
		// Starts at 1 to skip the leader.
		for(int i = 1; i < teamUnits.Count; i++) {
			teamUnits[i].GetComponent<unitManager>().stopAttack(false);
			teamUnits[i].GetComponent<FollowMove>().SetTargetPosition(targetPos + teamUnits[i].GetComponent<teamUnit>().offset);
		}
	}

	/// <summary>
	/// Called once the squad's first unit is added: names the squad and shows its team button.
	/// </summary>
	public void SetupTeamControl(string unitName) {
		iconName = unitName;
		isWork = true;
		DisplayIcon();
	}

	/// <summary>
	/// Adds the squad's button to the team bar. Tapping it selects the squad, or clears it when
	/// selected.
	/// </summary>
	public void DisplayIcon() {
		_teamButton = UIGeneratorControll.temp.AddNewTeamButton(iconName);
		_teamButton.GetComponent<TeamButton>().teamController = this;
		_teamButton.GetComponent<Button>().onClick.AddListener(() => {
			if(IsSelected) {
				ClearSelect();
			}
			else {
				SelectTeam();
			}
		});
	}

	/// <summary>
	/// Adds every unit to the selection. Other selected squads stay selected.
	/// </summary>
	public void SelectTeam() {
		for(int i = 0; i < teamUnits.Count; i++) {
			mainCamera.temp.unitSelected(teamUnits[i]);
		}
	}

	public void ClearSelect() {
		for(int i = 0; i < teamUnits.Count; i++) {
			mainCamera.temp.unitDeselected(teamUnits[i]);
		}
	}

	/*获取队伍单位质心*/
	public Vector3 GetTeamLocation() {
		Vector3 centPos = Vector3.zero;
		for(int i = 0; i < teamUnits.Count; i++) {
			centPos += teamUnits[i].transform.position;
		}

		// An empty team yields the origin rather than dividing by zero.
		if(teamUnits.Count == 0) {
			return Vector3.zero;
		}
		return centPos / teamUnits.Count;
	}

	/// <summary>
	/// Sets the squad's pie overlay from the average health ratio of its units, as
	/// selected.updateOverlay does for one unit.
	/// </summary>
	public void updateOverlay() {
		if(teamUnits.Count == 0) {
			return;
		}

		float healthRatio = 0f;
		for(int i = 0; i < teamUnits.Count; i++) {
			healthRatio += teamUnits[i].GetComponent<unitManager>().getHealthRatio();
		}
		healthRatio = healthRatio / teamUnits.Count;

		_overlayIndex = (int)((1f - Mathf.Clamp01(healthRatio)) * 359f);
	}

	public Texture2D getOverlay() {
		return textureOverlays.temp.overlays[_overlayIndex];
	}

	private void SetTeamUnits() {
		// One formation slot per unit around the squad's object.
		List<Vector3> positions = formTools._instance.setFormation(teamUnitNum, transform.position, 2.5f, 2.5f, FormationsType.triangle, 5);

		GameObject unitObj = Resources.Load("USA/" + iconName) as GameObject;

		for(int i = 0; i < teamUnitNum; i++) {
			GameObject newTeamUnit = Instantiate(unitObj, positions[i], Quaternion.identity) as GameObject;
			AddTeamUnit(newTeamUnit);
		}
	}

	public void DestroySelf() {
		// Destroys only this component, not the GameObject, which may be the camera.
		Destroy(this);
	}

	void OnDestroy() {
		gui.temp.selectPlayerTeam.Remove(this);
		if(_teamButton != null) {
			Destroy(_teamButton);
		}
		// A built squad gives its army slot back, which BuildButton took when it was queued.
		if(!isInspectorSet) {
			UIGeneratorControll.temp.ChangeTeamNumber(-1);
		}
	}
}
