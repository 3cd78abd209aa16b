/*
 * Pays a fixed amount of money to one side every timeCycle seconds. In single-player it pays the
 * AI manager until the building is captured, and pays manager.temp after that. In network games it
 * pays only while captured. CaptureBuilding and LostBuilding switch the owner and restart the
 * countdown.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Oir : MonoBehaviour 
{
	/// <summary>
	/// Amount added per payout. The obscured type keeps the value hidden in memory.
	/// </summary>
	public ObscuredInt Money=10;

	
	public ObscuredFloat timeCycle=5;
	
	private float _startAddMoneyTime;
	
	private bool _isNetwork;
	
	private bool _isSetup;
	
	void Awake ()
	{
		if(GameNetworkType.instance.gameType==GameNetworkType.GNType.Type_Single)
		{
			_isNetwork=false;
		}
		else
		{
			_isNetwork=true;
		}
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!_isNetwork)
		{
			if(!_isSetup)
			{
				// The check runs before the increment below, so payout happens on the first frame
				// where the accumulated time is at least timeCycle. With 5, that is just after
				// five seconds.
				if(_startAddMoneyTime>=timeCycle)
				{
					LevelAIManager.instance.AddMoney(Money);
					_startAddMoneyTime=0;
				}
			}
			else
			{
				if(_startAddMoneyTime>=timeCycle)
				{
					manager.temp.addMoney(Money);
					_startAddMoneyTime=0;
				}
			}
		}
		else
		{
			if(_isSetup)
			{
				if(_startAddMoneyTime>=timeCycle)
				{
					manager.temp.addMoney(Money);
					_startAddMoneyTime=0;
				}
			}
		}
		
		// The timer runs in every state, even when nothing is paid. That is why capture and loss
		// reset it to zero.
		_startAddMoneyTime+=Time.deltaTime;
	}
	
	public void CaptureBuilding()
	{
		_isSetup=true;
		_startAddMoneyTime=0;
	}
	
	public void LostBuilding()
	{
		_isSetup=false;
		_startAddMoneyTime=0;
	}
}
