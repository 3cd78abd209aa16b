/*
 * Runs a queue of forced tutorial guides over the lobby UI. LoadGuideList builds one guide for
 * each letter A to G that is missing from the saved course schedule. Each guide step is a pair of
 * IDs naming a highlight object and a button. UI objects register themselves under those IDs, and
 * Update starts a pending guide once IsActive is set. Each step waits 0.3 s, raises the
 * highlight's canvas order, points the shared arrow mask at the button and hooks its click. That
 * click restores the sort order and advances, and after the last step EndGuide reports the guide
 * and drops it.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuideManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake and cleared in LoadGuideList when the schedule is "ABCDEFG", so callers such as
	/// GuideRegister check it for null.
	/// </summary>
	public static GuideManager instance;

	public GameObject heighLightMaskPref;

	GuideClass _currentGuide;
	/// <summary>
	/// Index of the next step to show; WaitMvoment increments it after showing a step, so during a
	/// click it equals the number of steps shown so far.
	/// </summary>
	int _currentSetpIndex;

	/// <summary>
	/// The first two tables are filled by GuideRegister under the IDs used in guide steps; the
	/// third holds pending guides and shrinks as EndGuide removes each finished one.
	/// </summary>
	Dictionary<string, GameObject> _guideObjList = new Dictionary<string, GameObject> ();
	Dictionary<string, Button> _guideButtonList = new Dictionary<string, Button> ();
	Dictionary<string, GuideClass> _guideList = new Dictionary<string, GuideClass> ();

	GuideUIEffect _heighLightEffect;
	string _currentHeighLightObjID = string.Empty;
	string _currentSelectObjID = string.Empty;

	/// <summary>
	/// Record whether HeighLight added a Canvas or changed an existing one, and that one's prior
	/// order, so OnClickCallBack can restore it.
	/// </summary>
	bool _isAddCanvas;
	int _lastOrderSort;

	/// <summary>
	/// _isGuideRuning keeps Update from starting another guide; only WaitingForNetworkOver or the
	/// setter clears it, so it stays true after EndGuide.
	/// </summary>
	bool _isGuideRuning;
	bool _isActive;
	bool _isWaitingNetworkOver;

	public bool IsGuideRuning {
		get { return _isGuideRuning; }
		set { _isGuideRuning = value; }
	}

	public bool IsActive {
		get { return _isActive; }
		set { _isActive = value; }
	}


	void Awake ()
	{
		instance = this;
	}

	public void LoadGuideList ()
	{
		// Each letter present in the saved schedule skips that guide; for example "AC" loads B, D,
		// E, F and G.
		string completeState = (string)DataManger.instance.getData (string.Empty, UnitDataType.DATA_COURSE_SCHEDULE);

		if (completeState.Contains ("A") == false) {
			GuideClass guideData = new GuideClass ();

			// Each step is {highlight object ID, clicked button ID}; both must be registered
			// before the step's 0.3 s wait ends, or the dictionary lookups in WaitMvoment throw
			// KeyNotFoundException.
			string[] stepOne = {"TECHBUTTON", "TECHBUTTON"};
			string[] stepTwo = {"TECHPANEL", "NODE1"};
			string[] stepThree = {"UNLOCKPANEL", "UNLOCKPANEL"};

			guideData.guideID = "A";
			guideData.AddGuideStep (stepOne);
			guideData.AddGuideStep (stepTwo);
			guideData.AddGuideStep (stepThree);
			_guideList.Add (guideData.guideID, guideData);
		}

		if (completeState.Contains ("B") == false) {
			GuideClass guideData = new GuideClass ();

			string[] stepOne = {"BOTTOMPANEL", "BOTTOMBUTTON_0"};
			string[] stepTwo = {"SHOPPANEL", "ITEMBUTTON"};
			guideData.guideID = "B";
			guideData.AddGuideStep (stepOne);
			guideData.AddGuideStep (stepTwo);
			_guideList.Add (guideData.guideID, guideData);
		}

		if (completeState.Contains ("C") == false) {
			GuideClass guideData = new GuideClass ();
			string[] stepOne = {"BOTTOMPANEL", "BOTTOMBUTTON_1"};
			string[] stepTwo = {"STOREPANEL", "ITEMBUTTON"};
			guideData.guideID = "C";
			guideData.AddGuideStep (stepOne);
			guideData.AddGuideStep (stepTwo);
			_guideList.Add (guideData.guideID, guideData);
		}

		if (completeState.Contains ("D") == false) {
			GuideClass guideData = new GuideClass ();
			string[] stepOne = { "TECHBUTTON", "TECHBUTTON" };
			string[] stepTwo = { "TECHPANEL", "NODE1" };
			string[] stepThree = { "UNITDETAIL", "UNITARMOUR" };
			string[] stepFour = { "UNITDETAIL", "UNIT_A_LEVELUPBUTTON" };
			guideData.guideID = "D";
			guideData.AddGuideStep (stepOne);
			guideData.AddGuideStep (stepTwo);
			guideData.AddGuideStep (stepThree);
			guideData.AddGuideStep (stepFour);
			_guideList.Add (guideData.guideID, guideData);
		}

		if (completeState.Contains ("E") == false) {
			GuideClass guideData = new GuideClass ();
			string[] stepOne = {"DELETE", "DELETE"};
			string[] stepTwo = {"BOTTOMPANEL", "BOTTOMBUTTON_2"};
			guideData.guideID = "E";
			guideData.AddGuideStep (stepOne);
			guideData.AddGuideStep (stepTwo);
			_guideList.Add (guideData.guideID, guideData);
		}

		if (completeState.Contains ("F") == false) {
			GuideClass guideData = new GuideClass ();
			string[] stepOne = { "BOTTOMPANEL", "BOTTOMBUTTON_1" };
			string[] stepTwo = { "STOREPANEL", "ITEMBUTTON" };
			guideData.guideID = "F";
			guideData.AddGuideStep (stepOne);
			guideData.AddGuideStep (stepTwo);
			_guideList.Add (guideData.guideID, guideData);
		}

		if (completeState.Contains ("G") == false) {
			GuideClass guideData = new GuideClass ();
			string[] stepOne = { "BATTLEBUTTON", "BATTLEBUTTON" };
			guideData.guideID = "G";
			guideData.AddGuideStep (stepOne);
			_guideList.Add (guideData.guideID, guideData);
		}

		// Only the exact string "ABCDEFG" removes the manager; the null instance makes later
		// GuideRegister calls skip registration.
		if (completeState.Equals ("ABCDEFG")) {
			instance = null;
			Destroy (this);
		}

	}


	void Update ()
	{

		// The dictionary's first key decides which pending guide starts; setting the flag right
		// after keeps this from firing every frame.
		if (_isActive == true && _guideList.Count > 0 && _isGuideRuning == false) {
			string guideID = _guideList.Keys.First ();
			StartGuideByID (guideID);
			_isGuideRuning = true;
		}
			
	}


	/// <summary>
	/// Registers the honderlight object.
	/// </summary>
	public void RegisterHeighObj (string objID, GameObject gameObj)
	{
		// A duplicate ID replaces the entry only when the stored object was destroyed, which
		// Unity's == null reports; otherwise the first registration stays.
		if (_guideObjList.ContainsKey (objID) == false) {
			_guideObjList.Add (objID, gameObj);
		} else {
			// 如果已经存在这个名称，并且对象是被销毁的
			if (_guideObjList [objID] == null) {
				_guideObjList.Remove (objID);
				_guideObjList.Add (objID, gameObj);
				Debug.Log ("高亮列表已存在键值：" + objID + " 但是空了");
			} else {
				Debug.Log ("高亮列表已存在键值：" + objID);
			}
		}
	}

	/// <summary>
	/// Removes the honderlight object.
	/// </summary>
	public void RemoveHeighObj (string objID)
	{
		if (_guideObjList.ContainsKey (objID)) {
			_guideObjList.Remove (objID);
		} else {
			Debug.Log ("高亮列表未存在键值：" + objID);
		}
	}

	/// <summary>
	/// Registers the button object.
	/// </summary>
	public void RegisterButtonObj (string objID, Button buttonObj)
	{
		if (_guideButtonList.ContainsKey (objID) == false) {
			_guideButtonList.Add (objID, buttonObj);
		} else {
			// 如果已经存在这个名称，并且对象是被销毁的
			if (_guideButtonList [objID] == null) {
				_guideButtonList.Remove (objID);
				_guideButtonList.Add (objID, buttonObj);
				Debug.Log ("按钮列表已存在键值：" + objID + " 但是空了");
			} else {
				Debug.Log ("按钮列表已存在键值：" + objID + " NAME: " + _guideButtonList [objID].name);
			}
		}
	}

	/// <summary>
	/// Removes the button object.
	/// </summary>
	public void RemoveButtonObj (string objID)
	{
		if (_guideButtonList.ContainsKey (objID)) {
			_guideButtonList.Remove (objID);
		} else {
			Debug.Log ("按钮列表未存在键值：" + objID);
		}
	}

	/// <summary>
	/// Starts the guide by identifier.
	/// </summary>
	/// <param name="guideID">Guide identifier.</param>
	public void StartGuideByID (string guideID)
	{
		// Ignores unknown IDs and a request for the guide that is already current.
		if (_guideList.ContainsKey (guideID) == false || (_currentGuide != null && _currentGuide.guideID == guideID)) {
			return;
		}

		UILobby.instance.HiddenAllPanel ();

		_currentSetpIndex = 0;
		_currentGuide = _guideList [guideID];
		ExecuteGuideStep ();
	}

	public void ExecuteGuideStep ()
	{
		string[] guideInfo = _currentGuide.GetGuidStepInfoByIndex (_currentSetpIndex);

		// 强制引导是否变换过？
		if (_currentHeighLightObjID != guideInfo [0]) {
			_currentHeighLightObjID = guideInfo [0];
		}
		if (_currentSelectObjID != guideInfo [1]) {
			_currentSelectObjID = guideInfo [1];
		}

		StartCoroutine (WaitMvoment (0.3f));

	}

	#region 等待UI通知界面转场

	public void WaitForNetworkOver ()
	{
		// Repeated calls during the 1.5 s wait do nothing; when the Invoke fires, the running flag
		// clears and Update may start the next pending guide.
		if (_isWaitingNetworkOver == false) {
			_isWaitingNetworkOver = true;
			// 保险方案
			Invoke ("WaitingForNetworkOver", 1.5f);
		}
	}

	public void WaitingForNetworkOver ()
	{
		_isWaitingNetworkOver = false;
		_isGuideRuning = false;
	}

	/// <summary>
	/// 等待 t 秒……
	/// </summary>
	IEnumerator WaitMvoment (float t)
	{
		yield return new WaitForSeconds (t);

		// SelectArrowObj runs before the increment, so the guide text uses the zero-based index of
		// the step being shown.
		HeighLight (_guideObjList [_currentHeighLightObjID]);
		SelectArrowObj (_guideButtonList [_currentSelectObjID]);
		_guideButtonList [_currentSelectObjID].onClick.AddListener (OnClickCallBack);
		_currentSetpIndex++;

	}

	#endregion

	/// <summary>
	/// 结束旧手教
	/// </summary>
	public void EndGuide ()
	{

		// After the last step's click OnClickCallBack has already removed the listener, so removing
		// it here does nothing then; ending early, even while the last step is shown, removes it.
		_guideButtonList [_currentSelectObjID].onClick.RemoveListener (OnClickCallBack);

		_heighLightEffect.CloseSelf ();

		// Passes the finished guide's ID to DataManger before dropping it from the pending list;
		// _currentGuide still refers to it afterwards.
		DataManger.instance.CourseSchedule (_currentGuide.guideID);

		_guideList.Remove (_currentGuide.guideID);

	}

	void HeighLight (GameObject guideObj)
	{
		// A Canvas with overrideSorting at order 6 lifts the object above its parent canvas, and
		// the GraphicRaycaster lets its graphics still receive clicks on that new canvas.
		if (guideObj.GetComponent<Canvas> () == null) {
			_isAddCanvas = true;
			Canvas canvasComponent = guideObj.AddComponent<Canvas> ();
			canvasComponent.overrideSorting = true;
			canvasComponent.sortingOrder = 6;

			guideObj.AddComponent<GraphicRaycaster> ();
		} else {
			_isAddCanvas = false;
			_lastOrderSort = guideObj.GetComponent<Canvas> ().sortingOrder;
			guideObj.GetComponent<Canvas> ().sortingOrder = 6;
		}
			
		Debug.Log ("heighLightName : " + guideObj.name);
	}


	void SelectArrowObj (Button buttonObj)
	{
		// The mask is created once and reused for every later step and guide.
		if (_heighLightEffect == null) {
			_heighLightEffect = AddHeighLightMask ().GetComponent<GuideUIEffect> ();
		}

		_heighLightEffect.SetArrowPostiton (buttonObj.transform.position);
		_heighLightEffect.SetGuideText (_currentGuide.guideID, _currentSetpIndex);

	}

	/// <summary>
	/// 强制引导按钮回调
	/// </summary>
	public void OnClickCallBack ()
	{
		_guideButtonList [_currentSelectObjID].onClick.RemoveListener (OnClickCallBack);

		if (_isAddCanvas == true) {
			// An added Canvas is kept and set to order 3 rather than removed; an existing one gets
			// its saved order back.
			_guideObjList [_currentHeighLightObjID].GetComponent<Canvas> ().sortingOrder = 3;
		} else {
			_guideObjList [_currentHeighLightObjID].GetComponent<Canvas> ().sortingOrder = _lastOrderSort;
		}

		// For example, guide B has two steps: after step 0 is shown the index is 1, so its click
		// runs step 1; the index then becomes 2, and the next click ends the guide.
		if (_currentSetpIndex < _currentGuide.guideStepList.Count) {
			ExecuteGuideStep ();
		} else {
			EndGuide ();
		}
	}


	/// <summary>
	/// 克隆 ‘箭头 和 提示语’ 层
	/// </summary>
	GameObject AddHeighLightMask ()
	{
		GameObject canvas2D = GameObject.Find ("Canvas2D");
		GameObject maskObj = Instantiate (heighLightMaskPref) as GameObject;
		// If Canvas2D is not found, the clone is still returned, left unparented.
		if (maskObj != null && canvas2D != null) {
			Transform maskTransform = maskObj.transform;
			maskTransform.SetParent (canvas2D.transform);
			maskTransform.localPosition = Vector3.zero;
			maskTransform.localRotation = Quaternion.identity;
			maskTransform.localScale = Vector3.one;
			maskObj.layer = canvas2D.layer;
		}
		return maskObj;
	}
}
