/*
 * Base for timed buffs. Setting IsActive restarts the timer, and Update then advances it each
 * frame and calls OnActive. Once the timer reaches lifeTime, EndBuffer runs the subclass's
 * OnEndBuffer and destroys the component.
 */
using UnityEngine;

public class BufferBase : MonoBehaviour {
	public float lifeTime = 5;
	private bool _isActive;
	private float _startTime;

	public bool IsActive
	{
		set
		{
			_isActive = value;
			_startTime = 0;
		}
		
		get
		{
			return _isActive;
		}
	}


    
	public virtual void SetupData()
	{

	}
    void Update()
    {
        if (_isActive)
        {
            if (_startTime >= lifeTime)
            {
				_isActive = false;
				EndBuffer();
			}
            _startTime += Time.deltaTime;
			OnActive();
        }
        
    }
	
	/// <summary>
	/// 被更新期间执行的方法
	/// </summary>
	public virtual void OnActive()
	{
		
	}
	//结束Buff
	public void EndBuffer()
	{
		Debug.Log("BuffOver" + Time.time);
		OnEndBuffer();
		Destroy(this);
	}
	//结束Buff时执行方法
	public virtual void OnEndBuffer()
	{
		
	}
}
