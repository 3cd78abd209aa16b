/*
 * Flies a pooled shell toward the position its target had when Attack was called, turning toward
 * that fixed point each frame. On arriving within one unit, it checks whether the target is still
 * within one unit as well. Only then does it spawn an explosion, if the camera is close, and apply
 * damage through the game event handler. It deactivates either way.
 */
using UnityEngine;
using PathologicalGames;

public class shellTrajectory : BaseShell {
	private Vector3 targetPos;
	private Transform targetTransform;
	public GameObject explosive;
	
	private float speed = 30;
	private float damage = 10;
	private bool isDamage = true;
	private string ownerID = string.Empty;
	
	private string AttackTypes;
	
	private int attackID;
	
	void Start () {
		
	}

	void Update () {
		transform.LookAt(targetPos);


		transform.Translate(new Vector3(0,0,speed * Time.deltaTime),Space.Self);

		if(Vector3.Distance(transform.position,targetPos) < 1){

			// A target that has moved away from its launch position is missed: if it moved 3
			// units, the shell disappears without damage.
			if(targetTransform != null && Vector3.Distance(transform.position,targetTransform.position) < 1){

				// The explosion effect spawns only within 90 units of the main camera.
				if(Vector3.Distance(Camera.main.transform.position,transform.position) < 90){
					PoolManager.Pools["Particles"].Spawn(explosive,transform.position,Quaternion.identity);
				}
				
				if(isDamage){
					GameEventHandle.instance.Damage(damage,ownerID,attackID,targetTransform.gameObject,AttackTypes);	
				}
				
			}	
			
			gameObject.SetActive(false);
		}		
		
	}
	
	public override void Attack(Transform target,bool isDamage,float damage,string ownerID,int attackID,int layer,float AttackRange,int isLine,string AttackTypes){
		// target is dereferenced, so Attack needs a live target.
		targetPos = target.position;
		targetTransform = target;
		this.isDamage = isDamage;
		this.damage = damage;
		this.ownerID = ownerID;
		this.AttackTypes = AttackTypes;
		this.attackID =attackID;
	}
}
