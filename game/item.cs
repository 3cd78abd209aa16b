using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One build job for a unit type: pays its cost, counts buildTime down in the owner's update list,
/// then spawns TeamUnitNumber units at parent as one squad. The same item is started again for the
/// next unit, so it resets itself when it finishes or is cancelled.
/// </summary>
public class item {
	public string UID;
	public float cost;
	public float buildTime;
	public string unit;		// prefab name under GER/ or USA/
	public string name;		// UI name, also the icon sprite name
	public int TeamUnitNumber;
	public int unitLv;

	public bool builtByAI;
	public AIBuildManager buildAI;
	public GameObject parent;

	public bool isBuilding;
	public bool isFinished;

	private bool _isPaid;
	private float _buildingTime;

	public item(){
	}

	public item(item i){
		UID = i.UID;
		cost = i.cost;
		buildTime = i.buildTime;
		unit = i.unit;
		name = i.name;
		TeamUnitNumber = i.TeamUnitNumber;
		unitLv = i.unitLv;
		builtByAI = i.builtByAI;
		buildAI = i.buildAI;
		parent = i.parent;
	}

	public void startBuilding(){
		isBuilding = true;
		isFinished = false;
		_isPaid = false;
		_buildingTime = 0;
		if(builtByAI){
			buildAI.AddItemUpdate(this);
		}else{
			manager.temp.itemsToUpdate.Add(this);
		}
	}

	// Called every frame by the owner while the item is in its update list.
	public void updateItem(){
		// The owner drops a removed item only after its next update pass, so a cancelled item
		// still gets one call here and must neither pay nor build.
		if(!isBuilding)
			return;

		// Each side pays only when the money is there, so a build waits until then.
		if(!_isPaid){
			if(builtByAI){
				if(buildAI.GetMoney() < cost)
					return;
				buildAI.CostMoney((int)cost);
			}else{
				if(manager.temp.getMoney() < cost)
					return;
				manager.temp.costMoney((int)cost);
			}
			_isPaid = true;
		}

		_buildingTime += Time.deltaTime;
		if(_buildingTime >= buildTime){
			createUnits();
			removeFromUpdate();
			// Ready for the next unit of this type.
			isBuilding = false;
			isFinished = false;
		}
	}

	public void cancel(bool refund){
		if(refund && _isPaid){
			if(builtByAI){
				buildAI.AddMoney((int)cost);
			}else{
				manager.temp.addMoney((int)cost);
			}
		}
		removeFromUpdate();
		isBuilding = false;
		isFinished = false;
		_isPaid = false;
		_buildingTime = 0;
	}

	// 0 when started, 1 when done.
	public float getRatio(){
		return _buildingTime / buildTime;
	}

	void removeFromUpdate(){
		if(builtByAI){
			buildAI.RemoveUpdateItem(this);
		}else{
			manager.temp.removeUpdateItem(this);
		}
	}

	void createUnits(){
		List<Vector3> positions = formTools._instance.setFormation(TeamUnitNumber, parent.transform.position, 2.5f, 2.5f, FormationsType.triangle, 5);

		// Online the units are only announced; they are made when the server sends them back, and
		// one team ID groups them into one squad.
		if(GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Network){
			for(int i = 0; i < TeamUnitNumber; i++){
				YaHooNetworkManager.instance.InstantieObj(UID, unit, positions[i], parent.transform.rotation);
			}
			YaHooNetworkManager.instance.ResetTeamID();
			return;
		}

		GameObject prefab = itemDataBase.temp.UnitObjs[(builtByAI ? "GER" : "USA") + unit];
		teamControl team = null;
		if(!builtByAI){
			team = mainCamera.temp.gameObject.AddComponent<teamControl>();
		}

		for(int i = 0; i < TeamUnitNumber; i++){
			GameObject newUnit = Object.Instantiate(prefab, positions[i], Quaternion.identity) as GameObject;
			// A new unit: a player's walks a little way out of the spawn point, an AI's keeps the
			// order its squad gives it in this frame (Movement.InitData).
			newUnit.GetComponent<Movement>().justBeenCreated = true;
			if(builtByAI){
				// The AI unit joins the squad that asked for it first.
				newUnit.GetComponent<unitManager>().SetAIData(unitLv);
				buildAI.RequestAIControl(newUnit);
				newUnit.GetComponent<unitManager>().Initialize();
			}else{
				team.AddTeamUnit(newUnit);
			}
		}

		if(builtByAI){
			buildAI.RemoveRequestList();
		}else{
			team.SetupTeamControl(prefab.name);
		}
	}
}
