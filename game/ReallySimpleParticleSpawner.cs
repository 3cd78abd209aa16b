using UnityEngine;
using System.Collections;
using PathologicalGames;

/// <summary>
/// Really simple SpawnPool test script for spawning particles.
/// </summary>
public class ReallySimpleParticleSpawner : MonoBehaviour {
	
	public string poolName;
	
	/// <summary>
	/// Prefab to spawn
	/// </summary>
	public ParticleSystem prefab;
	
	/// <summary>
	/// Spawn interval
	/// </summary>
	public float spawnInterval = 1;
	

	void Start() {
		StartCoroutine(ParticleSpawner());
	}
	
	IEnumerator ParticleSpawner() {
		while (true) {
			// The pool is looked up by name on every pass, so poolName must match an existing
			// pool.
			PoolManager.Pools[poolName].Spawn(prefab, transform.position, transform.rotation);
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
