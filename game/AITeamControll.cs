/*
 * Runs a squad of AI units as one group. Units are spawned once in a triangle formation around
 * this object. Then each working Update computes the squad centroid and, by action mode, chases an
 * attack target, holds or returns to a defence slot, or walks a looping waypoint route. Fighting
 * is found by polling each unit's attacking flag; the enemy captured then is ordered on every
 * unit, and a support request is raised or withdrawn through LevelAIManager. Inspector-set squads
 * initialise in Start; other squads initialise only when InitTeam is called on them.
 */
using UnityEngine;
using System.Collections.Generic;

public class AITeamControll : MonoBehaviour {
	[HideInInspector]
	public AIBuildManager buildAI;	//默认建造AI
	/// <summary>
	/// Lookup code sent to LevelAIManager, both to fetch the unit name and level and to adjust the
	/// unit count.
	/// </summary>
	public string teamUnitBuildCode = "生成的兵种的对应代号";

	public string teamUnitName = string.Empty;
	/// <summary>
	/// Spawn count; SetTeamUnits indexes the formation list with it, so setFormation must return at
	/// least this many positions.
	/// </summary>
	public int teamUnitsNumber = 5;
	public int teamUnitsLV = 1;

	public List<GameObject> teamUnits = new List<GameObject>();

	/// <summary>
	/// Selects which branch of both InitTeam and Update runs.
	/// </summary>
	public TeamAction action = TeamAction.nothing;
	
	private Transform _targetTransf;

	/// <summary>
	/// Squad centroid, refreshed by GetTeamLocation at the start of each working Update; every
	/// distance check in Update measures from it.
	/// </summary>
	private Vector3 _centPos = Vector3.zero;

	public string wayPointName = string.Empty;
	public bool isInspectorSet = false;
	public bool isWork = false;
	/// <summary>
	/// In minutes: SetTeamUnits schedules DelayTimeWork after delayTime * 60 seconds, so 0.5 waits
	/// 30 s.
	/// </summary>
	public float delayTime = 0f;

	/// <summary>
	/// Latch so RequestSupport and RemoveRequestSupport are each sent once per change of fighting
	/// state rather than every frame.
	/// </summary>
	private bool _isRequestSupport = false;

	/// <summary>
	/// Ensures quest progress is added only once after the squad is emptied.
	/// </summary>
	private bool _isSendQuest = false;

	//巡逻用
	public Vector3[] wayPoint;
	/// <summary>
	/// Seconds, counted up with Time.deltaTime at each reached waypoint.
	/// </summary>
	public int waitingTime = 5;		//巡逻休息时间
	
	private float _startWaiting = 0f;
	private int _currentPointIndex = 0;
	#region 道路巡逻小队模式bool


	/// <summary>
	/// True while fighting or diverted by a threat; suppresses route and target movement.
	/// </summary>
	private bool _isPause;			//是否停止移动
	/// <summary>
	/// In patrol and attack modes this marks that a move order is already out, so SetMoveTarget
	/// ignores new calls until it is cleared on arrival or when fighting starts.
	/// </summary>
	private bool _isPatrol;			//是否进入巡逻模式
	#endregion

	//攻击模式
	public Transform attackObj;

	#region 驻守小队模式bool
	//固定点防守模式
	public Transform defenceObj;
	private Vector3 _defencePos;

	private bool _isBackDefence;

	public int areaOfDefence = 18;							//小队防御范围半径
	#endregion

	/// <summary>
	/// The enemy of the first attacking unit, captured only while _isTeamFight is false, then given
	/// to every unit as their shared target.
	/// </summary>
	private GameObject _patrolEnemy;						//Team Unit Detect Enemy Spot
	/// <summary>
	/// Set once the shared attack order has gone out, so it is issued only once per fight.
	/// </summary>
	private bool _isTeamFight = false;	//判断小队是否正在战斗


	public void InitTeam(){					//小队初始化
		//初始化小队单位
		if(isWork)
			SetTeamUnits();

		switch(action){
			case TeamAction.attack:{
				_targetTransf = attackObj;
			}break;
			case TeamAction.defend:{
				_targetTransf = defenceObj;

				if(isInspectorSet){
					_defencePos = defenceObj.position;
				}
				else{
					// Slots ring defenceObj eight per ring at 45° steps, each ring 20 farther out.
					// Index 3: ring 1, 135°, offset about (14.1, 0, -14.1); index 9: ring 2, 405°
					// (same as 45°), offset about (28.3, 0, 28.3).
					float radius = 20;										//每个小队间距
					
					Vector3 vectorPoint = new Vector3();
					int		number = 0;

					number = buildAI.GetDefenseListIndex(this);
	
					int layer =number / 8 + 1;						//计算圈数
					
					int total = number * 45;								//每个小队偏移距离
												
					// Index 0 lies on +z from defenceObj.
					vectorPoint.x = layer * radius * Mathf.Sin(total * Mathf.Deg2Rad); 		
					vectorPoint.z = layer * radius * Mathf.Cos(total * Mathf.Deg2Rad);
							
					_defencePos = defenceObj.position + vectorPoint;

					SetMoveTarget(_defencePos);
				}
			}break;
			case TeamAction.explore:{
				
			}break;
			case TeamAction.patrol:{
				// Otherwise wayPoint must already hold at least one point, as patrol in Update
				// indexes it directly.
				if(isInspectorSet && wayPointName != string.Empty){
					wayPoint = SceneWayPointManager.instance.LoadWayPointByIndex(wayPointName);
				}

				_currentPointIndex = 0;

			}break;
			case TeamAction.nothing:{

			}break;
			default:{
				
			}break;
		}
	}

