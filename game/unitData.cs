/*
 * Holds one unit's stats, its links to scene objects and its per-frame state flags as public
 * fields that the managing code reads and writes directly. setBaseData and setTeam store the
 * transform, identifier and component references, and setScheme builds the weighted attack list.
 */
using System.Collections.Generic;
using UnityEngine;

public class unitData
{
	public void setBaseData(string UID, Transform _myTransf)
	{
		this._myTransf = _myTransf;
		this.UID = UID;
	}

	/// <summary>
	/// The team argument is accepted but not stored here.
	/// </summary>
	public void setTeam(FollowMove followMove, Movement moveMent, teamUnit team, infantryAnimatorControl iac)
	{
		this.iac = iac;
		this.followMove = followMove;
		this.moveMent = moveMent;
	}

	/// <summary>
	/// For schemeType 1, each scheme is repeated as many times as its weight. For example, schemes
	/// ["a","b"] with weights [2,1] give ["a","a","b"]. A zero or negative weight adds nothing, and
	/// weights longer than attackScheme throws. Type 2 leaves weightSchemes unchanged.
	/// </summary>
	public void setScheme(string[] attackScheme, int[] weights)
	{
		List<string> weightedSchemes = new List<string>();
		switch (this.schemeType)
		{
		case 1:
			for (int i = 0; i < weights.Length; i++)
			{
				for (int j = 0; j < weights[i]; j++)
				{
					weightedSchemes.Add(attackScheme[i]);
				}
			}
			this.weightSchemes = weightedSchemes.ToArray();
			break;
		case 2:
			break;
		}
	}

	public Transform gun;

	public string[] weightSchemes;

	public Transform flame;

	public Transform _myTransf;

	public string UID;

	public float moveSpeed;

	public float blindSpots;

	public float alertTime;

	public UnitArmType unitArmType;

	/// <summary>
	/// Replaced by the caller's level on the AI path of unitManager.Initialize.
	/// </summary>
	public int level = 1;

	/// <summary>
	/// Selects how setScheme builds weightSchemes: 1 expands by weight, 2 does nothing.
	/// </summary>
	public int schemeType = 1;

	public float sightRange = 20f;

	public float attackRange = 15f;

	public float damage = 20f;

	public float fireCounter = 0.4f;

	public float rateOfFire = 1f;

	public float turretSpeed = 100f;

	public float armour = 12f;

	public float health = 100f;

	/// <summary>
	/// Overwritten with the loaded health during initialization, so this default matters only
	/// before then.
	/// </summary>
	public float maxHealth = 100f;

	public Movement moveMent;

	public GameObject unitToAttack;

	public NetworkViewOBJ _netView;

	public float alertTimeMax = 5f;

	/// <summary>
	/// The value "no" is kept for infantry. Other arm types get "Tank_Explosion" in
	/// unitManager.Initialize.
	/// </summary>
	public string explosionName = "no";

	public infantryAnimatorControl iac;

	public FollowMove followMove;

	public teamUnit team;

	public bool isChaseTarget = true;

	public float concessionRange;

	public bool isRotateTuret = true;

	public bool canAttack = true;

	public Transform RotateForm;

	public Vector3 _lastTargetPos;

	public bool isSendSearchAttackUnit;

	public bool isIdle;

	public bool isForcedMove;

	public bool isTeamUnit;

	public bool isFriend;

	public bool isFire;

	public bool attacking;

	public bool locked;

	public bool isAttackRange;

	public bool moveToAttack;

	public bool isChase;

	public bool isChase2;

	public bool isConcessionTarget;

	public bool isConcession;

	public bool isDeath;

	public bool _isNetwork;

	public bool isAlert;
}
