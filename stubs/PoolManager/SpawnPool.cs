// Stand-in for the PoolManager plug-in's SpawnPool and PrefabPool: despawned instances are kept
// inactive and reused by the next Spawn of the same prefab.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This stub has no instance limit and never culls despawned instances, whereas PoolManager's
/// PrefabPool can do both through its limitInstances and cullDespawned settings.
/// </summary>
public class PrefabPool
{
	public Transform prefab;
	public int preloadAmount;
	internal readonly List<Transform> despawned = new List<Transform>();

	public PrefabPool(Transform prefab) { this.prefab = prefab; }
}

public class SpawnPool : MonoBehaviour
{
	public Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
	readonly List<PrefabPool> pools = new List<PrefabPool>();

	public void CreatePrefabPool(PrefabPool pool)
	{
		pools.Add(pool);
		prefabs[pool.prefab.name] = pool.prefab;
		for (int i = 0; i < pool.preloadAmount; i++) Despawn(Spawn(pool.prefab));
	}

	PrefabPool PoolOf(string prefabName)
	{
		foreach (PrefabPool p in pools)
			if (p.prefab.name == prefabName) return p;
		return null;
	}

	public Transform Spawn(Transform prefab)
	{
		return Spawn(prefab, Vector3.zero, new Quaternion());
	}

	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
	{
		PrefabPool pool = PoolOf(prefab.name);
		if (pool == null) CreatePrefabPool(pool = new PrefabPool(prefab));
		pool.despawned.RemoveAll(t => t == null);
		Transform instance;
		if (pool.despawned.Count > 0)
		{
			instance = pool.despawned[0];
			pool.despawned.RemoveAt(0);
		}
		else
		{
			instance = (Transform)Instantiate(prefab);
		}
		instance.parent = transform;
		instance.localPosition = pos;
		instance.gameObject.SetActive(true);
		return instance;
	}

	public void Despawn(Transform instance)
	{
		foreach (PrefabPool p in pools)
			if (p.despawned.Contains(instance)) return;
		instance.gameObject.SetActive(false);
		instance.parent = transform;
		PoolOf(NameOf(instance)).despawned.Add(instance);
	}

	/// <summary>Takes a scene instance into the pool of the named prefab.</summary>
	public void Add(Transform instance, string prefabName, bool despawn, bool parent)
	{
		instance.name = prefabName;
		if (parent) instance.parent = transform;
		if (despawn) Despawn(instance);
	}

	string NameOf(Transform instance)
	{
		string n = instance.name;
		return n.EndsWith("(Clone)") ? n.Substring(0, n.Length - 7) : n;
	}
}