	public enum TeamAction{
		explore = 0,
		patrol  = 1,
		attack  = 2,
		defend  = 3,
		nothing = 4
	}

	#region 小队单位方法

	public void SetTeamUnits(){							//生成小队小队单位
		// Spawning only into an empty list keeps repeated calls from duplicating units.
		if(teamUnits.Count == 0){
			LevelDataModif("GetUnitData");		//通过代号获取单位名称单位等级数据

			// Spawn spacing is 2.5; later move orders use 3.
			List<Vector3> resultList = formTools._instance.setFormation(teamUnitsNumber, gameObject.transform.position, 2.5f, 2.5f, FormationsType.triangle, 5);

			//load取得单位name变量
			GameObject unitObj = Resources.Load("GER/"+teamUnitName) as GameObject;

			//生成小队单位
			for(int i=0; i<teamUnitsNumber; i++){
				GameObject newTeamUnit = Instantiate(unitObj, resultList[i], Quaternion.identity) as GameObject;
				//最后初始化单位，添加必要属性

				newTeamUnit.GetComponent<unitManager>().SetAIData(teamUnitsLV);		//设置单位等级
				teamUnits.Add(newTeamUnit);
				
				// Gives each unit a back-reference to this squad.
				newTeamUnit.AddComponent<AITeamUnit>().controller = this;

				newTeamUnit.GetComponent<unitManager>().Initialize();
			}
		}

		// Units exist but stay idle until DelayTimeWork sets isWork.
		if(delayTime > 0){			//是否有延迟开始
			isWork = false;
			Invoke("DelayTimeWork", delayTime * 60);
		}
	}
	#endregion

