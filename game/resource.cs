/*
 * On a mouse click, passes this object's x and z to the GameManager found on Ground and makes it
 * the animation target.
 */
using UnityEngine;

public class resource : MonoBehaviour {

    public GameManager gm;
	// Use this for initialization
	void Start () 
    {

        gm = GameObject.Find("Ground").GetComponent<GameManager>();
	}
    void OnMouseDown()
    {
        gm.HarvestAt(transform.position.x, transform.position.z);
        gm.target.GetComponent<AnimationC>().target = gameObject;
    }
	
}
