/*
 * Drives a skier each frame. Update reads tilt from the accelerometer and joystick input, sets
 * speed and heading, moves a CharacterController down the slope, and eases the visible model onto
 * the surface. It then checks for jumps, landings, crashes and aerial tricks. Jump state passes
 * through flags and delayed coroutines: DoLong or CheckForWrongJump sets isLongJump, CheckForJump
 * inside MoveCharacter applies the upward impulse, LongJumpDelay later sets isLongJumped, and
 * ControllLanding then watches for snow below to finish the jump. A crash swaps the animated model
 * for a ragdoll posed to match it. Static events report each stage to other code, and a live
 * tutorial, stored in PlayerPrefs, cuts Update short while an instruction is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One active skier per scene, reached through the static instance field that Awake sets.
/// </summary>
public class HuckItCharacterControllerNew : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake, so if more than one object carries this component, the last one to wake wins.
	/// </summary>
	public static HuckItCharacterControllerNew instance;
	public float rotateSpeed = 3;
	
	public Transform innerHuckItCharacter;
	public Transform innerHuckItCharacterFemale;
	public bool disableGrevity;
	
	/// <summary>
	/// Copied from jumpSpeed in Start and ChangeControllingValues, so it holds the value at that
	/// moment rather than following the property.
	/// </summary>
	public static float jumpSpeedStatic = 9f;
	/// <summary>
	/// In CliffJump mode with at least one SkiTuneAttempts, the getter returns a fixed 10. The
	/// setter still writes GlobalUtility.JumpFactor, so a value just set can read back as 10.
	/// </summary>
	public float jumpSpeed
	{
		get 
		{ 
			if(GlobalUtility.SkiTuneAttempts > 0 && GlobalUtility.gameMode == GameModes.CliffJump)
				return 10;
			else
				return GlobalUtility.JumpFactor; 
		}
		set{
			GlobalUtility.JumpFactor = value;
		}
	} 
	
	public static float gravityStatic = 108f;
	/// <summary>
	/// Same pattern as jumpSpeed: a fixed 80 in tuned CliffJump mode, otherwise
	/// GlobalUtility.Gravity, which the setter always writes.
	/// </summary>
	public float gravity
	{
		get 
		{
			if(GlobalUtility.SkiTuneAttempts > 0 && GlobalUtility.gameMode == GameModes.CliffJump)
			{
				return 80;
			}
			else
				return GlobalUtility.Gravity; 
		}
		set{
			GlobalUtility.Gravity = value;
		}
	} 
	
	public Curve speedIncreaseCurve;
	
	public GameObject huckItCharacterRagdoll;
	public GameObject huckItCharacterRagdollFemale;
	public Transform initialCamPosition;
	public Transform initialCamPositionFemale;
	
	/// <summary>
	/// Set only by SyncCharacterToRagdoll. Once true, Update returns at once and MoveCharacter no
	/// longer calls controller.Move.
	/// </summary>
	public bool isCrashed ;
	public bool IsReadyForJump 
	{
		get{return isReadyForJump;}
		set{isReadyForJump = value;}
	}
	
	public Transform localRotationBasePoint;
	
	/// <summary>
	/// Passed as the layer mask to the surface-alignment raycasts, so only those layers count as
	/// ground when tilting the model.
	/// </summary>
	public LayerMask ignoreRayCastMask = new LayerMask();
	
	[Range(0.1f, 10f)]
	public float speedIncreaseStep = 1f;
	[Range(0f, 1f)]
	public float iceFriction = 0.02f;
	/// <summary>
	/// Tilt dead zone. Input between -threshold and +threshold neither steers nor brakes, and
	/// ControlSpeed treats it as riding straight.
	/// </summary>
	public float accelerometerThreshold = 0.25f;
	
	[Range(0.1f, 10f)]
	public float raycastDistance = 0.2f;
	/// <summary>
	/// Becomes Time.timeScale during long and wrong jumps through ToggleSlowMotion.
	/// </summary>
	[Range(0.1f, 1f)]
	public float slowMotionTime;
	
	public ParticleSystem[] skiParticles;
	
	public ParticleSystem[] skiParticlesFemale;
	public ParticleSystem[] snowFlowers;
	public ParticleSystem[] snowFlowersFemale;
	public ParticleSystem[] landSnowFlowers;
	public ParticleSystem[] landSnowFlowersFemale;
	
	public GameObject crashParticlePrefab;
	
	public bool isDebug = false;
	
	public GameObject skiStripePrefab;
	
	public Transform leftFoot;
	public Transform leftFootFemale;
	public Transform rightFoot;
	public Transform rightFootFemale;
	
	public float joystickScaleSpeed = 1.7f;
	
	public bool isBoosted;
	
	/// <summary>
	/// Cap for the target speed, speedDisplacement. With AccFactor 20: tuned CliffJump gives 100;
	/// Race after the long jump while grounded gives 60 boosted or 40 unboosted; boosted and
	/// grounded otherwise gives 30; every other case, including airborne, gives 20.
	/// </summary>
	public float maxSpeed
	{
		get
		{
			if(GlobalUtility.SkiTuneAttempts > 0 && GlobalUtility.gameMode == GameModes.CliffJump)
				return 100f;
			else if(GlobalUtility.gameMode == GameModes.Race && longJumpCount > 0 && controller.isGrounded)
			{
				if(isBoosted)
					return GlobalUtility.AccFactor * 3;
				else
					return GlobalUtility.AccFactor * 2;
			}else if(isBoosted && controller.isGrounded)
			{
				return GlobalUtility.AccFactor * 1.5f;
			}else
			{
				return GlobalUtility.AccFactor;
			}
		}
	}
	
	private Transform thisTransform;
	
	internal bool isStartSking;
	
	public float smoothAccelerometerXInput;
	
	private Vector3 moveDirection = Vector3.zero;
	
	public CharacterController controller;
	
	/// <summary>
	/// Target speed. ControlSpeed, MoveCharacter, landing code and obstacle handlers change it, and
	/// speed eases toward it.
	/// </summary>
	private float speedDisplacement;
	
	/// <summary>
	/// Eased speed, multiplied into moveDirection while grounded.
	/// </summary>
	private float speed;
	
	private bool isReadyForJump ;
	public bool isLongJumpCommited ;
	
	public bool isLongJump;
	/// <summary>
	/// Starts at 0. DoLong requires it to be below 1, so only one long jump is taken per run. A
	/// value above 0 raises the race speed cap and allows joystick trick checks in Update.
	/// </summary>
	public int longJumpCount = 0;
	private bool isLongJumped;
	
	private bool isSmallJump;
	private bool isSmallJumped;
	/// <summary>
	/// Set to 1 by a small jump and reset 0.25 s after the small-jump landing. While it is 1,
	/// DoLong will not start either kind of jump.
	/// </summary>
	private int smallJumpCount;
	
	private bool isWrongJump;
	
	private bool isSkiJumpDone;
	
	public bool isJumpedInSkiMode;
	
	private float speedSmoothingFactor = 0.5f;
	
	/// <summary>
	/// Cleared by the first long or wrong jump, so wrong-jump detection runs at most once until the
	/// object is rebuilt.
	/// </summary>
	private bool checkForWrongJump = true;
	
	private RaycastHit hit = new RaycastHit();
	private RaycastHit hit2 = new RaycastHit();
	private Vector3 surfaceNormal;
	private Vector3 forwardRelativeToSurfaceNormal;
	
	private GameObject ragdollClone;
	
	private EasyJoystick joystick;
	private Vector2 joystickSpeed = new Vector2();
	
	public float accelerometerXInput
	{
		get
		{
			return Utility.GetAccelerationInput().x;
		}
	}
	
	public float accelerometerYInput
	{
		get
		{
			return Utility.GetAccelerationInput().y;
			
		}
	}
	
	private bool isApplyWindFactor;
	/// <summary>
	/// Input.acceleration.y from the previous call, used to detect a quick backward tilt.
	/// </summary>
	private float lastFrameAccelerometerInput;
	
	/// <summary>
	/// Model orientation at takeoff. CheckForCrashLand measures the landing yaw against its y
	/// angle.
	/// </summary>
	private Vector3 lastLongJumpEularAngles;
	
	private Vector3 windFactor = Vector3.zero;
	
	private float smoothWindForce = 0f;
	/// <summary>
	/// Scales the forward part of grounded motion. AddForwardResistance lowers it from 1 toward 0.4
	/// after a jump and nothing raises it again.
	/// </summary>
	private float forwardSpeedFactor = 1f;
	
	private float accInput;
	
	/// <summary>
	/// Static, so it is shared by every instance and outlives this object. DestroyAllSkids can
	/// clear it without an instance.
	/// </summary>
	public static List<GameObject> skiMarks = new List<GameObject>();
	
	/// <summary>
	/// True while the current pair of stripes is following the feet, which is from touchdown until
	/// the skier leaves the ground.
	/// </summary>
	private bool isSkiMarks = false;
	
	private GameObject currentLeftSkiMarks;
	private GameObject currentRightSkiMarks;
	
	private bool isLandedSuccessfully;
	private float speedInMph ;
	/// <summary>
	/// Cleared 0.2 s after a landing. That stops crash checks on snow contact and ends the
	/// PositionInRace loop.
	/// </summary>
	private bool isCheckForCrashLanding = true;
	
	public bool _isLiveTutorialPlaying = false;
	
	public bool isLandedSuccessInRaceModeBeforeEnds = false;
	private bool isLandedSuccessfullyInRaceMode = false;
	
	private string trickAppendText = string.Empty;
	
	public delegate void OnStartSking();
	public delegate void OnReadyForJump();
	public delegate void OnJump();
	public delegate void OnWrongJump();
	public delegate void OnLand();
	public delegate void OnChrash();
	
	public static event OnStartSking onStartSking;
	public static event OnReadyForJump onReadyForJump;
	public static event OnJump onJump;
	public static event OnWrongJump onWrongJump;
	public static event OnLand onLand;
	public static event OnChrash onChrash;
	
	/// <summary>
	/// Effects are on only when the "FX" preference is exactly 1. It defaults to 1 when the key is
	/// absent.
	/// </summary>
	private bool IsFxOn {
		get 
		{ 
			if(PlayerPrefs.GetInt("FX", 1) == 1)
				return true;
			else
				return false;
		}

	}
	
	/// <summary>
	/// Backed by the "LiveTutorialPlay" preference, which defaults to on. Once
	/// HideTutorialInstruction sets it false, that choice persists across sessions.
	/// </summary>
	public bool CanLiveTutorialBeingShow
	{
		get
		{
			if(PlayerPrefs.GetInt("LiveTutorialPlay", 1) == 1)
				return true;
			else
				return false;
		}
		
		set
		{
			if(value)
			{
				PlayerPrefs.SetInt("LiveTutorialPlay", 1);
			}else
			{
				PlayerPrefs.SetInt("LiveTutorialPlay", 0);
			}
		}
	}
	


	
	#region Monobehaviour Methods
	
	/// <summary>
	/// Runs before Start, so the male or female model is chosen before Start and Update read
	/// innerHuckItCharacter. The three FindChild calls need direct children with exactly those
	/// names, which CheckForTricks uses.
	/// </summary>
	void Awake()
	{
		instance = this;
		SetPlayerType();
		joystick = FindObjectOfType(typeof(EasyJoystick)) as EasyJoystick;

		temp = transform.FindChild("TempTest");
		rotRef = transform.FindChild("rotRef");
		flipRef = transform.FindChild("flipRef");
	}
	
	/// <summary>
	/// For a woman, destroys the male model and points every unsuffixed field at its female
	/// counterpart, so the rest of the class reads only the unsuffixed fields. Otherwise it
	/// destroys the female model. It must run before any other method reads these fields.
	/// </summary>
	public void SetPlayerType()
	{
		if(GlobalUtility.playerType == PlayerType.Woman)
		{
			Destroy(innerHuckItCharacter.gameObject);
			innerHuckItCharacter = innerHuckItCharacterFemale;
			initialCamPosition = initialCamPositionFemale;
			leftFoot = leftFootFemale;
			rightFoot = rightFootFemale;
			
			landSnowFlowers = landSnowFlowersFemale;
			
			skiParticles = skiParticlesFemale;
			snowFlowers = snowFlowersFemale;
			
			huckItCharacterRagdoll = huckItCharacterRagdollFemale;
		}else
		{
			Destroy(innerHuckItCharacterFemale.gameObject);
			innerHuckItCharacterFemale = null;
		}
		
		innerHuckItCharacter.gameObject.SetActive(true);
	}
	
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
	
	
	
	// Use this for initialization
	void Start () 
	{
		// controller is fetched here, so methods that use it depend on Start having run.
		// ForceCorrectCharacterRotation snaps the model to the slope at once, unlike the gradual
		// easing done each frame.
		controller = GetComponent<CharacterController>();
		thisTransform = transform;
		ReadyCharacterForSki();
		ForceCorrectCharacterRotation();
		SoundManager.instance.TurnOnSFXIfOff();
		// Snapshots the effective values, which already include the tuned CliffJump overrides.
		gravityStatic = gravity;
		jumpSpeedStatic = jumpSpeed;
		
		ToggleSlowMotion(false);
		// Particle state is checked every 0.25 s, starting after 0.5 s, rather than every frame.
		InvokeRepeating("CheckForParticle", 0.5f, 0.25f);
		speedSmoothingFactor = 0.5f;
		
		if(CanLiveTutorialBeingShow)
		{
			// During the tutorial the jump button stays disabled until PlayJumpTutorial turns it
			// back on.
			InGameView.instance.jumpButton.GetComponent<UIButton>().enabled = false;
		}
	}
	
	public void HideTiltInstructionOfInGame()
	{
		if(GlobalUtility.gameMode.Equals(GameModes.Practice))
			InGameView.instance.tiltInstruction.SetActive(false);
	}
	
	void Update()
	{
		// After a crash, or 3 s after the race checkpoint, all per-frame processing stops.
		if(isCrashed || isLandedSuccessfullyInRaceMode)
			return;
		if(isApplyWindFactor == false)
		{
			// Converts m/s to mph (×2.24) and scales by 0.35. For example, 40 m/s gives
			// 40×2.24×0.35 = 31.36, shown as "31 mph". The label tops out at "70 mph". It is not
			// updated while wind is applied, so it freezes during a jump.
			speedInMph = (int)(controller.velocity.magnitude * 2.24 * 0.35f);
			InGameView.instance.characterSpeedLabel.text = speedInMph <= 70 ? speedInMph.ToString() + " mph" : "70 mph";
		}
		
		if(isJumpedInSkiMode == false && VCAnalogJoystickBase.GetInstance("stick") != null)
		{
			// Reads the VC joystick named "stick" and scales it by joystickScaleSpeed. This
			// overwrites any value the EasyJoystick handlers stored.
			joystickSpeed = new Vector2(VCAnalogJoystickBase.GetInstance("stick").AxisX, VCAnalogJoystickBase.GetInstance("stick").AxisY) * joystickScaleSpeed;
			if(CanLiveTutorialBeingShow == false && longJumpCount > 0 )
			{
				if(joystickSpeed.x != 0f || joystickSpeed.y != 0f)
					CheckForTricks();
			}
		}
		
		// While a tutorial instruction is up, ControlSpeed and MoveCharacter do not run, so the
		// skier neither moves nor falls. Only steering, the swift-tilt jump and the in-air
		// rotation continue.
		if(_isLiveTutorialPlaying)
		{
			ControlCharacterInputRotation();
			if(isReadyForJump && longJumpCount < 1)
				CheckSwiftlyAccelerometerInput();
			
			if(isApplyWindFactor)
			{
				ApplyWindResistance();
			}
			return;
		}
		
		// Order matters: the target speed is updated before moving, the model is aligned after the
		// move, and landing is checked against the new position.
		ControlSpeed();
		
		MoveCharacter();
		
		CorrectCharacterFaceRelativeToSurface();
		
		ControlCharacterInputRotation();
		
		ControllLanding();
		
		// Wrong jumps are detected only above Easy difficulty.
		if(checkForWrongJump && GlobalUtility.difficulty > GameSetting.Easy)
		{
			CheckForWrongJump();
		}
		
		// Keyboard alternative to the jump button, limited to the single long jump.
		if(Input.GetKeyDown(KeyCode.Space))
		{
			if(longJumpCount < 1)
				DoLong();
		}
		
		if(isApplyWindFactor)
		{
			ApplyWindResistance();
		}
		
		CheckSwiftlyAccelerometerInput();
		
		CheckForSkiMarks();
		
		if(controller.isGrounded == false && CanLiveTutorialBeingShow == false)
			CheckForTricks();
		
		// After a completed ski jump, the landing spray turns off once velocity drops to 5 or
		// less. This needs at least two entries in landSnowFlowers.
		if(isSkiJumpDone)
		{
			if(landSnowFlowers[0].enableEmission || landSnowFlowers[1].enableEmission)
			{
				if(controller.velocity.magnitude <= 5f )
				{
					CheckForDisableLandParticle();
				}
			}
		}
	}
	
	/// <summary>
	/// CharacterController.Move raises this on contact. Touching snow during a run, while crash
	/// checks are active, tests the landing orientation. Touching a boulder or tree crashes at
	/// once, unless the skier has already crashed.
	/// </summary>
	void OnControllerColliderHit(ControllerColliderHit colliderHit)
	{
		if(colliderHit.gameObject.CompareTag("SnowTerrain") && !isCrashed && isCheckForCrashLanding && isStartSking)
		{
			CheckForCrashLand();
		}
		else if((colliderHit.gameObject.CompareTag("Boulder") || colliderHit.gameObject.CompareTag("Trees")))
		{
			if(!isCrashed)
				SyncCharacterToRagdoll();
		}
	}
	
	
	/// <summary>
	/// Ends the race. The boost button's collider is destroyed so it can no longer be pressed.
	/// moveDirection is cut to 5% and speed is zeroed. The temporary 0.05 in speedDisplacement only
	/// serves as that multiplier before being set to 0.
	/// </summary>
	public void ReachedToCheckpoint()
	{
		isLandedSuccessInRaceModeBeforeEnds = true;
		HuckItAnimationController.Instance.CompleteRaceMode();
		HuckItCamera.Instance.StopShaking();
		Destroy(InGameView.instance.boostButton.GetComponent<BoxCollider>());
		DoLanding();
		speedDisplacement = 0.05f;
		moveDirection *= speedDisplacement;
		speed = 0;
		speedDisplacement = 0f;
		isLongJumped = false;
		isWrongJump = false;
		
		StartCoroutine(LandedSuccessfullyInRaceMode());
	}
	
	/// <summary>
	/// After 3 s, freezes Update through isLandedSuccessfullyInRaceMode and removes all ski marks.
	/// </summary>
	IEnumerator LandedSuccessfullyInRaceMode()
	{
		yield return new WaitForSeconds(3f);
		isLandedSuccessfullyInRaceMode = true;
		DestroyAllSkiMarks();
	}
	
	/// <summary>
	/// isStartSking gates speed control, steering, race movement and both jump types, so nothing
	/// moves forward until this runs.
	/// </summary>
	public void StartSking()
	{
		HuckItAnimationController.Instance.StartSki();
		isStartSking = true;
		SetRandomWindFactor();
		if(onStartSking != null)
			onStartSking();
		StartCoroutine(PlayTiltTutorial());
	}
	
	/// <summary>
	/// Waits 3 s and then until grounded. ShowTutorialInstruction does nothing when the tutorial is
	/// off, but the "tiltDevice" child is activated either way.
	/// </summary>
	IEnumerator PlayTiltTutorial()
	{
		yield return new WaitForSeconds(3f);
		while(controller.isGrounded == false)
		{
			yield return null;
		}
		
		ShowTutorialInstruction("Tilt Your Device To Turn Left Or Right.");
		InGameView.instance.tutorialInstruction.transform.FindChild("tiltDevice").gameObject.SetActive(true);
		
	}
	
	#endregion
	
	#region Ready
	
	/// <summary>
	/// Starts the idle animation and points the camera at the initial camera position for the
	/// chosen model.
	/// </summary>
	private void ReadyCharacterForSki()
	{
		HuckItAnimationController.Instance.InitialStart();
		InitialStartCamera();
	}
	
	private void InitialStartCamera()
	{
		HuckItCamera.Instance.SetCameraTarget(initialCamPosition);
		HuckItCamera.Instance.start = true;
	}
	
	#endregion
	
	#region Movement
	
	private RaycastHit mch = new RaycastHit();
	private RaycastHit mch2 = new RaycastHit();
	
	/// <summary>
	/// Motion is recalculated only when grounded and the 100-unit downward raycast hits. In the
	/// air, the previous vector carries over and only gravity changes its y part.
	/// </summary>
	private void MoveCharacter()
	{
		if(controller.isGrounded)
		{
			if(Physics.Raycast(thisTransform.position, -thisTransform.up, out mch, 100))
			{
				// With the model aligned to the ground, this dot product stays small. Below 0.2
				// the skier is driven forward; otherwise the existing motion eases toward zero at
				// a rate of 2 per second.
				float dotForward = Vector3.Dot(mch.normal, innerHuckItCharacter.forward);
				if(GlobalUtility.gameMode == GameModes.Race && isStartSking)
				{
					// In Race mode outside the finish zone, after the long jump and unboosted, the
					// ground 5 units ahead is probed. If it is higher and the target speed is
					// above 1, the target drops by 1.25 per frame; otherwise it rises by 0.3. For
					// example, a target of 10 going uphill becomes 8.75.
					if(GameManager.Instance.currentLandingZone != LandingPad.LandingZone.Race)
					{
						if (longJumpCount > 0)
						{
							if(!isBoosted)
							{
								Physics.Raycast(innerHuckItCharacter.transform.position + innerHuckItCharacter.transform.forward * 5, -thisTransform.up, out mch2, 100);
								innerHuckItCharacter.localPosition = Vector3.zero;
								if(mch2.point.y - mch.point.y > 0 && speedDisplacement > 1.0f)
								{
									speedDisplacement -= 1.25f;
								}
								else
								{
									speedDisplacement += 0.3f;
								}
							}
						}
					}
					// The -0.25 upward component keeps the controller pressing into the slope
					// while it moves along the model's facing.
					moveDirection = innerHuckItCharacter.forward * forwardSpeedFactor + Vector3.up * -0.25f;
					moveDirection *= speed;
				}
				else
				{
					if(dotForward < 0.2f)
					{
						moveDirection = innerHuckItCharacter.forward * forwardSpeedFactor + Vector3.up * -0.25f;
						moveDirection *= speed;
					}
					else
					{
						moveDirection = Vector3.Lerp(moveDirection, Vector3.zero , 2 * Time.deltaTime);
					}
				}
			}
		}
		
		// Runs after the grounded recalculation so a jump's y velocity replaces the one just set.
		// Gravity is then taken off in the same frame.
		CheckForJump();
		
		if(disableGrevity == false)
			moveDirection.y -= gravity * Time.deltaTime;
		
		if(isCrashed == false)
			controller.Move(moveDirection * Time.deltaTime);
		
	}
	
	#endregion
	
	#region Ride
	
	/// <summary>
	/// Shared entry point for the jump button, Space and the swift tilt. Inside the ready zone it
	/// starts the single long jump; before it, a small hop. It only sets flags and starts timers;
	/// the impulse comes from CheckForJump on the next MoveCharacter.
	/// </summary>
	public void DoLong()
	{
		if(isWrongJump == false && controller.isGrounded)
		{
			if(isStartSking && longJumpCount < 1 && isReadyForJump && smallJumpCount == 0)
			{
				if(_isLiveTutorialPlaying)
					HideTutorialInstruction();
				
				if(CanLiveTutorialBeingShow)
					StartCoroutine(PlayJoystickTutorial());
				
				InGameView.instance.jumpButton.GetComponent<UIButton>().isEnabled = false;
				checkForWrongJump = false;
				isLongJump = true;
				longJumpCount ++;
				// Landing detection is armed only after 1 s (scaled time), so ControllLanding does
				// not take the takeoff surface for a landing.
				StartCoroutine(LongJumpDelay(1f));
				StartCoroutine(AddForwardResistance(0.5f));
				isApplyWindFactor = true;
				ToggleSlowMotion(true);
				HuckItCamera.Instance.ToggleInAirCamFollow(true);
				// Saves the takeoff orientation for the yaw check in CheckForCrashLand.
				lastLongJumpEularAngles = innerHuckItCharacter.eulerAngles;
			}
			else if(isStartSking && isReadyForJump == false && smallJumpCount == 0)
			{
				StartCoroutine(SmallJumpDelay(0.5f));
				isSmallJump = true;
				smallJumpCount = 1;
			}
		}
	}
	
	/// <summary>
	/// Marks the last tutorial step, so the next HideTutorialInstruction turns the tutorial off for
	/// good.
	/// </summary>
	IEnumerator PlayJoystickTutorial()
	{
		yield return new WaitForSeconds(0.5f);
		
		ShowTutorialInstruction("Use Joystick To Control Skier In Air.");
		InGameView.instance.PlayVideoTutorial();
		InGameView.instance.HideJoystickAndJumpButton();
		
		GlobalUtility.isLastStepOfTutorial = true;
		
	}
	
	/// <summary>
	/// Consumes the one-shot jump flags. Both jump kinds use the same jumpSpeed; only the long jump
	/// fires onJump and starts the in-air hand animation.
	/// </summary>
	private void CheckForJump()
	{
		if(isLongJump)
		{
			onJump();
			HuckItAnimationController.Instance.Jump();
			HuckItAnimationController.Instance.InAirHandMoveStart();
			moveDirection.y = jumpSpeed;
			isLongJump = false;
		}else if(isSmallJump)
		{
			moveDirection.y = jumpSpeed;
			HuckItAnimationController.Instance.SmallJump();
			isSmallJump = false;
		}
	}
	
	#endregion
	
	#region Controlling
	
	/// <summary>
	/// Steers on the ground after the start and before a successful landing, or in the air during a
	/// small hop inside the ready zone. Sensitivity is clamped to [threshold+0.05, 1]. With
	/// threshold 0.25, sensitivity 0.1 becomes 0.3, and a tilt of 0.9 gives 0.27, which turns
	/// 0.27×3 = 0.81° per call.
	/// </summary>
	private void ControlCharacterInputRotation()
	{
		if((controller.isGrounded && isStartSking && !isLandedSuccessfully) || (isReadyForJump && !controller.isGrounded && smallJumpCount == 1))
		{
			accInput = accelerometerXInput * Mathf.Clamp(InGameView.accSensitivityValue, accelerometerThreshold + 0.05f, 1);
			if(accInput > accelerometerThreshold || accInput < -accelerometerThreshold)
			{
				innerHuckItCharacter.Rotate(0, accInput * rotateSpeed, 0);
				
				if(SoundManager.instance != null)
					SoundManager.instance.SkiTurnFXPlay();
			}
			
			// Smoothed tilt that drives the lean animation. It moves toward accInput at
			// 3×deltaTime.
			smoothAccelerometerXInput = Mathf.Lerp(smoothAccelerometerXInput, accInput, Time.deltaTime * 3);
			HuckItAnimationController.Instance.SetTiltFactor(smoothAccelerometerXInput);
		}
	}
	
	/// <summary>
	/// Updates the target speed only until the ski jump is done. Turning past the dead zone can
	/// brake by iceFriction×80 per frame (1.6 at the default 0.02) when the mode test passes.
	/// Riding straight adds speedIncreaseStep per frame. Both results are clamped to [0, maxSpeed].
	/// </summary>
	private void ControlSpeed()
	{
		if(isStartSking)
		{
			if(isSkiJumpDone == false)
			{
				if(accelerometerXInput > accelerometerThreshold || accelerometerXInput < -accelerometerThreshold)
				{
					if((GlobalUtility.gameMode == GameModes.Race && longJumpCount < 0) || (GlobalUtility.gameMode == GameModes.CliffJump) )
						speedDisplacement = Mathf.Clamp(speedDisplacement - (iceFriction * 80), 0, maxSpeed);
				}
				else
				{
					speedDisplacement = Mathf.Clamp(speedDisplacement + speedIncreaseStep, 0, maxSpeed);
				}
			}
			
			// A boosted, grounded skier catches up at rate 10. Otherwise the rate is
			// speedSmoothingFactor: 0.5 at first, 3.5 after a landing.
			if(controller.isGrounded && isBoosted)
			{
				speed = Mathf.Lerp(speed, speedDisplacement, Time.deltaTime * 10f);
			}else
			{
				speed = Mathf.Lerp(speed, speedDisplacement, Time.deltaTime * speedSmoothingFactor);
			}
			
			ControlCameraShake();
			
		}
	}
	
	/// <summary>
	/// On the ground before the ski jump, shaking starts above speed 40 and stops below it; exactly
	/// 40 changes nothing. Shaking is always stopped in the air and inside the race landing zone.
	/// </summary>
	private void ControlCameraShake()
	{
		if(GameManager.Instance.currentLandingZone == LandingPad.LandingZone.Race)
		{
			HuckItCamera.Instance.StopShaking();
			return;
		}
		
		if(controller.isGrounded && isSkiJumpDone == false)
		{
			if(speed > 40 && !HuckItCamera.Instance.isShaking)
			{
				HuckItCamera.Instance.StartShaking();
			}
			else if(speed < 40 && HuckItCamera.Instance.isShaking)
			{
				HuckItCamera.Instance.StopShaking();
			}
		}
		else if(controller.isGrounded == false && HuckItCamera.Instance.isShaking)
		{
			HuckItCamera.Instance.StopShaking();
		}	
	}
	
	/// <summary>
	/// Casts from 0.2 above the pivot for raycastDistance+0.25, which reaches 0.25 below the pivot
	/// at the default 0.2. right × normal gives a forward along the surface that keeps the current
	/// heading. The model then eases toward that at rate 2 and sits 0.085 above the hit point.
	/// </summary>
	private void CorrectCharacterFaceRelativeToSurface()
	{
		if(Physics.Raycast(transform.position + (Vector3.up * 0.2f), -Vector3.up, out hit, raycastDistance + 0.25f, ignoreRayCastMask))
		{
			surfaceNormal = hit.normal;
			
			forwardRelativeToSurfaceNormal = Vector3.Cross(innerHuckItCharacter.right, surfaceNormal);
			
			Quaternion rotationTarget = Quaternion.LookRotation(forwardRelativeToSurfaceNormal, surfaceNormal);
			
			innerHuckItCharacter.rotation = Quaternion.Lerp(innerHuckItCharacter.rotation, rotationTarget, Time.deltaTime * 2 );
			
			innerHuckItCharacter.transform.localPosition = new Vector3(0, hit.point.y - transform.position.y + 0.085f, 0);
			
		}
	}
	
	/// <summary>
	/// Same test and target as CorrectCharacterFaceRelativeToSurface, but it sets the rotation at
	/// once. Start uses it so the first frame is already aligned.
	/// </summary>
	private void ForceCorrectCharacterRotation()
	{
		if(Physics.Raycast(transform.position + (Vector3.up * 0.2f), -Vector3.up, out hit, raycastDistance + 0.25f, ignoreRayCastMask))
		{
			surfaceNormal = hit.normal;
			
			forwardRelativeToSurfaceNormal = Vector3.Cross(innerHuckItCharacter.right, surfaceNormal);
			
			Quaternion rotationTarget = Quaternion.LookRotation(forwardRelativeToSurfaceNormal, surfaceNormal);
			
			innerHuckItCharacter.rotation = rotationTarget;
			
			innerHuckItCharacter.transform.localPosition = new Vector3(0, hit.point.y - transform.position.y + 0.085f, 0);
			
		}
	}
	
	private Transform flipRef;
	private Transform rotRef;
	private Transform temp;
	
	
	/// <summary>
	/// Once landing detection is armed, a hit tagged SnowTerrain within raycastDistance below ends
	/// the jump. In Race mode a restart is queued; otherwise DoLanding runs, the target speed
	/// becomes 0 and isSkiJumpDone stops ControlSpeed from adding speed, so the skier slows at the
	/// faster 3.5 easing.
	/// </summary>
	private void ControllLanding()
	{
		if(isLongJumped || isWrongJump)
		{
			if(Physics.Raycast(transform.position, -Vector3.up, out hit2, raycastDistance))
			{
				if(hit2.transform.tag == "SnowTerrain")
				{
					ToggleSlowMotion(false);
					if(!isCrashed)
						HuckItCamera.Instance.ToggleInAirCamFollow(false);
					
					if(GameManager.Instance.gameMode == GameModes.Race)
					{
						StartCoroutine(RestartSkiRun(1.00f));
						HuckItCamera.Instance.LandInRaceMode();
					}else
					{
						DoLanding();
						speedDisplacement = 0;
						isSkiJumpDone = true;
					}
					
					if(SoundManager.instance != null)
						SoundManager.instance.SkiTurnFXPlay();
					
					isApplyWindFactor = false;
					isLongJumped = false;
					isWrongJump = false;
					
					speedSmoothingFactor = 3.5f;
					
					HuckItAnimationController.Instance.Land();
					HuckItAnimationController.Instance.InAirHandMoveStop();
					
					if(IsFxOn == true)
					foreach(ParticleSystem partcle in landSnowFlowers)
					{
						partcle.enableEmission = true;
					}
					
				}
			}
		}
		else if(isSmallJumped)
		{
			if(Physics.Raycast(transform.position, -Vector3.up, out hit2, raycastDistance))
			{
				if(hit2.transform.tag == "SnowTerrain")
				{
					HuckItAnimationController.Instance.SmallJumpLand();
					
					isSmallJumped = false;
					StartCoroutine(SmallJumpLandDelay(0.25f));
				}
			}
		}
	}
	
	IEnumerator SmallJumpLandDelay(float time)
	{
		yield return new WaitForSeconds(time);
		smallJumpCount = 0;
	}
	
	/// <summary>
	/// Leaving the ground inside the ready zone without jumping, for example by riding off the lip,
	/// counts as a wrong jump. Setting y to 0.00001 cancels the downward velocity. Update calls
	/// this only above Easy, so the inner test always holds for it: isLongJump is set, and on the
	/// next frame CheckForJump replaces that y with jumpSpeed.
	/// </summary>
	private void CheckForWrongJump()
	{
		if(controller.isGrounded == false && isReadyForJump == true && isLongJump == false && smallJumpCount == 0)
		{
			InGameView.instance.jumpButton.GetComponent<UIButton>().isEnabled = false;
			StartCoroutine(WrongJumpDelay(0.5f));
			moveDirection.y = 0.00001f;
			checkForWrongJump = false;
			
			if(GlobalUtility.difficulty > GameSetting.Easy)
			{
				isLongJump = true;
				lastLongJumpEularAngles = innerHuckItCharacter.eulerAngles;
				longJumpCount ++;
			}
			
			HuckItAnimationController.Instance.WrongJump();
			
			StartCoroutine(LongJumpDelay(1f));
			StartCoroutine(AddForwardResistance(0.5f));
			
			isApplyWindFactor = true;
			ToggleSlowMotion (true);
			
			HuckItCamera.Instance.ToggleInAirCamFollow (true);
			
			if (onWrongJump != null) {
				onWrongJump ();
			}
		}
	}
	
	#region Landing
	
	/// <summary>
	/// isLandedSuccessfully stops ground steering, snow spray and tree crashes. Unless crashed, a
	/// coroutine ends crash checks 0.2 s later.
	/// </summary>
	private void DoLanding()
	{
		isLandedSuccessfully = true;
		if(onLand != null)
			onLand();
		if(!isCrashed)
			StartCoroutine(DisableCrashLandingByDelay(0.2f));
	}
	
	#endregion
	
	/// <summary>
	/// Moves the crash effect to the skier and plays it, hides the animated model and activates the
	/// ragdoll under this transform. Its bones are posed to match the model, then a 0.5 forward
	/// impulse goes to the pelvis, which must exist at "Bip001/Bip001 Pelvis". The UI changes run
	/// only when onChrash has subscribers.
	/// </summary>
	public void SyncCharacterToRagdoll()
	{
		crashParticlePrefab.GetComponent<ParticleSystem>().Play();
		crashParticlePrefab.transform.position = thisTransform.position;
		crashParticlePrefab.transform.rotation = thisTransform.rotation;
		isCrashed = true;
		isApplyWindFactor = false;
		
		speedDisplacement = 0;
		
		
		innerHuckItCharacter.gameObject.SetActive(false);
		huckItCharacterRagdoll.SetActive(true);
		
		ragdollClone = huckItCharacterRagdoll;

		ragdollClone.transform.parent = transform;
		ragdollClone.transform.localPosition = Vector3.zero;
		ragdollClone.transform.rotation = innerHuckItCharacter.rotation;
		
		HuckItCamera.Instance.SetRagdollCamera( ragdollClone.transform.Find ("Bip001/Bip001 Pelvis").transform );
		
		CopyTransforms(innerHuckItCharacter, ragdollClone.transform);
		
		ragdollClone.transform.Find("Bip001/Bip001 Pelvis").GetComponent<Rigidbody>().AddForce(thisTransform.forward * 0.5f ,ForceMode.Impulse);
		
		HuckItCamera.Instance.StopShaking();
		
		if(SoundManager.instance != null)
		SoundManager.instance.CrashFXPlay();
		
		InGameView.instance.jumpButton.GetComponent<UIButton>().isEnabled = false;
		if(onChrash != null)
		{
			onChrash();
			InGameView.instance.touchToStart.SetActive(false);
			InGameView.instance.characterViewCamera.depth = 0;
			InGameView.instance.touchToReset.SetActive(true);
		}
	}
	
	/// <summary>
	/// Copies local position, rotation and scale recursively. Children are matched by name among
	/// direct children only; unmatched ones and their subtrees are skipped, and a null on either
	/// side stops that branch.
	/// </summary>
	private void CopyTransforms(Transform src, Transform dest) 
	{
		if(!src) return;
		if(!dest) return;
		dest.localPosition	=	src.localPosition;
		dest.localRotation	=	src.localRotation;
		dest.localScale		=	src.localScale;
		
		foreach (Transform child in src)
		{
			Transform c = dest.Find(child.name);
			if(c)
			{
				CopyTransforms(child, c);
			}
		}
	}
	
	/// <summary>
	/// Shifts the x and z components of the rotation quaternion by 20×deltaTime, against the sign
	/// of each tilt past the dead zone, then slerps toward the result.
	/// </summary>
	private void ControlInAir()
	{
		float accInputX = accelerometerXInput * Mathf.Clamp(InGameView.accSensitivityValue, accelerometerThreshold + 0.05f, 1);
		
		float accInputY = accelerometerYInput * Mathf.Clamp(InGameView.accSensitivityValue, accelerometerThreshold + 0.05f, 1);
		
		Quaternion target = innerHuckItCharacter.rotation;
		
		if(accInputX > accelerometerThreshold || accInputX < -accelerometerThreshold)
		{
			target.x = innerHuckItCharacter.rotation.x + (accInputX > 0 ? -1 : 1) * 20 * Time.deltaTime;
		}
		
		if(accInputY > accelerometerThreshold || accInputY < -accelerometerThreshold)
		{
			target.z = innerHuckItCharacter.rotation.z + (accInputY > 0 ? -1 : 1) * 20 * Time.deltaTime;
		}
		innerHuckItCharacter.rotation = Quaternion.Slerp(innerHuckItCharacter.rotation, target , 20 * Time.deltaTime);
		
	}
	
	private float ldotForward;
	private RaycastHit cfch = new RaycastHit();
	
	/// <summary>
	/// Crashes when the ground normal lies within about 26° of the model's forward or right axis
	/// (|dot| &gt; 0.9), that is, landing on the nose, tail or side. After the ski jump it also
	/// crashes when the yaw is more than 60° from takeoff. DeltaAngle removes the wrap: takeoff 350
	/// and now 20 gives 350+30 = 380, inside [290, 410].
	/// </summary>
	private void CheckForCrashLand()
	{
		if(Physics.Raycast(thisTransform.position, -thisTransform.up, out cfch, 100))
		{
			ldotForward = Vector3.Dot(cfch.normal, innerHuckItCharacter.forward);
			
			float dotRight = Vector3.Dot(cfch.normal, innerHuckItCharacter.right);
			
			float yAngle = lastLongJumpEularAngles.y + Mathf.DeltaAngle(lastLongJumpEularAngles.y, innerHuckItCharacter.eulerAngles.y);
			
			float minAngle = lastLongJumpEularAngles.y - 60;
			float maxAngle = lastLongJumpEularAngles.y + 60;
			
			if(ldotForward > 0.9f ||  ldotForward < -0.9f || dotRight > 0.9f || dotRight < -0.9f || (isSkiJumpDone &&(yAngle < minAngle || yAngle > maxAngle)))
			{
				ToggleSlowMotion(false);
				
				SyncCharacterToRagdoll();
				
			}
			
		}
	}
	/// <summary>
	/// Same test and outcome as CheckForCrashLand.
	/// </summary>
	private void CheckForCrashLandInRaceMode()
	{
		if(Physics.Raycast(thisTransform.position, -thisTransform.up, out cfch, 100))
		{
			ldotForward = Vector3.Dot(cfch.normal, innerHuckItCharacter.forward);
			
			float dotRight = Vector3.Dot(cfch.normal, innerHuckItCharacter.right);
			
			float yAngle = lastLongJumpEularAngles.y + Mathf.DeltaAngle(lastLongJumpEularAngles.y, innerHuckItCharacter.eulerAngles.y);
			
			float minAngle = lastLongJumpEularAngles.y - 60;
			float maxAngle = lastLongJumpEularAngles.y + 60;
			
			if(ldotForward > 0.9f ||  ldotForward < -0.9f || dotRight > 0.9f || dotRight < -0.9f || (isSkiJumpDone &&(yAngle < minAngle || yAngle > maxAngle)))
			{
				ToggleSlowMotion(false);
				
				SyncCharacterToRagdoll();
				
			}
			
		}
	}
	
	private void SetRandomWindFactor()
	{
		// Uses Unity's integer Random.Range overload, so each component is a whole number from -15
		// to 14.
		windFactor = new Vector3(Random.Range(-15, 15), 0, Random.Range(-15, 15));
	}
	
	private float dotRight;
	
	/// <summary>
	/// With no horizontal stick input outside the tutorial, the model pitches forward around the
	/// base point at a rate equal to the speed, in degrees per second. Otherwise stick y sets the
	/// pitch rate and stick x the yaw rate. The wind drift sets transform.position directly,
	/// bypassing the controller's collision. For example, windDirection.x 0.5 at full 0.7 force
	/// moves it 0.35 units per frame.
	/// </summary>
	private void ApplyWindResistance()
	{
		if(joystickSpeed.x == 0 && _isLiveTutorialPlaying == false)
		{
			innerHuckItCharacter.RotateAround(localRotationBasePoint.position, innerHuckItCharacter.right, -controller.velocity.magnitude * Time.deltaTime);
		}else
		{
			innerHuckItCharacter.RotateAround(localRotationBasePoint.position, innerHuckItCharacter.right, controller.velocity.magnitude * joystickSpeed.y * Time.deltaTime );
			innerHuckItCharacter.Rotate(transform.up, controller.velocity.magnitude * joystickSpeed.x * Time.deltaTime);
		}
		
		if(DebugView.isWindOn && _isLiveTutorialPlaying == false)
		{
			smoothWindForce = Mathf.Lerp(smoothWindForce, 0.7f, Time.deltaTime);
			
			transform.position += (transform.right * (GameManager.windDirection.x * smoothWindForce));
		}
	}
	
	#endregion
	
	#region SlowMotion
	
	/// <summary>
	/// Changes the global Time.timeScale, which slows every scaled timer and coroutine wait in the
	/// scene.
	/// </summary>
	private void ToggleSlowMotion(bool toggleState)
	{
		if(toggleState)
		{
			Time.timeScale = slowMotionTime;
		}else
		{
			Time.timeScale = 1f;
		}
	}
	
	#endregion
	
	#region Accelerometer
	
	/// <summary>
	/// A drop of more than 0.35 in the y acceleration between calls triggers DoLong. For example,
	/// 0.1 followed by -0.3 is a drop of 0.4.
	/// </summary>
	private void CheckSwiftlyAccelerometerInput()
	{
		float thresholdValue = lastFrameAccelerometerInput - Input.acceleration.y;
		
		if(thresholdValue > 0.35f)
		{
			DoLong();
		}
		
		lastFrameAccelerometerInput = Input.acceleration.y;
		
	}
	
	#endregion
	
	#region SkiMarks
	
	/// <summary>
	/// CheckForSkiMarks appends new stripes, so the oldest sit at the front of the shared list.
	/// This trims from the front once it holds 15 or more.
	/// </summary>
	private void DestroyOldSkiMarks()
	{
		if(skiMarks.Count >= 15)
		{
			for(int i = 0; i < skiMarks.Count - 15; i++)
			{
				skiMarks[i].transform.parent = null;
				Destroy(skiMarks[i]);
				skiMarks.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// Each mark is detached before it is destroyed, then the list is emptied. Being static, this
	/// can be called without an instance.
	/// </summary>
	public static void DestroyAllSkids()
	{
		for(int i = 0; i < skiMarks.Count; i++)
		{
			skiMarks[i].transform.parent = null;
			Destroy(skiMarks[i].gameObject);
		}
		skiMarks.Clear();
	}
	
	/// <summary>
	/// Same as DestroyAllSkids, reached through the instance.
	/// </summary>
	public void DestroyAllSkiMarks()
	{
		for(int i = 0; i < skiMarks.Count; i++)
		{
			skiMarks[i].transform.parent = null;
			Destroy(skiMarks[i].gameObject);
		}
		skiMarks.Clear();
	}
	
	#endregion
	
	#region Particle
	
	/// <summary>
	/// Stops the ski spray when airborne, or when it is playing below 1 m/s, and starts it above 1
	/// m/s with effects on. The side spray uses the last steering input: entry 0 for a tilt above
	/// 0.3, entry 1 below -0.3, both off otherwise.
	/// </summary>
	public void CheckForParticle()
	{
		foreach(ParticleSystem part in skiParticles)
		{
			if(part.isPlaying && controller.velocity.magnitude < 1f ||  controller.isGrounded == false)
			{
				part.Stop();
			}else if(!part.isPlaying)
			{
				if(controller.velocity.magnitude > 1f && IsFxOn == true)
				part.Play();
			}
		}
		
		
		if(accInput > 0.3f && controller.isGrounded && !isLandedSuccessfully && IsFxOn == true)
		{
			snowFlowers[0].enableEmission = true;
			snowFlowers[0].gameObject.SetActive(true);
		}else if(accInput < -0.3f && controller.isGrounded && !isLandedSuccessfully && IsFxOn == true)
		{
			snowFlowers[1].enableEmission = true;
			snowFlowers[1].gameObject.SetActive(true);
		}else
		{
			snowFlowers[0].enableEmission = false;
			snowFlowers[1].enableEmission = false;
		}
		
	}
	
	#endregion
	
	#region CheckForSkiMarks
	
	/// <summary>
	/// On touchdown, spawns a stripe at each foot under the skiTracks parent. While grounded, the
	/// current pair follows the feet. Leaving the ground drops the references, so those stripes
	/// stay in place and the next touchdown starts a new pair.
	/// </summary>
	public void CheckForSkiMarks()
	{
		DestroyOldSkiMarks();
		
		if(isLandedSuccessfullyInRaceMode == false)
		{
			if(controller.isGrounded && isSkiMarks == false)
			{
				isSkiMarks = true;
				currentLeftSkiMarks = (GameObject)Instantiate(skiStripePrefab, leftFoot.position, leftFoot.rotation);
				skiMarks.Add(currentLeftSkiMarks);
				currentLeftSkiMarks.transform.parent = GameManager.Instance.skiTracks;
				
				currentRightSkiMarks = (GameObject)Instantiate(skiStripePrefab, rightFoot.position, rightFoot.rotation);
				skiMarks.Add(currentRightSkiMarks);
				currentRightSkiMarks.transform.parent = GameManager.Instance.skiTracks;
			}else if(controller.isGrounded == false && isSkiMarks == true)
			{
				isSkiMarks = false;
				currentLeftSkiMarks = null;
				currentRightSkiMarks = null;
			}
			
			if(currentLeftSkiMarks != null)
			{
				currentLeftSkiMarks.transform.position = leftFoot.position;
			}
			
			if(currentRightSkiMarks != null)
			{
				currentRightSkiMarks.transform.position = rightFoot.position;
			}
		}
	}
	
	#endregion
	
	#region Tutorial
	
	/// <summary>
	/// Marks entry into the jump zone. It shows the button and arms the long jump; the tutorial
	/// prompt is skipped if a small hop is still pending.
	/// </summary>
	public void ReadyForJump()
	{
		InGameView.instance.jumpButton.SetActive(true);
		
		isReadyForJump = true;
		if(smallJumpCount == 0)
		{
			StartCoroutine(PlayJumpTutorial());
		}
		
		if(onReadyForJump != null)
			onReadyForJump();
	}
	
	/// <summary>
	/// After 0.8 s, re-enables the jump button disabled in Start and shows the prompt, but only in
	/// tutorial mode and before any long jump.
	/// </summary>
	IEnumerator PlayJumpTutorial()
	{
		yield return new WaitForSeconds(0.8f);
		if(instance.CanLiveTutorialBeingShow && longJumpCount == 0)
		{
			InGameView.instance.jumpButton.GetComponent<UIButton>().enabled = true;
			InGameView.instance.jumpButton.SetActive(true);
			
			ShowTutorialInstruction("Press Jump Button Or Tilt The Device Swiftly Back.");
			InGameView.instance.tutorialInstruction.transform.FindChild("jumpDevice").gameObject.SetActive(true);
		}
	}
	
	#endregion
	
	#region Ariel trick
	/// <summary>
	/// Only the dominant stick axis is tested; equal magnitudes test neither. A flip is half done
	/// when the model's forward is more than about 127° from temp's (dot &lt; -0.6), with the stick
	/// sign choosing front or back. It completes when the dot goes above 0.6 for front or 0.4 for
	/// back. Reversing the stick cancels the half.
	/// </summary>
	public void CheckForTricks()
	{
		
		flipRef.eulerAngles = new Vector3(innerHuckItCharacter.eulerAngles.x, transform.eulerAngles.y, 0);
		// Copies only the model's yaw, so the helicopter test ignores pitch.
		rotRef.eulerAngles = new Vector3(0, innerHuckItCharacter.eulerAngles.y, 0);
		
		trickAppendText = string.Empty;
		
		if(Mathf.Abs(joystickSpeed.y) > Mathf.Abs(joystickSpeed.x))
		{
			if(!_frontHalfFleep && !_backHalfFleep)
			{
				if(Vector3.Dot(temp.forward, innerHuckItCharacter.forward) < -0.6f)//90
				{
					if(joystickSpeed.y > 0)
						_frontHalfFleep = true;
					else if(joystickSpeed.y < 0)
						_backHalfFleep = true;
					
				}
			}
			
			
			
			
			if(_frontHalfFleep)
			{
				if(Vector3.Dot(temp.forward, innerHuckItCharacter.forward) > 0.6f)//180
				{
					// Each trick type counts at most 2. The second gives e.g. "DOUBLE FRONT FLIP
					// (X8)", and inAirMovementPoints becomes 8: it is replaced, not added to.
					if(frontFlipCounter < 2)
					{
						frontFlipCounter ++;
						if(frontFlipCounter == 2)
							trickAppendText = "DOUBLE ";
					
						SoundManager.instance.PlayFrontFlip();
						
						GameManager.Instance.trickDetails = trickAppendText + "FRONT FLIP (X" + frontFlipCounter * 4 + ")";
						_frontHalfFleep = false;
						GameManager.Instance.inAirMovementPoints = frontFlipCounter * 4;
					}
				}
			}else if(_backHalfFleep)
			{
				if(Vector3.Dot(temp.forward, innerHuckItCharacter.forward) > 0.4f)
				{
					if(backFlipCounter < 2)
					{
						backFlipCounter ++;
						if(backFlipCounter == 2)
							trickAppendText = "DOUBLE ";
					
						SoundManager.instance.PlayBackFlip();
						
						GameManager.Instance.trickDetails = string.Format(trickAppendText + "BACK FLIP (X{0})", backFlipCounter * 3);
						_backHalfFleep = false;
						GameManager.Instance.inAirMovementPoints = backFlipCounter * 3;
					}
				}
			}
			
			if(_frontHalfFleep && joystickSpeed.y < 0)
				_frontHalfFleep = false;
			
			if(_backHalfFleep && joystickSpeed.y > 0)
				_backHalfFleep = false;
		
		}
		
		
		if(Mathf.Abs(joystickSpeed.x) > Mathf.Abs(joystickSpeed.y))
		{
			if(!_leftHelicopter && !_rightHelicopter)
			{
				// A helicopter is half done when the sideways axes are more than about 154° apart
				// (dot < -0.9), and completes when they line up again (dot > 0.9). Points are 2
				// per count.
				if(Vector3.Dot(temp.right, rotRef.right) < -0.9f)//90
				{
					if(joystickSpeed.x > 0)
						_rightHelicopter = true;
					else if(joystickSpeed.x < 0)
						_leftHelicopter = true;
				}
			}
			
			
			
			
			if(_rightHelicopter)
			{
				if(Vector3.Dot(temp.right, rotRef.right) > 0.9f)//180
				{
					
					if(rightHelicopterCounter < 2)
					{
						rightHelicopterCounter ++;
						if(rightHelicopterCounter == 2)
							trickAppendText = "DOUBLE ";
						
						SoundManager.instance.PlayHelicopterFlip();
						
						GameManager.Instance.trickDetails = trickAppendText + "RIGHT HELICOPTER (X" + rightHelicopterCounter * 2 + ")";
						_rightHelicopter = false;
						GameManager.Instance.inAirMovementPoints = rightHelicopterCounter * 2;
					}
				}
			}else if(_leftHelicopter)
			{
				if(Vector3.Dot(temp.right, rotRef.right) > 0.9f)//180
				{
					if(leftHelicopterCounter < 2)
					{
						leftHelicopterCounter ++;
						if(leftHelicopterCounter == 2)
							trickAppendText = "DOUBLE ";
						SoundManager.instance.PlayHelicopterFlip();
						
						GameManager.Instance.trickDetails = trickAppendText + "LEFT HELICOPTER (X" + leftHelicopterCounter * 2 + ")";
						_leftHelicopter = false;
						GameManager.Instance.inAirMovementPoints = leftHelicopterCounter * 2;
					}
				}
			}
			
			if(_rightHelicopter && joystickSpeed.x < 0)
				_rightHelicopter = false;
			
			if(_leftHelicopter && joystickSpeed.x > 0)
				_leftHelicopter = false;
		
		}
		
		
	}
	
	private bool _frontHalfFleep;
	private bool _backHalfFleep;
	
	private bool _leftHelicopter = false;
	private bool _rightHelicopter = false;
	
	/// <summary>
	/// Private and only ever incremented, so each trick type scores at most twice for the lifetime
	/// of this object.
	/// </summary>
	private int backFlipCounter;
	private int frontFlipCounter;
	private int leftHelicopterCounter;
	private int rightHelicopterCounter;
	#endregion
	
	#region check particle
	public void CheckForDisableLandParticle()
	{
		foreach(ParticleSystem particle in landSnowFlowers)
		{
			particle.enableEmission = false;
		}
	}
	
	#endregion
	
	#region CrashedByObstacle
	
	/// <summary>
	/// Ignored once a landing has succeeded.
	/// </summary>
	public void CrashedByTree()
	{
		
		if(!isLandedSuccessfully)
			SyncCharacterToRagdoll();
	}
	
	/// <summary>
	/// The target becomes the current speed minus 20; for example, 35 gives 15. A negative result
	/// is clamped to 0 the next time ControlSpeed updates the target.
	/// </summary>
	public void SlowDownByTree()
	{
		speedDisplacement = controller.velocity.magnitude - 20;
	}
	
	#endregion
	
	#region CheckPositionInRace
	
	public void CheckPositionInRace()
	{
		StartCoroutine(PositionInRace());
	}
	
	#endregion
	
	
	
	#region ChangeControllingValues
	
	/// <summary>
	/// Takes a new snapshot after the GlobalUtility values change.
	/// </summary>
	public void ChangeControllingValues()
	{
		gravityStatic = gravity;
		jumpSpeedStatic = jumpSpeed;
	}
	
	#endregion
	
	#region Coroutines
	
	/// <summary>
	/// Both waits use scaled time, so slow motion stretches them. At a timeScale of 0.5, the first
	/// 1 s wait lasts 2 real seconds.
	/// </summary>
	IEnumerator LongJumpDelay(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		isLongJumped = true;
		yield return new WaitForSeconds(delayTime);
		isLongJumpCommited = true;
	}
	
	IEnumerator SmallJumpDelay(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		isSmallJumped = true;
	}
	
	IEnumerator WrongJumpDelay(float delayTime)
	{
		
		yield return new WaitForSeconds(delayTime);
		isWrongJump = true;
		
	}
	
	/// <summary>
	/// Ends crash checks and the PositionInRace loop. In CliffJump, on a landing pad and not
	/// crashed, it also plays the cliff landing sound.
	/// </summary>
	IEnumerator DisableCrashLandingByDelay(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		isCheckForCrashLanding = false;
		
		if(SoundManager.instance != null &&
		   GameManager.Instance.currentLandingZone != LandingPad.LandingZone.None && 
		   isCrashed == false && 
		   isLandedSuccessfully != false &&
		   GameManager.Instance.gameMode.Equals(GameModes.CliffJump))
		{
			SoundManager.instance.LandingCliffFirstTimeOnlyFXPlay();
		}
	}
	
	/// <summary>
	/// Only a landing outside every zone resets the tilt and, a second later, the race camera. In
	/// Race it also re-shows the jump button ready for use. The landing spray is turned off 1 s
	/// after this in every case.
	/// </summary>
	IEnumerator RestartSkiRun(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		if(GameManager.Instance.currentLandingZone == LandingPad.LandingZone.None)
		{
			HuckItAnimationController.Instance.ResetTilt();
			yield return new WaitForSeconds(1f);
			HuckItCamera.Instance.ResetLandInRaceMode();
			if(GameManager.Instance.gameMode.Equals(GameModes.Race))
			{
				InGameView.instance.jumpButton.SetActive(false);
				InGameView.instance.jumpButton.GetComponent<BoxCollider>().enabled = true;
				InGameView.instance.jumpButton.GetComponent<UIButton>().defaultColor = Color.white;
				InGameView.instance.jumpButton.SetActive(true);
			}
		}
		Invoke("CheckForDisableLandParticle", 1f);
	}
	
	/// <summary>
	/// i grows by time×deltaTime, so with time 0.5 it reaches 1 after 2 seconds of scaled time, and
	/// forwardSpeedFactor eases from 1 to 0.4 over that span.
	/// </summary>
	IEnumerator AddForwardResistance(float time)
	{
		float i = 0f;
		float rate = 1/time;
		while(i < 1)
		{
			i += time * Time.deltaTime;
			forwardSpeedFactor = Mathf.Lerp(1f, 0.4f, i);
			yield return 0;
		}
	}
	
	/// <summary>
	/// Samples the position every 2 s (scaled). If x, y and z all round to the same integers (9.6
	/// and 10.4 both round to 10), the skier counts as stuck: the loading screen shows, the score
	/// is saved and the level reloads 1 s later unless the tutorial started. A skier moving slower
	/// than 10 outside any zone gets a restart instead.
	/// </summary>
	IEnumerator PositionInRace()
	{
		Vector3 oldPos = Vector3.zero;
		while(isCheckForCrashLanding)
		{
			oldPos = innerHuckItCharacter.transform.position;
			yield return new WaitForSeconds(2);
			if(!_isLiveTutorialPlaying)
			{
				if(Mathf.RoundToInt(oldPos.x).Equals(Mathf.RoundToInt(innerHuckItCharacter.transform.position.x)))
				{
					if(Mathf.RoundToInt(oldPos.y).Equals(Mathf.RoundToInt(innerHuckItCharacter.transform.position.y)))
					{
						if(Mathf.RoundToInt(oldPos.z).Equals(Mathf.RoundToInt(innerHuckItCharacter.transform.position.z)))
						{
							InGameView.instance.loadingScreen.SetActive(true);
							DataManager.instance.SetLevelScoreNcliffTime();
							yield return new WaitForSeconds(1f);
							if(!_isLiveTutorialPlaying)
							{
								if(GlobalUtility.gameMode == GameModes.Race || isCrashed == false)
								{
									GameManager.Instance.LoadThisLevelAsync(Application.loadedLevel);
								}
							}
							break;
						}
					}
				}
				if(controller.velocity.magnitude < 10f && isLandedSuccessfully == false 
				   && !isCrashed && GameManager.Instance.currentLandingZone.Equals(LandingPad.LandingZone.None) 
				   && !isLandedSuccessfullyInRaceMode )
				{
					StartCoroutine(RestartSkiRun(1f));
				}
			}
			yield return 0;
		}
	}
	
	/// <summary>
	/// EasyJoystick handlers, active only in FreeRide or CliffJump and only for the joystick found
	/// in Awake. Update overwrites this value whenever the VC stick exists and isJumpedInSkiMode is
	/// false.
	/// </summary>
	private void OnJoyStickMove(MovingJoystick move)
	{
		if(GameManager.Instance.gameMode.Equals(GameModes.FreeRide) ||  GameManager.Instance.gameMode.Equals(GameModes.CliffJump))
		{
			if (move.joystickName == joystick.name)
				joystickSpeed = move.joystickValue;
		}
	}
	
	private void OnJoyStickMoveEnd(MovingJoystick move)
	{
		if(GameManager.Instance.gameMode.Equals(GameModes.FreeRide) ||  GameManager.Instance.gameMode.Equals(GameModes.CliffJump))
		{
			
			if (move.joystickName == joystick.name)
				joystickSpeed = Vector2.zero;
		}
	}

	/// <summary>
	/// Does nothing when the tutorial is off. Setting _isLiveTutorialPlaying freezes movement in
	/// Update until HideTutorialInstruction. In Practice the label stays hidden but movement is
	/// still frozen. Tap-to-proceed is left hidden only for the jump prompt: ready zone, no long
	/// jump yet.
	/// </summary>
	private void ShowTutorialInstruction(string instruction)
	{
		if(CanLiveTutorialBeingShow)
		{
			_isLiveTutorialPlaying = true;
			InGameView.instance.tutorialInstruction.GetComponent<UILabel>().text = instruction;
			if(GameManager.Instance.gameMode.Equals(GameModes.Practice) == false)
				InGameView.instance.tutorialInstruction.SetActive(true);
			if(isReadyForJump == false || longJumpCount > 0)
				InGameView.instance.tapToProceedButton.SetActive(true);
		}
		
		
	}
	
	/// <summary>
	/// At the last step, turns the tutorial off permanently through PlayerPrefs and advances the
	/// video counter. Then it hides both device hints and the label and unfreezes Update.
	/// </summary>
	public void HideTutorialInstruction()
	{
		if(GlobalUtility.isLastStepOfTutorial == true && CanLiveTutorialBeingShow)
		{
			CanLiveTutorialBeingShow = false;
			GlobalUtility.videoNumber ++;
			GlobalUtility.needToShowTutorialVideo = false;
		}
		
		if(_isLiveTutorialPlaying)
		{
			InGameView.instance.tutorialInstruction.transform.FindChild("tiltDevice").gameObject.SetActive(false);
			InGameView.instance.tutorialInstruction.transform.FindChild("jumpDevice").gameObject.SetActive(false);
			_isLiveTutorialPlaying = false;
			InGameView.instance.tutorialInstruction.SetActive(false);
		}
		
	}
	

	
	#endregion
}
