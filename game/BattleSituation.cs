/*
 * Picks which AI team, from a list of teams that asked for support, should get a heal, air strike,
 * bombing or missile strike, by counting colliders on layer 9 (and for strikes also layer 12)
 * around each non-empty team's location. A team qualifies with four or more hits, and when several
 * qualify the last one in the list wins, because each match overwrites the previous one. The
 * strike methods return Vector3.zero positions when no team qualifies. When one does, they remove
 * the chosen team from LevelAIManager's support list themselves. The heal method returns the team,
 * or null, and leaves removal to its caller.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleSituation  {
	public BattleSituation()
	{
	
	}
	
	//判定回血
	public AITeamControll JudgeHealthSituation(List<AITeamControll> aTList)
	{
		
		AITeamControll aT = null;
		int minNum = 4;
		for( int i = 0;i< aTList.Count;i++)
		{
			if(aTList[i].teamUnits.Count > 0)
			{
				if(aTList[i].GetTeamHealthRatio() <= 0.5f)
				{
					Collider[] colliders= Physics.OverlapSphere(aTList[i].GetTeamLocation(),8,(1 <<9));
					if(colliders.Length >= minNum)
					{
						aT = aTList[i];
					}
				}
			}
		}
		return aT;
	}
	//判定空袭
	public Vector3[] JudgeShootSituation(List<AITeamControll> aTList)
	{
		AITeamControll aT = null;
		Vector3[] attackPosTable = {Vector3.zero,Vector3.zero};
		int minNum = 4;
		for( int i = 0;i< aTList.Count;i++)
		{
			if(aTList[i].teamUnits.Count > 0)
			{
				
				// Layers 9 and 12 are distinct bits, so adding them gives the same mask as a
				// bitwise OR.
				Collider[] colliders= Physics.OverlapSphere(aTList[i].GetTeamLocation(),12,(1 <<9)+(1 <<12));
				if(colliders.Length >= minNum)
				{
					// The int form of Random.Range excludes its upper bound. With 6 colliders, the
					// start point comes from indices 0 to 2 and the end point from 0 to 4, so the
					// last collider is never picked.
					attackPosTable[0]= colliders[Random.Range(0,colliders.Length/2)].gameObject.transform.position;
					attackPosTable[1]= colliders[Random.Range(0,colliders.Length-1)].gameObject.transform.position;
					aT = aTList[i];
				}
					
				
			}
		}
		if(aT != null)
		{
			LevelAIManager.instance.RemoveRequestSupport(aT);
		}
		return attackPosTable;
	}
	//判定轰炸
	public Vector3[] JudgeBomberSituation(List<AITeamControll> aTList)
	{
		AITeamControll aT = null;
		Vector3[] attackPosTable = {Vector3.zero,Vector3.zero};
		int minNum = 4;
		for( int i = 0;i< aTList.Count;i++)
		{
			if(aTList[i].teamUnits.Count > 0)
			{

				Collider[] colliders= Physics.OverlapSphere(aTList[i].GetTeamLocation(),12,(1 <<9)+(1 <<12));
				if(colliders.Length >= minNum)
				{
					attackPosTable[0]= colliders[Random.Range(0,colliders.Length/2)].gameObject.transform.position;
					attackPosTable[1]= colliders[Random.Range(0,colliders.Length-1)].gameObject.transform.position;
					aT = aTList[i];
				}
				
				
			}
		}
		if(aT != null)
		{
			LevelAIManager.instance.RemoveRequestSupport(aT);
		}
		return attackPosTable;
	}
	//判定导弹袭击
	public Vector3 JudgeMissleSituation(List<AITeamControll> aTList)
	{
		AITeamControll aT = null;
		Vector3 targetPosTable = Vector3.zero;
		int minNum = 4;
		for( int i = 0;i< aTList.Count;i++)
		{
			if(aTList[i].teamUnits.Count > 0)
			{

				Collider[] colliders= Physics.OverlapSphere(aTList[i].GetTeamLocation(),12,(1 <<9)+(1 <<12));
				if(colliders.Length >= minNum)
				{
					targetPosTable= colliders[Random.Range(0,colliders.Length-1)].gameObject.transform.position;
					aT = aTList[i];
				}
				
				
			}
		}
		if(aT != null)
		{
			LevelAIManager.instance.RemoveRequestSupport(aT);
		}
		return targetPosTable;
	}
	
}
