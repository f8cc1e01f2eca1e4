/*
 * Runs an in-game debug and settings panel. Static flags, three of them stored in PlayerPrefs,
 * keep each toggle's state across scene loads, and Start reapplies them through CheckDebugStatus
 * to labels, the light, the skybox, snow, the player's spawn point and the control layout. Each
 * button handler flips one flag and updates its label and target object together, and paired
 * panels close each other by calling the other's toggle. Update reads the flags every frame to
 * refresh the FPS readout, the run timer, the coordinate readout and the fly camera. The run timer
 * is driven by the character controller's start and land events, and the fly camera by the press
 * handlers.
 */
using UnityEngine;

public class DebugView : BaseView
{
	
	/// <summary>
	/// Its position is shown by the coordinate readout while fly view is off.
	/// </summary>
	public Transform player;
	/// <summary>
	/// Fly view disables this component and then moves its transform directly, and the coordinate
	/// readout shows this camera's position while fly view is on.
	/// </summary>
	public HuckItCamera huckItCam;
	
	/// <summary>
	/// Root of the debug panel, shown while isDebug is true.
	/// </summary>
	public GameObject debugObject;
	
	public UILabel fpsButtonLabel;
	public UILabel fpsLabel;
	public UILabel timerButtonLabel;
	public UILabel timerLabel;
	public UILabel lightButtonLabel;
	/// <summary>
	/// Scene light switched by OnLight; its shadow mode follows isShadow.
	/// </summary>
	public Light light;
	public UILabel shadowLabel;
	public UILabel cordButtonLabel;
	public UILabel cordLabel;
	public UILabel flyButtonLabel;
	public GameObject flyPanel;
	public UILabel gravityButtonLabel;
	public GameObject gravityView;
	public UILabel jumpFactorButtonLabel;
	public GameObject jumpfactorView;
	public UILabel accSensitivityButtonLabel;
	public UILabel joyStickSliderButtonLabel;
	public UILabel skyboxLabel;
	
	//camControls
	public GameObject middleButton;
	/// <summary>
	/// These four buttons and middleButton get their press handlers in OnEnable.
	/// </summary>
	public GameObject upButton;
	public GameObject downButton;
	public GameObject leftButton;
	public GameObject rightButton;
	public GameObject camSlider;
	
	public GameObject sensitivitySlider;
	public GameObject initialStart;
	public GameObject accSensitivityObject;
	public GameObject joyStickSensitivityObject;
	/// <summary>
	/// Indexed by difficulty in a fixed, non-sequential way: 0 is Difficult, 2 is MoreDifficult and
	/// 1 is MostDifficult, so at least three entries are required.
	/// </summary>
	public Material[] skyboxMaterials;
	public GameObject windySkyboxGO;
	public UILabel windControllerLabel;
	public UISlider windController;
	public GameObject windFactorView;

	public UILabel levelSelectionLabel;
	/// <summary>
	/// Spawn points: 0 is level 1 for the diamond difficulties, 1 is level 2, and 2 is used for
	/// Beginner and Intermediate level 1 and for level 3.
	/// </summary>
	public Transform[] levelsTransforms;
	/// <summary>
	/// Two emitters are used: index 0 for level 1 and index 1 for every other level.
	/// </summary>
	public ParticleSystem[] snowParticles;
	public UILabel deviceLabel;

	public UILabel windOnOffLable;

	public UILabel jumpButtonLable;
	public GameObject jumpButtonInGameView;
	public GameObject joyStickInGameView;
	public GameObject boostButtonInGameView;
	public GameObject debugControlsInGameView;
	
	//flags for debug settings
	public static bool isDebug = false;
	/// <summary>
	/// Because these flags are static they outlive the scene, so a newly loaded DebugView restores
	/// them in CheckDebugStatus.
	/// </summary>
	public static bool isFPS = false;
	public static bool isTimer = false;
	/// <summary>
	/// Set by OnStartSking and cleared by OnLand; while it is true, Update refreshes the timer
	/// label.
	/// </summary>
	public bool isTimerStart = false;
	public static bool isLight = true;
	/// <summary>
	/// Stored in PlayerPrefs under "Shadows": a missing key reads as 0, so shadows default to off,
	/// and any nonzero value reads as on.
	/// </summary>
	public static bool isShadow {
			get {
				if(PlayerPrefs.GetInt("Shadows", 0) == 0) {
					return false;
				}
				else {
					return true;
				}
			}
			set {
				if(value) {
					PlayerPrefs.SetInt("Shadows", 1);
				}
				else {
					PlayerPrefs.SetInt("Shadows", 0);
				}
			}
	}
	public static bool isCord = false;
	public static bool isFlyView = false;
	public static bool isGravity = true;
	public static bool isJumpFactor = true;
	public static bool isJoyStickSlider= false;
	public static bool isAccSensitivity = true;
	/// <summary>
	/// Cycles 0, 1, 2 for Difficult, MoreDifficult and MostDifficult; Start seeds it from the
	/// stored difficulty.
	/// </summary>
	public static int skyBoxcount = 0; //for changing skybox
	public static bool isWindController = false;
	/// <summary>
	/// OnLevelChange swaps it between 1 and 2; the value 3 only arrives through
	/// GlobalUtility.currentLevel in Start.
	/// </summary>
	public static int levelNo = 1;
	public static bool isWindOn = true;

