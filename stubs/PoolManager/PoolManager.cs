// Stand-in for PathologicalGames' PoolManager: named pools that copy registered prefabs on Spawn and keep
// despawned copies, switched off, for reuse. A pool is a component on its own object in the scene.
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
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		/// <summary>The pool of that name, made empty on first use in each scene (a SpawnPool is an object of
		/// its scene: its registered prefabs and coroutines don't carry into the next one).</summary>
		public SpawnPool this[string poolName]
		{
			get
			{
				SpawnPool pool;
				if (!pools.TryGetValue(poolName, out pool) || pool == null)
					pools[poolName] = pool = new GameObject(poolName).AddComponent<SpawnPool>();
				return pool;
			}
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		readonly Dictionary<string, List<Transform>> idle = new Dictionary<string, List<Transform>>();
		readonly Dictionary<Transform, string> spawned = new Dictionary<Transform, string>(ReferenceEqualityComparer.Instance);

		/// <summary>Registers (or replaces) the prefab that Spawn(prefabName) copies; the host calls this.</summary>
		public void AddPrefab(string prefabName, GameObject prefab) { prefabs[prefabName] = prefab; }

		/// <summary>A reused or new copy of the prefab, active, at the scene root. A name not registered
		/// falls back to Resources.Load(prefabName).</summary>
		public Transform Spawn(string prefabName)
		{
			return Spawn(prefabName, null, null);
		}

		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
		{
			return Spawn(prefabName, (Vector3?)pos, (Quaternion?)rot);
		}

		Transform Spawn(string prefabName, Vector3? pos, Quaternion? rot)
		{
			Transform t = null;
			List<Transform> list;
			if (idle.TryGetValue(prefabName, out list))
			{
				list.RemoveAll(x => x == null);
				if (list.Count > 0) { t = list[list.Count - 1]; list.RemoveAt(list.Count - 1); }
			}
			if (t == null)
			{
				GameObject prefab;
				if (!prefabs.TryGetValue(prefabName, out prefab) || prefab == null) prefab = Resources.Load(prefabName) as GameObject;
				if (prefab == null)
				{
					Debug.LogError("SpawnPool: no prefab named " + prefabName);
					return null;
				}
				List<Transform> dead = new List<Transform>();
				foreach (Transform s in spawned.Keys) if (s == null) dead.Add(s);
				foreach (Transform s in dead) spawned.Remove(s);
				GameObject go = (GameObject)(pos.HasValue ? Object.Instantiate(prefab, pos.Value, rot.Value) : Object.Instantiate(prefab));
				t = go.transform;
			}
			t.parent = null;
			if (pos.HasValue) t.position = pos.Value;
			if (rot.HasValue) t.rotation = rot.Value;
			spawned[t] = prefabName;
			t.gameObject.SetActive(true);
			return t;
		}

		/// <summary>Switches the instance off and keeps it for the next Spawn of its prefab.</summary>
		public void Despawn(Transform instance)
		{
			string prefabName;
			if (instance == null || !spawned.TryGetValue(instance, out prefabName))
			{
				Debug.LogWarning("SpawnPool: " + (instance == null ? "null" : instance.name) + " was not spawned by this pool");
				return;
			}
			spawned.Remove(instance);
			instance.gameObject.SetActive(false);
			instance.parent = null;
			List<Transform> list;
			if (!idle.TryGetValue(prefabName, out list)) idle[prefabName] = list = new List<Transform>();
			list.Add(instance);
		}

		public bool IsSpawned(Transform instance)
		{
			return instance != null && spawned.ContainsKey(instance);
		}
	}
}
