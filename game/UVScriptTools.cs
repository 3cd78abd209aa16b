/*
 * Pulses a UI Image between ScrollSpeed and 1, applied either to alpha or to all three RGB
 * channels. _startTime rises from 0 to 2 seconds and falls back, and _turn flips direction at each
 * end.
 */
using UnityEngine;

public class UVScriptTools : MonoBehaviour
{
	float		_Offset;
	public float ScrollSpeed=0.5f;

	public bool isAlpha;
	
	private float _startTime;
	private UnityEngine.UI.Image _myImage;
	private bool _turn;

	// Use this for initialization
	void Start ()
	{
		_myImage=GetComponent<UnityEngine.UI.Image>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Lerp clamps t to 0..1. With ScrollSpeed 0.5 and _startTime 1, the value is 0.75.
		_Offset=Mathf.Lerp(ScrollSpeed,1,_startTime/2);

		if(isAlpha)
		{
			_myImage.color=new Vector4(_myImage.color.r,_myImage.color.g,_myImage.color.b,_Offset);
		}
		else
		{
			_myImage.color=new Vector4(_Offset,_Offset,_Offset,_myImage.color.a);
		}

		if(_startTime>=2)
		{
			_turn=true;
		}
		
		if(_startTime<=0)
		{
			_turn=false;
		}
		
		if(_turn)
		{
			_startTime-=Time.deltaTime;
		}
		else
		{
			_startTime+=Time.deltaTime;
		}
	}
}
