/*
 * Runs a stationary turret. Each frame it searches for a target inside its range and forward cone,
 * tracks it and turns the turret toward it. It fires when aimed within one degree and the reload
 * delay has passed. setBuildingTpye, called from Start, sets the delay, damage, range and turn
 * speed for each weapon type. Cannons pass the damage to a pooled shell through setTarget. The
 * other types spawn pooled bullets or just show the muzzle, and apply damage directly through
 * GameEventHandle. In network play, only the master applies damage, tagged with the parent's owner
 * and view ids.
 */
using PathologicalGames;
using UnityEngine;

public class fixedTurretControl : MonoBehaviour
{
	private bool targetAquired;

	private GameObject target;

	/// <summary>
	/// Seconds since the last shot. It starts equal to shootDelay, so the first shot is not
	/// delayed.
	/// </summary>
	private float shootTimeCheck;

	private float shootDelay;

	private Vector3 targetVector;

	public weaponsType myWeaponsType;

	public GameObject Turret;

	public GameObject bullet;

	public Transform audioPrefb;

	/// <summary>
	/// Next barrel index for anti-aircraft fire. It cycles from 0 to 3, so bulletPosition needs at
	/// least four entries.
	/// </summary>
	private int bulletPositionNumber;

	public GameObject Shell;

	private float turretSpeed;

	private SpawnPool _spawnPool;

	private bool locked;

	public Transform[] bulletPosition;

	public GameObject Muzzle;

	private Animator animator;

	/// <summary>
	/// Radius used both to search for targets and to keep them, set by setBuildingTpye.
	/// </summary>
	private float range;

	private float damage;

	private float cannonRange;

	/// <summary>
	/// Set once in Awake; it decides whether damage requires the master and carries network ids.
	/// </summary>
	private bool _isNetwork;

