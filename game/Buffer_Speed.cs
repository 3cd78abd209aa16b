/*
 * Temporarily adds a flat amount to a unit's FollowMove and RVOController speeds and subtracts a
 * flat amount from its rateOfFire. Both changes are reversed when BufferBase's timer ends the
 * buff.
 */
using UnityEngine;

public class Buffer_Speed : BufferBase {
	private float _moveSpeedBuff;
	private float _attackSpeedBuff;
	/// <summary>
	/// Both amounts are absolute, not fractions: a moveSpeedBuff of 2 on a moveSpeed of 5 gives 7,
	/// and the end of the buff takes it back to 5.
	/// </summary>
	public void SetupData(float lifeTime,float moveSpeedBuff,float attackSpeedBuff)
	{
		this.lifeTime = lifeTime;
		IsActive = true;
		_moveSpeedBuff = moveSpeedBuff;
		_attackSpeedBuff = attackSpeedBuff;
		GetComponent<FollowMove>().moveSpeed += _moveSpeedBuff;
		GetComponent<Pathfinding.RVO.RVOController>().maxSpeed += _moveSpeedBuff;
		GetComponent<unitManager>().data.rateOfFire -= _attackSpeedBuff;
		Debug.Log("速度增益BEGIN!" + Time.time +  "  持续时间:" + lifeTime);
	}
	
	/// <summary>
	/// Takes back exactly the amounts applied in SetupData.
	/// </summary>
	public override void OnEndBuffer()
	{
		Debug.Log("速度增益Over！" + Time.time);
		GetComponent<FollowMove>().moveSpeed -= _moveSpeedBuff;
		GetComponent<Pathfinding.RVO.RVOController>().maxSpeed -= _moveSpeedBuff;
		GetComponent<unitManager>().data.rateOfFire += _attackSpeedBuff;
	}
}
