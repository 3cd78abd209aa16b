/*
 * Runs single-player mission objectives. QuestLogManager builds one QuestLog per task ID from
 * TaskDataManage, activates quests on request, ticks time limits each frame and rebuilds the
 * objective text. QuestElement components in the scene register with the manager and report
 * progress or failure through the questType/objectID pair that links them to a QuestLog. A
 * QuestLog counts progress up to its limit and on completion asks the manager to announce its
 * sub-quest or end the game as won; failure ends it as lost. TestQuestLog2 holds test helpers for
 * loading a level and sending a payment request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Scene marker for one objective: Update acts according to questType each frame, and OnGUI draws a
/// star on the minimap while a matching quest is active and not yet successful.
/// </summary>
public class QuestElement : MonoBehaviour
{
	public QuestLogType questType;
	public string objectID = string.Empty;

	/// <summary>
	/// Becomes true once a matching active, unfinished QuestLog is found; it gates minimap drawing
	/// and the escort and defense logic.
	/// </summary>
	private bool _isShow;
	private string _questID = string.Empty;
	private MiniMapNew _miniMapScript;

	private bool _isInit;
	private Collider[] _ObjInRange;

	private Transform _myTransf;

	public Texture2D drawTex;
	private Rect _drawRect;


	private int _lastIndex = -1;


	void Awake()
	{
		_myTransf = transform;

		drawTex = Resources.Load("models/UISprite/star", typeof(Texture2D)) as Texture2D;
	}

	/// <summary>
	/// Once _isShow is true it stays true here; otherwise questList is scanned and it becomes true
	/// on the first quest with the same type and objectID that is active and unsuccessful, false if
	/// none matches. An empty list leaves it unchanged.
	/// </summary>
	public void InitQuestData()
	{
		_isInit = true;

		if (_isShow)
			return;

		for (int i = 0; i < QuestLogManager.instance.questList.Count; i++) {
			if (QuestLogManager.instance.questList [i].questType == questType && QuestLogManager.instance.questList [i].objectID == objectID &&
			    QuestLogManager.instance.questList [i].isActive && !QuestLogManager.instance.questList [i].IsSuccess ()) {
				_isShow = true;
				break;
			} else {
				_isShow = false;
			}
		}
	}

	void Start()
	{
		_miniMapScript = GameObject.Find ("MiniMap").GetComponent<MiniMapNew> ();

		// Registration lets QuestLogManager.UpdateQuestMapUI recheck this element when quests are
		// activated; OnDestroy removes it again.
		QuestLogManager.instance.questElement.Add (this);

		// Defense elements take their marker position from defenceObj each frame instead of from
		// their own transform.
		if (questType != QuestLogType.MODEL_TYPE_DEFENSE) {
			SetDrawRect (_myTransf.position.x, _myTransf.position.z);
		}
	}

	public string escortTargetPrefName;
	private GameObject escortTargetPref;
	private GameObject escortTarget;
	private bool _hasEscortTarget;

	private bool _hasWayPoint;
	private Vector3[] _wayPoint;

	private int _currenetIndex;
	private bool _isEscort;

	private float _startWaitingTime;
	public string wayPointName = "护送路径名格式(Way_01)";
	/// <summary>
	/// Seconds the escort unit pauses at each reached waypoint before moving on to the next.
	/// </summary>
	public int waitingTime = 10;
	private bool _isEscortWork;


	void Update()
	{
		if (!_isInit)
			InitQuestData ();

		switch (questType) {
		case QuestLogType.MODEL_TYPE_DESTROY:
			break;
		case QuestLogType.MODEL_TYPE_CAPTURE:
			SetDrawRect (_myTransf.position.x, _myTransf.position.z);
			break;
		case QuestLogType.MODEL_TYPE_RESCUE:
			// Rescue succeeds when any collider on layer 8 (mask 1 << 8) lies within 8 units;
			// progress is added and the component removes itself, so it counts only once.
			_ObjInRange = Physics.OverlapSphere (_myTransf.position, 8f, 1 << 8);

			SetDrawRect (_myTransf.position.x, _myTransf.position.z);

			if (_ObjInRange.Length > 0) {
				AddQuestProgress ();

				if (GetComponent<teamControl> () != null)
					GetComponent<teamControl> ().DisplayIcon ();

				Destroy (this);
			}
			break;
		case QuestLogType.MODEL_TYPE_ESCORT:
			// Waypoints are loaded once by name on the first frame, even before the quest is
			// shown.
			if (!_hasWayPoint) {
				_wayPoint = SceneWayPointManager.instance.LoadWayPointByIndex (wayPointName);
				_hasWayPoint = true;
			}

			if (_isShow) {
				// The escort unit is spawned once at this element's position; if it disappears
				// after spawning, the component destroys itself, and OnDestroy then fails the
				// quest unless the last waypoint was reached.
				if (escortTarget == null && !_hasEscortTarget) {
					escortTargetPref = Resources.Load ("USA/" + escortTargetPrefName) as GameObject;
					escortTarget = Instantiate (escortTargetPref, _myTransf.position, Quaternion.identity) as GameObject;
					escortTarget.GetComponent<unitManager> ().SetAIData (5);
					escortTarget.layer = 17;
					_hasEscortTarget = true;
					escortTarget.GetComponent<unitManager> ().Initialize ();
					escortTarget.GetComponent <Pathfinding.RVO.RVOController> ().maxSpeed = 1.5f;
					escortTarget.GetComponent<unitManager> ().MoveToTargetPosition (escortTarget.transform.position);
				} else if (escortTarget == null && _hasEscortTarget) {
					Destroy (this);
					return;
				}

				// Before escorting starts, the timer runs for a fixed 10 seconds rather than
				// waitingTime and the frame returns early; the timer is then reset for reuse at
				// waypoints.
				if (!_isEscortWork) {
					_startWaitingTime += Time.deltaTime;
					if (_startWaitingTime >= 10.0f) {
						_startWaitingTime = 0f;
						_isEscortWork = true;
					}
					return;
				}

				// Re-issues the current waypoint whenever the unit is neither attacking nor
				// moving, so it resumes the route after combat.
				if (escortTarget != null && !escortTarget.GetComponent<unitManager> ().data.attacking && !escortTarget.GetComponent<unitManager> ().isMoving ()) {
					escortTarget.GetComponent<unitManager> ().stopAttack (true);
					escortTarget.GetComponent<Movement> ().SetTargetPosition (_wayPoint[_currenetIndex]);
				}

				// Within 2.5 units of the waypoint, progress is added once per arrival through
				// _isEscort, then the unit waits waitingTime seconds before the index advances;
				// after the last waypoint the component destroys itself.
				if (Vector3.Distance (escortTarget.transform.position, _wayPoint [_currenetIndex]) <= 2.5f) {
					if (_isEscort) {
						QuestLogManager.instance.AddQuestProgress (questType, objectID);
						_isEscort = false;
					}
					if (_startWaitingTime >= waitingTime) {
						_lastIndex = _currenetIndex;
						_currenetIndex++;
						_startWaitingTime = 0f;
						if (_currenetIndex == _wayPoint.Length) {
							Destroy (this);
						}
					} else {
						_startWaitingTime += Time.deltaTime;
					}

				} else {
					SetDrawRect (escortTarget.transform.position.x, escortTarget.transform.position.z);
					// Outside the radius the move order is issued once per leg, and _isEscort
					// marks that the next arrival counts as progress.
					if (!_isEscort && _lastIndex != _currenetIndex) {
						escortTarget.GetComponent<unitManager> ().stopAttack (true);
						escortTarget.GetComponent<Movement> ().SetTargetPosition (_wayPoint[_currenetIndex]);
						_isEscort = true;
					}
				}
			}
			break;
		case QuestLogType.MODEL_TYPE_FIX:
			break;
		case QuestLogType.MODEL_TYPE_DEFENSE:
			if (_isShow) {
				// Failure is reported when every entry of defenceObj compares equal to null, which
				// Unity does for destroyed objects; the marker follows the last surviving entry.
				// An empty array counts as all destroyed.
				bool _defenceObjDestroyed = true;
				for (int i = 0; i < defenceObj.Length; i++) {
					if (defenceObj [i] != null) {
						SetDrawRect (defenceObj [i].position.x, defenceObj [i].position.z);
						_defenceObjDestroyed = false;
					}
				}

				if (_defenceObjDestroyed) {
					QuestLogManager.instance.QuestFailed (questType, objectID);
				}

				// While the attached AITeamControll has isWork false, its units are set up and
				// sent to attack.
				if (GetComponent<AITeamControll> () && !GetComponent<AITeamControll> ().isWork) {
					GetComponent<AITeamControll> ().SetTeamUnits ();
					GetComponent<AITeamControll> ().SetAttack ();
				}
			}
			break;
		case QuestLogType.MODEL_TYPE_OTHER:
			break;
		}
	}

	/// <summary>
	/// Converts world X/Z into a minimap rectangle through MiniMapNew.ConverPosition with a size
	/// argument of 20; OnGUI draws drawTex there.
	/// </summary>
	public void SetDrawRect(float posX, float posZ)
	{
		_drawRect = _miniMapScript.ConverPosition (posX, posZ, 20);
	}

	void OnGUI()
	{
		if (_isShow) {
			GUI.DrawTexture (_drawRect, drawTex);
		}
	}

	public void CaptureBuilding()
	{
		AddQuestProgress ();
	}

	/// <summary>
	/// Reports progress by type and objectID, then removes this component so the same element
	/// reports only once.
	/// </summary>
	public void AddQuestProgress()
	{
		QuestLogManager.instance.AddQuestProgress (questType, objectID);
		DestroySelf ();
	}

	public void DestroySelf()
	{
		_isShow = false;
		Destroy (this);
	}

	/// <summary>
	/// An escort element destroyed before passing its final waypoint fails its quest; every element
	/// unregisters from the manager.
	/// </summary>
	public void OnDestroy()
	{
		if (questType == QuestLogType.MODEL_TYPE_ESCORT && _currenetIndex != _wayPoint.Length) {
			QuestLogManager.instance.QuestFailed (questType, objectID);
		}

		QuestLogManager.instance.questElement.Remove (this);
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere (transform.position, 4f);
	}

	[Header("保卫地点")]
	public Transform[] defenceObj;
}

/// <summary>
/// Runtime state of one task: settings read once from TaskDataManage, a progress counter toward
/// limit, an optional countdown and a failed flag.
/// </summary>
public class QuestLog
{
	public string questID;
	public QuestLogType questType;
	public string objectID;
	public bool isActive = false;

	public int limit = 1;
	private int _progress = 0;

	private bool _isTimeLimit;
	private float _timeLimit;

	private bool _isFailed;

	/// <summary>
	/// Task announced when this one completes; the value "NO" makes completion end the mission
	/// instead.
	/// </summary>
	private string _subQuestID = string.Empty;

	public void SetupQuestLogByID(string ID)
	{
		questID = ID;

		questType = (QuestLogType)(int)TaskDataManage.instance.GetData (questID, TaskDataType.TaskType);
		objectID = TaskDataManage.instance.GetData (questID, TaskDataType.ObjectID).ToString ();
		isActive = (bool)TaskDataManage.instance.GetData (questID, TaskDataType.Activate);
		limit = (int)TaskDataManage.instance.GetData (questID, TaskDataType.Plan);
		_subQuestID = TaskDataManage.instance.GetData (questID, TaskDataType.SubQuest).ToString ();

		// The task data gives the limit in minutes and it is kept in seconds, so 2 becomes 120;
		// zero means no countdown.
		_timeLimit = 60f * (float)TaskDataManage.instance.GetData (questID, TaskDataType.TimeLimit);
		if (_timeLimit != 0)
			_isTimeLimit = true;
	}

	public void SetQuestActive()
	{
		isActive = true;

		// Progress gathered while inactive is kept and completes the quest as soon as it is
		// activated, since MissionComplete ignores inactive quests.
		if (_progress >= limit) {
			MissionComplete ();
		}

		if (_timeLimit > 0) {
			Debug.Log ("mission " + questID + " must done before time over!" + _timeLimit);
		}
	}

	public int Progress {
		get {
			return _progress;
		}
	}

	public bool IsFailed {
		get {
			return _isFailed;
		}
	}

	public float TimeLimit {
		get {
			return _timeLimit;
		}
		set {
			_timeLimit = value;
		}
	}

	public bool IsTimeLimit {
		get {
			return _isTimeLimit;
		}
		set {
			_isTimeLimit = value;
		}
	}

	public bool IsSuccess()
	{
		if (_progress >= limit)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Ignored after failure. Completion fires only when progress equals limit exactly, so further
	/// progress does not complete the quest again.
	/// </summary>
	public void AddQuestProgress()
	{
		if (_isFailed)
			return;
		
		_progress++;

		if (_progress == limit) {
			MissionComplete ();
		}
	}

	/// <summary>
	/// Counts the remaining seconds down; at zero or below the quest fails.
	/// </summary>
	public void UpdateTime(float deltaTime)
	{
		_timeLimit -= deltaTime;
		if (_timeLimit <= 0) {
			MissionFail ();
		}
	}

	public string DisplayTimeLimit()
	{
		if (_isTimeLimit) {
			// E.g. 125.7 seconds displays "2 : 5"; seconds are not zero-padded.
			int min = (int)(_timeLimit / 60);
			int sec = (int)(_timeLimit % 60);
			return min + " : " + sec;
		} else {
			return string.Empty;
		}
	}

	public void MissionFail()
	{
		// The guard lets a quest report failure to the manager only once.
		if (!_isFailed) {
			QuestLogManager.instance.MissionFailed ();
			Debug.Log ("Mission Failed!" + questID);
			_isFailed = true;
		}
	}

	public void MissionComplete()
	{
		if (isActive) {
			Debug.Log ("Mission Complete!" + questID);
			QuestLogManager.instance.MissionComplete (_subQuestID);
		}
	}
}

/// <summary>
/// Scene singleton; outside single-player games it destroys its own object in Awake.
/// </summary>
public class QuestLogManager : MonoBehaviour {
	public static QuestLogManager instance;

	public List<QuestLog> questList = new List<QuestLog> ();
	public List<QuestElement> questElement = new List<QuestElement> ();

	public Text questLogUI;
	public Text timeLimitUI;

	private QuestDialogAnim _questFadeUI;
	public QuestDialogAnim QuestFadeUI {
		get {
			return _questFadeUI;
		}
	}

	void Awake()
	{
		instance = this;

		if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single) {
			InitMissionQuest ();
		} else {
			Destroy (gameObject);
		}
	}

	public void InitMissionQuest()
	{
		List<string> t_taskList = TaskDataManage.instance.GetList (TaskDataManage.instance.Mission);

		if (t_taskList == null) {
			Debug.Log ("<color=red>Task List Not Found!!</color>");
			return;
		}

		for (int i = 0; i < t_taskList.Count; i++) {
			AddMissionQuest (t_taskList [i]);
		}

		// For every mission but one ID, the first task's fade dialog is shown after 2 seconds.
		if (TaskDataManage.instance.Mission != "CH000XA") {
			StartCoroutine (ShowFadeUI (2.0f, t_taskList[0]));
		}
	}

	public void AddMissionQuest(string questID)
	{
		QuestLog _t_questLog = new QuestLog ();
		_t_questLog.SetupQuestLogByID (questID);
		questList.Add (_t_questLog);
	}

	/// <summary>
	/// Activates the first quest with this ID, then refreshes the objective text and lets scene
	/// elements recheck whether to show.
	/// </summary>
	public void SetupQuest(string questID)
	{
		for (int i = 0; i < questList.Count; i++) {
			if (questList [i].questID == questID) {
				questList [i].SetQuestActive ();
				break;
			}
		}

		UpdateQuestLogUI ();
		UpdateQuestMapUI ();
	}

	public bool IsQuestActive(string questID)
	{
		for (int i = 0; i < questList.Count; i++) {
			if (questList [i].questID == questID && questList [i].isActive) {
				return true;
			}
		}

		return false;
	}

	public void DisplayQuestFadeUI(string questID)
	{
		// The fade dialog is created lazily under this object's parent and then reused; a new
		// animation plays only while it is inactive.
		if (_questFadeUI == null) {
			Transform parent_transf = gameObject.transform.parent;
			GameObject t_questFadeUI = Instantiate (Resources.Load ("models/UI/QuestFadeUI") as GameObject) as GameObject;
			t_questFadeUI.transform.SetParent (parent_transf);
			t_questFadeUI.transform.localPosition = Vector3.zero;
			t_questFadeUI.transform.localRotation = Quaternion.identity;
			t_questFadeUI.transform.localScale = Vector3.one;
			t_questFadeUI.layer = parent_transf.gameObject.layer;
			_questFadeUI = t_questFadeUI.GetComponent<QuestDialogAnim> ();
		}

		if (!_questFadeUI.gameObject.activeInHierarchy)
			_questFadeUI.PlayAnimationFront (questID);
	}

	public void AddQuestProgress(QuestLogType questType, string objectID)
	{
		// Only the first quest matching type and objectID gets progress; the success voice plays
		// only on a match, but the text is refreshed either way.
		for (int i = 0; i < questList.Count; i++) {
			if (questList [i].questType == questType && questList [i].objectID == objectID) {
				musicPlaylist.instance.PlayVoiceByName ("Success");
				questList [i].AddQuestProgress ();
				break;
			}
		}

		UpdateQuestLogUI ();
	}

	public void AddQuestProgress(string questID)
	{
		for (int i = 0; i < questList.Count; i++) {
			if (questList[i].questID == questID) {
				musicPlaylist.instance.PlayVoiceByName ("Success");
				questList [i].AddQuestProgress ();
				break;
			}
		}

		UpdateQuestLogUI ();
	}

	public void QuestFailed(QuestLogType questType, string objectID)
	{
		for (int i = 0; i < questList.Count; i++) {
			if (questList [i].questType == questType && questList [i].objectID == objectID) {
				questList [i].MissionFail ();
				break;
			}
		}

		UpdateQuestLogUI ();
	}

	public void MissionFailed()
	{
		gui.temp.EndGameLost ();
	}

	/// <summary>
	/// A "NO" sub-quest marks the mission item complete at once and ends the game as won after 2
	/// seconds; any other ID shows that quest's dialog after the delay.
	/// </summary>
	public void MissionComplete(string subQuestID)
	{
		UIGeneratorControll.temp.AddNoticeText (multiLanguageText.instance.Get ("MENU_MISSION_COMPLETE"), 3f, new Vector2 (Screen.width / 2, Screen.height / 2), true);

		if (subQuestID == "NO") {
			TaskDataManage.instance.itemComplete (TaskDataManage.instance.Mission);
		}

		StartCoroutine (ShowFadeUI (2.0f, subQuestID));
	}

	IEnumerator ShowFadeUI (float t, string questID)
	{
		yield return new WaitForSeconds(t);

		if (questID == "NO") {
			gui.temp.EndGameWon ();
		} else {
			DisplayQuestFadeUI (questID);
		}
	}

	public string GetQuestLogByID (string questID)
	{
		// Two task IDs take their text from GuideLevelManager; all others come from
		// multiLanguageText.
		if (questID == "T998" || questID == "T999") {
			return GuideLevelManager.Instance ().GetGuideLevelQuestText(questID);
		}

		return multiLanguageText.instance.GetLATDescribe(questID);
	}

	void Start ()
	{
		UpdateQuestLogUI ();
		UpdateQuestMapUI ();
	}

	void Update ()
	{
		// Only active, unfinished, unfailed quests tick; each writes timeLimitUI in turn, so the
		// last such quest in the list sets the displayed text.
		for (int i = 0; i < questList.Count; i++) {
			if (questList [i].isActive && !questList [i].IsSuccess () && !questList [i].IsFailed) {
				if (questList [i].IsTimeLimit) {
					questList [i].UpdateTime (Time.deltaTime);
					timeLimitUI.text = multiLanguageText.instance.Get("MENU_TASK_COUNTDOWN") + ":\n   <color=#ffffff>" + questList [i].DisplayTimeLimit () + "</color>";
				} else {
					timeLimitUI.text = string.Empty;
				}
			}
		}
	}

	public void UpdateQuestLogUI()
	{
		// Rebuilds the text from scratch: a header, then one line per active quest showing either
		// completion or progress such as (1/3).
		questLogUI.text = multiLanguageText.instance.Get ("MENU_TASK_GOAL") + "：\n";

		for (int i = 0; i < questList.Count; i++) {
			if (questList [i].isActive) {
				if (questList[i].IsSuccess())
					questLogUI.text += "    " + GetQuestLogByID (questList [i].questID) + " <color=#09F738>" + 
						multiLanguageText.instance.Get("MENU_MISSION_COMPLETE") + "</color>\n";
				else
					questLogUI.text += "    " + GetQuestLogByID(questList[i].questID) + " <color=#ffffff>(" + 
						questList[i].Progress + "/" + questList[i].limit + ")</color>\n";
			}
		}
	}

	/// <summary>
	/// Each registered QuestElement rechecks its quest; elements already shown keep showing.
	/// </summary>
	public void UpdateQuestMapUI()
	{
		Debug.Log ("questElement.Count  "+questElement.Count);
		for (int i = 0; i < questElement.Count; i++) {
			questElement[i].InitQuestData();
		}
	}
}

public class TestQuestLog2 : MonoBehaviour
{
	public void ChangeSence()
	{
	}

	/// <summary>
	/// Loads a cached asset bundle, then switches to single-player with a fixed mission and loads a
	/// level by name.
	/// </summary>
	IEnumerator LoadLevelScene()
	{
		WWW download = WWW.LoadFromCacheOrDownload("file://D:/object/Test/Resource3.unity3d", 1);
		yield return download;
		var bundle = download.assetBundle;

		GameNetworkType.instance.gameType = GameNetworkType.GNType.Type_Single;
		TaskDataManage.instance.Mission = "CH1XA";
		Application.LoadLevel ("Level 8");

		yield return null;
	}

	public void PayForTheTest()
	{
		// Builds a JSON object with channel and client_ip keys and passes its text to
		// DataManger.PayForTheTest.
		JsonData jd = new JsonData ();
		((IDictionary)jd).Add ("channel", "wx");
		((IDictionary)jd).Add ("client_ip", "127.0.0.1");

		DataManger.instance.PayForTheTest (jd.ToJson ());
	}

	private string GetIP()
	{
		string hostName = System.Net.Dns.GetHostName();    //获取本机名
		System.Net.IPHostEntry localhost = System.Net.Dns.GetHostEntry(hostName);

		System.Net.IPAddress[] LocalID = localhost.AddressList;
		// Returns the last address the local host name resolves to.
		return LocalID [LocalID.Length - 1].ToString ();    //返回IP
	}
}
