// Stand-in for the PoolManager add-on (PathologicalGames): named pools of prefab instances that are
// reused after they are despawned.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName;
		public List<Transform> prefabs = new List<Transform>();
		public int preloadAmount = 1;
		readonly List<(Transform prefab, Transform instance)> instances = new List<(Transform, Transform)>();

		/// <summary>Registers the pool and preloads despawned instances of each prefab.</summary>
		void Awake()
		{
			PoolManager.Pools[poolName] = this;
			foreach (var prefab in prefabs)
			{
				var preloaded = Enumerable.Range(0, preloadAmount).Select(i => Spawn(prefab)).ToList();
				preloaded.ForEach(Despawn);
			}
		}

		public Transform Spawn(string prefabName) => Spawn(prefabs.First(p => p.name == prefabName));
		public Transform Spawn(Transform prefab) => Spawn(prefab, Vector3.zero, Quaternion.identity);

		/// <summary>Reuses a despawned instance or makes one, places it, and only then activates it.</summary>
		public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
		{
			var instance = instances.FirstOrDefault(i => i.prefab == prefab && !i.instance.gameObject.activeSelf).instance;
			if (instance == null)
			{
				var go = Clone(prefab.gameObject);
				go.active = false;
				instance = go.transform;
				instances.Add((prefab, instance));
			}
			instance.parent = transform;
			instance.position = position;
			instance.rotation = rotation;
			instance.gameObject.SetActive(true);
			return instance;
		}

		public void Despawn(Transform instance)
		{
			instance.gameObject.SetActive(false);
			instance.parent = transform;
		}

		public void DespawnAll()
		{
			foreach (var i in instances.Where(i => i.instance.gameObject.activeSelf).ToList()) Despawn(i.instance);
		}
	}
}