	#region Unity API
	// Use this for initialization
	void Start () {
		if(isInspectorSet){
			// The unit count is adjusted before InitTeam so spawning uses the adjusted number.
			LevelDataModif("ModifUnitNumber");		//修正战斗力前置的单位数
			InitTeam();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!isWork)
			return;

		// An empty squad stops here every frame; only squads not set in the inspector stop working
		// and ask buildAI for a new unit.
		if(teamUnits.Count == 0){
			if(GetComponent<QuestElement>() && !_isSendQuest){
				GetComponent<QuestElement>().AddQuestProgress();
				_isSendQuest = true;
			}
			
			if(!isInspectorSet){
				isWork = false;
				buildAI.RequestNewUnit(this);

				if(_isRequestSupport){
					LevelDataModif("RemoveRequestSupport");
					_isRequestSupport = false;
				}
			}

			return;
		}

		GetTeamLocation();	//获取小队组位置

		switch(action){
			case TeamAction.attack:{
				//是否指定小队攻击目标，没有在地图上搜索
				if(_targetTransf == null){
					//查找玩家
					GameObject[] findPlayer = GameObject.FindGameObjectsWithTag("Player");

					if(findPlayer.Length > 0){
						// PingPong(1, n) is 1 for any n of 1 or more, so this always picks index
						// 0.
						_targetTransf = findPlayer[(int)Mathf.PingPong(1, findPlayer.Length) - 1].transform;
					}
					else{
						//查找玩家建筑
						findPlayer = GameObject.FindGameObjectsWithTag("fBuilding");

						if(findPlayer.Length > 0){
							_targetTransf = findPlayer[(int)Mathf.PingPong(1, findPlayer.Length) - 1].transform;
						}
					}
				}

				_isPause = false;
				
				//检查是否单位正在战斗
				if(IsTeamUnitFighting()){
					_isPause = true;
					_isPatrol = false;

					if(!_isRequestSupport){
						LevelDataModif("RequestSupport");
						_isRequestSupport = true;
					}
				}
				else{
					_isTeamFight = false;
					
					if(_isRequestSupport){
						LevelDataModif("RemoveRequestSupport");
						_isRequestSupport = false;
					}
				}

				if(!_isPause){
					// With no target, or within 10 units of it, the target is cleared, and the next
					// frame searches by tag again.
					if(_targetTransf == null || Vector3.Distance(_targetTransf.position, _centPos) <= 10){
						_targetTransf = null;				//清空目标
						_isPatrol = false;
					}
					else{
						SetMoveTarget(_targetTransf.position);
					}
				}
				else{
					// Orders every unit onto _patrolEnemy once, then latches.
					if(!_isTeamFight){
						for(int i=0; i<teamUnits.Count; i++){
							teamUnits[i].GetComponent<unitManager>().attack(_patrolEnemy, true);
						}
						_isTeamFight = true;
					}
				}
			}break;
			case TeamAction.defend:{
				if(GetComponent<QuestElement>()){	//小队画框
					QuestSetRect(_centPos.x, _centPos.z);
				}

				// Under a threat the squad heads once to the threat object and stays paused; when
				// the threat ends it moves back to _defencePos.
				if(!isInspectorSet && buildAI != null && buildAI.IsThreat){
					if(!_isPause && defenceObj != null){
						//移动到目标防御目标
						Vector3 movePos = buildAI.GetThreatObj().transform.position;
						SetMoveTarget(movePos);
						_isPause = true;
					}
				}
				else if(!isInspectorSet && buildAI != null && !buildAI.IsThreat && _isPause){
					SetMoveTarget(_defencePos);
					_isPause = false;
				}

				//检查是否单位正在战斗
				if(IsTeamUnitFighting()){
					if(!_isRequestSupport){
						LevelDataModif("RequestSupport");
						_isRequestSupport = true;
					}
				}
				else{
					if(_isRequestSupport){
						LevelDataModif("RemoveRequestSupport");
						_isRequestSupport = false;
					}
				}

				//检查小队是否离开驻守范围
				if(Vector3.Distance(_defencePos, _centPos) >= areaOfDefence && !_isPause){

					if(!_isBackDefence){
						SetMoveTarget(_defencePos);
						_isBackDefence = true;
					}
				}else{
					_isBackDefence = false;
				}
			}break;
			case TeamAction.explore:{
			}break;
			case TeamAction.patrol:{
				if(GetComponent<QuestElement>()){	//小队画框
					QuestSetRect(_centPos.x, _centPos.z);
				}
				
				_isPause = false;

				//检查是否单位正在战斗
				if(IsTeamUnitFighting()){
					_isPause = true;
					_isPatrol = false;
					
					if(!_isRequestSupport){
						LevelDataModif("RequestSupport");
						_isRequestSupport = true;
					}
				}
				else{
					_isTeamFight = false;
					
					if(_isRequestSupport){
						LevelDataModif("RemoveRequestSupport");
						_isRequestSupport = false;
					}
				}

				// A threat overrides the route: the squad pauses and sends one order toward
				// defenceObj.
				if(!isInspectorSet && buildAI.IsThreat){
					_isPause = true;
					_isPatrol = false;		
					//回到防御位置
					if(!_isBackDefence){
						SetMoveTarget(defenceObj.transform.position);
						_isBackDefence = true;
					}
				}
				else{
					_isBackDefence = false;
				}


				if(!_isPause){
					// Within 10 of the current point the squad waits waitingTime, then advances
					// cyclically; with three points the order is 0, 1, 2, 0.
					if(Vector3.Distance(wayPoint[_currentPointIndex], _centPos) <= 10){
						if(_startWaiting >= waitingTime){
							_currentPointIndex += 1;		//取得下一点路径地址
							if(_currentPointIndex == wayPoint.Length){
								_currentPointIndex = 0;
							}

							_startWaiting = 0;
							// Clearing the latch lets the next frame's order toward the new point
							// through.
							_isPatrol = false;
						}
						else{
							_startWaiting += Time.deltaTime;
						}
					}
					else{
						SetMoveTarget(wayPoint[_currentPointIndex]);
					}
				}
				else{					//进入攻击模式
					if(!_isTeamFight){
						if(_patrolEnemy != null){
							for(int i=0; i<teamUnits.Count; i++){
								teamUnits[i].GetComponent<unitManager>().attack(_patrolEnemy, true);
							}
							_isTeamFight = true;
						}
					}
				}
			}break;
			case TeamAction.nothing:{
				
			}break;
		}
	}
	#endregion
	
	#region 外部呼叫方法
	/// <summary>
	/// Returns on the first attacking unit; its target is captured only when no team fight is
	/// latched.
	/// </summary>
	public bool IsTeamUnitFighting() {
		for(int i=0; i<teamUnits.Count; i++){
			if(teamUnits[i].GetComponent<unitManager>().data.attacking){
				if(!_isTeamFight){
					_patrolEnemy = teamUnits[i].GetComponent<unitManager>().data.unitToAttack;
				}
				return true;
			}
		}		
		
		return false;
	}

