/*
 * Moves a pooled bullet straight along its facing toward the target position captured at launch.
 * It deactivates on arriving within one unit or after one second of flight.
 */
using UnityEngine;

public class bulletTrajectory : BaseShell {
	public float speed = 10.0f;
	public Transform target;
	public float maxAngle = 1;
	
	float timer = 0.0f;
	
	private Vector3 _targetPosition = Vector3.zero;
	
	void Update(){
		// Deactivating resets the timer, so a reused bullet starts with a fresh one-second life.
		if(Vector3.Distance(transform.position,_targetPosition) <= 1 || timer >= 1.0f){
			gameObject.SetActive(false);
			timer = 0.0f;
		}
			
		transform.Translate(0,0,speed * Time.deltaTime,Space.Self);
			
		timer+=Time.deltaTime;
	}
	
	public override void Attack (Transform target,bool isDamage,float damage,string ownerID,int attackID,int layer,float AttackRange,int isLine,string AttackTypes)
	{
		this.target = target;
		
		if(target != null){
			_targetPosition = target.position + Vector3.zero;
			transform.LookAt(_targetPosition);
		}
	}
}