	/// <summary>
	/// The key defaults to 1 when missing, so the jump button starts visible, unlike shadows and
	/// flipped controls, which default to off.
	/// </summary>
	public static bool isJumpButtonOn {
			get {
				if(PlayerPrefs.GetInt("JumpControls", 1) == 0) {
					return false;
				}
				else {
					return true;
				}
			}
			set {
				if(value) {
					PlayerPrefs.SetInt("JumpControls", 1);
				}
				else {
					PlayerPrefs.SetInt("JumpControls", 0);
				}
			}
	}

	/// <summary>
	/// Persisted like isShadow; true puts boost and jump on the left and the joystick on the right.
	/// </summary>
	public static bool isControlFlipped {
		get {
			if(PlayerPrefs.GetInt("FlipControls", 0) == 0) {
				return false;
			}
			else {
				return true;
			}
		}
		set {
			if(value) {
				PlayerPrefs.SetInt("FlipControls", 1);
			}
			else {
				PlayerPrefs.SetInt("FlipControls", 0);
			}
		}
	}

	public UILabel versionText;

	/// <summary>
	/// The order matters here: progress is loaded before difficulty is read, snow is switched off
	/// before CheckDebugStatus re-enables only the current level's emitter, and skyBoxcount is
	/// seeded before CheckDebugStatus uses it.
	/// </summary>
	private void Start()
	{
		if(windySkyboxGO == null)
		{
			// GameObject.Find only returns active objects; if nothing matches, the field stays
			// null and every later use checks for that.
			windySkyboxGO=GameObject.Find("demoworld_38:skysphere1");
		}
		
		// Restarts the FPS sampling window at the current real time.
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
		
		levelNo = GlobalUtility.currentLevel;
		skyBoxcount = 0;
		if(!GlobalUtility.isGameProgressLoaded) {
			GlobalUtility.GetGameProgress();
		}
		// For example, MostDifficult seeds 2, which CheckDebugStatus maps to skyboxMaterials[1]
		// and the "Most Difficult" label.
		if(GlobalUtility.difficulty == Difficulty.MoreDifficult) {
			skyBoxcount = 1;
		}
		else if(GlobalUtility.difficulty == Difficulty.MostDifficult){
			skyBoxcount = 2;
		}

		DisableSnow();
		CheckDebugStatus();
		versionText.text="v "+GameManager.Instance.version;
		timerLabel.text = "0 S.";
	}
	
	/// <summary>
	/// Assigning onPress replaces any other press handler on these buttons. The static events are
	/// subscribed here and removed in OnDisable, so a disabled view gets no timer callbacks.
	/// </summary>
	private void OnEnable()
	{
		UIEventListener.Get(middleButton).onPress = OnMiddlePress;
		UIEventListener.Get(upButton).onPress = OnUpPress;
		UIEventListener.Get(downButton).onPress = OnDownPress;
		UIEventListener.Get(rightButton).onPress = OnRightPress;
		UIEventListener.Get(leftButton).onPress = OnLeftPress;

		HuckItCharacterControllerNew.onStartSking += OnStartSking;
		HuckItCharacterControllerNew.onLand += OnLand;
	}
	
	private void OnDisable()
	{
		UIEventListener.Get(middleButton).onPress = null;
		UIEventListener.Get(upButton).onPress = null;
		UIEventListener.Get(downButton).onPress = null;
		UIEventListener.Get(rightButton).onPress = null;
		UIEventListener.Get(leftButton).onPress = null;	

		HuckItCharacterControllerNew.onStartSking -= OnStartSking;
		HuckItCharacterControllerNew.onLand -= OnLand;
	}

	//fps
	private double lastInterval;
	private int frames;
	/// <summary>
	/// Seconds of real time per FPS sample.
	/// </summary>
	public float updateInterval = 0.5f;
	private float fps;
	
	//camcontrols
	private bool isPanning;
	/// <summary>
	/// Holds the state of whichever direction button changed last.
	/// </summary>
	private bool ismove;
	/// <summary>
	/// Pointer position from the previous pan frame, so PanCamera works on per-frame deltas.
	/// </summary>
	private Vector3 oldPos;
	private Vector3 moveInput = Vector3.zero;

