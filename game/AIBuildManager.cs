/*
 * Runs an AI base: at Start it loads patrol routes and adds defend, patrol and attack
 * AITeamControll components that point back to this manager. Each frame it creates its build items
 * on the first run, starts building while teams wait for units and the level still has stock,
 * advances items in progress, and rescans a sphere around the base for threats. Teams queue
 * through RequestNewUnit. RequestAIControl gives a unit GameObject to the first queued team, and
 * RemoveRequestList then reinitialises that team and dequeues it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIBuildManager : MonoBehaviour {

	public Transform buildCnter;
	public int defenseRange = 10;
	public int defenseTeamLimit = 1;
	public int attackTeamLimit = 1;
	public int patrolTeamLimit = 1;
	public bool costMoney = false;
	public string[] buildUnitCode;
	public WayPoint[] wayPointList;

	/// <summary>
	/// Keyed by build code and filled only on the first Update, only for codes whose build info was
	/// found; the build loop then indexes it by code directly.
	/// </summary>
	Dictionary<string , item> _buildUnitList= new Dictionary<string, item>();
	List<AITeamControll> _attackTeamList = new List<AITeamControll>();
	List<AITeamControll> _defenseTeamList = new List<AITeamControll>();
	List<AITeamControll> _patrolTeamList = new List<AITeamControll>();	//巡逻
	/// <summary>
	/// Teams waiting for a unit, served from index 0; the Contains check in RequestNewUnit keeps
	/// each team in it once.
	/// </summary>
	List<AITeamControll> _requestTeamUnitList = new List<AITeamControll>();
	List<AIThreatInfo> _threatObj = new List<AIThreatInfo>();

	List<item> _itemToUpdate = new List<item>();
	/// <summary>
	/// Removals are queued here and applied after the update loop, so _itemToUpdate is not changed
	/// while it is being iterated.
	/// </summary>
	List<item> _removeItemUpdate = new List<item>();
	Vector3 _defenseCenterPos=Vector3.zero;
	bool firstRun=true;
	bool _isRemoveItem = false;
	bool _isThreat = false;

	public bool IsThreat
	{
		get{return _isThreat;}
	}

	// Use this for initialization
	void Start () {
		_defenseCenterPos = buildCnter.position;
		int i=0;
		for(int j=0;j<wayPointList.Length;j++)
		{
			// Routes must be loaded before the patrol loop below, because each patrol team copies
			// WayPointArray when it is created.
			wayPointList[j].WayPointArray = SceneWayPointManager.instance.LoadWayPointByIndex(wayPointList[j].wayPointName);
		}

		for (int j=0; j<defenseTeamLimit; j++) {
			AITeamControll team =  gameObject.AddComponent<AITeamControll>();
			team.defenceObj = buildCnter;
			team.buildAI = this;
			team.isWork = true;
			team.areaOfDefence = defenseRange;
			team.action = AITeamControll.TeamAction.defend;
			_defenseTeamList.Add(team);
		}

		for (int j=0; j<patrolTeamLimit; j++) {
			// Patrol teams cycle through the routes; for example, 3 teams and 2 routes get routes
			// 0, 1, 0.
			if(i>=wayPointList.Length)
				i=0;
			AITeamControll team =  gameObject.AddComponent<AITeamControll>();
			team.defenceObj = buildCnter;
			team.buildAI = this;
			team.isWork = true;
			team.waitingTime = wayPointList[i].waitingTime;
			team.wayPoint = wayPointList[i].WayPointArray;
			i++;
			team.action = AITeamControll.TeamAction.patrol;
			_patrolTeamList.Add(team);
		}

		for (int j=0; j<attackTeamLimit; j++) {
			AITeamControll team =  gameObject.AddComponent<AITeamControll>();
			team.defenceObj = buildCnter;
			team.buildAI = this;
			team.isWork = true;
			team.action = AITeamControll.TeamAction.attack;
			_attackTeamList.Add(team);
		}
	}

	// Update is called once per frame
	void Update () {
		int i = 0;

		if(firstRun)
		{
			// Each item copies its level from the level settings and keeps references to this
			// manager and the base object.
			for(i=0;i<buildUnitCode.Length;i++)
			{
				LevelAIManager.BuildItemInfo buildUnitInfo = LevelAIManager.instance.GetBuildUnitInfoByCode(buildUnitCode[i]);
				if(buildUnitInfo!=null)
				{
					item buildItem;
					buildItem = itemDataBase.temp.returnItem(manager.temp.GetNameByCode(buildUnitInfo.buildUnitName));
					buildItem.unitLv = buildUnitInfo.buildUnitLv;
					buildItem.builtByAI = true;
					buildItem.buildAI = this;
					buildItem.parent = buildCnter.gameObject;
					_buildUnitList.Add(buildUnitCode[i],buildItem);
				}
			}
			firstRun = false;
		}

		for(i=0;i<buildUnitCode.Length;i++)
		{
			// IsCanBuildUnit is checked again for every code. A code starts building only if the
			// level still counts units for it and its item is not already in _itemToUpdate.
			if(IsCanBuildUnit())
			{
				if(LevelAIManager.instance.GetBuildUnitNumberByCode(buildUnitCode[i])>0)
				{
					if(!_itemToUpdate.Contains(_buildUnitList[buildUnitCode[i]]))
					{
						_buildUnitList[buildUnitCode[i]].startBuilding();
						LevelAIManager.instance.ModifUnitNumberByCode(buildUnitCode[i]);
					}
				}
			}
		}

		for(i=0;i<_itemToUpdate.Count;i++)
		{
			_itemToUpdate[i].updateItem();
		}
		if(_isRemoveItem)
		{
			for(i=0;i<_removeItemUpdate.Count;i++)
			{
				_itemToUpdate.Remove(_removeItemUpdate[i]);
			}
			_removeItemUpdate.Clear();
			_isRemoveItem = false;
		}

		Collider[] hitColliders = Physics.OverlapSphere(_defenseCenterPos,defenseRange, 256);
		// The list is rebuilt on every scan, so threats added through AddThreatInfo last only
		// until the next frame.
		_threatObj.Clear();
		if(hitColliders.Length>0)
		{
			for(i=0;i<hitColliders.Length;i++)
			{
				AIThreatInfo tempThreatInfo;

				// Objects found in range get an AIThreatInfo if they have none, and record this
				// manager in threatAI.
				if(!(hitColliders[i].gameObject.GetComponent<AIThreatInfo>()))
				{
					tempThreatInfo = hitColliders[i].gameObject.AddComponent<AIThreatInfo>();
				}
				else
				{
					tempThreatInfo = hitColliders[i].gameObject.GetComponent<AIThreatInfo>();
				}

				if(!tempThreatInfo.threatAI.Contains(this))
				{
					tempThreatInfo.threatAI.Add(this);
				}

				if(!_threatObj.Contains(tempThreatInfo))
				{
					_threatObj.Add(tempThreatInfo);
				}
			}
			// Set whenever any collider is inside defenseRange of the base position cached at
			// Start.
			_isThreat = true;
		}
		else
		{
			_isThreat = false;
		}
	}

	public bool IsCanBuildUnit()
	{
		// Builds only while more teams are waiting than items are in progress; for example, 2
		// requests and 1 item continue, while 1 request and 1 item stop.
		if(_requestTeamUnitList.Count <= _itemToUpdate.Count)
			return false;
		if(buildCnter == null)
			return false;
		for(int i=0;i<buildUnitCode.Length;i++)
		{
			if(LevelAIManager.instance.GetBuildUnitNumberByCode(buildUnitCode[i])>0 )
				return true;
		}
		return false;
	}

	public void RequestNewUnit(AITeamControll teamControl)
	{
		if(!_requestTeamUnitList.Contains(teamControl))
		{
			_requestTeamUnitList.Add(teamControl);
		}
	}

	public void RequestAIControl(GameObject teamUnit)
	{
		// Expects at least one queued team; with an empty queue, the index [0] throws
		// ArgumentOutOfRangeException.
		_requestTeamUnitList[0].teamUnits.Add(teamUnit);
		teamUnit.AddComponent<AITeamUnit>().controller = _requestTeamUnitList[0];
	}

	public int GetDefenseListIndex(AITeamControll teamControl)
	{
		if(_defenseTeamList.Contains(teamControl))
		{
			return _defenseTeamList.IndexOf(teamControl);
		}
		// Teams that are not defenders also get 0, the same index as the first defender.
		return 0;
	}

	public void RemoveRequestList()
	{
		if(_requestTeamUnitList.Count>0)
		{
			// The team is reinitialised and set to work before it leaves the queue.
			_requestTeamUnitList[0].InitTeam();
			_requestTeamUnitList[0].isWork = true;
			_requestTeamUnitList.Remove(_requestTeamUnitList[0]);
		}
	}

	public void AddItemUpdate(item i)
	{
		_itemToUpdate.Add(i);
	}
	
	public void RemoveUpdateItem(item i)
	{
		_isRemoveItem = true;
		_removeItemUpdate.Add(i);
	}

	public bool IsKeepThreat(AIThreatInfo threatInfo)
	{
		if(_threatObj.Contains(threatInfo))
		{
			return true;
		}
		return false;
	}

	public GameObject GetThreatObj()
	{
		if(_threatObj.Count>0)
		{
			// Returns the oldest current threat, or null when there is none.
			return _threatObj[0].gameObject;			
		}
		return null;
	}

	public void AddThreatInfo(AIThreatInfo threatInfo)
	{
		if(!_threatObj.Contains(threatInfo))
		{
			_threatObj.Add(threatInfo);
		}
	}

	public void RemoveThreatInfo(AIThreatInfo threatInfo)
	{
		if(_threatObj.Contains(threatInfo))
		{
			_threatObj.Remove(threatInfo);
		}
	}

	public void AddMoney(int m)
	{
		// Money changes are passed on only when costMoney is set, but GetMoney always reads the
		// level total.
		if(!costMoney)	return;
		LevelAIManager.instance.AddMoney(m);
	}

	public void CostMoney(int m)
	{
		if(!costMoney)	return;
		LevelAIManager.instance.CostMoney(m);
	}

	public int GetMoney()
	{
		return LevelAIManager.instance.GetMoney();
	}

	void OnDrawGizmos()
	{
		if(buildCnter)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(buildCnter.position,defenseRange);
		}
	}

	[System.Serializable]
	public class WayPoint
	{
		public string wayPointName = "路径名格式(Way_01)";
		public int waitingTime =5;
		private Vector3[] _wayPointArray;

		public Vector3[] WayPointArray
		{
			get{return _wayPointArray;}
			set{ _wayPointArray = value; }
		}
	}
}
