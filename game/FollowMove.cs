/*
 * Moves a follower unit across the ground plane toward a target point or an attack target, and
 * keeps it on the surface below it. FixedUpdate re-aims at a moving attack target every 15 frames
 * and then steps toward the point. It stops near a move point, but only once the leader has
 * stopped, or within attack range of an attack target. After moving, a downward raycast from above
 * the unit sets its height. stop() halts all further updates.
 */
using Pathfinding.RVO;
using UnityEngine;

public class FollowMove : MonoBehaviour
{
	public unitManager leader;

	public float heightSize = 1f;

	public float rotationSpeed = 5f;

	public float moveSpeed = 1f;

	private bool _isDead;

	private Ray _downRay;

	private RaycastHit _downHit;

	private Vector3 _rayDirection;

	private Vector3 _closestPoint;

	private Vector3 _targetPosition = Vector3.zero;

	private bool _hasTarget;

	private bool _moveToAttack;

	/// <summary>
	/// Attack range, also exposed as AttackRange; getting within it ends movement toward an attack
	/// target.
	/// </summary>
	private float _range = 10f;

	private Transform _attackTarget;

	private Vector3 _lastTargetPos = Vector3.zero;

	private Transform _myTransf;

	public float AttackRange
	{
		get
		{
			return this._range;
		}
		set
		{
			this._range = value;
		}
	}

	private void Awake()
	{
		this._myTransf = base.transform;
	}

	private void Start()
	{
		// The turn speed is read from the RVOController on the same object, so that component must
		// be present.
		this.rotationSpeed = base.GetComponent<RVOController>().rotationSpeed;
	}

	private void OnEnable()
	{
		// Raises the unit by 1 on every enable; the next raycast then drops it back onto the
		// surface.
		base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y + 1f, base.transform.position.z);
	}

	private void FixedUpdate()
	{
		if (this._isDead)
		{
			return;
		}
		if (this._attackTarget == null)
		{
			this._moveToAttack = false;
		}
		else if (this._attackTarget != null && Time.frameCount % 15 == 0 && this._lastTargetPos != this._attackTarget.position)
		{
			// The chase point is refreshed only on every 15th frame and only if the target has
			// moved. While the unit is idle, chasing restarts only when the target is at or beyond
			// range.
			this._lastTargetPos = this._attackTarget.position;
			if (!this._hasTarget && Vector3.Distance(this._myTransf.position, this._attackTarget.position) >= this._range)
			{
				this.SetTargetPosition(this._lastTargetPos);
			}
			else if (this._hasTarget)
			{
				this.SetTargetPosition(this._lastTargetPos);
			}
		}
		if (this._hasTarget)
		{
			Vector3 levelTarget = new Vector3(this._targetPosition.x, this._myTransf.position.y, this._targetPosition.z);
			// Levels the target to the unit's own y, so the distance checks ignore height.
			if (!this._moveToAttack && Vector3.Distance(levelTarget, this._myTransf.position) <= 0.5f)
			{
				if (!this.leader.isMoving())
				{
					this._hasTarget = false;
				}
			}
			else if (this._moveToAttack && Vector3.Distance(levelTarget, this._myTransf.position) <= this._range)
			{
				this._hasTarget = false;
			}
			else
			{
				this.MoveTo(this._targetPosition);
			}
		}
		this._rayDirection = this._myTransf.TransformDirection(Vector3.down);
		this._downRay = new Ray(this._myTransf.position + Vector3.up * 2f, this._rayDirection);
		// On a miss, _closestPoint keeps its last value, so the unit stays at the previous hit
		// height, which is zero before any hit.
		if (Physics.Raycast(this._downRay, out this._downHit, 100f, 1073741824))
		{
			Debug.DrawLine(this._downRay.origin, this._downHit.point);
			this._closestPoint = this._downHit.point;
		}
		this._myTransf.position = new Vector3(this._myTransf.position.x, this._closestPoint.y, this._myTransf.position.z);
	}

	private void MoveTo(Vector3 pos)
	{
		pos = new Vector3(pos.x, this._myTransf.position.y, pos.z);
		Vector3 direction = (pos - this._myTransf.position).normalized;
		// Moves moveSpeed units per second toward the levelled point and eases the rotation toward
		// it.
		this._myTransf.Translate(direction * this.moveSpeed * Time.deltaTime, Space.World);
		this._myTransf.rotation = Quaternion.Lerp(this._myTransf.rotation, Quaternion.LookRotation(pos - this._myTransf.position), this.rotationSpeed * Time.deltaTime);
	}

	/// <summary>
	/// Starts an attack chase. t must not be null, because its position is read at once.
	/// </summary>
	public void SetAttackTarget(Transform t)
	{
		this._lastTargetPos = t.position;
		this._attackTarget = t;
		this._moveToAttack = true;
		this.SetTargetPosition(t.position);
	}

	public void SetTargetPosition(Vector3 target)
	{
		this._hasTarget = true;
		this._targetPosition = target;
	}

	public void stopAttack()
	{
		this._moveToAttack = false;
		this._attackTarget = null;
	}

	public void stop()
	{
		this._isDead = true;
		this._hasTarget = false;
	}

	public bool isMoving2()
	{
		return this._hasTarget;
	}
}
