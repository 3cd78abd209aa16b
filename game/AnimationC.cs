using UnityEngine;

/// <summary>
/// Worker animation control: while it has a target (the resource being harvested) the worker
/// keeps facing it.
/// </summary>
public class AnimationC : MonoBehaviour {

	public GameObject target;

	void Update () {
		if(target != null)
		{
			transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
		}
	}
}
