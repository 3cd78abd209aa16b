/*
 * When destroyed, removes its own GameObject from the controller's teamUnits list.
 */
using UnityEngine;

public class AITeamUnit : MonoBehaviour {

	public AITeamControll controller;

	public void OnDestroy()
	{
		controller.teamUnits.Remove(gameObject);
	}
}
