// Stand-in for the PoolManager plug-in's pool table (PoolManager.Pools); not the vendor's code.
// Pools["name"] gives the pool of that name, making one (a GameObject with a SpawnPool) when there is
// none or the old one was destroyed with its scene. Delegates added for a name run when that pool is made.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPoolsDict
	{
		public delegate void OnCreatedDelegate(SpawnPool pool);

		private readonly Dictionary<string, SpawnPool> _pools = new Dictionary<string, SpawnPool>();
		private readonly Dictionary<string, OnCreatedDelegate> _onCreated = new Dictionary<string, OnCreatedDelegate>();

		public SpawnPool this[string poolName]
		{
			get
			{
				SpawnPool pool;
				if (_pools.TryGetValue(poolName, out pool) && pool != null)
				{
					return pool;
				}
				pool = new GameObject(poolName).AddComponent<SpawnPool>();
				pool.poolName = poolName;
				Add(pool);
				return pool;
			}
		}

		public void AddOnCreatedDelegate(string poolName, OnCreatedDelegate createdDelegate)
		{
			OnCreatedDelegate old;
			_onCreated.TryGetValue(poolName, out old);
			_onCreated[poolName] = old + createdDelegate;
		}

		// Called by each SpawnPool as it wakes (a pool placed in a scene) and for pools made on demand.
		internal void Add(SpawnPool pool)
		{
			SpawnPool old;
			if (_pools.TryGetValue(pool.poolName, out old) && ReferenceEquals(old, pool))
			{
				return;
			}
			_pools[pool.poolName] = pool;
			OnCreatedDelegate created;
			if (_onCreated.TryGetValue(pool.poolName, out created) && created != null)
			{
				created(pool);
			}
		}
	}
}
