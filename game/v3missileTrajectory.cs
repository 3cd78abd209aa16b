/*
 * Moves a pooled missile to a fixed target point; on arrival it spawns an explosion and deals
 * damage around the impact point. Attack or setTarget chooses between straight flight driven by
 * Update and an arcing flight run by the Shoot coroutine. The arc starts pitched up and flattens
 * as the missile gets closer. Both paths end in DestorySelf, which deactivates the object so it
 * can be reused.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class v3missileTrajectory : BaseShell {
	public float speed = 10;
	
	private Vector3 targetPos;
	
	public float damage;
	
	private int _myLayer;
	
	/// <summary>
	/// Set by setTarget; straight flight needs both go and _isLine, and the arc loop ends when go
	/// is cleared.
	/// </summary>
	bool go = false;
	
	private bool _isLine = false;
	
	/// <summary>
	/// The launch distance, used as the reference for scaling the arc angle.
	/// </summary>
	float distanceToTarget;
	
	private Transform _myTransf;
	
	public GameObject explosion;
	
	private string AttackTypes;
	
	private bool _isDamage = false;
	
	private int attackID;
	
	private string _ownerID = string.Empty;
	
	void Awake(){
		_myTransf = transform;
	}
	
	void Update () {	
		if(go && _isLine){
			_myTransf.Translate(0,0,speed * Time.deltaTime); 
			
			if(Vector3.Distance(_myTransf.position,targetPos) <= 0.8f){
				// Straight flight ends within 0.8 units of the target point.
				DestorySelf();
			}
		}
	}
	
	public void setTarget(Vector3 targetPosition,float damage,int layer,bool isLine,bool isDamage,string ownerID,int attackID,string AttackTypes){
		this.targetPos = targetPosition;
		this.damage = damage;
		this._myLayer = layer;
		this._isLine = isLine;
		this._isDamage = isDamage;
		this._ownerID = ownerID;
		this.AttackTypes = AttackTypes;
		this.attackID = attackID;
		
		go = true;
		
		if(!isLine){
			// Measured at launch, so each shot's arc scales to its own range.
			distanceToTarget = Vector3.Distance(_myTransf.position,targetPos);
			StartCoroutine(Shoot());
		}
		else{
			_myTransf.LookAt(targetPos);
		}
	}
	
	public void DestorySelf(){
		// The activeSelf check makes a second call do nothing, so the explosion and damage happen
		// once per flight.
		if(gameObject.activeSelf){
			if(explosion)
			{
                if(Vector3.Distance(Camera.main.transform.position,_myTransf.position) < 90){
					PoolManager.Pools["Particles"].Spawn(explosion,_myTransf.position,Quaternion.identity);
                }
			}
			
			if(_isDamage){				
				// Damage is applied at the impact position with the stored layer rather than to a
				// single target object.
				GameEventHandle.instance.Damage(5,damage,_ownerID,
				attackID,AttackTypes,_myTransf.position,3f,_myLayer);
			}
			
			gameObject.SetActive(false);
		}
	}
	
	IEnumerator Shoot(){
		while(go){
			_myTransf.LookAt(targetPos);
			// The angle follows the remaining fraction: at launch the ratio is 1, giving 45°,
			// which the clamp limits to a 42° upward pitch; halfway it is 22.5°, and near the
			// target it approaches 0.
			float angle = Mathf.Min(1, Vector3.Distance(_myTransf.position, targetPos) / distanceToTarget) * 45f;
			_myTransf.rotation = _myTransf.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -42f, 42f), 0, 0);
			float currentDist = Vector3.Distance(_myTransf.position, targetPos);
			if (currentDist < 0.5f) {
				go = false;
				DestorySelf();
			}
			// The step length is capped at the remaining distance, so a fast missile does not move
			// past the point in one frame.
			_myTransf.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, currentDist));
			yield return null;
		}
	}
	
	public override void Attack(Transform target,bool isDamage,float damage,string ownerID,int attackID,int layer,float AttackRange,int isLine,string AttackTypes){

		// The value 5 selects straight flight; any other value gives the arc.
		if(isLine == 5){
			setTarget(target.position,damage,layer,true,isDamage,ownerID,attackID,AttackTypes);
		}
		else{
			setTarget(target.position,damage,layer,false,isDamage,ownerID,attackID,AttackTypes);
		}
	}

}
