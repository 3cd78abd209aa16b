using UnityEngine;
using PathologicalGames;

/// <summary>
/// This is an example of setting up an OnSpawned method. It is completely
/// optional and meant to show configuration of a pool.
/// </summary>
public class OnSpawnedExample : MonoBehaviour {
	
	/// <summary>
	/// Pooled instances are reused, so per-spawn setup belongs here rather than in Awake or Start.
	/// </summary>
	void OnSpawned(SpawnPool pool) {
		Debug.Log(string.Format("OnSpawnedExample | OnSpawned running for '{0}' in pool '{1}'.", 
			name, pool.poolName));
	}
	
	
	void OnDespawned(SpawnPool pool) {
		Debug.Log(string.Format("OnSpawnedExample | OnDespawned unning for '{0}' in pool '{1}'.",
			name, pool.poolName));
	}
	
	
}
