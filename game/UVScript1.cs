using UnityEngine;

public class UVScript1 : MonoBehaviour 
{
	[HideInInspector]
	public float	Offset;
	public float 	ScrollSpeed=0.5f;
	public bool 	cow;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The offset grows without limit; texture wrapping turns it into scrolling.
		Offset=Time.time*ScrollSpeed;
		
		if(cow)
		{
			// When cow is true the texture scrolls horizontally; otherwise it scrolls vertically.
			renderer.material.mainTextureOffset=new Vector2(Offset,0);
		}		
		else
		{
			renderer.material.mainTextureOffset=new Vector2(0,Offset);
		}		
	}
}
