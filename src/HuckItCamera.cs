using UnityEngine;

// Follows its target from behind and above, facing the target's heading, farther or nearer as the
// camera slider (InGameView.camSliderValue) stands above or below its default. In the air and on the
// ragdoll the heading is frozen, so flips and spins do not swing the camera.
public class HuckItCamera : MonoBehaviour {

	public static HuckItCamera Instance;

	public bool start;
	public Vector3 offset = new Vector3 (0f, 2f, -6f);
	public float defaultSliderValue = 0.4372549f;
	public float followSpeed = 5f;
	public float raceLandFollowSpeed = 1.5f;
	public float shakeAmount = 0.05f;

	public bool isShaking { get; private set; }

	private Transform target;
	private bool inAirFollow;
	private bool ragdoll;
	private float currentFollowSpeed;
	private Vector3 heading = Vector3.forward;

	void Awake ()
	{
		Instance = this;
		currentFollowSpeed = followSpeed;
	}

	public void SetCameraTarget (Transform camTarget)
	{
		target = camTarget;
		ragdoll = false;
	}

	public void SetRagdollCamera (Transform pelvis)
	{
		target = pelvis;
		ragdoll = true;
	}

	public void ToggleInAirCamFollow (bool inAir)
	{
		inAirFollow = inAir;
	}

	public void LandInRaceMode ()
	{
		currentFollowSpeed = raceLandFollowSpeed;
	}

	public void ResetLandInRaceMode ()
	{
		currentFollowSpeed = followSpeed;
	}

	public void StartShaking ()
	{
		isShaking = true;
	}

	public void StopShaking ()
	{
		isShaking = false;
	}

	void LateUpdate ()
	{
		if (!start || target == null)
			return;
		if (!inAirFollow && !ragdoll) {
			Vector3 forward = target.forward;
			forward.y = 0f;
			if (forward.sqrMagnitude > 0.01f)
				heading = forward.normalized;
		}
		Vector3 wanted = target.position + Quaternion.LookRotation (heading, Vector3.up) * offset * (1f + InGameView.camSliderValue - defaultSliderValue);
		transform.position = Vector3.Lerp (transform.position, wanted, currentFollowSpeed * Time.deltaTime);
		Vector3 look = target.position - transform.position;
		if (look.sqrMagnitude > 0.0001f)
			transform.rotation = Quaternion.LookRotation (look, Vector3.up);
		if (isShaking)
			transform.position += new Vector3 (Random.Range (-1f, 1f), Random.Range (-1f, 1f), 0f) * shakeAmount;
	}
}
