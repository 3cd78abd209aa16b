/*
 * Spins the object at a constant rate in degrees per second on each axis. Speeds are read once in
 * Awake, so later inspector edits have no effect.
 */
using UnityEngine;


public class RotationTools : MonoBehaviour 
{	
	public float xSpeed;
	public float ySpeed;
	public float zSpeed;
	
	private Transform _myTransf;
	private Vector3 rotateSpeed = Vector3.zero;
	
	
		
	void Awake()
	{
		_myTransf = transform;
		rotateSpeed = new Vector3(xSpeed,ySpeed,zSpeed);		
	}
	
	void Update () 
	{
		_myTransf.Rotate ( rotateSpeed * Time.deltaTime);	
	}
}
