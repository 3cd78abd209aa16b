using UnityEngine;

/// <summary>
/// Takes the camera's rotation instead of aiming at its position, so the face stays parallel to the
/// screen.
/// </summary>
public class lookatcamera : MonoBehaviour {
    // Use this for initialization
    private Transform target;
    void Start () {
        target = Camera.main.transform;
        GetComponent<Renderer>().material.color = Color.blue;
    }
	
	// Update is called once per frame
    void Update() {
        transform.LookAt(transform.position + target.transform.rotation * Vector3.forward, target.transform.rotation * Vector3.up);
    }
}
