/*
 * Temporarily lowers a unit's rateOfFire and raises its damage by buffPercent of their current
 * values, storing those amounts so OnEndBuffer can undo exactly them.
 */
using UnityEngine;

public class Buffer_Exhilarant : BufferBase {
	float _attackSpeedBuff;
	float _attackDamageBuff;
	public void SetupData(float lifeTime,float buffPercent)
	{
		this.lifeTime = lifeTime;
		// With rateOfFire 2 and buffPercent 0.25, 0.5 is stored and subtracted, giving 1.5; when
		// the buff ends, the same 0.5 is added back.
		_attackSpeedBuff = GetComponent<unitManager>().data.rateOfFire*buffPercent;
		GetComponent<unitManager>().data.rateOfFire -= _attackSpeedBuff;
		_attackDamageBuff = GetComponent<unitManager>().data.damage * buffPercent;
		GetComponent<unitManager>().data.damage += _attackDamageBuff;
		IsActive = true;
		Debug.Log("兴奋剂BEGIN!" + Time.time + "  持续时间:" + lifeTime+"  增长值:" +_attackSpeedBuff);
	}
	
	public override void OnEndBuffer()
	{
		Debug.Log("兴奋剂Over！" + Time.time);
		GetComponent<unitManager>().data.rateOfFire += _attackSpeedBuff;
		GetComponent<unitManager>().data.damage -= _attackDamageBuff;
	}
}
