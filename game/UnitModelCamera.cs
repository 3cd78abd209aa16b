/*
 * Shows exactly one preview model at a time, chosen by unit ID, and resets the rotating parent to
 * its starting angles on every call. IDs U001–U006 map to array slots 0–5, U101–U103 to 6–8, and
 * U201–U205 to 9–13, so unitModel needs at least 14 entries. An unknown ID still resets the
 * rotation but leaves the current model showing.
 */
using UnityEngine;

public class UnitModelCamera : MonoBehaviour {

	public static UnitModelCamera instance;

	public Transform 	unitModelRotObj;
	public GameObject[]	unitModel;
	
	/// <summary>
	/// Starts at 0, so the first call deactivates slot 0 before the chosen slot is activated.
	/// </summary>
	private int			_indexUnitModel=0;
	private Vector3		_origin=Vector3.zero;

	void Awake () 
	{
		instance=this;
		// Captures the starting orientation, so unitModelRotObj must be assigned before Awake
		// runs.
		_origin=unitModelRotObj.localEulerAngles;
	}

	public void SetUnitModel(string UID)
	{
		unitModelRotObj.localEulerAngles=_origin;
		switch (UID) {
		case "U001":
			// Hiding the current slot before showing the new one means that asking for the same ID
			// leaves that model visible.
			unitModel[_indexUnitModel].SetActive(false);
			
			unitModel[0].SetActive(true);
			_indexUnitModel=0;
			break;
		case "U002":
			unitModel[_indexUnitModel].SetActive(false);
			
			unitModel[1].SetActive(true);
			_indexUnitModel=1;
			break;
		case "U003":
			unitModel[_indexUnitModel].SetActive(false);
			
			unitModel[2].SetActive(true);
			_indexUnitModel=2;
			break;
		case "U004":
			unitModel[_indexUnitModel].SetActive(false);
			
			unitModel[3].SetActive(true);
			_indexUnitModel=3;
			break;
		case "U005":
			unitModel[_indexUnitModel].SetActive(false);
			
			unitModel[4].SetActive(true);
			_indexUnitModel=4;
			break;
		case "U006":
			unitModel[_indexUnitModel].SetActive(false);
			
			unitModel[5].SetActive(true);
			_indexUnitModel=5;
			break;
		case "U101":
			unitModel[_indexUnitModel].SetActive(false);
			
			unitModel[6].SetActive(true);
			_indexUnitModel=6;
			break;
		case "U102":
			unitModel[_indexUnitModel].SetActive(false);
			
			unitModel[7].SetActive(true);
			_indexUnitModel=7;
			break;
		case "U103":
			unitModel[_indexUnitModel].SetActive(false);
			
			unitModel[8].SetActive(true);
			_indexUnitModel=8;
			break;
		case "U201":
			unitModel[_indexUnitModel].SetActive(false);
			
			unitModel[9].SetActive(true);
			_indexUnitModel=9;
			break;
		case "U202":
			unitModel[_indexUnitModel].SetActive(false);
			
			unitModel[10].SetActive(true);
			_indexUnitModel=10;
			break;
		case "U203":
			unitModel[_indexUnitModel].SetActive(false);
			
			unitModel[11].SetActive(true);
			_indexUnitModel=11;
			break;
		case "U204":
			unitModel[_indexUnitModel].SetActive(false);
			
			unitModel[12].SetActive(true);
			_indexUnitModel=12;
			break;
		case "U205":
			unitModel[_indexUnitModel].SetActive(false);
			
			unitModel[13].SetActive(true);
			_indexUnitModel=13;
			break;
		}
	}
}
