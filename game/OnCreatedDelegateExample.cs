using UnityEngine;
using PathologicalGames;

/// <summary>
/// This is a simple example of setting up an onCreated Delegate.
/// </summary>
public class OnCreatedDelegateExample : MonoBehaviour {

	/// <summary>
	/// Registering in Awake puts the delegate in place before any Start method in the scene runs.
	/// </summary>
	void Awake() {
		
		/*
		 * definition:
		 * public delegate void OnCreatedDelegate(SpawnPool pool);
		 *
		 * Add a delegate to a SpawnPool.onCreated event. This is useful if you need to configure a Pool during
		 * runtime, i.e. acquire a reference to a prefab or set up some event system.
		 *
		 * */
		PoolManager.Pools.AddOnCreatedDelegate("Audio", RunMe);
	}
	
	
	/// <summary>
	/// Runs when the "Audio" pool is created.
	/// </summary>
	/// <param name="pool">The created pool</param>
	public void RunMe(SpawnPool pool) {
		// poolName here is the name the delegate was registered under.
		Debug.Log("Delegate ran for pool " + pool.poolName);
	}
}