	public void DelayTimeWork(){
		Debug.Log("已启动延迟："+delayTime);
		isWork = true;
		// Resetting delayTime keeps SetAttack from being ignored afterwards.
		delayTime = 0;
		CancelInvoke("DelayTimeWork");
	}

	/// <summary>
	/// Ignored while a delay is pending; needs _targetTransf set, since each unit is sent to its
	/// position.
	/// </summary>
	public void SetAttack() {
		if(delayTime > 0)
			return;

		isWork = true;

		action = TeamAction.attack;

		for(int i=0; i<teamUnits.Count; i++){
			teamUnits[i].GetComponent<unitManager>().stopAttack(false);
			teamUnits[i].GetComponent<Movement>().SetTargetPosition(_targetTransf.position);
		}	
	}
	
	public void SetAttackTransf(Transform transfObj){
		_targetTransf = transfObj;
		SetAttack();
	}

	#region 驻守方防御或玩家选择小队后下达攻击block
	public void SetMoveTarget(Vector3 targetPos){
		// Both checks read _isPatrol before it is set, so the first order in patrol or attack mode
		// passes and later ones are dropped.
		if(_isPatrol){		//是否设定为战斗状态
			if(action == TeamAction.patrol || action == TeamAction.attack){
				return;
			}
		}

		if(!_isPatrol){
			if(action == TeamAction.patrol || action == TeamAction.attack){
				_isPatrol = true;
			}
		}

		// Formation size follows the current unit count, so losses shrink it.
		List<Vector3> moveToList = formTools._instance.setFormation(teamUnits.Count, targetPos, 3, 3, FormationsType.triangle, 5);

		for(int i=0; i<teamUnits.Count; i++){
			teamUnits[i].GetComponent<unitManager>().stopAttack(false);

			// Defend mode moves through unitManager; other modes set the Movement target directly.
			if(action == TeamAction.defend){
				teamUnits[i].GetComponent<unitManager>().MoveToTargetPosition(moveToList[i]);
			}
			else{
				teamUnits[i].GetComponent<Movement>().SetTargetPosition(moveToList[i]);
			}
		}
	}
	#endregion

	#endregion

	#region 内部方法
	/*获取队伍单位质心*/ 
	public Vector3 GetTeamLocation(){						
		// Plain average of unit positions; an empty squad yields Vector3.zero.
		_centPos = Vector3.zero;
		//计算小队单位的质心
		for(int i=0; i<teamUnits.Count; i++){
			_centPos += teamUnits[i].transform.position;
		}
		
		if(teamUnits.Count == 0){
			_centPos = Vector3.zero;
		}
		else{
			_centPos = _centPos / teamUnits.Count;
		}
		
		return _centPos;
	}

	/// <summary>
	/// Mean of each unit's getHealthRatio; 0 for an empty squad.
	/// </summary>
	public float GetTeamHealthRatio(){
		float healthRatio = 0f;

		if(teamUnits.Count == 0)
			return healthRatio;

		//获取小队成员平均生命比例
		for(int i=0; i<teamUnits.Count; i++){
			healthRatio += teamUnits[i].GetComponent<unitManager>().getHealthRatio();
		}
		healthRatio = healthRatio / teamUnits.Count;

		return healthRatio;
	}
	#endregion

#region 0115添加
	public void QuestSetRect(float x, float z){			//设置地图目标点绘制
		GetComponent<QuestElement>().SetDrawRect(x, z);
	}
#endregion

#region 0119添加
	/// <summary>
	/// Dispatches on the string; any other string does nothing, and a missing LevelAIManager only
	/// logs an error.
	/// </summary>
	public void LevelDataModif(string modifType){
		if(LevelAIManager.instance != null){
			switch(modifType){
				case "RequestSupport":{
					//请求支援
					LevelAIManager.instance.RequestSupport(this);
					}break;
				case "RemoveRequestSupport":{
					//取消请求支援
					LevelAIManager.instance.RemoveRequestSupport(this);
					}break;
				case "GetUnitData":{
					//获取兵种数据信息
					LevelAIManager.BuildItemInfo bi = LevelAIManager.instance.GetBuildUnitInfoByCode(teamUnitBuildCode);
					// The looked-up name is converted by manager.temp before use as the Resources
					// path suffix.
					teamUnitName = manager.temp.GetNameByCode(bi.buildUnitName);
					teamUnitsLV = bi.buildUnitLv;
					}break;
				case "ModifUnitNumber":{
					LevelAIManager.instance.ModifUnitNumberByCode(teamUnitBuildCode);
					}break;
			}
		}
		else{
			Debug.Log("<color=red>LevelAIManager instance is null!!!</color>");
		}
	}

#endregion	
}
