/*
 * Drives one unit. It owns a unitData and fills it on the first Update that finds initial set.
 * Filling it means reading components, loading stats through DataManger, pushing speed, range and
 * sight values into movement and fog components, registering the unit and subscribing to the
 * global damage event. After that, each frame either freezes idle units' animation or hands the
 * data to the local or network acting manager and then to AttackManager. SetAIData must be called
 * before that first Update to take effect.
 */
using Pathfinding.RVO;
using UnityEngine;

public class unitManager : MonoBehaviour
{
	public void Awake()
	{
		// Created in Awake, so calls such as NetWorkCreateInitialize made before the first Update
		// already have data to write into.
		this.data = new unitData();
	}

	public bool Initial
	{
		// Setting true makes the next Update run Initialize again.
		set
		{
			this.initial = value;
		}
	}

	/// <summary>
	/// TeamUnitType 2 makes Initialize mark the unit as not a team unit. isLevelUnitData switches
	/// stat loading to the AI attribute data at this level.
	/// </summary>
	public void SetAIData(int level)
	{
		this.isLevelUnitData = true;
		this.level = level;
		this.TeamUnitType = 2;
	}

	public void NetWorkCreateInitialize(float HP, float MovementSpeed)
	{
		this.data.health = HP;
	}

	/// <summary>
	/// Every subscribed unit receives each event, and only the unit whose own GameObject is the
	/// target reacts. Networked units forward the hit through the network manager, while local ones
	/// apply damage immediately.
	/// </summary>
	public void DamageEvent(float damage, GameObject target, string attackName, int attackID, string AttackTypes)
	{
		if (base.gameObject == target)
		{
			if (this.data._isNetwork)
			{
				YaHooNetworkManager.instance.SetSendMessageInfo(this.data._netView.networkViewID, attackID, damage, attackName, this.data._netView.myOwnerID, AttackTypes);
			}
			else
			{
				DamageManager.instance.takeDamage(damage, this.data);
			}
		}
	}

	public bool GetHaveAttacking()
	{
		return this.data.attacking;
	}

	public float GetAttackAange()
	{
		return this.data.attackRange;
	}

	public void attack(GameObject target, bool attackToDie)
	{
		// _isNetwork is decided in Initialize from the game type, so calls made before then take
		// the local branch.
		if (this.data._isNetwork)
		{
			NetWorkActingManager.instance.attack(target, attackToDie, this.data);
		}
		else
		{
			ActingManager.instance.attack(target, attackToDie, this.data);
		}
	}

	public void stopAttack(bool isAttackUnitClear)
	{
		if (this.data._isNetwork)
		{
			NetWorkActingManager.instance.stopAttack(this.data, isAttackUnitClear);
		}
		else
		{
			ActingManager.instance.stopAttack(this.data, isAttackUnitClear);
		}
	}

	public void setIsChase(bool isChase)
	{
		this.data.isChase2 = isChase;
		this.data.isChase = isChase;
	}

	/// <summary>
	/// A player-forced move overrides combat: it stops chasing and attacking before setting the new
	/// destination, and passes false for isAttackUnitClear.
	/// </summary>
	public void MoveToTargetPosition(Vector3 pos)
	{
		this.data.moveToAttack = false;
		this.data.isForcedMove = true;
		this.setIsChase(false);
		this.stopAttack(false);
		this.data.moveMent.SetTargetPosition(pos);
	}

	public void takeDamage(float damage, string attackName)
	{
		DamageManager.instance.takeDamage(damage, attackName, this.data);
	}

	public void takeDamage(float damage)
	{
		DamageManager.instance.takeDamage(damage, this.data);
	}

	public float getMaxHealth()
	{
		return this.data.maxHealth;
	}

	public float getHealth()
	{
		return this.data.health;
	}

	public float getHealthRatio()
	{
		// Since Initialize sets maxHealth equal to the loaded health, this starts at 1. For
		// example, 50 / 100 gives 0.5.
		return this.data.health / this.data.maxHealth;
	}

	public void Death()
	{
		DamageManager.instance.Death(this.data);
	}

	public bool isMoving()
	{
		return ActingManager.instance.isMoving(this.data);
	}

	public void getInfantryStats(ref bool moving, ref bool shooting)
	{
		moving = this.isMoving();
		shooting = this.data.attacking;
	}

