/*
 * Adds name-based Spawn overloads to SpawnPool that look the prefab up in its prefabs table and
 * return null, spawning nothing, when the name is unknown.
 */
using UnityEngine;

public static class PoolManagerExtensions
{
	public static Transform Spawn(this SpawnPool value, string name, Vector3 pos, Quaternion rot)
	{
		if(value.prefabs.ContainsKey(name))
		{
			return value.Spawn(value.prefabs[name], pos, rot);
		}
		return null;
	}
	
	public static Transform Spawn (this SpawnPool value, string name)
	{
		if(value.prefabs.ContainsKey(name))
		{
			return value.Spawn(value.prefabs[name]);
		}
		return null;
	}
}
