using UnityEngine;

/// <summary>
/// Sits on the Ground object. HarvestAt sends the worker in target to a clicked resource, and the
/// worker walks there on the ground plane and stops within stopDistance.
/// </summary>
public class GameManager : MonoBehaviour {

	public GameObject target;
	public float moveSpeed = 3f;
	public float stopDistance = 1f;

	private Vector3 _harvestPos;
	private bool _isHarvesting;

	public void HarvestAt(float x, float z)
	{
		_harvestPos = new Vector3(x, target.transform.position.y, z);
		_isHarvesting = true;
	}

	void Update () {
		if(!_isHarvesting)
			return;

		if(Vector3.Distance(target.transform.position, _harvestPos) <= stopDistance)
		{
			_isHarvesting = false;
			return;
		}
		target.transform.LookAt(_harvestPos);
		target.transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
	}
}
