// Stand-in for the PoolManager plug-in's SpawnPool component; not the vendor's code.
// Spawn copies the prefab with Object.Instantiate (or reuses a despawned copy of it), activates it and
// sends it "OnSpawned" with this pool; Despawn sends "OnDespawned" and deactivates the instance,
// keeping it for the next Spawn of the same prefab. Prefabs asked for by name come from Resources.Load.
// A spawned AudioSource is played; a spawned sound or particle system is despawned from the next frame
// on once it has stopped playing or its particles are done.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";

		// Each live instance and the prefab it was made from.
		private readonly Dictionary<Transform, GameObject> _spawned = new Dictionary<Transform, GameObject>();
		// Despawned instances waiting to be reused, with their prefabs.
		private readonly List<KeyValuePair<GameObject, Transform>> _despawned = new List<KeyValuePair<GameObject, Transform>>();

		void Awake()
		{
			if (string.IsNullOrEmpty(poolName))
			{
				poolName = gameObject.name;
			}
			PoolManager.Pools.Add(this);
		}

		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
		{
			return SpawnInstance(Resources.Load(prefabName, typeof(GameObject)) as GameObject, pos, rot);
		}

		public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
		{
			return SpawnInstance(prefab, pos, rot);
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			return SpawnInstance(prefab.gameObject, pos, rot);
		}

		public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
		{
			ParticleSystem emitter = SpawnInstance(prefab.gameObject, pos, rot).GetComponent<ParticleSystem>();
			StartCoroutine(DespawnWhen(emitter.transform, () => !emitter.IsAlive(true)));
			return emitter;
		}

		public AudioSource Spawn(AudioSource prefab, Vector3 pos, Quaternion rot)
		{
			AudioSource source = SpawnInstance(prefab.gameObject, pos, rot).GetComponent<AudioSource>();
			source.Play();
			StartCoroutine(DespawnWhen(source.transform, () => !source.isPlaying));
			return source;
		}

		private IEnumerator DespawnWhen(Transform instance, System.Func<bool> done)
		{
			do yield return null; while (!done());
			Despawn(instance);
		}

		public void Despawn(Transform instance, float seconds)
		{
			StartCoroutine(DespawnAfter(instance, seconds));
		}

		private IEnumerator DespawnAfter(Transform instance, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			Despawn(instance);
		}

		private void Despawn(Transform instance)
		{
			GameObject prefab;
			if (instance == null || !_spawned.TryGetValue(instance, out prefab))
			{
				return;
			}
			_spawned.Remove(instance);
			instance.gameObject.SendMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			_despawned.Add(new KeyValuePair<GameObject, Transform>(prefab, instance));
		}

		private Transform SpawnInstance(GameObject prefab, Vector3 pos, Quaternion rot)
		{
			Transform instance = null;
			_despawned.RemoveAll(e => e.Value == null);
			int i = _despawned.FindIndex(e => ReferenceEquals(e.Key, prefab));
			if (i >= 0)
			{
				instance = _despawned[i].Value;
				_despawned.RemoveAt(i);
				instance.position = pos;
				instance.rotation = rot;
			}
			else
			{
				instance = (Object.Instantiate(prefab, pos, rot) as GameObject).transform;
			}
			instance.gameObject.SetActive(true);
			_spawned[instance] = prefab;
			instance.gameObject.SendMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return instance;
		}
	}
}
