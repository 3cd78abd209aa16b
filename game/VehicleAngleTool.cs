using UnityEngine;

/// <summary>
/// Tilts the vehicle to follow the ground, using four downward rays taken one unit left, right,
/// forward and back of its center.
/// </summary>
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
		// The rays follow the vehicle's own down axis, so they turn with its current tilt.
		_rayDirection=transform.TransformDirection(Vector3.down);
		
		float x1=0;
		// Each ray starts two units above the offset point and only hits colliders on layer 30.
		_downRay = new Ray(transform.position-_myTransf.right+Vector3.up*2, _rayDirection);
		// If a ray misses, its height stays at 0, which can produce a steep tilt.
		if (Physics.Raycast(_downRay, out _downHit,100f,1<<30))
		{
			Debug.DrawLine(_downRay.origin,_downHit.point);
			x1=_downHit.point.y;
		}
		
		float x2=0;
		_downRay = new Ray(transform.position+_myTransf.right+Vector3.up*2, _rayDirection);
		if (Physics.Raycast(_downRay, out _downHit,100f,1<<30))
		{
			Debug.DrawLine(_downRay.origin,_downHit.point);
			x2=_downHit.point.y;
		}
		
		float y1=0;
		_downRay = new Ray(transform.position+_myTransf.forward+Vector3.up*2, _rayDirection);
		if (Physics.Raycast(_downRay, out _downHit,100f,1<<30))
		{
			Debug.DrawLine(_downRay.origin,_downHit.point);
			y1=_downHit.point.y;
		}
		
		float y2=0;
		_downRay = new Ray(transform.position-_myTransf.forward+Vector3.up*2, _rayDirection);
		if (Physics.Raycast(_downRay, out _downHit,100f,1<<30))
		{
			Debug.DrawLine(_downRay.origin,_downHit.point);
			y2=_downHit.point.y;
		}
		
		// The sample points are two units apart. For example, heights of 1 and 0 give atan(0.5),
		// about 26.6 degrees.
		float x=Mathf.Atan((x1-x2)/2)*Mathf.Rad2Deg;
		
		float y=Mathf.Atan((y1-y2)/2)*Mathf.Rad2Deg;
		
		// The yaw is kept, and only pitch and roll come from the ground.
		_myTransf.localRotation=Quaternion.Euler(new Vector3(-y,_myTransf.localRotation.eulerAngles.y,-x));
	}
}
