using UnityEngine;
using System.Collections.Generic;

// The bonus track: rows of obstacles and wax come up from this object's position, past the
// player, at speed units per second, and go back to the pool above despawnY. Each row keeps one
// lane free of obstacles; obstacleProbability is the number of obstacle tries per row.
public class TrackMovement : MonoBehaviour {

	public static TrackMovement instance;

	public float speed = 5f;
	public int obstacleProbability = 1;
	public Transform obstacle;
	public Transform[] waxes;
	public float[] lanes = { -2f, 0f, 2f };
	public float rowGap = 3f;
	public float waxChance = 0.5f;
	public float despawnY = 7f;

	private float travelled;
	private List<Transform> items = new List<Transform> ();

	void Awake ()
	{
		instance = this;
	}

	void Update ()
	{
		if (PlayerMovement.isGameOver)
			return;
		float step = speed * Time.deltaTime;
		travelled += step;
		if (travelled >= rowGap) {
			travelled -= rowGap;
			SpawnRow ();
		}
		for (int i = items.Count - 1; i >= 0; i--) {
			Transform item = items [i];
			// Picked-up wax was already despawned by the player.
			if (!PoolManager.Pools ["BonusRound"].IsSpawned (item)) {
				items.RemoveAt (i);
				continue;
			}
			item.position += Vector3.up * step;
			if (item.position.y > despawnY) {
				PoolManager.Pools ["BonusRound"].Despawn (item);
				items.RemoveAt (i);
			}
		}
	}

	void SpawnRow ()
	{
		int free = Random.Range (0, lanes.Length);
		int used = 1 << free;
		for (int i = 0; i < obstacleProbability; i++) {
			int lane = Random.Range (0, lanes.Length);
			if ((used & (1 << lane)) != 0)
				continue;
			used |= 1 << lane;
			// A blue-wax shield leaves a passed obstacle as a trigger; a reused one is solid again.
			Spawn (obstacle, lane).GetComponent<Collider2D> ().isTrigger = false;
		}
		if (Random.Range (0f, 1f) < waxChance)
			Spawn (waxes [Random.Range (0, waxes.Length)], free);
	}

	Transform Spawn (Transform prefab, int lane)
	{
		Vector3 position = transform.position + Vector3.right * lanes [lane];
		Transform item = PoolManager.Pools ["BonusRound"].Spawn (prefab, position, Quaternion.identity);
		items.Add (item);
		return item;
	}
}
