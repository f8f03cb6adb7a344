using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's object pools by name: People, Gui, Environment and Audio.
/// </summary>
public class SpawnManager : UnitySingletonNonPersistent<SpawnManager>
{
	Dictionary<string, Pool> _pools = new Dictionary<string, Pool>();

	/// <summary>
	/// A pool is made on first use.
	/// </summary>
	public Pool GetPool(string name)
	{
		Pool pool;
		if (!_pools.TryGetValue(name, out pool))
		{
			GameObject root = new GameObject(name);
			root.transform.parent = transform;
			pool = new Pool(root.transform);
			_pools.Add(name, pool);
		}
		return pool;
	}
}

/// <summary>
/// Reuses the objects given back to it. Each object it makes carries a PoolObjectConfig naming its
/// prefab; a reused one is marked dirty, so its scripts know to start afresh.
/// </summary>
public class Pool
{
	Transform _root;
	List<GameObject> _free = new List<GameObject>();

	public Pool(Transform root)
	{
		_root = root;
	}

	/// <summary>
	/// A free copy of prefab, or a new one, active under parent at the world position pos. A null
	/// prefab gives null.
	/// </summary>
	public GameObject Create(GameObject prefab, Transform parent, Vector3 pos, Quaternion rot)
	{
		if (prefab == null)
		{
			return null;
		}
		_free.RemoveAll(delegate(GameObject free) { return free == null; });
		GameObject go = _free.Find(delegate(GameObject free) { return free.GetComponent<PoolObjectConfig>().Prefab == prefab; });
		PoolObjectConfig config;
		if (go != null)
		{
			_free.Remove(go);
			config = go.GetComponent<PoolObjectConfig>();
			config.IsDirty = true;
		}
		else
		{
			go = Object.Instantiate(prefab, pos, rot) as GameObject;
			config = go.GetComponent<PoolObjectConfig>();
			if (config == null)
			{
				config = go.AddComponent<PoolObjectConfig>();
			}
			config.Prefab = prefab;
			config.IsDirty = false;
		}
		go.transform.parent = parent;
		go.transform.position = pos;
		go.transform.rotation = rot;
		go.SetActive(true);
		return go;
	}

	/// <summary>
	/// Deactivates a pooled object and keeps it for reuse; one the pool did not make is destroyed.
	/// </summary>
	public void Destroy(GameObject go)
	{
		if (go == null)
		{
			return;
		}
		if (go.GetComponent<PoolObjectConfig>() == null)
		{
			Object.Destroy(go);
			return;
		}
		go.SetActive(false);
		go.transform.parent = _root;
		if (!_free.Contains(go))
		{
			_free.Add(go);
		}
	}
}