	private void Awake()
	{
		if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Network)
		{
			this._isNetwork = true;
		}
	}

	private void Start()
	{
		this.animator = base.GetComponent<Animator>();
		this.target = null;
		this._spawnPool = PoolManager.Pools["BulletPool"];
		this.setBuildingTpye(this.myWeaponsType);
	}

	private void Update()
	{
		this.shootTimeCheck += Time.deltaTime;
		// The order matters: the search fills target, then FromTheTarget checks it, updates
		// targetVector and turns the turret before the firing test reads them.
		this.SearchTarget();
		this.FromTheTarget();
		// Fires only with a live target, the turret's forward within 1 degree of the target and
		// the delay elapsed. For example, a MachineGun with a 0.5 second delay fires at most twice
		// a second.
		if (!this.targetAquired || this.target == null || Vector3.Angle(this.Turret.transform.forward, this.targetVector - this.Turret.transform.position) > 1f || this.shootTimeCheck < this.shootDelay)
		{
			return;
		}
		this.fire(this.target);
		this.shootTimeCheck = 0f;
	}

	private void fire(GameObject targetGo)
	{
		if (this.animator != null)
		{
			this.animator.SetTrigger("isFire");
		}
		// The sound, like the cannon muzzle effect, is spawned only within 85 units of the camera.
		if (this.audioPrefb != null && Vector3.Distance(Camera.main.transform.position, base.transform.position) < 85f)
		{
			PoolManager.Pools["AudioPool"].Spawn(this.audioPrefb, base.transform.position, Quaternion.identity);
		}
		switch (this.myWeaponsType)
		{
		case weaponsType.Cannon:
			this.CannonFire(targetGo.transform.position);
			break;
		case weaponsType.MachineGun:
			this.MachineGunFire(this.target);
			break;
		case weaponsType.AntiaircraftGun:
			this.AntiaircraftGunFire(this.target);
			break;
		case weaponsType.Bunker:
			this.BunkerFire(this.target);
			break;
		}
	}

	private void CannonFire(Vector3 targetPos)
	{
		if (Vector3.Distance(Camera.main.transform.position, base.transform.position) < 85f)
		{
			PoolManager.Pools["Particles"].Spawn(this.Muzzle, this.bulletPosition[0].position, base.transform.rotation);
		}
		Transform shellTransf = this._spawnPool.Spawn(this.Shell, this.bulletPosition[0].position, Quaternion.identity);
		// Single-player and the network master pass true as the fifth argument, and only the
		// master passes ids; other network clients pass false.
		if (!this._isNetwork)
		{
			shellTransf.GetComponent<v3missileTrajectory>().setTarget(targetPos, this.damage, base.gameObject.layer, false, true, string.Empty, 0, "building");
		}
		else if (this._isNetwork && YaHooNetworkManager.instance.IsMaster)
		{
			shellTransf.GetComponent<v3missileTrajectory>().setTarget(targetPos, this.damage, base.gameObject.layer, false, true, base.transform.parent.GetComponent<NetworkViewOBJ>().myOwnerID, base.transform.parent.GetComponent<NetworkViewOBJ>().networkViewID, "building");
		}
		else
		{
			shellTransf.GetComponent<v3missileTrajectory>().setTarget(targetPos, this.damage, base.gameObject.layer, false, false, string.Empty, 0, "building");
		}
	}

	/// <summary>
	/// A bunker spawns no projectile: it shows the muzzle and applies damage at once.
	/// </summary>
	private void BunkerFire(GameObject target)
	{
		this.Muzzle.SetActive(true);
		this.setBulletDamage();
	}

	private void MachineGunFire(GameObject target)
	{
		this.Muzzle.SetActive(true);
		Transform bulletTransf = this._spawnPool.Spawn(this.bullet, this.bulletPosition[0].position, this.bulletPosition[0].rotation);
		bulletTransf.GetComponent<bulletTrajectory>().target = target.transform;
		this.setBulletDamage();
	}

	private void AntiaircraftGunFire(GameObject target)
	{
		this.Muzzle.SetActive(true);
		Transform bulletTransf = this._spawnPool.Spawn(this.bullet, this.bulletPosition[this.bulletPositionNumber].position, this.bulletPosition[this.bulletPositionNumber].rotation);
		bulletTransf.GetComponent<bulletTrajectory>().target = target.transform;
		this.Muzzle.transform.position = this.bulletPosition[this.bulletPositionNumber].position;
		this.setBulletDamage();
		// Cycles the barrels 0, 1, 2, 3, 0 and so on; after index 3 fires, the next shot uses 0.
		if (this.bulletPositionNumber >= 3)
		{
			this.bulletPositionNumber = 0;
		}
		else
		{
			this.bulletPositionNumber++;
		}
	}

	private void setBulletDamage()
	{
		// Network clients that are not the master apply no damage here.
		if (!this._isNetwork)
		{
			GameEventHandle.instance.Damage(this.damage, string.Empty, 0, this.target, "building");
		}
		else if (this._isNetwork && YaHooNetworkManager.instance.IsMaster)
		{
			GameEventHandle.instance.Damage(this.damage, base.transform.parent.GetComponent<NetworkViewOBJ>().myOwnerID, base.transform.parent.GetComponent<NetworkViewOBJ>().networkViewID, this.target, "building");
		}
	}

	/// <summary>
	/// Clearing target lets the next SearchTarget run; the non-cannon muzzles are hidden.
	/// </summary>
	private void targetLost()
	{
		this.target = null;
		this.targetAquired = false;
		switch (this.myWeaponsType)
		{
		case weaponsType.MachineGun:
			this.Muzzle.SetActive(false);
			break;
		case weaponsType.AntiaircraftGun:
			this.Muzzle.SetActive(false);
			break;
		case weaponsType.Bunker:
			this.Muzzle.SetActive(false);
			break;
		}
	}

	private void SearchTarget()
	{
		// Keeps the current target; a new search runs only after it has been cleared.
		if (this.target != null)
		{
			return;
		}
		int layerMask;
		// The parent's tag chooses the layer mask, so this requires a parent. fBuilding and
		// eBuilding parents search different layers.
		if (base.transform.parent.CompareTag("fBuilding"))
		{
			layerMask = 8704;
		}
		else if (base.transform.parent.CompareTag("eBuilding"))
		{
			layerMask = 4352;
		}
		else
		{
			layerMask = 13056;
		}
		Collider[] colliders = Physics.OverlapSphere(base.transform.position, this.range, layerMask);
		if (colliders.Length <= 0)
		{
			this.targetLost();
			return;
		}
		for (int i = 0; i < colliders.Length; i++)
		{
			// Takes the first collider whose unnormalised offset, dotted with forward, exceeds
			// 0.85. This depends on distance as well as angle; for example, a target 10 units
			// straight ahead scores 10.
			if (Vector3.Dot(base.transform.forward, colliders[i].transform.position - base.transform.position) > 0.85f)
			{
				this.target = colliders[i].gameObject;
				this.targetAquired = true;
				break;
			}
		}
	}

	private void FromTheTarget()
	{
		// Drops the target if it is destroyed or out of range; a MachineGun, with range 15, loses
		// a target at 16 units.
		if (this.targetAquired && (this.target == null || Vector3.Distance(base.transform.position, this.target.transform.position) > this.range))
		{
			this.targetLost();
			return;
		}
		// Targets tagged Death are dropped.
		if (this.targetAquired && this.target.tag == "Death")
		{
			this.targetLost();
			return;
		}
		if (this.targetAquired)
		{
			this.targetVector = this.target.transform.position;
			// Same unnormalised forward test as the search. Failing it clears target but keeps
			// targetAquired, so the next frame searches again or drops the target.
			if (Vector3.Dot(base.transform.forward, this.targetVector - base.transform.position) >= 0.85f)
			{
				this.locked = true;
			}
			else
			{
				this.locked = false;
				this.target = null;
			}
			if (this.locked)
			{
				this.Turret.transform.rotation = Quaternion.Slerp(this.Turret.transform.rotation, Quaternion.LookRotation(this.targetVector - this.Turret.transform.position), this.turretSpeed * Time.deltaTime);
			}
		}
		else
		{
			// With no target, the turret eases back toward the base's facing.
			this.target = null;
			this.Turret.transform.rotation = Quaternion.Slerp(this.Turret.transform.rotation, base.transform.rotation, this.turretSpeed * Time.deltaTime);
		}
	}

	public void setBuildingTpye(weaponsType type)
	{
		// Any other type leaves every value at zero, which means zero range and no delay.
		switch (type)
		{
		case weaponsType.Cannon:
			this.shootDelay = 6f;
			this.shootTimeCheck = this.shootDelay;
			this.damage = 90f;
			this.cannonRange = 20f;
			this.range = 20f;
			this.turretSpeed = 2f;
			break;
		case weaponsType.MachineGun:
			this.shootDelay = 0.5f;
			this.shootTimeCheck = this.shootDelay;
			this.damage = 13f;
			this.range = 15f;
			this.turretSpeed = 15f;
			break;
		case weaponsType.AntiaircraftGun:
			this.shootDelay = 0.25f;
			this.shootTimeCheck = this.shootDelay;
			this.damage = 20f;
			this.range = 15f;
			this.turretSpeed = 10f;
			break;
		case weaponsType.Bunker:
			this.shootDelay = 0.5f;
			this.shootTimeCheck = this.shootDelay;
			this.damage = 13f;
			this.range = 15f;
			this.turretSpeed = 10f;
			break;
		}
	}
}
