using UnityEngine;

/// <summary>
/// Forwards trigger contacts from the separate wax collider to the player.
/// </summary>
public class PlayerWaxCollider : MonoBehaviour {

	public PlayerMovement player;
    // Use this for initialization
    void Start() {

    }
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		player.PickUpCollidedWax (other);
	}
}
