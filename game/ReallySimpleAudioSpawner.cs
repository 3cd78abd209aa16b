using UnityEngine;
using System.Collections;
using PathologicalGames;

/// <summary>
/// Really simple SpawnPool test script for spawning audio.
/// </summary>
public class ReallySimpleAudioSpawner : MonoBehaviour {
	
	/// <summary>
	/// Prefab to spawn
	/// </summary>
	public AudioSource prefab;
	
	
	
	private SpawnPool pool;

	/// <summary>
	/// Spawn interval
	/// </summary>
	public float spawnInterval = 2;

	void Start() {
		// A SpawnPool must sit on this same GameObject, or pool stays null and Spawn throws.
		pool = GetComponent<SpawnPool>();

		StartCoroutine(Spawner());
	}
	
	IEnumerator Spawner() {
		while (true) {
			AudioSource newAudio = pool.Spawn(prefab, transform.position, transform.rotation);
			// A random pitch between 0.7 and 1.4 keeps repeated spawns from sounding identical.
			newAudio.pitch = Random.Range(0.7f, 1.4f);
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
