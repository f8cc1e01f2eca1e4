/*
 * Each public method sets one trigger, bool or float by name on the skier's Animator, so these
 * names must match that Animator's parameters. The Animator is found on first use and then cached.
 */
using UnityEngine;

// Sets the parameters of the Animator on the skier model in use.
public class HuckItAnimationController : MonoBehaviour {

	public static HuckItAnimationController Instance;

	private Animator animator;

	void Awake ()
	{
		Instance = this;
	}

	/// <summary>
	/// Looked up on first access rather than in Awake, so HuckItCharacterControllerNew.instance
	/// must be set by then. The cached Animator is reused until it is destroyed.
	/// </summary>
	private Animator Skier {
		get {
			if (animator == null)
				animator = HuckItCharacterControllerNew.instance.innerHuckItCharacter.GetComponentInChildren<Animator> ();
			return animator;
		}
	}

	public void InitialStart () { Skier.SetTrigger ("InitialStart"); }
	public void StartSki () { Skier.SetTrigger ("StartSki"); }
	public void Idle (bool isIdle) { Skier.SetBool ("Idle", isIdle); }
	public void Jump () { Skier.SetTrigger ("Jump"); }
	public void SmallJump () { Skier.SetTrigger ("SmallJump"); }
	public void SmallJumpLand () { Skier.SetTrigger ("SmallJumpLand"); }
	public void WrongJump () { Skier.SetTrigger ("WrongJump"); }
	public void Land () { Skier.SetTrigger ("Land"); }
	public void InAirHandMoveStart () { Skier.SetBool ("InAirHandMove", true); }
	public void InAirHandMoveStop () { Skier.SetBool ("InAirHandMove", false); }
	public void SetTiltFactor (float tilt) { Skier.SetFloat ("Tilt", tilt); }
	public void ResetTilt () { Skier.SetFloat ("Tilt", 0f); }
	public void CompleteRaceMode () { Skier.SetTrigger ("CompleteRaceMode"); }
}
