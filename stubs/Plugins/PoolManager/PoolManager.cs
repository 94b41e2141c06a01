// Plain stand-in for PathologicalGames' PoolManager and SpawnPoolsDict: the scene's spawn pools by name.
// A pool destroyed with its object no longer counts.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> mPools = new Dictionary<string, SpawnPool>();

		public bool ContainsKey(string poolName)
		{
			SpawnPool pool;
			return mPools.TryGetValue(poolName, out pool) && pool != null;
		}

		// Makes a GameObject "<poolName>Pool" holding a new SpawnPool, which registers itself in its Awake.
		public SpawnPool Create(string poolName)
		{
			GameObject owner = new GameObject(poolName + "Pool");
			return owner.AddComponent<SpawnPool>();
		}

		internal void Add(SpawnPool pool)
		{
			// A second pool of the same name replaces the first here; PoolManager logs an error
			// and keeps the first.
			mPools[pool.poolName] = pool;
		}

		internal void Remove(SpawnPool pool)
		{
			SpawnPool known;
			if (mPools.TryGetValue(pool.poolName, out known) && ReferenceEquals(known, pool)) mPools.Remove(pool.poolName);
		}
	}
}
