/*
 * Each pad reports the skier entering (true) and leaving (false) its trigger through the static
 * event of its zone, so listeners subscribe per zone type, not per pad. Practice pads also
 * subscribe to GameManager's disablePracticeModeCollider and switch themselves off when it fires.
 */
using UnityEngine;

public class LandingPad : MonoBehaviour {

	public enum LandingZone { None, D1, D2, D3, Race, Practice }

	public LandingZone landingZone;

	public delegate void OnLandingZone (bool isOnZone);
	public static event OnLandingZone onD1;
	public static event OnLandingZone onD2;
	public static event OnLandingZone onD3;
	public static event OnLandingZone onRaceCheckPoint;
	public static event OnLandingZone onPracticeLandingZone;

	void OnEnable ()
	{
		if (landingZone == LandingZone.Practice)
			GameManager.disablePracticeModeCollider += TurnOff;
	}

	void OnDisable ()
	{
		// Unsubscribing does no harm for pads that never subscribed, so it needs no zone check.
		GameManager.disablePracticeModeCollider -= TurnOff;
	}

	void TurnOff ()
	{
		gameObject.SetActive (false);
	}

	// Hides the pad's marks (its children) and stops its trigger, so a hidden pad scores nothing.
	public void ToggleLandingPad (bool show)
	{
		foreach (Transform child in transform)
			child.gameObject.SetActive (show);
		GetComponent<BoxCollider> ().enabled = show;
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.GetComponent<HuckItCharacterControllerNew> () != null)
			Raise (true);
	}

	void OnTriggerExit (Collider other)
	{
		if (other.GetComponent<HuckItCharacterControllerNew> () != null)
			Raise (false);
	}

	void Raise (bool isOnZone)
	{
		// The event is copied to a local before the null check. A None zone raises nothing.
		OnLandingZone zoneEvent = null;
		switch (landingZone) {
		case LandingZone.D1: zoneEvent = onD1; break;
		case LandingZone.D2: zoneEvent = onD2; break;
		case LandingZone.D3: zoneEvent = onD3; break;
		case LandingZone.Race: zoneEvent = onRaceCheckPoint; break;
		case LandingZone.Practice: zoneEvent = onPracticeLandingZone; break;
		}
		if (zoneEvent != null)
			zoneEvent (isOnZone);
	}
}
