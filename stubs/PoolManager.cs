// Stand-in for the PoolManager library: named pools that spawn copies of prefabs under themselves and take them
// back (deactivated) for reuse.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
	public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}

public class SpawnPool : MonoBehaviour
{
	// Defaults to the object's name.
	public string poolName;
	readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
	readonly HashSet<Transform> spawned = new HashSet<Transform>();

	void Awake()
	{
		if (string.IsNullOrEmpty(poolName)) poolName = name;
		PoolManager.Pools[poolName] = this;
	}

	// Reuses a despawned copy of the prefab, or makes a new one.
	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
	{
		Transform t = null;
		foreach (KeyValuePair<Transform, Transform> p in prefabOf)
			if (p.Value == prefab && p.Key != null && !spawned.Contains(p.Key)) { t = p.Key; break; }
		if (t == null)
		{
			t = Instantiate(prefab);
			t.parent = transform;
			prefabOf[t] = prefab;
		}
		t.position = pos;
		t.rotation = rot;
		spawned.Add(t);
		t.gameObject.SetActive(true);
		return t;
	}

	public bool IsSpawned(Transform t) { return spawned.Contains(t); }

	public void Despawn(Transform t)
	{
		spawned.Remove(t);
		t.gameObject.SetActive(false);
	}
}
