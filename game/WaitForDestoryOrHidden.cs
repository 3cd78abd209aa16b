/*
 * Every time the object is enabled, it waits lifeTime seconds and then hides or destroys the
 * object.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using CodeStage.AntiCheat.ObscuredTypes;

public class WaitForDestoryOrHidden : MonoBehaviour
{
	public bool OnlyDeactivate;
	public float lifeTime = 0.5f;

	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}
 
	IEnumerator CheckIfAlive ()
	{
		yield return new WaitForSeconds (lifeTime);
		// Deactivating the object stops this coroutine, and the next OnEnable starts a fresh wait.
		if(gameObject.activeInHierarchy)
		{
			if(OnlyDeactivate)
			{
				gameObject.SetActive(false);
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
 }
