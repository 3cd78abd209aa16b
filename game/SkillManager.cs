/*
 * Singleton component that builds the player's skill buttons and spawns skill effects in
 * single-player and networked play. Awake picks the mode from GameNetworkType and, when networked,
 * keeps the local user ID. Start loads the button and effect prefabs from Resources. Update then
 * polls until LoadPlayerSkillData has run once, which adds one CallSkillUI button per skill record
 * found. In single mode each Call method spawns its prefab locally and starts the matching
 * button's cooldown. In network mode it sends a "NetFire" message to "Master", and NetFire spawns
 * the effect from the received parameters and starts the cooldown only for the sender.
 */
using UnityEngine;

public class SkillManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the most recently awakened SkillManager is the one other code reaches.
	/// </summary>
	public static SkillManager instance = null;
	public GameObject callSkillUIPref = null;
	public GameObject callSkillUIParent = null;
	/// <summary>
	/// False in single-player, true otherwise; SetSingleInit can force it back to false.
	/// </summary>
	private bool _isNetwork = false;
	/// <summary>
	/// Keeps Update from loading skills more than once; LoadPlayerSkillData sets it even when no
	/// buttons are created.
	/// </summary>
	private bool _isInit = false;
	/// <summary>
	/// Empty in single mode; in network mode it is sent as the first NetFire parameter and compared
	/// against that parameter when the message comes back.
	/// </summary>
	private string _ownerID = string.Empty;

	/// <summary>
	/// Assigned from outside through CurrentCallSkill and cleared to null whenever a skill fired by
	/// this player starts its cooldown.
	/// </summary>
	private CallSkillUI _currentCall = null;
	public CallSkillUI CurrentCallSkill{
		get{
			return _currentCall;
		}
		set{
			_currentCall = value;
		}
	}

	public GameObject flyFightPref = null;
	/// <summary>
	/// The gun and bomb buttons share flyFightPref; the fight type passed with it (0 or 1) tells
	/// them apart.
	/// </summary>
	private CallSkillUI _callFightGun = null;
	private CallSkillUI _callFightBomb = null;

	public GameObject misslePref = null;
	private CallSkillUI _callMissle = null;

	public GameObject recoveryPref = null;
	private CallSkillUI _callRecovery = null;

	public GameObject exhilarantPref = null;
	private CallSkillUI _callExhilarant = null;

	/// <summary>
	/// Needs GameNetworkType.instance, and YaHooNetworkManager.instance in network mode, to exist
	/// already, because both are read here.
	/// </summary>
	void Awake () {
		instance = this;

		if(GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single){
			_isNetwork = false;
		}
		else{
			_isNetwork = true;
			_ownerID = YaHooNetworkManager.instance.UserID;
		}
	}

	// Use this for initialization
	void Start () {
		// Replaces any prefab or parent set in the inspector. Unity runs Start before the first
		// Update, so these are loaded before Update calls LoadPlayerSkillData.
		callSkillUIPref = Resources.Load("models/SceneUI/CallSkillUI") as GameObject;
		callSkillUIParent = GameObject.Find("SpecialSkillParent");

		flyFightPref = Resources.Load("models/SkillPref/AirSupport") as GameObject;
		misslePref = Resources.Load("models/SkillPref/MissleBomber") as GameObject;
		recoveryPref = Resources.Load("models/SkillPref/Recovery") as GameObject;
		exhilarantPref = Resources.Load("models/SkillPref/Exhilarant") as GameObject;
	}
	
	// Update is called once per frame
	void Update () {
		if(_isInit == false){
			// Single mode loads on the first frame; network mode checks
			// ManagerNetwork.instance.IsSetup every frame until it becomes true.
			if(!_isNetwork){
				LoadPlayerSkillData();
			}
			else if(ManagerNetwork.instance.IsSetup){
				LoadPlayerSkillData();
			}
		}
		else{
			return;
		}

	}

	/// <summary>
	/// Looks up five fixed skill IDs in DataManger and maps each record it finds to a slot 0 to 4
	/// for SetupPlayerSkill. A missing record simply leaves that button out.
	/// </summary>
	public void LoadPlayerSkillData(){
		// In single mode nothing is loaded while the mission is "CH000XA"; in network mode loading
		// always happens.
		if((!_isNetwork && TaskDataManage.instance.Mission != "CH000XA") || _isNetwork){
			NetworkDataManagement.SkillItem skillItem = null;
			Debug.Log("读取玩家解锁的技能数据");

			skillItem = DataManger.instance.getData("S113", UnitDataType.DATA_USER_SKILL) as NetworkDataManagement.SkillItem;
			if(skillItem != null)
				SetupPlayerSkill(0, skillItem.effect, skillItem.cooldown);

			skillItem = DataManger.instance.getData("S112", UnitDataType.DATA_USER_SKILL) as NetworkDataManagement.SkillItem;
			if(skillItem != null)
				SetupPlayerSkill(1, skillItem.effect, skillItem.cooldown);
			
			skillItem = DataManger.instance.getData("S117", UnitDataType.DATA_USER_SKILL) as NetworkDataManagement.SkillItem;
			if(skillItem != null)
				SetupPlayerSkill(2, skillItem.effect, skillItem.cooldown);
			
			skillItem = DataManger.instance.getData("S120", UnitDataType.DATA_USER_SKILL) as NetworkDataManagement.SkillItem;
			if(skillItem != null)
				SetupPlayerSkill(3, skillItem.effect, skillItem.cooldown);
			
			// Slot 4 is filled only in single mode and is the only slot that receives a duration.
			if(!_isNetwork){
				skillItem = DataManger.instance.getData("S121", UnitDataType.DATA_USER_SKILL) as NetworkDataManagement.SkillItem;
				if(skillItem != null)
					SetupPlayerSkill(4, skillItem.effect, skillItem.cooldown, skillItem.duration);
			}
		}

		// Set on every path, including the skipped mission, so Update stops polling.
		_isInit = true;
	}

	/// <summary>
	/// 调用技能飞机的函数.
	/// </summary>
	/// <param name="fightType">Fight type.</param>
	/// <param name="startPos">Start position.</param>
	/// <param name="endPos">End position.</param>
	/// <param name="damageValue">Damage value.</param>
	/// <param name="attackLayer">Attack layer.</param>
	public void CallFight(int fightType, Vector3 startPos, Vector3 endPos, float damageValue, int attackLayer = 8){
		// Locally spawned fighters get isFriend true, an empty owner string and isOwner true. The
		// cooldown runs only when attackLayer is 8: fightType 0 uses the gun button and any other
		// value uses the bomb button.
		if(!_isNetwork){
			GameObject fightObj = GameObject.Instantiate(flyFightPref, startPos, Quaternion.identity) as GameObject;
			fightObj.GetComponent<FlyerFighterBullet>().SetFightData(fightType, endPos, damageValue, true, string.Empty, true, attackLayer);
			if(attackLayer == 8){
				if(fightType == 0){
					if(_callFightGun != null){
						_callFightGun.IsCD();
						_currentCall = null;
					}
				}
				else{
					if(_callFightBomb != null){
						_callFightBomb.IsCD();
						_currentCall = null;
					}
				}
			}
		}
		else{
			// Nothing is spawned here. The payload order is owner ID, damage, start x, y, z,
			// fightType, end x, y, z, which matches the indices NetFire reads.
			GetComponent<NetworkViewOBJ>().MyConnection.Send("CallMethod", "Master", GetComponent<NetworkViewOBJ>().networkViewID, "NetFire", _ownerID, damageValue, startPos.x, startPos.y, startPos.z, fightType, endPos.x, endPos.y, endPos.z);
		}
	}

	/// <summary>
	/// 调用飞弹的函数.
	/// </summary>
	/// <param name="targetPos">Target position.</param>
	/// <param name="damageValue">Damage value.</param>
	/// <param name="attackLayer">Attack layer.</param>
	public void CallMissle(Vector3 targetPos, float damageValue, int attackLayer = 8){
		// The missile prefab is created at the target itself, with no start position.
		if(!_isNetwork){
			GameObject misslePrefObj =  GameObject.Instantiate(misslePref, targetPos, Quaternion.identity) as GameObject;
			misslePrefObj.GetComponent<MissleBomberBullet>().SetMissleData(damageValue, true, string.Empty, true, attackLayer);
			if(attackLayer == 8){
				if(_callMissle != null){
					_callMissle.IsCD();
					_currentCall = null;
				}
			}
		}
		else{
			// Index 5 carries TYPE_MISSLEBOMB as an int so that NetFire's switch takes the missile
			// case; no end position follows.
			GetComponent<NetworkViewOBJ>().MyConnection.Send("CallMethod", "Master", GetComponent<NetworkViewOBJ>().networkViewID, "NetFire", _ownerID, damageValue, targetPos.x, targetPos.y, targetPos.z, (int)CallSkillUI.TriggerSkillType.TYPE_MISSLEBOMB);
		}
	}

	/// <summary>
	/// 调用补足士兵血量的技能
	/// </summary>
	/// <param name="targetPos">Target position.</param>
	/// <param name="damageValue">Damage value.</param>
	/// <param name="attackLayer">Attack layer.</param>
	public void CallRecovery(Vector3 targetPos, float damageValue, int attackLayer = 8){
		// Unlike the damage skills, SetRecoveryData takes no friend flag.
		if(!_isNetwork){
			GameObject recoveryObj =  GameObject.Instantiate(recoveryPref, targetPos, Quaternion.identity) as GameObject;
			recoveryObj.GetComponent<ReHealthEffect>().SetRecoveryData(damageValue, string.Empty, true, attackLayer);
			if(attackLayer == 8){
				if(_callRecovery != null){
					_callRecovery.IsCD();
					_currentCall = null;
				}
			}
		}
		else{
			Debug.Log("回血技能调用");
			GetComponent<NetworkViewOBJ>().MyConnection.Send("CallMethod", "Master", GetComponent<NetworkViewOBJ>().networkViewID, "NetFire", _ownerID, damageValue, targetPos.x, targetPos.y, targetPos.z, (int)CallSkillUI.TriggerSkillType.TYPE_RECOVERY);
		}
	}

	/// <summary>
	/// 调用攻击力提升的技能.
	/// </summary>
	/// <param name="targetPos">Target position.</param>
	/// <param name="damageValue">Damage value.</param>
	/// <param name="duration">兴奋剂的持续时间</param>
	/// <param name="attackLayer">Attack layer.</param>
	public void CallExhilarant(Vector3 targetPos, float damageValue, float duration, int attackLayer = 8){
		// The duration is passed straight through to the spawned Exhilarant.
		if(!_isNetwork){
			GameObject exhilarantObj =  GameObject.Instantiate(exhilarantPref, targetPos, Quaternion.identity) as GameObject;
			exhilarantObj.GetComponent<Exhilarant>().SetExhilarantData(damageValue, string.Empty, true, duration, attackLayer);
			if(attackLayer == 8){
				if(_callExhilarant != null){
					_callExhilarant.IsCD();
					_currentCall = null;
				}
			}
		}
		else{
			Debug.Log("兴奋剂技能调用");
		}


	}

	/// <summary>
	/// 被网络调用的调用技能的方法
	/// </summary>
	/// <param name="param">Parameter.</param>
	public void NetFire(object[] param){
		// param holds the sender ID, damage, position x, y, z, skill type and, for fighters, end
		// x, y, z. The casts unbox, so the values must arrive as boxed floats and ints or an
		// InvalidCastException is thrown.
		Debug.Log("网络技能调用");
		bool isOwner = false;
		bool isMine = false;
		bool isFriend = false;
		// A message from this player is mine, owned and friendly; a sender listed in FriendsID is
		// only friendly.
		if(_ownerID == param[0].ToString()){
			isOwner = true;
			isMine = true;
			isFriend = true;
		}

		foreach(string fId in YaHooNetworkManager.instance.FriendsID){
			if(param[0].ToString() == fId){
				isFriend = true;
				break;
			}
		}

		Vector3 startPos = new Vector3((float)param[2], (float)param[3], (float)param[4]);

		switch ((int)param[5]) {
		case (int)CallSkillUI.TriggerSkillType.TYPE_FIGHTGUN:
			Vector3 flyEndPos = new Vector3((float)param[6], (float)param[7], (float)param[8]);
			GameObject fightObj = GameObject.Instantiate(flyFightPref, startPos, Quaternion.identity) as GameObject;
			// The attack layer is fixed at 8 for effects that arrive over the network.
			fightObj.GetComponent<FlyerFighterBullet>().SetFightData(0, flyEndPos, (float)param[1], isFriend, param[0].ToString(), isOwner, 8);
		
			if(isMine){
				_callFightGun.IsCD();
				_currentCall = null;
			}
			break;
		case (int)CallSkillUI.TriggerSkillType.TYPE_FIGHTBOMB:
			flyEndPos = new Vector3((float)param[6], (float)param[7], (float)param[8]);
			fightObj = GameObject.Instantiate(flyFightPref, startPos, Quaternion.identity) as GameObject;
			fightObj.GetComponent<FlyerFighterBullet>().SetFightData(1, flyEndPos, (float)param[1], isFriend, param[0].ToString(), isOwner, 8);
			
			if(isMine){
				_callFightBomb.IsCD();
				_currentCall = null;
			}
			break;
		case (int)CallSkillUI.TriggerSkillType.TYPE_MISSLEBOMB:
			fightObj =  GameObject.Instantiate(misslePref, startPos, Quaternion.identity) as GameObject;
			fightObj.GetComponent<MissleBomberBullet>().SetMissleData((float)param[1], isFriend, param[0].ToString(), isOwner, 8);
				
			if(isMine){
				_callMissle.IsCD();
				_currentCall = null;
			}
			break;
		case (int)CallSkillUI.TriggerSkillType.TYPE_RECOVERY:
			fightObj =  GameObject.Instantiate(recoveryPref, startPos, Quaternion.identity) as GameObject;
			fightObj.GetComponent<ReHealthEffect>().SetRecoveryData((float)param[1], param[0].ToString(), isOwner, 8);
			
			if(isMine){
				_callRecovery.IsCD();
				_currentCall = null;
			}
			break;
		// Any other type value, including the exhilarant type, spawns nothing.
		default:
			break;
		}
	}

	/// <summary>
	/// Each slot adds a new button under callSkillUIParent, keeps its CallSkillUI and sets its
	/// type, cooldown and damage. Calling a slot twice adds a second button and replaces the stored
	/// reference. An unknown slot number does nothing.
	/// </summary>
	public void SetupPlayerSkill(int skillType, float damageValue, float CD, float duration = 0){
		switch (skillType) {
		case 0:
			GameObject gunObj = UIGeneratorControll.temp.AddChild(callSkillUIParent, callSkillUIPref);
			_callFightGun = gunObj.GetComponent<CallSkillUI>();
			_callFightGun.SetupData(CallSkillUI.TriggerSkillType.TYPE_FIGHTGUN, CD, damageValue);
			_callFightGun.gameObject.name = "CallFightGun";
			break;
		case 1:
			GameObject bombObj = UIGeneratorControll.temp.AddChild(callSkillUIParent, callSkillUIPref);
			_callFightBomb = bombObj.GetComponent<CallSkillUI>();
			_callFightBomb.SetupData(CallSkillUI.TriggerSkillType.TYPE_FIGHTBOMB, CD, damageValue);
			_callFightBomb.gameObject.name = "CallFightBomb";
			break;
		case 2:
			GameObject mObj = UIGeneratorControll.temp.AddChild(callSkillUIParent, callSkillUIPref);
			_callMissle = mObj.GetComponent<CallSkillUI>();
			_callMissle.SetupData(CallSkillUI.TriggerSkillType.TYPE_MISSLEBOMB, CD, damageValue);
			_callMissle.gameObject.name = "CallMissle";
			break;
		case 3:
			GameObject rObj = UIGeneratorControll.temp.AddChild(callSkillUIParent, callSkillUIPref);
			_callRecovery = rObj.GetComponent<CallSkillUI>();
			_callRecovery.SetupData(CallSkillUI.TriggerSkillType.TYPE_RECOVERY, CD, damageValue);
			_callRecovery.gameObject.name = "CallRecovery";
			break;
		case 4:
			GameObject eObj = UIGeneratorControll.temp.AddChild(callSkillUIParent, callSkillUIPref);
			_callExhilarant = eObj.GetComponent<CallSkillUI>();
			_callExhilarant.SetupData(CallSkillUI.TriggerSkillType.TYPE_EXHILARANT, CD, damageValue, duration);
			_callExhilarant.gameObject.name = "CallExhilarant";
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Marks the manager as initialised, so Update never calls LoadPlayerSkillData and buttons
	/// appear only through direct SetupPlayerSkill calls.
	/// </summary>
	public void SetSingleInit(){
		_isNetwork = false;
		_isInit = true;
	}
}
