/*
 * Changes the object's scale between minLimit and maxLimit, either with random jitter or with a
 * smooth pulse.
 */
using UnityEngine;

public class ScaleTools : MonoBehaviour 
{
	public float minLimit;
	public float maxLimit;
	public bool isRandom;
	public bool isSlerp;

	private float _startTime = 0.0f;
	private bool _isShrink = false;
	
	private Transform _myTransf;
		
	void Awake()
	{
		_myTransf = transform;
	}
	
	void Update () 
	{
		// The random modes update only every fifth frame; the pulse mode updates every frame.
		if(Time.frameCount%5 !=0 && !isSlerp)
			return;
		if(isRandom==true)
		{
			_myTransf.localScale = new Vector3 (Random.Range(minLimit,maxLimit)  , Random.Range(minLimit,maxLimit)  , Random.Range(minLimit,maxLimit)  );		
		}
		else
		{
			float range;
			if(isSlerp==false)
			{
				range = Random.Range(minLimit,maxLimit);
			}
			else
			{
				// _startTime steps by 0.33 per frame between about 0 and 2, so t = _startTime *
				// 0.5 runs 0 to about 1 and back. Lerp clamps t, so an overshoot to 2.31 just
				// gives maxLimit.
				range = Mathf.Lerp(minLimit,maxLimit,_startTime*0.5f);
				if(_startTime>=2.0f)
					_isShrink=true;
				if(_startTime<=0.0f)
					_isShrink=false;
				
				if(_isShrink==true)
					_startTime = _startTime - 0.33f;
				else
					_startTime = _startTime + 0.33f;
			}
			_myTransf.localScale = new Vector3 (range , range , range );		
		}
	}
}
