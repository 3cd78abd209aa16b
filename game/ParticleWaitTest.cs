using UnityEngine;
using System.Collections;
using PathologicalGames;

/// <summary>
/// This script shows a variety ways to spawn and despawn instances with ParticleSystems.
/// </summary>
public class ParticleWaitTest : MonoBehaviour {
	
	/// <summary>
	/// The particles pool's name to manage spawning
	/// </summary>
	public string particlesPoolName;
	
	/// <summary>
	/// The particle system prefab to spawn.
	/// </summary>
	public ParticleSystem particleSystemPrefab;
	
	/// <summary>
	/// How often a particle system should be spawned.
	/// </summary>
	public float spawnInterval = 0.25f;
	
	
	IEnumerator Start() {
		///----------------------------------------
		/// Get references to the pool and a prefab
		///----------------------------------------
		
		// Cache a pool instance 
		SpawnPool particlesPool = PoolManager.Pools[particlesPoolName];
		ParticleSystem prefab = particleSystemPrefab;
		
		// Cache the prefab's transform. Not really necessary, but demonstrates storing initial values.
		Vector3 prefabXform = particleSystemPrefab.transform.position;
		Quaternion prefabRot = particleSystemPrefab.transform.rotation;
		
		
		while (true) {
			// This wait comes on top of the waits inside each pass.
			yield return new WaitForSeconds(spawnInterval);
			
			///-------------------------------
			/// Demonstrate a spawn that waits until the particles are done
			///-------------------------------
			ParticleSystem emitter = particlesPool.Spawn(prefab, prefabXform, prefabRot);
			
			// IsAlive(true) also checks child systems. Polling every 3 seconds can add up to 3
			// seconds after the particles finish.
			while (emitter.IsAlive(true)) {
				yield return new WaitForSeconds(3f);
			}
			
			///-------------------------------
			/// Demonstrate a despawn with a clearance time
			///-------------------------------
			ParticleSystem inst = particlesPool.Spawn(prefab, prefabXform, prefabRot);
			// The despawn happens 2 seconds later whether or not the particles are still playing.
			particlesPool.Despawn(inst.transform, 2f);
			
			// Waits out the 2 second despawn delay before the next spawn.
			yield return new WaitForSeconds(2f);			
			particlesPool.Spawn(prefab, prefabXform, prefabRot);
		}
	}

}
