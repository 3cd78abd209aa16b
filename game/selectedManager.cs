using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the selected units and the selected buildings, and keeps their selected and
/// selectedBuilding flags in step.
/// </summary>
public class selectedManager : MonoBehaviour {
	public static selectedManager temp;
	public List<GameObject> objects = new List<GameObject>();
	public List<GameObject> buildingObjects = new List<GameObject>();

	void Awake () {
		temp = this;
	}

	void Update () {
		// While gui holds the two-finger box open, the player's units inside it are selected.
		if (gui.temp.touchSelect) {
			foreach (GameObject unit in GameObject.FindGameObjectsWithTag("Player")) {
				if (unit.layer != 8 || unit.GetComponent<selected>().isSelected) {
					continue;
				}
				Vector3 unitScreenPos = Camera.main.WorldToScreenPoint(unit.transform.position);
				if (unitScreenPos.x >= gui.temp.selectBoxStart.x && unitScreenPos.x <= gui.temp.selectBoxEnd.x
					&& unitScreenPos.y >= gui.temp.selectBoxStart.y && unitScreenPos.y <= gui.temp.selectBoxEnd.y) {
					addObject(unit);
					mainCamera.temp.groupObjects(true);
				}
			}
		}
	}

	public void deselectAll () {
		foreach (GameObject unit in objects) {
			unit.GetComponent<selected>().isSelected = false;
		}
		objects.Clear();
		foreach (GameObject buildingObject in buildingObjects) {
			buildingObject.GetComponent<selectedBuilding>().isSelected = false;
		}
		buildingObjects.Clear();
	}

	public void addObject (GameObject unit) {
		objects.Add(unit);
		unit.GetComponent<selected>().isSelected = true;
		// A unit of the player's own squad brings its whole squad, so the leader is there to take
		// move orders and gui draws the squad.
		teamUnit team = unit.GetComponent<teamUnit>();
		if (team != null && team.isSelect) {
			team.teamController.SelectTeam();
		}
	}

	public void addBuilding (GameObject buildingObject) {
		buildingObjects.Add(buildingObject);
		buildingObject.GetComponent<selectedBuilding>().isSelected = true;
	}
}
