using UnityEngine;

// A trigger box before the cliff; its -right points down the jump.
public class DirectionTrigger : MonoBehaviour {

	public static DirectionTrigger Instance;

	void Awake ()
	{
		Instance = this;
	}

	void OnTriggerEnter (Collider other)
	{
		HuckItCharacterControllerNew skier = other.GetComponent<HuckItCharacterControllerNew> ();
		if (skier == null || skier.IsReadyForJump)
			return;
		skier.ReadyForJump ();
		InGameView.instance.ToggleJumpButtonGlow (true);
		InGameView.instance.BlinkJump ();
		InGameView.instance.OnLeftDirection ();
	}
}
