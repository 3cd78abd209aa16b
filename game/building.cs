/*
 * A destructible building. At start it spawns its model, registers with manager.temp and
 * subscribes to damage events. In single-player, damage events lower health locally. In network
 * games, they are forwarded to YaHooNetworkManager with this object's view and owner IDs.
 * Destruction unregisters the building, plays nearby effects and removes the object. OnDestroy
 * drops the event subscription.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class building : MonoBehaviour 
{
	public string modelName = string.Empty;

	public float health = 100f;

	public int armour = 10;

	public int numberOfBoxes = 10;

	private float maxHealth;

	public int cost;
	
	private int _selfLayer;
	
	private int _friendLayer;
	
	private string _audioPref="TankGun";
	
	private string _explosion="BuildingExp";
	
	private Transform _myTransf;
	
	private bool _isNetwork;

	void Awake()
	{
		_myTransf=transform;
		if(GameNetworkType.instance.gameType==GameNetworkType.GNType.Type_Network)
		{
			_isNetwork=true;
		}
	}

	void Start()
	{
		// Instantiate the correct model prefab for this building as a child
		if (modelName != string.Empty)
		{
			GameObject model = Instantiate(Resources.Load("models/"+ modelName)) as GameObject;
			model.transform.parent = this.gameObject.transform;
			model.transform.localPosition = Vector3.zero;
			model.transform.localRotation = Quaternion.identity;
			
			if(_isNetwork&&GetComponent<FOWRenderers>())
			{
				GetComponent<FOWRenderers>().Rebuild();
			}
		}
		// Captured after inspector values apply, so getHealthRatio is relative to the starting
		// health.
		maxHealth = health;

		// The tag decides which layer pair is stored.
		if(gameObject.CompareTag("fBuilding"))
		{
			_selfLayer=12;
			_friendLayer=8;
		}
		else
		{
			_selfLayer=13;
			_friendLayer=9;
		}

		if (manager.temp != null)
		{
			manager.temp.units.Add(gameObject);
		}
		else
		{
			Debug.Log("<color=red>manager temp is null!!!</color>");
		}
		
		GameEventHandle.instance.DamageEvent+=DamageEvent;
	}
	
	void Update()
	{
		// Refreshes the quest marker position every frame, using x and z.
		if(GetComponent<QuestElement>())
		{
			GetComponent<QuestElement>().SetDrawRect(_myTransf.position.x,_myTransf.position.z);
		}
	}

	public void takeDamage(float damage,string attackName)
	{		
		if(health>0)
		{
			// On layer 15, the score is credited when this hit would bring health to zero, using
			// the same damage/armour formula. Example: health 20, armour 10 and damage 200 give 0,
			// so the score is credited.
			if(gameObject.layer==15)
			{
				if(health-damage/armour<=0)
				{
					ScoreCardUI.instance.UpdatePlayerScore(attackName);
				}
				takeDamage(damage);
			}
			else
			{
				if(damage<=0)
				{
					ScoreCardUI.instance.UpdatePlayerScore(attackName);
				}
				// This passes (health - damage) * armour, which takeDamage then divides by armour
				// again.
				takeDamage((health-damage)*armour);
			}
		}
	}

	public void takeDamage(float damage)
	{			
		// Armour divides the damage. 50 damage against armour 10 removes 5 health.
		health -= damage/armour;
		
		if (health <= 0)
		{
			DestroyUnit();
		}
	}

	public float getHealthRatio()
	{
		return health / maxHealth;
	}

	public void DestroyUnit()
	{
		if (manager.temp != null)
		{
			manager.temp.units.Remove(gameObject);
		}
		else
		{
			Debug.Log("<color=red>manager temp is null!!!</color>");
		}

		if(selectedManager.temp!=null)
		{
			if(selectedManager.temp.buildingObjects.Contains(gameObject))
			{
				selectedManager.temp.buildingObjects.Remove(gameObject);
			}
		}
		
		// The explosion and camera shake happen only within 90 units of the main camera.
		if(Vector3.Distance(Camera.main.transform.position,_myTransf.position)<90f)
		{
			PathologicalGames.PoolManager.Pools["Particles"].Spawn(_explosion,_myTransf.position,Quaternion.identity);
			
			CameraShake.instance.SetShake(0.25f);
		}


		if(Vector3.Distance(Camera.main.transform.position,_myTransf.position)<90f)
		{
			PathologicalGames.PoolManager.Pools["AudioPool"].Spawn(_audioPref,_myTransf.position,Quaternion.identity);
		}


		// Only single-player advances quest progress. Both branches destroy the object.
		if(!_isNetwork)
		{
			if(GetComponent<QuestElement>())
			{
				GetComponent<QuestElement>().AddQuestProgress();
			}
			
			Destroy(gameObject);
		}
		else if(_isNetwork)
		{
			Destroy(gameObject);
		}
	}
	
	public void DamageEvent(float damage,GameObject target,string attackName,int attackID,string AttackTypes)
	{
		if(gameObject==target)
		{
			// In network games health is not changed here. The damage is sent through the network
			// manager instead.
			if(!_isNetwork)
			{
				takeDamage(damage);
			}
			
			if(_isNetwork)
			{
				YaHooNetworkManager.instance.SetSendMessageInfo(GetComponent<NetworkViewOBJ>().networkViewID,attackID,damage,attackName,GetComponent<NetworkViewOBJ>().myOwnerID,AttackTypes);
			}
		}
	}
	
	void OnDestroy()
	{
		GameEventHandle.instance.DamageEvent-=DamageEvent;
	}
}