	/// <summary>
	/// Relative X offsets for the boost and jump buttons; the sign is mirrored when the controls
	/// flip sides.
	/// </summary>
	private float boostAnchorX = 0.22f;
	private float jumpAnchorX = 0.08f;

	//timer
	private float lastTimerTime;
	private System.TimeSpan timeSpan;

	// Update is called once per frame
	void Update()
	{
		//show timer for debug purpose
		if (isFPS)
		{
			CalculateFPS();
		}
		// Elapsed time is measured in real time from OnStartSking. For example, 75 s shows "1 M.
		// 15 S." and 42 s shows "42 S.".
		if (isTimerStart)
		{
			timeSpan = System.TimeSpan.FromSeconds (Time.realtimeSinceStartup - lastTimerTime);
			if (timeSpan.Minutes > 0)
			{
				timerLabel.text = timeSpan.Minutes + " M. " + timeSpan.Seconds + " S.";
			}
			else
			{
				timerLabel.text = timeSpan.Seconds + " S.";
			}
		}
		
		//show grid cordinates
		if (isCord)
		{
			// Two decimals per axis; in fly view the camera's position is shown instead of the
			// player's.
			if (!isFlyView)
			{
				cordLabel.text = "[X:" + player.position.x.ToString("f2") + "] [Y:" + player.position.y.ToString("f2") + "] [Z:"+player.position.z.ToString("f2")+"]";
			}
			else
			{
				cordLabel.text = "[X:" + huckItCam.transform.position.x.ToString("f2") + "] [Y:" + huckItCam.transform.position.y.ToString("f2") + "] [Z:"+huckItCam.transform.position.z.ToString("f2")+"]";
			}
		}
		
		//camera controls
		if (isFlyView)
		{
			// Panning and moving can run in the same frame, so holding middle and a direction
			// button rotates and translates together.
			if (isPanning) {
				PanCamera ();
			}
			if (ismove) {
				MoveCamera ();
			}
		}
		
	}

	public void ChangeSnowParticleDirection()
	{
	}
	
	/// <summary>
	/// Counts frames until more than updateInterval of real time has passed, then divides. For
	/// example, 31 frames over 0.52 s gives 59.62. The label is rewritten every frame but only
	/// changes once per sample, and the use of real time keeps it independent of Time.timeScale.
	/// </summary>
	private void CalculateFPS()
	{
		++frames;
		float unscaledTime = Time.realtimeSinceStartup;
		if (unscaledTime > lastInterval + updateInterval)
		{
			fps = frames / (float)(unscaledTime-lastInterval);
			frames = 0;
			lastInterval = unscaledTime;
		}
		fpsLabel.text = fps.ToString("f2");
	}

	/// <summary>
	/// A vertical drag pitches the camera around X and a horizontal drag yaws it around Y, at 5
	/// degrees per pixel per second. For example, 10 px to the right with a deltaTime of 0.02 gives
	/// 1 degree of yaw.
	/// </summary>
	private void PanCamera()
	{
		var xMove = Input.mousePosition.x - oldPos.x;
		var yMove = Input.mousePosition.y- oldPos.y;

		if (xMove != 0 || yMove!= 0)
		{
			huckItCam.transform.Rotate(new Vector3(1*yMove, 1*xMove, 0) * 5 * Time.deltaTime);
		}

		// Updated every frame, even without movement, so the next delta is relative to this frame.
		oldPos = Input.mousePosition;
	}

	/// <summary>
	/// Moves in world space at 50 units per second along moveInput. For example, a deltaTime of
	/// 0.02 moves 1 unit.
	/// </summary>
	private void MoveCamera()
	{
		huckItCam.transform.Translate(moveInput * 50 * Time.deltaTime, Space.World);
	}

	/// <summary>
	/// oldPos is reset on both press and release so that the first pan frame has no jump from a
	/// stale position.
	/// </summary>
	private void OnMiddlePress(GameObject go, bool state)
	{
		oldPos = Input.mousePosition;
		isPanning = state;
	}
	
	/// <summary>
	/// Left and right write moveInput.x, and up and down write moveInput.z, with -1 or 1 on press
	/// and 0 on release.
	/// </summary>
	private void OnLeftPress(GameObject go, bool state)
	{
		if (state)
		{
			moveInput.x = -1;
		}
		else
		{
			moveInput.x = 0;
		}
		
		ismove = state;
	}
	
	private void OnRightPress(GameObject go, bool state)
	{
		if (state)
		{
			moveInput.x = 1;
		}
		else
		{
			moveInput.x = 0;
		}
		
		ismove = state;
	}
	
