/*
 * Moves a unit along A* paths with local avoidance. SetTargetPosition and SetAttackTarget store a
 * destination and ask the Seeker for a path. OnPathComplete keeps the returned path and skips
 * waypoints the unit is already near. FixedUpdate follows the waypoints, passing a speed-capped
 * direction to the RVOController, repaths on a randomized timer, and locks the controller to halt
 * once close enough. RC.locked serves as the "not moving" flag throughout.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding;
using Pathfinding.RVO;

public class Movement : MonoBehaviour {

	/// <summary>
	/// Game time after which FixedUpdate may request another path.
	/// </summary>
	private float nextRepath = 0f;

	private Vector3 target;
	
	#region Variables
	
	public float repathRate = 1;
	
	private Vector3 _targetPos = Vector3.zero;
	
	private float _range = 10.0f; 
	
	private RVOController RC;
	private Path path;

	private List<Vector3> vectorPath;
	
	//The waypoint we are currently moving towards
	private int wp = 0;
	
	private Seeker seeker;
	
	public float moveNextDist=1.0F;
	public float rotationSpeed;
	public bool justBeenCreated=false;

	private Transform _myTransf;

	public float AttackRange
	{
		get { return _range; }
		set { _range = value ;}
	}

	bool _moveToAttack  = false;
	Transform _attackTarget = null;

	bool _isDead = false;

	bool canSearchAgain = true;

	Vector3 _lastTargetPos = Vector3.zero ; 

	/// <summary>
	/// While false, FixedUpdate returns at once and InitData sets no target.
	/// </summary>
	bool _isSetup = true;

	public bool IsSetup
	{
		get { return _isSetup ; }
		set { _isSetup = value ; }
	}
	#endregion

	public void Awake()
	{
		seeker = GetComponent<Seeker>();
		RC = GetComponent<RVOController>();
		
		_myTransf = transform;

		// In network mode movement starts off until Start runs; with Type_empty the default of
		// true stays.
		if(GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single)
		{
			_isSetup = true;
		}else if(GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Network)
		{
			_isSetup= false;
		}
	}

	public void Start() 
	{
		// Copied from the controller once; later changes to RC.rotationSpeed are not picked up.
		rotationSpeed=RC.rotationSpeed;
		
		if(_isSetup == false)
		{
			// Either result of IsMine re-enables movement here, so _isSetup is true after Start.
			if(GetComponent<NetworkViewOBJ>().IsMine == false)
			{
				_isSetup = true;
			}else{_isSetup = true;}
		}
		InitData();
	}
	
	
	public void InitData()
	{
		if(_isSetup)
		{
			// A freshly spawned unit walks to a random point ahead of it. Integer Random.Range
			// excludes its upper bound, so in single mode the offset is x in -8..7 and z in 4..9,
			// for friendly units only. For example, a unit at (0,0,0) might head to (3,0,7). In
			// network mode the point, x in -10..9 and z in 5..9, is sent through NetworkViewOBJ
			// instead.
			if(justBeenCreated)
			{
				justBeenCreated=false;
				if(GameNetworkType.instance.gameType ==GameNetworkType.GNType.Type_Single)
				{
					if(GetComponent<unitManager>().isFriend)
					{
						SetTargetPosition(new Vector3(_myTransf.position.x + Random.Range(-8,8),_myTransf.position.y,_myTransf.position.z + Random.Range(4,10)));
					}
				}else if(GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Network)
				{
					GetComponent<NetworkViewOBJ>().SendTargetPosition(new Vector3(_myTransf.position.x + Random.Range(-10,10),_myTransf.position.y,_myTransf.position.z + Random.Range(5,10)));
				}
			}else{
				justBeenCreated=false;
				// Targeting its own position makes FixedUpdate halt it on the first step.
				SetTargetPosition(_myTransf.position);
			}
		}	
	}
	

	public void SetAttackTarget(Transform t)
	{
		if(!_isDead)
		{
			
			// Remembered so FixedUpdate can tell when the target has moved.
			_lastTargetPos = t.position;
			
			_attackTarget = t;
			_moveToAttack = true;
			RC.locked = false;
			
			
			SetTargetPosition(t.position);
		}
	}
	
	public void SetTargetPosition(Vector3 target) 
	{
		if(!_isDead)
		{
			RC.locked = false;
			_targetPos = target;
			
			SetTarget(target);
		}
	}
	
	public void SetTarget (Vector3 target)
	{
		this.target = target;
		
		
		RecalculatePath();
	}
	
	public void stopAttack(){
		_moveToAttack = false;
		_attackTarget = null;
	}
	
	public void stop()
	{
		_isDead = true;
		// Afterwards _isDead makes SetTargetPosition and SetAttackTarget do nothing, although
		// SetTarget still repaths.
		SetTarget(_myTransf.position);
		RC.locked = true;
	}
	
	public bool isMoving2()
	{
		
		return !RC.locked;
		
	}
	
	public Vector3 GetTargetPosition()
	{
		return _targetPos;
	}
	
	public  void RecalculatePath ()
	{
		canSearchAgain = false;
		// Blocks timed repaths until the callback arrives. The next one waits repathRate times a
		// factor in [0.5,1.5), so a rate of 1 gives 0.5 to 1.5 seconds, which spreads requests
		// from many units apart.
		nextRepath = Time.time + repathRate * (Random.value+0.5F);
		seeker.StartPath (transform.position,target,OnPathComplete);
		
	}

    
	
	//This is called when the path has completed calculating
	public  void OnPathComplete (Path _p)
	{
	
		ABPath p = _p as ABPath;
	
		canSearchAgain = true;
		//Claim the new path
		if (path != null) path.Release (this);
		path = p;
		p.Claim (this);
		
		//Path couldn't be calculated
		if (p.error) {
			// With no path, FixedUpdate passes a zero vector to Move.
			wp = 0;
			vectorPath = null;
		} else { //We got a path back
			
			Vector3 rayOrigin = p.originalStartPoint;
			Vector3 startPos = transform.position;
			rayOrigin.y = startPos.y;
			
			// Gap between the requested start point, flattened to the unit's height, and where the
			// unit stands now, since it kept moving while the path was computed.
			float pathLength = (startPos - rayOrigin).magnitude + 0.0F;
			
			wp = 0;
			vectorPath = p.vectorPath;
			// For each sample point, wp advances past waypoints within moveNextDist of it. The
			// wp-- undoes the do-loop's first wp++, so each search resumes at the current
			// waypoint. With a gap of 0 the loop runs once, skipping waypoints within moveNextDist
			// of the start.
			for (float t=0;t <= pathLength;t+=moveNextDist*0.6F)
			{
				wp--;
				
				Vector3 pos = rayOrigin + (startPos-rayOrigin)*t;
				Vector3 posDir;
			
				do {
					wp++;
					
					Vector3 res = vectorPath[wp];
					res.y = pos.y;
					
					posDir = pos-res;
				
				} while (posDir.sqrMagnitude < moveNextDist*moveNextDist && wp != vectorPath.Count-1);
				
			}
			
			
		}
	}
	
	

	//Update is called once per frame
	public void FixedUpdate () 
	{
		if(_isSetup == false)
		{
			return;
		}

		
		// A destroyed or cleared target ends attack mode.
		if (_attackTarget == null) {
			_moveToAttack = false;
		} 
		else if( _attackTarget != null && Time.frameCount%15==0 && _lastTargetPos != _attackTarget.position)
		{
			_lastTargetPos = _attackTarget.position;
			
			if(RC.locked && Vector3.Distance( _myTransf.position , _attackTarget.position ) >= _range)
			{
				path =null;
				SetTargetPosition(_lastTargetPos);
			}else if(!RC.locked){
				path = null;
				SetTargetPosition(_lastTargetPos);
			}
		}
		
		// Halts within 1 unit of a plain destination, or within _range (default 10) when moving to
		// attack.
		if(!RC.locked && !_moveToAttack && Vector3.Distance(_myTransf.position, _targetPos ) <= 1.0f)
		{
			SetTarget(_myTransf.position);
			RC.locked = true;
		}else if(!RC.locked && _moveToAttack && Vector3.Distance(_myTransf.position, _targetPos) <= _range)
		{
			
			SetTarget(_myTransf.position);
			RC.locked = true;
		}
		
		
		
		//Check if we are close enough to the next waypoint
		//If we are, proceed to follow the next waypoint

		
		
		if (Time.time >= nextRepath && canSearchAgain && !RC.locked) {
			
			// Timed repaths run only while moving and when no request is pending.
			RecalculatePath();
		}
		Vector3 dir = Vector3.zero;
		
		Vector3 currentPosition = _myTransf.position;
		
		if (vectorPath != null && vectorPath.Count != 0) {
			

			Vector3 res = vectorPath[wp];
			res.y = currentPosition.y;
			// Skips waypoints within moveNextDist horizontally; the last waypoint is never
			// skipped, so the unit ends up steering at it.
			while((currentPosition-res).sqrMagnitude < moveNextDist*moveNextDist && wp != vectorPath.Count-1) {
				wp++;
				
				
				
				res = vectorPath[wp];
				res.y = currentPosition.y;
				
			}

			dir= (res-currentPosition);
			
			float magnitudeTemp = dir.magnitude;
			
			if (magnitudeTemp > 0) {
				
				// Caps the step at RC.maxSpeed: a waypoint 5 away with maxSpeed 3 gives a vector
				// of length 3, while one 2 away gives length 2.
				float s = Mathf.Min(magnitudeTemp,RC.maxSpeed);
				
				dir *= s/magnitudeTemp;
				
			}
			
			
		}
		
		
		
		// Called every physics step, with a zero vector when there is no path.
		RC.Move(dir);
		
		
		
	}
	
	

}
