// Plain stand-in for PathologicalGames' SpawnPool: Spawn instantiates the prefab at the position and rotation
// under the pool's object (no instances are kept for reuse).
using UnityEngine;

namespace PathologicalGames
{
	public sealed class SpawnPool : MonoBehaviour
	{
		public string poolName = "";

		void Awake()
		{
			if (poolName == "") poolName = name.Replace("Pool", "").Replace("(Clone)", "");
			PoolManager.Pools.Add(this);
		}

		void OnDestroy()
		{
			PoolManager.Pools.Remove(this);
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			Transform inst = Object.Instantiate(prefab, pos, rot);
			inst.SetParent(transform);
			return inst;
		}
	}
}
