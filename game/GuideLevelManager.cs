/*
 * Runs a scripted tutorial level: it returns fixed quest IDs, an AI unit config and a list of
 * buildable units, and walks the player through guide steps shown on a GuideSceneMask overlay. One
 * statically held object carries the component. On its first Update it finds the scene UI, spawns
 * the mask and starts the "ShowBase" sequence. On each later frame it checks for trigger
 * conditions and starts each remaining sequence once. OnStepExcute runs one step of a sequence by
 * index, and this class itself only ever passes index 0, so any higher index has to be passed in
 * by the caller, in order.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class GuideLevelManager : MonoBehaviour {
	/// <summary>
	/// Both statics stay set until OnApplicationQuit clears them, so every Instance() call in
	/// between returns the same host object and component.
	/// </summary>
	static GameObject _guideLevelManagerObj; 
	static GuideLevelManager _instance;
	/// <summary>
	/// _isActive gates the one-time setup, and each _isShow/_isCall flag latches its sequence so it
	/// starts only once.
	/// </summary>
	bool _isActive;
	bool _isShowBase;
	bool _isCallFight;
	bool _isCallRehealth;
	bool _isCallMissle;
	/// <summary>
	/// Position of the first Player-tagged unit at the moment its health ratio fell to 0.7 or
	/// below; the ShowRehealth camera aims here.
	/// </summary>
	Vector3 _rehealthPos = Vector3.zero;
	/// <summary>
	/// Time scale saved in Start and restored by the steps that end a pause.
	/// </summary>
	float _timeScale;
	Transform _capatureObj;
	GameObject _buildButtonParent;
	GameObject _miniMap;
	GameObject _teamButtonParent;
	GameObject _skillButtonParent;
	GameObject _allSelectButtonParent;
	GameObject _questLogUI;
	Transform _enemyBase;
	GuideSceneMask _guideSceneMask;

	static Dictionary<string, int> _stepLock;
	static Dictionary<string, int> _observerAll;

	static CallBackSingle _callBack;
	/// <summary>
	/// Creates the host GameObject and adds the component only when they are missing. The new
	/// component's Start and Update then run on later frames, which is where setup happens.
	/// </summary>
	public static GuideLevelManager Instance(){
		if( _guideLevelManagerObj == null){
			_guideLevelManagerObj = new GameObject();
			_guideLevelManagerObj.name = "GuideLevelManager";
		}

		if( _instance == null ){
			_instance = _guideLevelManagerObj.AddComponent<GuideLevelManager>();
		}

		return _instance;
	}

	/// <summary>
	/// These two IDs are the only ones GetGuideLevelQuestText maps to localized text.
	/// </summary>
	public string[] LoadGuidLevelQuest(){
		string[] questID = new string[2];
		questID[0] = "T998";
		questID[1] = "T999";
		return questID;
	}

	public LevelConfigData LoadGuideLevelAIUnitCode () 
	{	
		return new LevelConfigData{Unit = "U001",Leve = 1, Number = 10};
	}

	public List<string> LoadGuideLevelBuildUnit(){
		return new List<string> {"U001","U002","U003","U004","U005","U006","U101","U102","U103","U201","U202","U203","U204","U205"};
	}

	public string GetGuideLevelQuestText(string questID){
		switch (questID) {
		case "T998":
			return multiLanguageText.instance.Get("TASK_1");
		case "T999":
			return multiLanguageText.instance.Get("TASK_2");
		}
		// Any other ID returns a single space.
		return " ";
	}

	/// <summary>
	/// HoldPoint and GREBase(Clone) must exist and be active when the first Update runs, because
	/// their transforms are read straight from GameObject.Find. The enemy base must therefore
	/// already be instantiated by then.
	/// </summary>
	public void InitGuideLevelData(){
		_capatureObj = GameObject.Find("HoldPoint").transform;
		_allSelectButtonParent = GameObject.Find("AllSelectButton");
		_buildButtonParent = GameObject.Find("BuildingUnitsMask");
		_miniMap = GameObject.Find("MiniMap");
		_teamButtonParent = GameObject.Find("TeamScrollBaseMask");
		_skillButtonParent = GameObject.Find("SpecialSkillParent");
		_questLogUI = GameObject.Find("QuestLogUI");
		_enemyBase = GameObject.Find("GREBase(Clone)").transform;
		_guideSceneMask = AddGuideSceneMask().GetComponent<GuideSceneMask>();
	}

	void Start(){
		// Saved before any step sets timeScale to 0, so the restore brings back the value the
		// scene started with.
		_timeScale = Time.timeScale;
	}

	void Update () {
		if(_isActive == false){
			InitGuideLevelData();
			_isActive = true;
			_isShowBase = true;
			OnStepExcute("ShowBase",0);
		}

		if(_isCallFight == false){
			// Layer mask 256 is 1 << 8, so only colliders on layer 8 within 40 units of the hold
			// point count.
			Collider[] col = Physics.OverlapSphere(_capatureObj.position, 40, 256);
			if(col.Length > 0){
				_isCallFight = true;
				OnStepExcute("ShowCallFight",0);
			}
		}

		if(_isCallRehealth == false){
			//used to show call recovery button
			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
			// Only the first element FindGameObjectsWithTag returns is checked. For example, a
			// ratio of 0.7 triggers the sequence and 0.71 does not.
			if(players.Length > 0 && players[0].GetComponent<unitManager>().getHealthRatio() <= 0.7f){
				_rehealthPos = players[0].transform.position;
				_isCallRehealth = true;
				OnStepExcute("ShowRehealth",0);
			}
		}

		if(_isCallMissle == false){
			// Same layer-8 mask, with a 20-unit radius around the enemy base.
			Collider[] col = Physics.OverlapSphere(_enemyBase.position, 20, 256);
			if(col.Length > 0){
				_isCallMissle = true;
				OnStepExcute("ShowCallMissle",0);
			}
		}
	}

 	/// <summary>
 	/// A step highlights an element by giving it an overriding Canvas with sortingOrder 6 and a
 	/// GraphicRaycaster, so it draws above the mask and takes clicks. The next step drops it back
 	/// to order 3.
 	/// </summary>
 	public void OnStepExcute(string stepName, int stepIndex){
 		switch (stepName) {
 		case "ShowBase":
 			switch (stepIndex) {
 			case 0:
 				_guideSceneMask.SetGuideText(stepName, stepIndex);
				_guideSceneMask.ShowGuideSceneMask(null);
				break;
			case 1:
				// Time stays paused from here through step 5, and step 6 restores it.
				Time.timeScale = 0;
				_guideSceneMask.SetGuideText(stepName, stepIndex);
				_guideSceneMask.ShowGuideSceneMask(_buildButtonParent);
				_buildButtonParent.AddComponent<Canvas>().overrideSorting = true;
				_buildButtonParent.GetComponent<Canvas>().sortingOrder = 6;
				_buildButtonParent.AddComponent<GraphicRaycaster>();
				break;
			case 2:
				_buildButtonParent.GetComponent<Canvas>().sortingOrder = 3;
				_guideSceneMask.SetGuideText(stepName, stepIndex);
				_guideSceneMask.ShowGuideSceneMask(null);
				_teamButtonParent.AddComponent<Canvas>().overrideSorting = true;
				_teamButtonParent.GetComponent<Canvas>().sortingOrder = 6;
				_teamButtonParent.AddComponent<GraphicRaycaster>();
				_allSelectButtonParent.AddComponent<Canvas>().overrideSorting = true;
				_allSelectButtonParent.GetComponent<Canvas>().sortingOrder = 6;
				_allSelectButtonParent.AddComponent<GraphicRaycaster>();
				break;
			case 3:
				_teamButtonParent.GetComponent<Canvas>().sortingOrder = 3;
				_allSelectButtonParent.GetComponent<Canvas>().sortingOrder = 3;
				_guideSceneMask.SetGuideText(stepName, stepIndex);
				_guideSceneMask.ShowGuideSceneMask(_miniMap);
				_miniMap.AddComponent<Canvas>().overrideSorting = true;
				_miniMap.GetComponent<Canvas>().sortingOrder = 6;
				_miniMap.AddComponent<GraphicRaycaster>();
				break;
			case 4:
				_miniMap.GetComponent<Canvas>().sortingOrder = 3;
				_guideSceneMask.SetGuideText(stepName, stepIndex);
				_guideSceneMask.ShowGuideSceneMask(_questLogUI);
				// Unlike the other highlighted elements, the quest log gets no GraphicRaycaster
				// here.
				_questLogUI.AddComponent<Canvas>().overrideSorting = true;
				_questLogUI.GetComponent<Canvas>().sortingOrder = 6;
				break;
			case 5:
				_questLogUI.GetComponent<Canvas>().sortingOrder = 3;
				_guideSceneMask.SetGuideText(stepName, stepIndex);
				_guideSceneMask.ShowGuideSceneMask(null);
				break;
			case 6:
				Time.timeScale = _timeScale;
				_guideSceneMask.CloseSelf();
				//change control camera state
				mainCamera.temp.CameraMovePath(new Vector3[1]{_capatureObj.position + Vector3.back * 22}, false,
					(call) =>{
						if (call == "OK") {
							QuestLogManager.instance.DisplayQuestFadeUI("T998");
						}
					});
				break;
			}
			break;
		case "ShowCallFight":
			switch (stepIndex) {
			case 0:
 				//change control camera state
				mainCamera.temp.CameraMovePath(new Vector3[1]{_capatureObj.position + Vector3.back * 22}, false,
					(call) =>{
						if (call == "OK") {
							Time.timeScale = 0;
							_guideSceneMask.SetGuideText(stepName, stepIndex);
							_guideSceneMask.ShowGuideSceneMask(null);
						}
				});
				break;
			case 1:
				// Sets up player skills 0 and 1 with the given values before the next guide text
				// appears.
				SkillManager.instance.SetupPlayerSkill(0, 150, 15, 0);
				SkillManager.instance.SetupPlayerSkill(1, 300, 20, 0);
				_guideSceneMask.SetGuideText(stepName, stepIndex);
				_guideSceneMask.ShowGuideSceneMask(null);
				break;
			case 2:
				// This sequence resumes time while the gun button is still highlighted, whereas
				// ShowRehealth and ShowCallMissle resume only when they close.
				Time.timeScale = _timeScale;
				_guideSceneMask.SetGuideText(stepName, stepIndex);
				_guideSceneMask.ShowGuideSceneMask(GameObject.Find("CallFightGun"));
				// _skillButtonParent is shared by three sequences, so the Canvas and raycaster are
				// added only by whichever sequence reaches this point first.
				if(_skillButtonParent.GetComponent<Canvas>() ==  null){
					_skillButtonParent.AddComponent<Canvas>().overrideSorting = true;
					_skillButtonParent.AddComponent<GraphicRaycaster>();
				}
				_skillButtonParent.GetComponent<Canvas>().sortingOrder = 6;
				break;
			case 3:
				_skillButtonParent.GetComponent<Canvas>().sortingOrder = 3;
				_guideSceneMask.CloseSelf();
				break;
			}
			break;
		case "ShowRehealth":
			switch (stepIndex) {
			case 0:
 				//change control camera state
				mainCamera.temp.CameraMovePath(new Vector3[1]{_rehealthPos + Vector3.back * 22}, false,
					(call) =>{
						if (call == "OK") {
							Time.timeScale = 0;
							_guideSceneMask.SetGuideText(stepName, stepIndex);
							_guideSceneMask.ShowGuideSceneMask(null);
							// Skill 3 is set up only once the camera has arrived and time is
							// paused.
							SkillManager.instance.SetupPlayerSkill(3, 150, 15, 0);
						}
				});
				break;
			case 1:
				_guideSceneMask.SetGuideText(stepName, stepIndex);
				_guideSceneMask.ShowGuideSceneMask(GameObject.Find("CallRecovery"));
				if(_skillButtonParent.GetComponent<Canvas>() ==  null){
					_skillButtonParent.AddComponent<Canvas>().overrideSorting = true;
					_skillButtonParent.AddComponent<GraphicRaycaster>();
				}
				_skillButtonParent.GetComponent<Canvas>().sortingOrder = 6;
				break;
			case 2:
				// Restores the saved time scale and closes the mask, which ends the pause that
				// began in step 0's callback.
				Time.timeScale = _timeScale;
				_skillButtonParent.GetComponent<Canvas>().sortingOrder = 3;
				_guideSceneMask.CloseSelf();
				break;
			}
			break;
		case "ShowCallMissle":
			switch (stepIndex) {
			case 0:
 				//change control camera state
				mainCamera.temp.CameraMovePath(new Vector3[1]{_enemyBase.position + Vector3.back * 22}, false,
					(call) =>{
						if (call == "OK") {
							Time.timeScale = 0;
							_guideSceneMask.SetGuideText(stepName, stepIndex);
							_guideSceneMask.ShowGuideSceneMask(null);
							// Skill 2 is set up in the same callback that pauses time for this
							// sequence.
							SkillManager.instance.SetupPlayerSkill(2, 4000, 50, 0);
						}
				});
				break;
			case 1:
				_guideSceneMask.SetGuideText(stepName, stepIndex);
				_guideSceneMask.ShowGuideSceneMask(GameObject.Find("CallMissle"));
				if(_skillButtonParent.GetComponent<Canvas>() ==  null){
					_skillButtonParent.AddComponent<Canvas>().overrideSorting = true;
					_skillButtonParent.AddComponent<GraphicRaycaster>();
				}
				_skillButtonParent.GetComponent<Canvas>().sortingOrder = 6;
				break;
			case 2:
				Time.timeScale = _timeScale;
				_skillButtonParent.GetComponent<Canvas>().sortingOrder = 3;
				_guideSceneMask.CloseSelf();
				break;
			}
			break;
		}
	}
	 
	/// <summary>
	/// Loads the GuideSceneMask prefab from Resources and instantiates it. When Canvas2D exists,
	/// the prefab is placed under it with a reset local transform and Canvas2D's layer. If Canvas2D
	/// is missing, the mask stays at the scene root.
	/// </summary>
	public GameObject AddGuideSceneMask(){
		GameObject sence2D = GameObject.Find("Canvas2D");
        GameObject maskObj = Instantiate(Resources.Load("models/UI/GuideSceneMask") as GameObject) as GameObject;
        if (maskObj != null && sence2D != null) {
            Transform transForm = maskObj.transform;
            transForm.SetParent(sence2D.transform);
            transForm.localPosition = Vector3.zero;
            transForm.localRotation = Quaternion.identity;
            transForm.localScale = Vector3.one;
            maskObj.layer = sence2D.layer;
        }
        return maskObj;
	}

	/// <summary>
	/// Destroys the host object and clears both statics, so a later Instance() call builds a new
	/// manager.
	/// </summary>
	void OnApplicationQuit (){
		if(_guideLevelManagerObj != null){
			Destroy(_guideLevelManagerObj);
        	_guideLevelManagerObj = null;
        	_instance = null;
		}
	}
}
