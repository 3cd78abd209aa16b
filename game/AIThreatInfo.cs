/*
 * Each frame, destroys itself unless at least one AIBuildManager in threatAI still keeps it as a
 * threat; on destruction, each of them is told to remove it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIThreatInfo : MonoBehaviour {
	public List<AIBuildManager> threatAI = new List<AIBuildManager>();

	private bool _destory;
	
	// Update is called once per frame
	void Update () {
		_destory = true;
		for(int i = 0; i< threatAI.Count;i++)
		{
			if(threatAI[i].IsKeepThreat(this))
			{
				_destory = false;
			}
		}
		if(_destory)
		{
			Destroy(this);
		}
	}
	
	void OnDestroy()
	{
		for(int i = 0; i< threatAI.Count;i++)
		{
			threatAI[i].RemoveThreatInfo(this);
		}
	}
}