	private void OnDownPress(GameObject go, bool state)
	{
		if (state)
		{
			moveInput.z = -1;
		}
		else
		{
			moveInput.z = 0;
		}
		
		ismove = state;
	}
	
	private void OnUpPress(GameObject go, bool state)
	{
		if (state)
		{
			moveInput.z = 1;
		}
		else
		{
			moveInput.z = 0;
		}
		
		ismove = state;
	}

	/// <summary>
	/// Reapplies the static flags to this scene's objects. Most checks only handle a flag's
	/// non-default value and leave the default case as the scene loaded it, while shadows,
	/// difficulty and level are applied either way.
	/// </summary>
	private void CheckDebugStatus()
	{
		if (isDebug)
		{
			debugObject.SetActive(true);
		}
		
		if (isFPS)
		{
			fpsButtonLabel.text = "FPS Off";
			fpsLabel.gameObject.SetActive(true);
		}

		if (isTimer)
		{
			timerButtonLabel.text = "Timer Off";
			timerLabel.gameObject.SetActive(true);
		}
		
		if (!isLight)
		{
			lightButtonLabel.text = "Light On";
			light.enabled = false;
		}

		// Shadows are always applied from PlayerPrefs in both directions.
		OnShadowToggleClickAtSettingPanel();

		if (isCord)
		{
			cordButtonLabel.text = "Cord Off";
			cordLabel.gameObject.SetActive(true);
		}
		
		if (!isGravity)
		{
			gravityButtonLabel.text = "Gravity On";
			gravityView.SetActive(false);
		}
		
		if (!isJumpFactor)
		{
			jumpFactorButtonLabel.text = "Jump factor On";
			jumpfactorView.SetActive(false);
		}
		
		if (isJoyStickSlider)
		{
			joyStickSliderButtonLabel.text = "JoyStick Slider Off";
			accSensitivityObject.SetActive(false);
			joyStickSensitivityObject.SetActive(true);	
		}
		
		if (!isAccSensitivity)
		{
			accSensitivityButtonLabel.text = "AccSensitivity On";
			accSensitivityObject.SetActive(false);
			// Writes back the value the branch already tested.
			isAccSensitivity = false;
		}

		// Relies on the Difficulty enum order: the diamond levels, up to MostDifficult, use the debug
		// skybox cycle, Beginner and Intermediate take the stored difficulty directly.
		if(GlobalUtility.difficulty <= Difficulty.MostDifficult)
		{
			// Each case sets GameManager's difficulty, the snow emitter, the skybox material and
			// the label together, with the same mapping OnSkybox uses.
			switch (skyBoxcount)
			{
				
				case 0: //Difficult	
				GameManager.Instance.difficulty = Difficulty.Difficult;
				EnableSnow();
				if(windySkyboxGO!=null)
				{
					windySkyboxGO.SetActive(false);
				}
				RenderSettings.skybox = skyboxMaterials[0];
				skyboxLabel.text = "Difficulty\n[Difficult]";
				break;
				
				case 1:	// MoreDifficult
				GameManager.Instance.difficulty = Difficulty.MoreDifficult;
				EnableSnow();
				if(windySkyboxGO!=null)
				{
					windySkyboxGO.SetActive(false);
				}
				RenderSettings.skybox = skyboxMaterials[2];
				skyboxLabel.text = "Difficulty\n[More Difficult]";
				break;
				
				case 2:	//Most Difficult
				GameManager.Instance.difficulty = Difficulty.MostDifficult;
				EnableSnow();
				if(windySkyboxGO!=null)
				{
					windySkyboxGO.SetActive(false);
				}
				RenderSettings.skybox = skyboxMaterials[1];
				skyboxLabel.text = "Difficulty\n[Most Difficult]";
				break;
				default:
				break;	
			}
		}
		else
		{
			// Beginner and Intermediate keep their own difficulty, get no snow, and show the
			// Difficult skybox and label.
			GameManager.Instance.difficulty = GlobalUtility.difficulty;
			DisableSnow();
			if(windySkyboxGO!=null)
			{
				windySkyboxGO.SetActive(false);
			}
			RenderSettings.skybox = skyboxMaterials[0];
			skyboxLabel.text = "Difficulty\n[Difficult]";
		}

		if(isWindController)
		{
			windControllerLabel.text="Wind Controller Off";
			jumpfactorView.SetActive(false);
			windFactorView.SetActive(true);
			isWindController=true;
		}

		// The label names the level that the next OnLevelChange press goes to, not the current
		// one.
		switch(levelNo)
		{	
		case 1:
			levelSelectionLabel.text="Level 2";
			
			// if the difficulty is beginner and intermediate then level1 is disabled and level2 will start on level selction disable
			if(GlobalUtility.difficulty.Equals(Difficulty.Beginner) || GlobalUtility.difficulty.Equals(Difficulty.Intermediate))
			{
				HuckItCharacterControllerNew.instance.transform.position = levelsTransforms[2].position;
				HuckItCharacterControllerNew.instance.transform.rotation = levelsTransforms[2].rotation;	
			}
			else
			{
				HuckItCharacterControllerNew.instance.transform.position = levelsTransforms[0].position;
				HuckItCharacterControllerNew.instance.transform.rotation = levelsTransforms[0].rotation;	
			}	

			TreeManager.instance.EnableLevel1Trees();
		EnableSnow();
		break;
			
		case 2:
			levelSelectionLabel.text="Level 1";
			HuckItCharacterControllerNew.instance.transform.position = levelsTransforms[1].position;
			HuckItCharacterControllerNew.instance.transform.rotation = levelsTransforms[1].rotation;
			TreeManager.instance.EnableLevel2Trees();
		EnableSnow();
		break;
		
		// Level 3 leaves the level label and snow as they are and reuses the level 2 trees.
		case 3://Level 3
		HuckItCharacterControllerNew.instance.transform.position = levelsTransforms[2].position;
		HuckItCharacterControllerNew.instance.transform.rotation = levelsTransforms[2].rotation;
		TreeManager.instance.EnableLevel2Trees();
		break;
		
		default:
		break;
		}

		if(!isWindOn)
		{
			windOnOffLable.text="Wind On";
		}

		if(!isJumpButtonOn)
		{
			jumpButtonInGameView.SetActive(false);
			jumpButtonLable.text="Jump On";
		}

		// Same layout as the flipped branch of OnFlipControlButtonClick. The joystick's offset is
		// replaced only when its X is below 1; for example, an offset of 1.2 is kept.
		if(isControlFlipped)
		{
			boostButtonInGameView.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
			boostButtonInGameView.GetComponent<UIAnchor>().relativeOffset = new Vector2(boostAnchorX, 0.2f);
			jumpButtonInGameView.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
			jumpButtonInGameView.GetComponent<UIAnchor>().relativeOffset = new Vector2(jumpAnchorX, 0.2f);
			joyStickInGameView.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomRight;
			if(joyStickInGameView.GetComponent<UIAnchor>().relativeOffset.x < 1)
			{
				joyStickInGameView.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.18f, 0.2f);
			}
		}
	}
	
	/// <summary>
	/// Requires at least two entries in snowParticles.
	/// </summary>
	private void DisableSnow()
	{
		snowParticles[0].enableEmission = false;
		snowParticles[1].enableEmission = false;
		
	}
	
	/// <summary>
	/// Exactly one emitter is left on: index 0 when levelNo is 1, and index 1 for levels 2 and 3.
	/// </summary>
	private void EnableSnow()
	{
		if(levelNo==1)
		{
			snowParticles[0].enableEmission = true;
			snowParticles[1].enableEmission = false;
			
		}
		else
		{
			snowParticles[0].enableEmission = false;
			snowParticles[1].enableEmission = true;
		}
	}

	#region OLD DEBUGGING METHODS
	/// <summary>
	/// The joystick is hidden while the panel is open and shown again when it closes.
	/// </summary>
	public void OnDebug()
	{
		if (!isDebug)
		{
			debugObject.SetActive(true);
			isDebug = true;
			UIManager.Instance.inGameView.ToggleJoystickVisibility(false);
		}
		else
		{
			debugObject.SetActive(false);
			isDebug = false;
			UIManager.Instance.inGameView.ToggleJoystickVisibility(true);
		}
	}
	
	/// <summary>
	/// As with every toggle here, the button label names the action the next press performs, so it
	/// reads "Off" while the feature is on.
	/// </summary>
	public void OnFPS()
	{
		if (!isFPS)
		{
			fpsButtonLabel.text = "FPS Off";
			fpsLabel.gameObject.SetActive(true);
			isFPS = true;
		}
		else
		{
			fpsButtonLabel.text = "FPS On";
			fpsLabel.gameObject.SetActive(false);
			isFPS = false;
		}
	}
	public void OnTimer()
	{
		if (!isTimer)
		{
			timerButtonLabel.text = "Timer Off";
			timerLabel.gameObject.SetActive(true);
			isTimer = true;
		}
		else
		{
			timerButtonLabel.text = "Timer On";
			timerLabel.gameObject.SetActive(false);
			isTimer = false;
		}
	}
	
	public void OnLight()
	{
		if (!isLight)
		{
			lightButtonLabel.text = "Light Off";
			light.enabled = true;
			isLight = true;
		}
		else
		{
			lightButtonLabel.text = "Light On";
			light.enabled = false;
			isLight = false;
		}
	}
	
	/// <summary>
	/// The isShadow setter writes PlayerPrefs, so this choice persists across sessions.
	/// </summary>
	public void OnShadow()
	{
		if (!isShadow)
		{
			shadowLabel.text = "Shadow Off";
			light.shadows = LightShadows.Soft;
			isShadow = true;
		}
		else
		{
			shadowLabel.text = "Shadow On";
			light.shadows = LightShadows.None;
			isShadow = false;
		}
	}

	/// <summary>
	/// Applies the stored shadow setting without changing it.
	/// </summary>
	public void OnShadowToggleClickAtSettingPanel()
	{
		if (isShadow)
		{
			shadowLabel.text = "Shadow Off";
			light.shadows = LightShadows.Soft;
		}
		else
		{
			shadowLabel.text = "Shadow On";
			light.shadows = LightShadows.None;
		}
	}
	
	public void OnCord()
	{
		if (!isCord)
		{
			cordButtonLabel.text = "Cord Off";
			cordLabel.gameObject.SetActive(true);
			isCord = true;
		}
		else
		{
			cordButtonLabel.text = "Cord On";
			cordLabel.gameObject.SetActive(false);
			isCord = false;
		}
	}
	
	/// <summary>
	/// Turning the camera component off leaves its transform free for PanCamera and MoveCamera.
	/// Entering fly view also closes the debug panel, and leaving fly view does not reopen it.
	/// </summary>
	public void OnFlyView()
	{
		if (!isFlyView)
		{
			flyButtonLabel.text = "Fly Off";
			huckItCam.enabled = false;
			debugObject.SetActive(false);
			isDebug = false;
			flyPanel.SetActive(true);
			isFlyView = true;
			initialStart.SetActive(false);
		}
		else
		{
			flyButtonLabel.text = "Fly On";
			huckItCam.enabled = true;
			flyPanel.SetActive(false);
			isFlyView = false;
			initialStart.SetActive(true);
		}
	}

	public void OnGravityView()
	{
		if (!isGravity)
		{
			gravityButtonLabel.text = "Gravity Off";
			gravityView.SetActive(true);
			isGravity = true;

		}
		else
		{
			gravityButtonLabel.text = "Gravity On";
			gravityView.SetActive(false);
			isGravity = false;
		}
	}

	/// <summary>
	/// Jump factor and wind controller are exclusive. jumpfactorView is activated only after
	/// OnWindController runs, so that call's activeSelf check cannot call back into this method.
	/// </summary>
	public void OnJumpFactorView()
	{
		if (!isJumpFactor)
		{
			jumpFactorButtonLabel.text = "Jump factor Off";		
			if(windFactorView.activeSelf)
			{
				OnWindController();
			}

			jumpfactorView.SetActive(true);
			isJumpFactor = true;
			

		}
		else
		{
			jumpFactorButtonLabel.text = "Jump factor On";
			jumpfactorView.SetActive(false);
			isJumpFactor = false;	
		}
	}
	
	//joy stick slider
	public void OnJoyStickSlider() {
		if (!isJoyStickSlider)
		{
			joyStickSliderButtonLabel.text = "JoyStick Slider Off";
			if(accSensitivityObject.activeSelf)
			{
				OnAccSensitivity();
			}
			
			joyStickSensitivityObject.SetActive(true);
			isJoyStickSlider = true;
		}
		else
		{
			joyStickSliderButtonLabel.text = "JoyStick Slider On";
			joyStickSensitivityObject.SetActive(false);
			isJoyStickSlider = false;
		}	
	}
	
	
	public void OnAccSensitivity() {
		if (!isAccSensitivity)
		{
			accSensitivityButtonLabel.text = "AccSensitivity Off";
			if(joyStickSensitivityObject.activeSelf)
			{
				OnJoyStickSlider();
			}
			
			accSensitivityObject.SetActive(true);
			isAccSensitivity = true;
		}
		else
		{
			accSensitivityButtonLabel.text = "AccSensitivity On";
			accSensitivityObject.SetActive(false);
			isAccSensitivity = false;
		}
	}
	
	/// <summary>
	/// Steps 0 to 1 to 2 and back to 0. For example, a press at 2 selects Difficult with
	/// skyboxMaterials[0] and sets the count to 0.
	/// </summary>
	public void OnSkybox() {
		switch (skyBoxcount)
		{
			case 0:
			GameManager.Instance.difficulty = Difficulty.MoreDifficult;
			EnableSnow();
			if(windySkyboxGO!=null)
			{
				windySkyboxGO.SetActive(false);
			}
			RenderSettings.skybox = skyboxMaterials[2];
			skyBoxcount = 1;
			skyboxLabel.text = "Difficulty\n[More Difficult]";
			break;
			case 1:
			GameManager.Instance.difficulty = Difficulty.MostDifficult;
			EnableSnow();
			if(windySkyboxGO!=null)
			{
				windySkyboxGO.SetActive(false);
			}
			RenderSettings.skybox = skyboxMaterials[1];
			skyBoxcount =2;
			skyboxLabel.text = "Difficulty\n[Most Difficult]";
			break;
			
			case 2:
			GameManager.Instance.difficulty = Difficulty.Difficult;
			EnableSnow();
			if(windySkyboxGO!=null)
			{
				windySkyboxGO.SetActive(false);
			}
			RenderSettings.skybox = skyboxMaterials[0];
			skyBoxcount = 0;
			skyboxLabel.text = "Difficulty\n[Difficult]";
			break;
			default:
			break;
		}
	}
	
	/// <summary>
	/// Opening the wind panel closes the jump factor panel through OnJumpFactorView, which only
	/// calls back here while windFactorView is active, and it is not active yet.
	/// </summary>
	public void OnWindController()
	{
		if(!isWindController)
		{
			windControllerLabel.text="Wind Controller Off";
			if(jumpfactorView.activeSelf)
			{
				OnJumpFactorView();
			}
			windFactorView.SetActive(true);		
			isWindController=true;
		}
		else
		{
			windControllerLabel.text="Wind Controller On";
			windFactorView.SetActive(false);		
			isWindController=false;	
		}
	}
	
	public void OnWindDirectionChange()
	{
		
	}
	/// <summary>
	/// Swaps between levels 1 and 2, moving the player to the new spawn and notifying GameManager.
	/// Any other levelNo, such as 3, does nothing.
	/// </summary>
	public void OnLevelChange()
	{
		
		switch(levelNo)
		{	
		case 1:
			levelSelectionLabel.text="Level 1";
			HuckItCharacterControllerNew.instance.transform.position = levelsTransforms[1].position;
			HuckItCharacterControllerNew.instance.transform.rotation = levelsTransforms[1].rotation;
			levelNo = 2;
			GameManager.Instance.ChangeLevelFromDebugPanel(levelNo);
			// Runs after levelNo is updated so the new level's emitter is the one enabled.
			EnableSnow();
			break;
			
		case 2:
			levelSelectionLabel.text="Level 2";
			HuckItCharacterControllerNew.instance.transform.position = levelsTransforms[0].position;
			HuckItCharacterControllerNew.instance.transform.rotation = levelsTransforms[0].rotation;
			levelNo = 1;
			GameManager.Instance.ChangeLevelFromDebugPanel(levelNo);
			EnableSnow();
			break;				
		}
	}

	/// <summary>
	/// Sets the bonus level index, shows the loading screen and synchronously loads scene build
	/// index 2. The music is stopped only if a SoundManager exists.
	/// </summary>
	public void OnBonusLevel()
	{
		if (SoundManager.instance != null)
		{
			SoundManager.instance.CliffRacePracticeMusicStop(0);
		}

		GlobalUtility.currentLevel = 4;
		GameManager.Instance.loadingScreen.SetActive (true);
		
		Application.LoadLevel (2);
	}
	
	/// <summary>
	/// Returns the debug toggles to their defaults. Setting isShadow writes PlayerPrefs. Wind
	/// on/off, the jump button, flipped controls, difficulty and level are left unchanged.
	/// </summary>
	public void ResetToDefault()
	{
		debugObject.SetActive(false);
		isDebug = false;
		fpsButtonLabel.text = "FPS On";
		fpsLabel.gameObject.SetActive(false);
		isFPS = false;
		timerButtonLabel.text = "Timer On";
		timerLabel.gameObject.SetActive(false);
		isTimer = false;
		lightButtonLabel.text = "Light Off";
		light.enabled = true;
		isLight = true;
		shadowLabel.text = "Shadow On";
		light.shadows =LightShadows.None;
		isShadow = false;
		cordButtonLabel.text = "Cord On";
		cordLabel.gameObject.SetActive(false);
		isCord = false;
		flyButtonLabel.text = "Fly On";
		huckItCam.enabled = true;
		flyPanel.SetActive(false);
		isFlyView = false;
		initialStart.SetActive(true);
		gravityButtonLabel.text = "Gravity Off";
		gravityView.SetActive(true);
		isGravity = true;
		jumpFactorButtonLabel.text = "Jump factor Off";
		jumpfactorView.SetActive(true);
		isJumpFactor = true;
		joyStickSliderButtonLabel.text = "JoyStick Slider On";
		joyStickSensitivityObject.SetActive(false);
		accSensitivityObject.SetActive(true);
		isJoyStickSlider = false;
		windControllerLabel.text="Wind Controller On";
		windFactorView.SetActive(false);		
		isWindController=false;	
	}

	#endregion OLD DEBUGGING METHODS

	/// <summary>
	/// Only the flag and label change here; the wind itself reads isWindOn.
	/// </summary>
	public void OnWindOnOffButtonClick()
	{
		if(!isWindOn)
		{
			windOnOffLable.text="Wind Off";
			isWindOn = true;
		}
		else
		{
			windOnOffLable.text="Wind On";
			isWindOn = false;
		}
	}

	/// <summary>
	/// Writing isJumpButtonOn persists the choice in PlayerPrefs.
	/// </summary>
	public void OnJumpOnOffButtonClick()
	{
		if(isJumpButtonOn)
		{
			jumpButtonInGameView.SetActive(false);
			jumpButtonLable.text="Jump On";
			isJumpButtonOn=false;
		}
		else
		{
			jumpButtonInGameView.SetActive(true);
			jumpButtonLable.text="Jump Off";	
			isJumpButtonOn = true;		
		}
	}

	/// <summary>
	/// Applies the stored jump setting without changing it.
	/// </summary>
	public void OnJumpToggleClickAtSettingPanel()
	{
		if(!isJumpButtonOn)
		{
			jumpButtonInGameView.SetActive(false);
			jumpButtonLable.text="Jump On";
		}
		else
		{
			jumpButtonInGameView.SetActive(true);
			jumpButtonLable.text="Jump Off";	
		}
	}

	/// <summary>
	/// Flipped puts boost and jump bottom-left at +0.22 and +0.08 and the joystick bottom-right at
	/// -0.18. Unflipped mirrors the sides and the signs of those offsets.
	/// </summary>
	public void OnFlipControlButtonClick()
	{
		if(!isControlFlipped)
		{
			isControlFlipped=true;
			boostButtonInGameView.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
			boostButtonInGameView.GetComponent<UIAnchor>().relativeOffset = new Vector2(boostAnchorX, 0.2f);
			jumpButtonInGameView.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
			jumpButtonInGameView.GetComponent<UIAnchor>().relativeOffset = new Vector2(jumpAnchorX, 0.2f);
			joyStickInGameView.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomRight;
			if(joyStickInGameView.GetComponent<UIAnchor>().relativeOffset.x < 1)
			{
				joyStickInGameView.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.18f, 0.2f);
			}
		}
		else
		{
			isControlFlipped=false;
			boostButtonInGameView.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomRight;
			boostButtonInGameView.GetComponent<UIAnchor>().relativeOffset = new Vector2(-boostAnchorX, 0.2f);
			jumpButtonInGameView.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomRight;
			jumpButtonInGameView.GetComponent<UIAnchor>().relativeOffset = new Vector2(-jumpAnchorX, 0.2f);
			joyStickInGameView.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
			if(joyStickInGameView.GetComponent<UIAnchor>().relativeOffset.x < 1)
			{
				joyStickInGameView.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.18f, 0.2f);
			}
		}
	}

	/// <summary>
	/// Applies the stored flip setting without changing it, using the same layouts as
	/// OnFlipControlButtonClick.
	/// </summary>
	public void OnFlipControlToggleClickAtOption()
	{
		if(isControlFlipped)
		{
			boostButtonInGameView.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
			boostButtonInGameView.GetComponent<UIAnchor>().relativeOffset = new Vector2(boostAnchorX, 0.2f);
			jumpButtonInGameView.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
			jumpButtonInGameView.GetComponent<UIAnchor>().relativeOffset = new Vector2(jumpAnchorX, 0.2f);
			joyStickInGameView.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomRight;
			if(joyStickInGameView.GetComponent<UIAnchor>().relativeOffset.x < 1)
			{
				joyStickInGameView.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.18f, 0.2f);
			}
		}
		else
		{
			boostButtonInGameView.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomRight;
			boostButtonInGameView.GetComponent<UIAnchor>().relativeOffset = new Vector2(-boostAnchorX, 0.2f);
			jumpButtonInGameView.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomRight;
			jumpButtonInGameView.GetComponent<UIAnchor>().relativeOffset = new Vector2(-jumpAnchorX, 0.2f);
			joyStickInGameView.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
			if(joyStickInGameView.GetComponent<UIAnchor>().relativeOffset.x < 1)
			{
				joyStickInGameView.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.18f, 0.2f);
			}
		}
	}

	public void OnDebugControlsButtonClick()
	{
		debugControlsInGameView.SetActive(!debugControlsInGameView.activeSelf);
	}

	/// <summary>
	/// Stamps the start in real time, so the timer ignores Time.timeScale.
	/// </summary>
	private void OnStartSking()
	{
		isTimerStart = true;
		lastTimerTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Stops the updates, leaving the label at its last value.
	/// </summary>
	private void OnLand()
	{
		isTimerStart = false;
	}
}
