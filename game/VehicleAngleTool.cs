/*
 * Tilts the object to follow the ground. On each physics step it casts four rays downward from
 * points one unit to the left, right, front and back, each raised two units. The rays reach up to
 * 100 units and hit only layer 30. The height differences across each two-unit span become roll
 * and pitch angles, and the current yaw is kept.
 */
using UnityEngine;

public class VehicleAngleTool : MonoBehaviour {
	
	Transform _myTransf;
	Ray _downRay;
	RaycastHit _downHit;
	Vector3 _rayDirection;
	
	// Use this for initialization
	void Start () {
		_myTransf=transform;
	}
	
	void FixedUpdate () {
		_rayDirection=transform.TransformDirection(Vector3.down);
		
		float leftHeight=0;
		// World up is added to lift the ray origin. The ray direction is the object's local down.
		_downRay = new Ray(transform.position-_myTransf.right+Vector3.up*2, _rayDirection);
		if (Physics.Raycast(_downRay, out _downHit,100f,1<<30))
		{
			Debug.DrawLine(_downRay.origin,_downHit.point);
			// A missed ray leaves the height at 0, which tilts the object toward world height
			// zero.
			leftHeight=_downHit.point.y;
		}
		
		float rightHeight=0;
		_downRay = new Ray(transform.position+_myTransf.right+Vector3.up*2, _rayDirection);
		if (Physics.Raycast(_downRay, out _downHit,100f,1<<30))
		{
			Debug.DrawLine(_downRay.origin,_downHit.point);
			rightHeight=_downHit.point.y;
		}
		
		float frontHeight=0;
		_downRay = new Ray(transform.position+_myTransf.forward+Vector3.up*2, _rayDirection);
		if (Physics.Raycast(_downRay, out _downHit,100f,1<<30))
		{
			Debug.DrawLine(_downRay.origin,_downHit.point);
			frontHeight=_downHit.point.y;
		}
		
		float backHeight=0;
		_downRay = new Ray(transform.position-_myTransf.forward+Vector3.up*2, _rayDirection);
		if (Physics.Raycast(_downRay, out _downHit,100f,1<<30))
		{
			Debug.DrawLine(_downRay.origin,_downHit.point);
			backHeight=_downHit.point.y;
		}
		
		// Example: a left height of 1 and a right height of 0 give atan(0.5), about 26.6 degrees.
		float roll=Mathf.Atan((leftHeight-rightHeight)/2)*Mathf.Rad2Deg;
		
		float pitch=Mathf.Atan((frontHeight-backHeight)/2)*Mathf.Rad2Deg;
		
		_myTransf.localRotation=Quaternion.Euler(new Vector3(-pitch,_myTransf.localRotation.eulerAngles.y,-roll));
	}
}
