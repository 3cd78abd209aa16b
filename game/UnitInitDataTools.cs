/*
 * Sets up a unit placed in a scene for tests. In Start it copies the public stats onto
 * unitManager's unitData and chooses single or network handling. It sets the tag and layer from
 * isFriend, links the sibling movement, team and animation components, and pushes speed and range
 * into FollowMove, Movement and the RVO controller. It then subscribes the unit to
 * GameEventHandle's DamageEvent and clears Initial. The object must carry unitManager, FollowMove,
 * Movement and RVOController.
 */
using UnityEngine;
using PlayerIOClient;

public class UnitInitDataTools : MonoBehaviour {
	public bool isIdle;
	public bool isFriend;
	public bool isTeamUnit;
	public UnitArmType unitArmType;
	
	public string[] weightSchemes;//攻击权重参数
	public int[] weights;//攻击权重值
	
	public float damage=10;
	public float armour=10;
	public float sightRange = 20;
	public float attackRange = 15;
	public float moveSpeed = 3;
	public float rateOfFire = 1;
	public float turretSpeed = 5;
	public float maxHealth = 100;
	public bool isRotateTuret = true;

	void Start () 
	{
		unitData data = GetComponent<unitManager> ().data;
		
		data.damage = damage;
		data.armour = armour;
		data.sightRange = sightRange;
		data.attackRange = attackRange;
		data.moveSpeed = moveSpeed;
		data.rateOfFire = rateOfFire;
		data.turretSpeed = turretSpeed;
		data.maxHealth = maxHealth;
		// Health starts full, equal to maxHealth.
		data.health = maxHealth; 
		data.isIdle = isIdle;
		data.isFriend = isFriend;
		data.isRotateTuret = isRotateTuret;
		data.isTeamUnit = isTeamUnit;
        if (GetComponent<teamUnit>())
            data.team = GetComponent<teamUnit>();
		data.unitArmType = unitArmType;
        if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single)
        { 
           // In single mode any NetworkViewOBJ is removed. In network mode it is kept and
           // referenced, and the reference stays null if the object has none.
           if(GetComponent<NetworkViewOBJ>())
               Destroy(GetComponent<NetworkViewOBJ>());
        }
        else
        {
            data._isNetwork = true;
            data._netView = GetComponent<NetworkViewOBJ>();
        }
		if (data.isFriend == false) {
			// Friendly units get the Player tag, which is the tag SceneUITest counts.
			gameObject.tag = "npc";
			gameObject.layer = 9;
		}
		else{
			gameObject.tag = "Player";
			gameObject.layer = 8;			
		}
		
		//初始化components数据
        data.setTeam(GetComponent<FollowMove>(), GetComponent<Movement>(), GetComponent<teamUnit>(), GetComponent<infantryAnimatorControl>());
        // string.Empty is passed as the first argument to setBaseData.
        data.setBaseData(string.Empty,transform);
		data.setScheme (weightSchemes, weights);
		
		GetComponent<FollowMove>().moveSpeed=data.moveSpeed;
		GetComponent<Pathfinding.RVO.RVOController>().maxSpeed = data.moveSpeed;
		GetComponent<FollowMove>().AttackRange=data.attackRange;
		GetComponent<Movement>().AttackRange = data.attackRange;

        GrenadeAnimation ga = GetComponent<GrenadeAnimation>();
        if (ga != null)
        { 
            // Grenade damage is 3.5 times the unit's damage, so the default of 10 gives 35.
            ga.damage = data.damage * 3.5f;
        }
		
		data.gun = GetComponent<unitManager> ().gun;
        data.RotateForm = GetComponent<unitManager>().RotateForm;
        // Each unit adds its own handler to the shared GameEventHandle event.
        GameEventHandle.instance.DamageEvent += new GameEventHandle.DamageEventHandler(GetComponent<unitManager>().DamageEvent);
        GetComponent<unitManager>().Initial = false;

		// Only this component is destroyed, two seconds later, and the configured unit stays.
		Destroy (this, 2);
	}
	
}
