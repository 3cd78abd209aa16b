/*
 * Shows a marker at a target for a short time after SetupTime, then returns it to the position it
 * had at Awake. In 3D mode it sits at the world point for 2 seconds. Otherwise it follows that
 * point's screen projection for 1 second while its animation plays.
 */
using UnityEngine;

public class DisplayTargetIcon : MonoBehaviour
{
	public bool is3D;

	private float _startTime;

	private bool _isActive;

	private Transform _myTransf;

	private Vector3 _pos = Vector3.zero;

	private Vector3 _targetPos = Vector3.zero;

	private void Awake()
	{
		this._myTransf = base.transform;
		this._pos = this._myTransf.position;
	}

	private void Update()
	{
		if (this._isActive && this._startTime >= 0f)
		{
			this._startTime -= Time.deltaTime;
			if (!this.is3D)
			{
				this._myTransf.position = Camera.main.WorldToScreenPoint(this._targetPos);
				base.animation.Play();
			}
		}
		else
		{
			this._isActive = false;
			this._myTransf.position = this._pos;
			if (!this.is3D)
			{
				base.animation.Stop();
			}
		}
	}

	public void SetupTime(Vector3 targetPos)
	{
		if (this.is3D)
		{
			this._startTime = 2f;
			this._myTransf.position = targetPos;
		}
		else
		{
			this._startTime = 1f;
			this._targetPos = targetPos;
		}
		this._isActive = true;
	}
}
