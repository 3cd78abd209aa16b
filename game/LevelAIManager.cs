/*
 * Runs the level's AI side. At startup it loads money, support-ability settings and a per-code
 * build list from TaskDataManage, and it exposes money, build counts and the list of teams asking
 * for support through the static instance. Every _cycleJudge seconds, Update hands that team list
 * to BattleSituation for each enabled ability whose own cooldown has elapsed, and calls
 * SkillManager when a target is found. Only the Request methods reset an ability's timer, so an
 * ability that finds no target stays ready and is retried at the next judge.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelAIManager : MonoBehaviour {
	public static LevelAIManager instance;

	public class BuildItemInfo
	{
		public string buildUnitName = string.Empty;
		public int buildUnitLv = 1;
		public int buildUnitNum = 1;
	}
	public int startMoney = 10000;
	public bool costMoney;
	private Dictionary<string,BuildItemInfo> _buildUnitList = new Dictionary<string,BuildItemInfo>();

	private int _money;


	//空战
	public bool canShooting;
	public float shootDamage= 150;
	public float cycleShoot = 30;
	private float _startTimeShoot;
	//轰炸
	public bool canBomber;
	public float bombDamage = 300;
	public float cycleBomb = 30;
	private float _startTimeBomber;
	//导弹
	public bool canMissle;
	public float missleDamage = 300;
	//回血
	public bool canReHealth;
	public float reHealth = 100;
	public float cycleReHealth = 30;
	private float _startTimeReHealth;

	public float cycleMissle = 30;
	private float _startTimeMissle;

	
	private int _cycleJudge = 15;
	
	private BattleSituation _battleSituation = new BattleSituation();
	private List<AITeamControll> _battleTeamList = new List<AITeamControll>();
	private float _startJudgeTime;
	
	// Use this for initialization
	void Awake () {
		instance = this;
		LoadLevelBuildList();
		// This must come after LoadLevelBuildList, which replaces startMoney with the configured
		// AIstartMoney.
		_money = startMoney;
	}
	
	// Update is called once per frame
	void Update () {
		// With the default 15 and a cycleShoot of 30, air support is first considered at the judge
		// near 30 seconds and then retried about every 15 seconds until a target is found.
		if(_startJudgeTime >= _cycleJudge )
		{
			_startJudgeTime = 0;
			if( _battleTeamList.Count > 0)
			{
				AITeamControll aT = null;
				//判定回血
				if(canReHealth)
				{
					if(_startTimeReHealth >= cycleReHealth)
					{
						// Unlike the strike checks below, the heal check does not remove the team
						// from the list, so it is removed here only when a heal is actually sent.
						aT = _battleSituation.JudgeHealthSituation(_battleTeamList);
						if(aT != null)
						{
							RequestHealthRecover(aT.GetTeamLocation());
							RemoveRequestSupport(aT);
						}
					}
				}
				//判定航空支援
				if(canShooting)
				{
					if(_startTimeShoot >= cycleShoot)
					{
						Vector3[] attackPosTable = _battleSituation.JudgeShootSituation(_battleTeamList) ;
						// A Vector3.zero start means no team qualified; any chosen team was
						// already removed inside the Judge call.
						if(attackPosTable[0] != Vector3.zero)
						{
							RequestAirSupport(attackPosTable[0],attackPosTable[1]);
						}
						
					}
				}
				//判定轰炸
				if(canBomber)
				{
					if(_startTimeBomber >= cycleBomb)
					{
						Vector3[] attackPosTable = _battleSituation.JudgeBomberSituation(_battleTeamList) ;
						if(attackPosTable[0] != Vector3.zero)
						{
							RequestAirSupport(attackPosTable[0],attackPosTable[1],1);
						}
						
					}
				}
				//判定导弹袭击
				if(canMissle)
				{
					if(_startTimeMissle >= cycleMissle)
					{
						Vector3 targetPos = _battleSituation.JudgeMissleSituation(_battleTeamList) ;
						if(targetPos != Vector3.zero)
						{
							RequestMissleBomber(targetPos);
						}
						
					}
				}

			}
		}
		_startJudgeTime += Time.deltaTime;
		if(canShooting)
		{
			_startTimeShoot += Time.deltaTime;
		}
		if(canBomber)
		{
			_startTimeBomber += Time.deltaTime;
		}
		if(canMissle)
		{
			_startTimeMissle += Time.deltaTime;
		}
		if(canReHealth)
		{
			_startTimeReHealth += Time.deltaTime;
		}

	}
	/// <summary>
	/// Abilities are only switched on here, never off, so a flag set true in the Inspector stays on
	/// even if the config leaves it disabled. Damage and cycle values are copied only for abilities
	/// the config enables.
	/// </summary>
	public void LoadLevelBuildList()
	{
		ManagerConfig managerConfig =  TaskDataManage.instance.getManagerConfig();
		startMoney = managerConfig.AIstartMoney;
		costMoney = managerConfig.costMoney;
		if(managerConfig.canShooting)
		{
			canShooting = true;
			shootDamage= managerConfig.shootDamage;
			cycleShoot = managerConfig.cycleShoot;
		}
		if(managerConfig.canBomber)
		{
			canBomber = true;
			bombDamage= managerConfig.bombDamage;
			cycleBomb = managerConfig.cycleBomb;
		}
		if(managerConfig.canMissle)
		{
			canMissle = true;
			missleDamage= managerConfig.missleDamage;
			cycleMissle = managerConfig.cycleMissle;
		}
		if(managerConfig.canReHealth)
		{
			canReHealth = true;
			reHealth= managerConfig.reHealth;
			cycleReHealth = managerConfig.cycleReHealth;
		}

		Dictionary<string,LevelConfigData> dic = 	TaskDataManage.instance.getLevelData();
		foreach(string code in dic.Keys)
		{
			BuildItemInfo buildInfo = new BuildItemInfo();
			buildInfo.buildUnitName = dic[code].Unit;
			buildInfo.buildUnitLv = dic[code].Leve;
			buildInfo.buildUnitNum = dic[code].Number;
			// Add throws on a key that is already present, so this may run only once per
			// component.
			_buildUnitList.Add(code,buildInfo);
		}
	}
	
	public BuildItemInfo GetBuildUnitInfoByCode(string buildCode)
	{
		if(_buildUnitList.ContainsKey(buildCode))
		{
			return _buildUnitList[buildCode];
		}
		else
		{
			Debug.Log("建造信息中未包含代号 ："+ buildCode );
			return null;
		}
	}
	
	//修改兵种数量
	public void  ModifUnitNumberByCode(string buildUnitCode)
	{
		if(_buildUnitList.ContainsKey(buildUnitCode))
		{
			_buildUnitList[buildUnitCode].buildUnitNum --;
		}else
			Debug.Log("修改兵源数目失败,建造列表中未存在此键值");
		
	}
	//获取某兵种数量
	public int GetBuildUnitNumberByCode(string buildUnitCode)
	{
		if(_buildUnitList.ContainsKey(buildUnitCode))
		{
			return _buildUnitList[buildUnitCode].buildUnitNum ;
		}else
		Debug.Log("建造列表中未存在此键值");
		// An unknown code returns 0, the same as a code whose count is used up.
		return 0;
		
	}

	//请求支援
	public void RequestSupport(AITeamControll aT)
	{
		// Duplicates are ignored, so a team appears at most once in the judged list.
		if(!_battleTeamList.Contains(aT))
		{
			_battleTeamList.Add(aT);
		}
		
	}
	//移除支援目标
	public void RemoveRequestSupport(AITeamControll aT)
	{
		if(_battleTeamList.Contains(aT))
		{
			_battleTeamList.Remove(aT);
		}
		
	}
	//执行空袭
	public void RequestAirSupport(Vector3 startPos,Vector3 endPos,int airType = 0)
	{
		// Type 0 uses shootDamage and resets the shooting timer, and type 1 uses bombDamage and
		// resets the bomber timer. Any other value calls nothing and resets no timer.
		switch(airType)
		{
			case 0:
				SkillManager.instance.CallFight(0,startPos,endPos,shootDamage,9);
				_startTimeShoot = 0;
				break;
			case 1:
				SkillManager.instance.CallFight(1,startPos,endPos,bombDamage,9);
				_startTimeBomber = 0;
				break;
		}

	}
	//执行导弹袭击
	public void RequestMissleBomber(Vector3 targetPos)
	{
		SkillManager.instance.CallMissle(targetPos,missleDamage,9);
		_startTimeMissle = 0;
		
	}
	//回血
	public void RequestHealthRecover(Vector3 targetPos)
	{
		SkillManager.instance.CallRecovery(targetPos,reHealth,9);
		_startTimeReHealth = 0;
		
	}

	public void AddMoney(int m)
	{
		// When costMoney is false, AddMoney and CostMoney leave _money at its starting value.
		if(costMoney)
		{
			_money += m;
		}
	}
	public void CostMoney(int m)
	{
		// No balance check is made here, so _money can drop below zero.
		if(costMoney)
		{
			_money -= m;
		}
	}
	public int GetMoney()
	{
		return _money;
	}
}
