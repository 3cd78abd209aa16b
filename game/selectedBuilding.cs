/*
 * Holds only a public isSelected flag, false by default; Start and Update are empty.
 */
using UnityEngine;

public class selectedBuilding : MonoBehaviour {
	public bool isSelected = false;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