	/// <summary>
	/// Looks up the follow and team components when the unit joins, and drops both references when
	/// it leaves.
	/// </summary>
	public void SetUnitToTeam(bool isTeamUnit)
	{
		this.data.isTeamUnit = isTeamUnit;
		if (isTeamUnit)
		{
			this.data.followMove = base.GetComponent<FollowMove>();
			this.data.team = base.GetComponent<teamUnit>();
		}
		else
		{
			this.data.team = null;
			this.data.followMove = null;
		}
	}

	public void Initialize()
	{
		this.data.isIdle = this.isIdle;
		this.data.isFriend = this.isFriend;
		this.data._isNetwork = ((GameNetworkType.instance.gameType != GameNetworkType.GNType.Type_Network) ? false : true);
		if (this.data._isNetwork)
		{
			this.data._netView = base.GetComponent<NetworkViewOBJ>();
		}
		this.data.setTeam(base.GetComponent<FollowMove>(), base.GetComponent<Movement>(), base.GetComponent<teamUnit>(), base.GetComponent<infantryAnimatorControl>());
		this.data.setBaseData(this.unitCode, base.transform);
		// Base stats are loaded first, then level-specific attributes from the AI or user table on
		// top of them.
		DataManger.instance.getData(this.unitCode, this.data);
		if (this.isLevelUnitData)
		{
			this.data.level = this.level;
			DataManger.instance.getAIAttributeData(this.unitCode, this.data);
		}
		else
		{
			DataManger.instance.getUserAttributeData(this.unitCode, this.data);
			this.data.team.SetTeamLv(this.data.level);
		}
		GrenadeAnimation grenadeAnimation = base.GetComponent<GrenadeAnimation>();
		if (grenadeAnimation != null)
		{
			// Grenades deal 3.5 times gun damage. For example, 20 gives 70.
			grenadeAnimation.damage = this.data.damage * 3.5f;
		}
		// Taken after all loading, so the unit starts at full health whatever values were loaded.
		this.data.maxHealth = this.data.health;
		base.GetComponent<FollowMove>().moveSpeed = this.data.moveSpeed;
		base.GetComponent<RVOController>().maxSpeed = this.data.moveSpeed;
		base.GetComponent<FollowMove>().AttackRange = this.data.attackRange;
		base.GetComponent<Movement>().AttackRange = this.data.attackRange;
		// The reveal range is 2 on x and sightRange on y.
		base.GetComponent<FOWRevealer>().range = new Vector2(2f, this.data.sightRange);
		// Type 1 forces team membership on and type 2 forces it off. The default 3 leaves whatever
		// was set earlier.
		switch (this.TeamUnitType)
		{
		case 1:
			this.data.isTeamUnit = true;
			break;
		case 2:
			this.data.isTeamUnit = false;
			break;
		}
		if (this.data.unitArmType != UnitArmType.UNIT_TYPE_INFANTRY)
		{
			this.data.explosionName = "Tank_Explosion";
		}
		this.data.gun = this.gun;
		this.data.RotateForm = this.RotateForm;
		manager.temp.units.Add(base.gameObject);
		GameEventHandle.instance.DamageEvent += this.DamageEvent;
		// Cleared last, so the following frames take the normal branch of Update.
		this.initial = false;
	}

	private void Update()
	{
		if (this.initial)
		{
			this.Initialize();
		}
		else if (this.data.isIdle)
		{
			if (this.data.iac != null)
			{
				this.data.iac.setAnimator(false, false, false);
			}
		}
		else
		{
			// Movement and action state are resolved before AttackManager runs on the same data
			// each frame.
			if (this.data._isNetwork)
			{
				NetWorkActingManager.instance.setAction(this.data);
			}
			else
			{
				ActingManager.instance.setAction(this.data);
			}
			AttackManager.instance.setAttack(this.data);
		}
	}

	private void OnDestroy()
	{
		// Removes the handler so the global event no longer calls into a destroyed unit.
		GameEventHandle.instance.DamageEvent -= this.DamageEvent;
	}

	public unitData data;

	public Transform gun;

	public Transform RotateForm;

	private bool initial = true;

	public string unitCode;

	public bool isLevelUnitData;

	public bool isIdle;

	private int level;

	public int TeamUnitType = 3;

	public bool isFriend = true;
}
