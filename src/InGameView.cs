/*
 * Runs the in-game HUD of a skiing level. It shows and hides the tutorial, countdown, pause,
 * result and video panels, passes button presses on to the character controller and game manager,
 * and reloads scenes when a level ends or a tutorial video is due. Start sets up the panels from
 * the global mode and difficulty. OnEnable subscribes to the character's jump, land and crash
 * events and to the manager's level-detail event, and OnDisable removes those handlers. A landing
 * counts a failure, stops the ski timer and shows the jump result; UpdateLevelDetails then
 * animates the points and posts the score. Static fields such as failureCount, landingFailureCount
 * and the slider values outlive the scene reloads started here, so they carry state from one
 * attempt to the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

public class InGameView : BaseView {

    /// <summary>
    /// Assigned in Start, not in Awake, so a script that reads it before this object's Start runs
    /// gets whatever was stored earlier, which may be null.
    /// </summary>
    public static InGameView instance;

    //Status Variables
    public UISlider cameraSlider;
    public UISlider sensitivitySlider;
    public UISlider joyStickSensitivitySlider;
    public UILabel jumpTimer;
    public UILabel gravityLabel;
    public UILabel jumpFactorLabel;
    public UILabel windFactorLabel;
    public UILabel windFactorLabel2;
    public UISprite jumpButtonGlow;
    public Curve jumpButtonGlowCurve;
    public GameObject directionHelper;
    public GameObject pauseObject;
    public GameObject playObject;
    public GameObject skipTutorialButton;
    public GameObject skipTutorialButtonPractice;
    
    //Result Panel Level Details
    public GameObject levelDetails;
    public UILabel gameModeText;
    public UILabel currentDifficulty;
    public UILabel currentLevelNo;
    public UILabel currentTierNo;
    public UILabel totalPoints;
    public GameObject totalPointsParent;
    public UISprite zone1Checkbox;
    public UISprite zone2Checkbox;
    public UISprite zone3Checkbox;
    public GameObject message;
    public GameObject tierMessage;
    public GameObject boostButton;
    public GameObject postScoreMessage;
    public GameObject replayButton;
    public GameObject TryBonusRoundPopup;  // Try Bonus Round popup
    public UILabel accSenseSliderValue;
	public UILabel joystickSliderValue;

    public ParticleSystem joyStickHighLightParticles;
    private bool isCharacterJump = false;
    private float lastJumpTime = 0;
    private float jumpTime = 0;
    private bool isJumpButtonGlowing = false;
    private bool isJoystickGlowing = false;
    public bool isPaused = false;
    //Setting Variables
    public static float camSliderValue = 0.4372549f;
    public static float accSensitivityValue;
    public static bool lastCrashedOnLanding = true;
    /// <summary>
    /// While ski-tune attempts remain and the mode is not Practice, the getter ignores the saved
    /// setting and returns 1. That is the top of the slider's 0..1 range, so the Lerp in Start maps
    /// it to maxJoyStickSensitivity. The setter always writes GlobalUtility, so a value set outside
    /// Practice only takes effect once the attempts reach zero.
    /// </summary>
    public static float joyStickSensitivityValue
	{
		get
		{
			if(GlobalUtility.SkiTuneAttempts > 0 && GlobalUtility.gameMode != GameModes.Practice)
			{
				return 1f;
			}
			return GlobalUtility.JoystickSensitivity;
		}
		set
		{
			GlobalUtility.JoystickSensitivity = value;
		}
	}
    /// <summary>
    /// These bounds clamp the gravity buttons and also set the 0..100% scale of gravityLabel:
    /// gravity 80 shows (80-40)/(120-40)*100 = 50%.
    /// </summary>
    public float minGravity = 40;
    public float maxGravity = 120;
    /// <summary>
    /// These bounds clamp the jump buttons and scale jumpFactorLabel: a jump speed of 5.5 shows
    /// (5.5-1)/(10-1)*100 = 50%.
    /// </summary>
    public float minJumpFactor = 1;
    public float maxJumpFactor = 10;
    /// <summary>
    /// The joystick slider value (0..1) is lerped into this range to get the controller's
    /// joystickScaleSpeed: 0.5 gives 0.1 + 0.5*2.9 = 1.55.
    /// </summary>
    public float minJoyStickSensitivity = .1f;
    public float maxJoyStickSensitivity = 3f;

    //Star system variables
    public GameObject[] diamondObjects;

    private bool isDirectionVisible = false;

    //Joystick related objects
    public GameObject stuntJoystick;
    public UIAnchor stuntJoystickAnchor;
    public UITexture joystickBGTexture;
    public UIButton joystickButton;

    //In game game play related several game objects
    public GameObject touchToStart;
    public GameObject pausePanel;
    public GameObject aimInstruction;
    public GameObject startInstruction;
    public GameObject tiltInstruction;
    public GameObject joystickInstruction;
    public GameObject jumpInstruction;
    public GameObject countDown;
    public GameObject redWax;
    public UILabel redWaxCount;
    public GameObject raceModeMsg;
    public GameObject cliffModeMsg;
    public GameObject loadingScreen;
    public GameObject touchToReset;
    public UILabel timeValue;
    public float skiCliffTime;
    internal float tempCliffRoundTime;
    /// <summary>
    /// Incremented on each cliff-mode Start and capped at 3. Because it is static, the count
    /// survives scene reloads.
    /// </summary>
    private static int cliffModeMsgcount;
    public GameObject loginPanel;
    public GameObject postScoreOnAPIinTierMsg;
    public GameObject postFeedOnFBinTierMsg;
    public GameObject scoreGameObject;
    public UILabel skiTunesAttemptsValue;
    public GameObject practiceMenu;
    public GameObject helpButton;
    public GameObject failureMessage;
    public GameObject diffMessage;
    /// <summary>
    /// Incremented at most once per enabled view, by whichever comes first of a crash or a landing
    /// in CliffJump mode. Start shows failureMessage and sets it back to 0 once it reaches 3.
    /// </summary>
    public static int failureCount = 0;
    /// <summary>
    /// Cleared in OnEnable, so each enabled view adds to failureCount at most once.
    /// </summary>
    private static bool isFailureCounted = false;
    public GameObject questionPanel;
    public GameObject popupBgPanel;
    public GameObject tutorialInstruction;
    private bool isBostEnabled = false;
    public GameObject statisticsLeftArrow;
    public GameObject statisticsRightArrow;

    // Temporary Buttons for removing the jump button
    public GameObject jumpButton;
    public GameObject tapToProceedButton;
    public Camera characterViewCamera;
    /// <summary>
    /// Stores the character camera depth when the game is paused, so that resuming, through OnPause
    /// or OnApplicationPause, can restore it after it was dropped to 0.
    /// </summary>
    private float lastDepthOfCharacterCamera;
    /// <summary>
    /// The time scale that was active before a pause. OnPause restores this value instead of 1, and
    /// OnApplicationPause compares against it to tell whether the game is paused.
    /// </summary>
    private float lastTimeScale = 1f;

    public GameObject instructionBlackBg;

    //temp game objcet added
    public UILabel trickLabel;
    internal TweenScale trickLabelTweenScale;
    internal TweenAlpha trickLabelTweenAlpha;

    //share gc
    public UITexture screenShotImage;
    public Animation jumpBlinkAnimation;
    private UILabel jumpBlinkUILabel;
    private Color jumpBlinkColor;

    //video counter for crag failsur
    public static int landingFailureCount = 0;

    //instant loadingscreen
    public GameObject gameStatePanel;
    public GameObject fakeLoading;

    //character speed label
    public UILabel characterSpeedLabel;

    // Admob ads
    public AdMobAdView admobView;

    //video tutorials
    public GameObject joystickVideo;
    public Animator joystickVideoAnimator;
    public GameObject tapToProceedButtonForVideo;
    /// <summary>
    /// The exact number of consecutive landing failures that triggers the crash-landing joystick
    /// video.
    /// </summary>
    public int videoCounterForCrashLanding = 3;
    public GameObject videoModel;
    public UnityEngine.UI.Text videoTitle;

    public override void Start () {
        // The tween components are cached once here, because ShowTrickLable replays them for every
        // trick.
        trickLabelTweenScale = trickLabel.GetComponent<TweenScale>();
        trickLabelTweenAlpha = trickLabel.GetComponent<TweenAlpha>();

        jumpBlinkUILabel = jumpBlinkAnimation.GetComponent<UILabel>();

        // Check and prepare Admob
        if (!Singleton<AdvertiseView>.Instance.isAdAvailable)
        {
            Singleton<AdvertiseView>.Instance.isGoogleAdEnable = false;
            Singleton<AdvertiseView>.Instance.LoadGAD(); // Load in background
        }
        // The accelerometer sensitivity is read from the controller's maxSpeed, and the slider
        // further down shows it divided by 100.
        accSensitivityValue = HuckItCharacterControllerNew.instance.maxSpeed;
        // The replay button stays hidden until a first video has been recorded.
        if(!Singleton<KamCordManager>.Instance.firstVideoRecorded)
        {
            replayButton.SetActive(false);
        }
        instance = this;

        if (GlobalUtility.gameMode.Equals(GameModes.Practice))
        {
            levelDetails.SetActive(false);
            scoreGameObject.SetActive(false);
            replayButton.SetActive(false);
            practiceMenu.SetActive(true);
            helpButton.SetActive(true);
        }

        // For difficulty Beginner and above, the countdown is scheduled one second later, but only
        // once the cinematic has played or in Practice. StartCountDown then shows it only while
        // the difficulty's zones are still incomplete. CliffJump mode switches to the short
        // countdown first.
        if (GlobalUtility.difficulty >= Difficulty.Beginner)
        {
             if(GlobalUtility.gameMode == GameModes.CliffJump)
            {
                countDown.GetComponent<CountDown>().needFullCountDown = false;
                
            }
            if (GlobalUtility.isCinematicPlayed || GlobalUtility.gameMode == GameModes.Practice)
            {
                Invoke("StartCountDown", 1);
            }
        }

        if (GlobalUtility.gameMode == GameModes.CliffJump)
        {
            // After three counted failures the failure message is shown once and the counter
            // starts over.
            if (failureCount >= 3 )
            {
                failureMessage.SetActive(true);
                failureCount = 0;
            }
            // Below MoreDifficult, EnableTouchToStart is scheduled two seconds later under the
            // same cinematic-or-Practice condition.
            if(GlobalUtility.difficulty < Difficulty.MoreDifficult)
            {
                if (GlobalUtility.isCinematicPlayed || GlobalUtility.gameMode == GameModes.Practice)
                {
                    Invoke("EnableTouchToStart", 2);
                }
            }
            if(cliffModeMsgcount <3)
            {
                cliffModeMsgcount++;
            }
            // The display and the running counter both start from the accumulated cliff time, so
            // the ski clock continues from earlier attempts instead of starting at zero.
            skiCliffTime = GlobalUtility.TotalCliffTime;
            tempCliffRoundTime = GlobalUtility.TotalCliffTime;
            // Under an hour the clock shows mm:ss, and from an hour on it shows hh:mm. For example
            // 125 s gives mnt 2 and "02:05", while 3725 s gives mnt 62, hrs 1 and "01:02".
            int mnt = (int)(skiCliffTime / 60f);
            if(mnt < 60)
            {
                timeValue.text = (mnt.ToString("00") + ":" + ((int)(skiCliffTime % 60f)).ToString("00"));
            }
            else
            {
                int hrs = mnt / 60;
                timeValue.text = (hrs.ToString("00") + ":" + (mnt % 60).ToString("00"));
            }
        }
        else
        {
            if (GlobalUtility.isCinematicPlayed || GlobalUtility.gameMode == GameModes.Practice)
            {
                // Modes other than CliffJump show the short countdown at once when the cinematic
                // has played or in Practice.
                countDown.GetComponent<CountDown>().needFullCountDown = false;
                countDown.SetActive(true);
            }
        }

        if (GlobalUtility.gameMode.Equals(GameModes.Race))
        {
            // The boost button starts disabled with no red wax and enabled otherwise. The wax
            // counter is shown only in Race.
            if (GlobalUtility.redWaxCount == 0)
            {
                ToggleBoostButton(false);
            }
            else
            {
                ToggleBoostButton(true);
            }
            redWax.SetActive(true);
            redWaxCount.text = GlobalUtility.redWaxCount.ToString("0");
        }
        // base.Start runs after the mode-specific panel setup above.
        base.Start();

        // The camera value is set back to 0.437 on each Start, so a camera setting changed through
        // the slider only lasts until the next scene load.
        camSliderValue = 0.437f;
        cameraSlider.value = camSliderValue;
        // The accelerometer slider runs from 0 to 1, so a maxSpeed of 45 puts it at 0.45.
        sensitivitySlider.value = accSensitivityValue/100;
        joyStickSensitivitySlider.value = joyStickSensitivityValue;
        HuckItCharacterControllerNew.instance.joystickScaleSpeed = Mathf.Lerp(minJoyStickSensitivity, maxJoyStickSensitivity, joyStickSensitivityValue);

        //when huckers skis down a cliff and fails the jump they start skiing again immidiately and have to crash many times  to reach the landing pad
        // so after 3 failure Video comes
        if (landingFailureCount == videoCounterForCrashLanding  && GameManager.Instance.gameMode == GameModes.CliffJump && (GlobalUtility.difficulty == Difficulty.Beginner || GlobalUtility.difficulty == Difficulty.Intermediate))
        {
            PlayVideoTutorialForLandingFailure();
        }
        else
        {
            // In CliffJump, outside bonus levels and while the tutorial flag is set, the tutorial
            // video scene loads after half a second, but only when NeedToShowTutorialVideo matches
            // the current tier, level and videoNumber. In every other case the joystick video
            // object is destroyed when no live tutorial is allowed or the difficulty is Novice,
            // MoreDifficult or MostDifficult.
            if (GameManager.Instance.gameMode == GameModes.CliffJump && !GlobalUtility.isBonusLevel && GlobalUtility.needToShowTutorialVideo)
            {
                if (NeedToShowTutorialVideo())
                {
                    StartCoroutine(PlayVideoByDelay());
                }
            }
            else
            {
                if (!HuckItCharacterControllerNew.instance.CanLiveTutorialBeingShow || GlobalUtility.difficulty == Difficulty.Novice || GlobalUtility.difficulty == Difficulty.MoreDifficult || GlobalUtility.difficulty == Difficulty.MostDifficult)
                {
                    DestroyImmediate(joystickVideo);
                }
            }
        }
        
        

        // Touch-to-start stays hidden while one of the videos 1 to 3 is pending in CliffJump, or
        // while the crash-landing video is due; HideVideo shows it again. Race overrides this
        // below and re-arms the tutorial flag.
        if ((GameManager.Instance.gameMode == GameModes.CliffJump && GlobalUtility.videoNumber > 0 && GlobalUtility.videoNumber < 4 && GlobalUtility.needToShowTutorialVideo) || landingFailureCount == videoCounterForCrashLanding)
        {
             touchToStart.SetActive(false);  // This is Gui not video
        }
        else
        {
            touchToStart.SetActive(true);
        }

        if( GlobalUtility.gameMode == GameModes.Race)
        {
            touchToStart.SetActive(true);
            GlobalUtility.needToShowTutorialVideo = true;
        }

        // The custom ad is destroyed and loaded again on every Start.
        Singleton<CustomAdView>.Instance.DestroyAd();
        Singleton<CustomAdView>.Instance.LoadCustomAd();
    }

   
    /// <summary>
    /// Applies the same touch-to-start rule as the end of Start, after delay seconds.
    /// WaitForSeconds uses scaled time, so the wait does not advance while the game is paused at
    /// timeScale 0.
    /// </summary>
    IEnumerator ActiveTouchToStartByDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        if ((GameManager.Instance.gameMode == GameModes.CliffJump && GlobalUtility.videoNumber > 0 && GlobalUtility.videoNumber < 4 && GlobalUtility.needToShowTutorialVideo) || landingFailureCount == videoCounterForCrashLanding)
        {
            touchToStart.SetActive(false);  // This is Gui not video
        }
        else
        {
            touchToStart.SetActive(true);
        }

        if (GlobalUtility.gameMode == GameModes.Race)
        {
            touchToStart.SetActive(true);
        }
    }

    public void HideFailureMessage()
    {
        TryBonusRoundPopup.SetActive(false);
    }

    /// <summary>
    /// Invoked from Start. It shows the countdown on Beginner until D1 is complete, and on
    /// Intermediate until both D1 and D2 are complete. The first test reads
    /// GlobalUtility.difficulty and the second reads GameManager.Instance.difficulty.
    /// </summary>
    public void StartCountDown()
    {
        if ((GlobalUtility.difficulty.Equals(Difficulty.Beginner) && !GameManager.Instance.IsD1Complete) || (GameManager.Instance.difficulty.Equals(Difficulty.Intermediate) && (!GameManager.Instance.IsD1Complete || !GameManager.Instance.IsD2Complete)))
        {
            countDown.SetActive(true);
        }
    }

    public override void OnEnable()
    {
        // Cleared before the subscriptions, so this view can count one failure again.
        isFailureCounted = false;
        base.OnEnable();
        // The character events are static and outlive this object. Each += here has a matching -=
        // in OnDisable, and new subscriptions must be paired the same way so that a disabled or
        // destroyed view stops receiving them.
        HuckItCharacterControllerNew.onJump += OnCharacterJump;
        HuckItCharacterControllerNew.onWrongJump += OnCharacterWrongJump;
        HuckItCharacterControllerNew.onLand += OnCharacterLand;
        HuckItCharacterControllerNew.onChrash += OnCharacterCrash;
        GameManager.Instance.updateLevelDetails += UpdateLevelDetails;
        TierSelection.instance.SetTier += SetCurrentTier;
        if (GlobalUtility.difficulty >= Difficulty.Beginner)
        {
            // The result panel shows one marker per zone of the chosen difficulty. Beginner turns
            // zone 1 into a circle and hides zone 2, Intermediate turns zones 1 and 2 into
            // squares, and zone 3 is hidden for every difficulty from Beginner up. The lookup by
            // child index depends on the prefab's hierarchy order.
            if (GlobalUtility.difficulty == Difficulty.Beginner)
            {
                levelDetails.transform.GetChild(0).GetChild(3).FindChild("Zone 1").Find("Diamond").gameObject.SetActive(false);
                levelDetails.transform.GetChild(0).GetChild(3).FindChild("Zone 1").Find("Circle").gameObject.SetActive(true);
                levelDetails.transform.GetChild(0).GetChild(3).FindChild("Zone 2").gameObject.SetActive(false);
            }
            if (GlobalUtility.difficulty == Difficulty.Intermediate)
            {
                levelDetails.transform.GetChild(0).GetChild(3).FindChild("Zone 1").Find("Diamond").gameObject.SetActive(false);
                levelDetails.transform.GetChild(0).GetChild(3).FindChild("Zone 1").Find("Square").gameObject.SetActive(true);
                levelDetails.transform.GetChild(0).GetChild(3).FindChild("Zone 2").Find("Diamond").gameObject.SetActive(false);
                levelDetails.transform.GetChild(0).GetChild(3).FindChild("Zone 2").Find("Square").gameObject.SetActive(true);
            }
            levelDetails.transform.GetChild(0).GetChild(3).FindChild("Zone 3").gameObject.SetActive(false);
        }
        UpdateLevelDetails();
        // An offset of 2 parks the stunt joystick off screen until the first jump, when
        // OnCharacterJump moves it to ±0.18. HideVideo tests for this parked state with a value
        // above 0.9.
        stuntJoystickAnchor.relativeOffset.x = 2;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        HuckItCharacterControllerNew.onJump -= OnCharacterJump;
        HuckItCharacterControllerNew.onWrongJump -= OnCharacterWrongJump;
        HuckItCharacterControllerNew.onLand -= OnCharacterLand;
        HuckItCharacterControllerNew.onChrash -= OnCharacterCrash;
        GameManager.Instance.updateLevelDetails -= UpdateLevelDetails;
        TierSelection.instance.SetTier -= SetCurrentTier;
    }

    public override void Update()
    {
        // The P and R keys simulate the app going to the background and coming back, through the
        // same path as the real pause callback.
        if(Input.GetKeyDown(KeyCode.P))
        {
            OnApplicationPause(true);
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            OnApplicationPause(false);
        }
        base.Update();
        // jumpTime grows each frame from lastJumpTime until OnCharacterLand clears
        // isCharacterJump.
        if (isCharacterJump)
        {
            jumpTime = Time.time - lastJumpTime;
        }

        gravityLabel.text = (((HuckItCharacterControllerNew.gravityStatic - minGravity) / (maxGravity - minGravity)) * 100).ToString("f0") + "%";
        jumpFactorLabel.text = (((HuckItCharacterControllerNew.jumpSpeedStatic - minJumpFactor) / (maxJumpFactor - minJumpFactor)) * 100).ToString("f0") + "%";
        // The wind label shows x*100 with its sign, and the second label shows the magnitude in
        // mph. For example x = -0.25 gives "-25" and "25 mph".
        windFactorLabel.text = Mathf.RoundToInt(GameManager.windDirection.x * 100).ToString();

        if(GameManager.windDirection.x<0)
        {
            windFactorLabel2.text = Mathf.RoundToInt(-GameManager.windDirection.x * 100).ToString() + " mph";
        }
        else
        {
            windFactorLabel2.text = windFactorLabel.text + " mph";
        }
        // The direction helper that OnLeftDirection shows is hidden early as soon as the character
        // faces the valid direction.
        if (isDirectionVisible && IsValidArrowDiraction())
        {
            directionHelper.SetActive(false);
            isDirectionVisible = false;
        }

        // In Race the boost button is disabled while airborne and enabled again on the ground if
        // red wax remains. isBostEnabled makes each toggle happen once per change instead of every
        // frame.
        if (GameManager.Instance.gameMode == GameModes.Race)
        {
            if (HuckItCharacterControllerNew.instance != null)
            {
                if (!HuckItCharacterControllerNew.instance.controller.isGrounded && isBostEnabled)
                {
                    ToggleBoostButton(false);
                }
                else if (HuckItCharacterControllerNew.instance.controller.isGrounded && !isBostEnabled && GlobalUtility.redWaxCount != 0)
                {
                    ToggleBoostButton(true);
                }
            }
        }
    }

    /// <summary>
    /// Going to the background sets isPaused to false so that OnPause takes its pause branch.
    /// Coming back only clears the pause screen when timeScale still equals lastTimeScale; after a
    /// pause timeScale is 0, so the pause panel stays until the player resumes.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        //Display Pause screen
        if (pauseStatus && Time.timeScale != 0)
        {
            isPaused = !pauseStatus;
            OnPause();
        }
        else if (Time.timeScale == lastTimeScale) //Hide Pause Screen
        {
            playObject.SetActive(false);
            pauseObject.SetActive(true);
            pausePanel.SetActive(false);
            if (characterViewCamera != null)
            {
                characterViewCamera.depth = lastDepthOfCharacterCamera;
            }
        }
        // While the fake loading overlay is up, a zero time scale is forced back to 1, so that the
        // scaled-time waits behind the loading screen keep running.
        if (fakeLoading.activeInHierarchy || fakeLoading.activeSelf)
        {
            if (Time.timeScale == 0)
            {
                Time.timeScale = 1;
            }
        }
    }

    

    public void OnSkipTutorialButtonCliked()
    {
        // Skipping counts as having seen the current video: videoNumber advances and the tutorial
        // flags are cleared, so the video checks in Start and NeedToShowTutorialVideo no longer
        // match the same step.
        HuckItCharacterControllerNew.instance.CanLiveTutorialBeingShow = false;
        GlobalUtility.videoNumber++;
        skipTutorialButtonPractice.SetActive(false);
        skipTutorialButton.SetActive(false);
        tutorialInstruction.SetActive(false);
        tiltInstruction.SetActive(false);
        jumpInstruction.SetActive(false);
        aimInstruction.SetActive(false);
        HideTutorialInstructions();
        GlobalUtility.isTutorialSkipped = true;
        GlobalUtility.needToShowTutorialVideo = false;
    }

    public void OnPlus()
    {
        // The camera slider moves in steps of 0.01 and is clamped to 0..1. OnCameraSliderChange
        // copies the result into camSliderValue.
        cameraSlider.value = Mathf.Clamp(cameraSlider.value + 0.01f, 0, 1);
    }

    public void OnMinus()
    {
        cameraSlider.value = Mathf.Clamp(cameraSlider.value - 0.01f, 0, 1);
    }

    public void OnSensitivityPlus()
    {
        sensitivitySlider.value = Mathf.Clamp(sensitivitySlider.value + 0.01f, 0, 1);
    }

    public void OnSensitivityMinus()
    {
        sensitivitySlider.value = Mathf.Clamp(sensitivitySlider.value - 0.01f, 0, 1);
    }

    public void OnTouchToStart()
    {
        // Touch-to-start is ignored until the cinematic has played, except in Practice.
        if(!GlobalUtility.isCinematicPlayed  && GlobalUtility.gameMode != GameModes.Practice)
        {
            return;
        }
        // isStartSking makes the start steps run only once. The ski timer is started by name so
        // that StopCoroutine("CountSkiTime") in OnCharacterLand can stop it. In Race,
        // EnableTouchToStart starts the timer instead.
        if(!HuckItCharacterControllerNew.instance.isStartSking)
        {
            instructionBlackBg.SetActive(false);
            replayButton.SetActive(false);
            touchToStart.SetActive(false);
            characterViewCamera.depth = 0;
            if (!GameManager.Instance.gameMode.Equals(GameModes.Race))
            {
                StartCoroutine("CountSkiTime");
            }
            HuckItCharacterControllerNew.instance.CheckPositionInRace();
            Singleton<KamCordManager>.Instance.StartRecording();
            HuckItCharacterControllerNew.instance.StartSking();
            if (GameManager.Instance.gameMode.Equals(GameModes.Practice))
            {
                startInstruction.SetActive(false);
                StartCoroutine(ShowTiltInstruction());
            }
            if (GameManager.Instance.gameMode.Equals(GameModes.Race) && GlobalUtility.redWaxCount != 0)
            {
                boostButton.SetActive(true);
            }
            
        }
        // Skip buttons appear only for Beginner and Intermediate while the live tutorial is
        // allowed; every other path turns the live tutorial off.
        if(HuckItCharacterControllerNew.instance.CanLiveTutorialBeingShow)
        {
            if (GlobalUtility.difficulty == Difficulty.Beginner || GlobalUtility.difficulty == Difficulty.Intermediate)
            {
                if(GlobalUtility.gameMode == GameModes.Practice)
                {
                    skipTutorialButtonPractice.SetActive(true);
                }
                else
                {
                    skipTutorialButton.SetActive(true);
                }
                
            }
            else
            {
                skipTutorialButton.SetActive(false);
				skipTutorialButtonPractice.SetActive(false);
                HuckItCharacterControllerNew.instance.CanLiveTutorialBeingShow = false;
            }
        }
        else
        {
			skipTutorialButton.SetActive(false);
			skipTutorialButtonPractice.SetActive(false);
            HuckItCharacterControllerNew.instance.CanLiveTutorialBeingShow = false;
        }
    }

    /// <summary>
    /// Waits three seconds of scaled time and shows the tilt hint only if the live tutorial is
    /// still on by then.
    /// </summary>
    IEnumerator ShowTiltInstruction()
    {
        yield return new WaitForSeconds(3);
        if(HuckItCharacterControllerNew.instance.CanLiveTutorialBeingShow)
        {
            InGameView.instance.tiltInstruction.SetActive(true);
        }
        
    }

    public void Jump()
    {
        HuckItCharacterControllerNew.instance.DoLong();
        DisableBlinkJump();
    }

    /// <summary>
    /// The blink runs only on Beginner, Intermediate or in Practice. DisableBlinkJump uses the same
    /// test and hides the label by setting the stored colour's alpha to 0.
    /// </summary>
    public void BlinkJump()
    {
        if(GlobalUtility.difficulty == Difficulty.Intermediate || GlobalUtility.difficulty == Difficulty.Beginner || GlobalUtility.gameMode == GameModes.Practice)
        {
            jumpBlinkColor = Color.red;
            jumpBlinkUILabel.color = jumpBlinkColor;
            jumpBlinkAnimation.Play();
        }
    }

    public void DisableBlinkJump()
    {
        if (GlobalUtility.difficulty == Difficulty.Intermediate || GlobalUtility.difficulty == Difficulty.Beginner || GlobalUtility.gameMode == GameModes.Practice)
        {
            jumpBlinkAnimation.Stop();
            jumpBlinkColor.a = 0;
            jumpBlinkUILabel.color = jumpBlinkColor;
        }
    }

    /// <summary>
    /// Blocks a second reset while the scene is reloading. The reloaded scene creates a new view,
    /// which starts with this flag false.
    /// </summary>
    public bool isResetting = false;
    public void Reset()
    {
        if(!isResetting)
        {
            StartCoroutine(ResetClick());
        }
    }

    IEnumerator ResetClick()
    {
        // Recording stops and the level score and cliff time are saved before the reload begins.
        isResetting = true;
        Singleton<KamCordManager>.Instance.StopRecording();
        DataManager.instance.SetLevelScoreNcliffTime();
        loadingScreen.SetActive(true);
        // Only a crash after a committed long jump on Beginner or Intermediate adds to the count,
        // and any other reset sets it to 0, so only consecutive failures reach the video
        // threshold.
        if (HuckItCharacterControllerNew.instance.isLongJumpCommited && HuckItCharacterControllerNew.instance.isCrashed && (GlobalUtility.difficulty == Difficulty.Beginner || GlobalUtility.difficulty == Difficulty.Intermediate))
        {
            landingFailureCount++;
        }
        else
        {
            landingFailureCount = 0;
        }
        StartCoroutine(LoadSceneAsync());
        yield return 0;
    }

    public void OnCameraSliderChange()
    {
        // camSliderValue is static, but Start overwrites it, so it does not carry over a reload.
        camSliderValue = cameraSlider.value;
    }

    public void OnAccSensitivitySliderChange()
    {
        accSensitivityValue = sensitivitySlider.value*100;
    }

    public void OnJoyStickSensitivitySliderChange()
    {
        // Outside Practice, with ski-tune attempts left, the getter still returns 1, so the Lerp
        // below uses the maximum sensitivity whatever the slider shows.
        joyStickSensitivityValue = joyStickSensitivitySlider.value;
        HuckItCharacterControllerNew.instance.joystickScaleSpeed = Mathf.Lerp(minJoyStickSensitivity,maxJoyStickSensitivity,joyStickSensitivityValue);
    }

    public void OnGravityMinus()
    {
        // Gravity changes by 1 within [minGravity, maxGravity]. The static copy is what Update
        // reads for the percentage label.
        HuckItCharacterControllerNew.instance.gravity = Mathf.Clamp(HuckItCharacterControllerNew.instance.gravity - 1f, minGravity, maxGravity);
        HuckItCharacterControllerNew.gravityStatic = HuckItCharacterControllerNew.instance.gravity;
    }

    public void OnGravityPlus()
    {
        HuckItCharacterControllerNew.instance.gravity = Mathf.Clamp(HuckItCharacterControllerNew.instance.gravity + 1f, minGravity, maxGravity);
        HuckItCharacterControllerNew.gravityStatic = HuckItCharacterControllerNew.instance.gravity;
    }

    public void OnJumpMinus()
    {
        // The jump speed changes by 0.1 within [minJumpFactor, maxJumpFactor]. The static copy
        // feeds the jump-factor label.
        HuckItCharacterControllerNew.instance.jumpSpeed = Mathf.Clamp(HuckItCharacterControllerNew.instance.jumpSpeed - 0.1f, minJumpFactor, maxJumpFactor);
        HuckItCharacterControllerNew.jumpSpeedStatic = HuckItCharacterControllerNew.instance.jumpSpeed;
    }

    public void OnJumpPlus()
    {
        HuckItCharacterControllerNew.instance.jumpSpeed = Mathf.Clamp(HuckItCharacterControllerNew.instance.jumpSpeed + 0.1f, minJumpFactor, maxJumpFactor);
        HuckItCharacterControllerNew.jumpSpeedStatic = HuckItCharacterControllerNew.instance.jumpSpeed;
    }

    public void OnWindMinus()
    {
        // The wind changes by 0.01 within [-1, 1], so the labels range from -100 to 100.
        GameManager.windDirection.x = Mathf.Clamp(GameManager.windDirection.x - 0.01f, -1f, 1f);
    }

    public void OnWindPlus()
    {
        GameManager.windDirection.x = Mathf.Clamp(GameManager.windDirection.x + 0.01f, -1f, 1f);
    }

    public void OnCharacterJump()
    {
        // The first jump brings the stunt joystick onto the screen, mirrored when the controls are
        // flipped.
        if(DebugView.isControlFlipped)
        {
            stuntJoystickAnchor.relativeOffset.x = -.18f;
        }
        else
        {
            stuntJoystickAnchor.relativeOffset.x = .18f;
        }
        // Starts the airtime measurement that Update reads. The glow moves from the jump button to
        // the joystick, which is now the control to use.
        lastJumpTime = Time.time;
        isCharacterJump = true;
        ToggleJumpButtonGlow(false);
        ToggleJoyStickGlow(true);
        if (GameManager.Instance.gameMode.Equals(GameModes.Practice))
        {
            jumpInstruction.SetActive(false);
            StartCoroutine(ShowJoystickInstruction());
        }
    }

    IEnumerator PlayVideoByDelay()
    {
        yield return new WaitForSeconds(.5f);
        PlayVideo();
    }

    /// <summary>
    /// Three fixed checkpoints, each tied to the next unseen video: videoNumber 1 on Beginner tier
    /// 2 level 1, 2 on Beginner tier 3 level 1, and 3 on Intermediate tier 1 level 1. Any other
    /// combination returns false.
    /// </summary>
    bool NeedToShowTutorialVideo()
    {
        if (GlobalUtility.difficulty == Difficulty.Beginner && GameManager.Instance.CurrentTier == 2 && GameManager.Instance.CurrentLevel == 1 && GlobalUtility.videoNumber == 1)
        {
            return true;
        }
        if (GlobalUtility.difficulty == Difficulty.Beginner && GameManager.Instance.CurrentTier == 3 && GameManager.Instance.CurrentLevel == 1 && GlobalUtility.videoNumber == 2)
        {
            return true;
        }
        if (GlobalUtility.difficulty == Difficulty.Intermediate && GameManager.Instance.CurrentTier == 1 && GameManager.Instance.CurrentLevel == 1 && GlobalUtility.videoNumber == 3)
        {
            return true;
        }
        return false;
    }

    public void PlayVideo()
    {
        loadingScreen.SetActive(true);
        StartCoroutine(LoadVideoSceneAsync());
    }

    /// <summary>
    /// Opens the joystick video over the game and hides the tap-to-proceed button. The button for
    /// closing the video only appears after five seconds. The crash-landing variant below does the
    /// same but leaves tapToProceedButton as it is.
    /// </summary>
    public void PlayVideoTutorial()
    {
        videoTitle.text = "Joystick Tutorial - Watch & Learn";
        videoModel.SetActive(true);
        tapToProceedButton.SetActive(false);
        joystickVideo.SetActive(true);
        joystickVideoAnimator.SetBool("0", true);
        tapToProceedButtonForVideo.SetActive(false);
        StartCoroutine(WaitAndShowProceedButtonForVideo());
    }

    public void PlayVideoTutorialForLandingFailure()
    {
        videoTitle.text = "Joystick Tutorial - Watch & Learn";
        videoModel.SetActive(true);
        joystickVideo.SetActive(true);
        joystickVideoAnimator.SetBool("0", true);
        tapToProceedButtonForVideo.SetActive(false);
        StartCoroutine(WaitAndShowProceedButtonForVideo());
    }

    public void HideJoystickAndJumpButton()
    {
        stuntJoystickAnchor.relativeOffset.x = 2;
        jumpButton.SetActive(false);
    }
    public void HideVideo()
    {
        // If the joystick is still parked off screen (offset 2) and no video step has been
        // reached, it is moved onto the screen at the side that matches the controls.
        if ((stuntJoystickAnchor.relativeOffset.x > 0.9f) && GlobalUtility.videoNumber == 0)
        {
            if(DebugView.isControlFlipped)
            {
                stuntJoystickAnchor.relativeOffset.x = -.18f;
            }
            else
            {
                stuntJoystickAnchor.relativeOffset.x = .18f;
            }
        }
        if (!jumpButton.activeSelf)
        {
            jumpButton.SetActive(true);
        }
        videoModel.SetActive(false);
        joystickVideo.SetActive(false);
        // Touch-to-start was hidden in Start while a video was due, so it is shown again here. The
        // crash-video count is cleared so that the video does not repeat on the next reload.
        if (GlobalUtility.videoNumber > 0 || landingFailureCount == videoCounterForCrashLanding)
        {
            touchToStart.SetActive(true);
        }
        if (HuckItCharacterControllerNew.instance.CanLiveTutorialBeingShow)
        {
            tapToProceedButton.SetActive(true);
        }
        if(landingFailureCount == videoCounterForCrashLanding)
        {
            landingFailureCount = 0;
        }
    }

    IEnumerator WaitAndShowProceedButtonForVideo()
    {
        yield return new WaitForSeconds(5);
        tapToProceedButtonForVideo.SetActive(true);
    }

    IEnumerator ShowJoystickInstruction()
    {
        // The hint is shown at once; the single yield exists only so that this can be started as a
        // coroutine.
        joystickInstruction.SetActive(true);
        yield return null;
    }

    public void OnCharacterWrongJump()
    {
        // A wrong jump also starts the airtime timer and closes the jump hint, but it does not
        // move the joystick or change any glow.
        lastJumpTime = Time.time;
        isCharacterJump = true;
        jumpInstruction.SetActive(false);
    }

    private void OnCharacterCrash()
    {
        // The first crash or landing in CliffJump adds one failure. Removing the crash handler,
        // together with the flag, prevents a later crash in the same scene from counting again.
        if(GlobalUtility.gameMode == GameModes.CliffJump && !isFailureCounted)
        {
            isFailureCounted = true;
            failureCount++;
            HuckItCharacterControllerNew.onChrash -= OnCharacterCrash;
        }
        DisableBlinkJump();
    }

    public void OnCharacterLand()
    {
        if (!isFailureCounted && GlobalUtility.gameMode == GameModes.CliffJump)
        {
            isFailureCounted = true;
            failureCount++;
            HuckItCharacterControllerNew.onChrash -= OnCharacterCrash;
        }
        // A crash hides touch-to-start, drops the character camera and offers the reset button
        // instead.
        if(HuckItCharacterControllerNew.instance.isCrashed)
        {
            touchToStart.SetActive(false);
            characterViewCamera.depth = 0;
            touchToReset.SetActive(true);
        }
        // The ski timer is stopped by the same name it was started with. In Race it keeps running.
        if(GlobalUtility.gameMode != GameModes.Race)
        {
            StopCoroutine("CountSkiTime");
        }
        isCharacterJump = false;
        // The three diamond zones show the banner. Race hides every panel and sets the race banner
        // text, which reads "LEVEL n!" on tier 3 Most Difficult and "RACE MODE n!" otherwise. Any
        // other zone, such as None, is handled like a crash and shows the reset button.
        switch (GameManager.Instance.currentLandingZone)
        {
            case LandingPad.LandingZone.D1:
                jumpTimer.transform.FindChild("banner").gameObject.SetActive(true);
                jumpTimer.transform.FindChild("bg").gameObject.SetActive(false);
                jumpTimer.transform.FindChild("TempBG").gameObject.SetActive(false);
                break;
            case LandingPad.LandingZone.D2:
                jumpTimer.transform.FindChild("banner").gameObject.SetActive(true);
                jumpTimer.transform.FindChild("bg").gameObject.SetActive(false);
                jumpTimer.transform.FindChild("TempBG").gameObject.SetActive(false);
                break;
            case LandingPad.LandingZone.D3:
                jumpTimer.transform.FindChild("banner").gameObject.SetActive(true);
                jumpTimer.transform.FindChild("bg").gameObject.SetActive(false);
                jumpTimer.transform.FindChild("TempBG").gameObject.SetActive(false);
                break;
            case LandingPad.LandingZone.Race:
                jumpTimer.transform.FindChild("banner").gameObject.SetActive(false);
                jumpTimer.transform.FindChild("bg").gameObject.SetActive(false);
                jumpTimer.transform.FindChild("TempBG").gameObject.SetActive(false);
                if (GlobalUtility.currentTier == 3 && GlobalUtility.difficulty.Equals(Difficulty.MostDifficult))
                {
                    jumpTimer.transform.FindChild("racebanner").GetComponent<UILabel>().text = "LEVEL " + GameManager.Instance.CurrentLevel + "!";
                }
                else
                {
                    jumpTimer.transform.FindChild("racebanner").GetComponent<UILabel>().text = "RACE MODE " + GameManager.Instance.CurrentLevel + "!";
                }
                break;
            case LandingPad.LandingZone.Practice:
                jumpTimer.transform.FindChild("banner").gameObject.SetActive(true);
                jumpTimer.transform.FindChild("bg").gameObject.SetActive(false);
                break;
            default:
                touchToStart.SetActive(false);
                characterViewCamera.depth = 0;
                touchToReset.SetActive(true);
                jumpTimer.enabled = true;
                jumpTimer.transform.FindChild("banner").gameObject.SetActive(false);
                break;
        }
        // The jump result appears two seconds later through ShowJumpTime.
        StartCoroutine(ShowJumpTime());
    }

    public void ToggleJumpButtonGlow(bool toggleState)
    {
        // The glow coroutine restarts itself while isJumpButtonGlowing is true. It is started and
        // stopped by name, so turning the glow off ends the current pulse, and the alpha is set to
        // 0 so no partly faded glow stays visible.
        if(toggleState)
        {
            jumpButtonGlow.enabled = true;
            StartCoroutine("ProcessJumpGlow");
            isJumpButtonGlowing = true;
            // In Practice with the live tutorial on, the jump glow also swaps the tilt hint for
            // the jump hint.
            if(GameManager.Instance.gameMode.Equals(GameModes.Practice) && HuckItCharacterControllerNew.instance.CanLiveTutorialBeingShow)
            {
                tiltInstruction.SetActive(false);
                jumpInstruction.SetActive(true);
            }
        }else
        {
            jumpButtonGlow.enabled = false;
            StopCoroutine("ProcessJumpGlow");
            isJumpButtonGlowing = false;
            Color temp = jumpButtonGlow.color;
            temp.a = 0;
            jumpButtonGlow.color = temp;
        }
    }

    public void ToggleJoyStickGlow(bool toggleState)
    {
        if (toggleState)
        {
            StartCoroutine("ProcessJoystickGlow");
            isJoystickGlowing = true;
            joyStickHighLightParticles.Play();
        }
        else
        {
            // Turning the glow off restores white at alpha 0.7 and stops the highlight particles.
            StopCoroutine("ProcessJoystickGlow");
            joystickBGTexture.color = Color.white;
            isJoystickGlowing = false;
            Color temp = joystickBGTexture.color;
            temp.a = .7f;
            joystickBGTexture.color = temp;
            joyStickHighLightParticles.Stop();
        }
    }

    public void ToggleJoystickVisibility(bool toggleState)
    {
    }

    public void OnLeftDirection()
    {
        // When the character is not facing a valid direction, the helper is shown for 1.5 seconds
        // or until Update sees the direction corrected.
        if (!IsValidArrowDiraction())
        {
            isDirectionVisible = true;
            StartCoroutine(WaitAndDisableDirHelper(1.5f));
        }
    }

    public void OnPause()
    {
        // Resuming restores the saved time scale, so a time scale other than 1 before the pause
        // comes back as it was. The character camera depth saved when pausing is also restored.
        if (isPaused)
        {
            Singleton<KamCordManager>.Instance.ResumeRecording();
            Time.timeScale = lastTimeScale;
            playObject.SetActive(false);
            pauseObject.SetActive(true);
            isPaused = false;
            pausePanel.SetActive(false);
            if (characterViewCamera != null)
            {
                characterViewCamera.depth = lastDepthOfCharacterCamera;
            }

            SoundManager.instance.ResumeCountDown();
            SoundManager.instance.TurnOnSFXVolume();
        }
        else
        {
            Singleton<KamCordManager>.Instance.PauseRecording();
            // The current time scale is saved before freezing at 0. The character camera is
            // lowered to depth 0 so the pause panel is not covered, and the countdown sound is
            // paused only if it is playing.
            lastTimeScale = Time.timeScale;
            Time.timeScale = 0;
            pauseObject.SetActive(false);
            playObject.SetActive(true);
            isPaused = true;
            pausePanel.SetActive(true);
            if (characterViewCamera != null)
            {
                lastDepthOfCharacterCamera = characterViewCamera.depth;
                characterViewCamera.depth = 0;
            }

            if(AudioController.IsPlaying("CountDownTimer"))
            {
                SoundManager.instance.PauseCountDown();
            }
            SoundManager.instance.TurnOffSFXVolume();
        }
    }

    public bool IsValidArrowDiraction()
    {
        // The check passes when the character's forward vector is within about 36.9 degrees (the
        // arccosine of 0.8) of the trigger's negative right axis, assuming both vectors are unit
        // length.
        if (Vector3.Dot(HuckItCharacterControllerNew.instance.innerHuckItCharacter.forward, -(DirectionTrigger.Instance.transform.right)) >= 0.8f)
        {
            return true;
        }
        return false;
    }

    public void OnNextTierButtonCick()
    {
        // When wantToShowGAD is set, the bonus level loads from the ad's completion callback
        // instead of immediately.
        if (wantToShowGAD)
        {
           Singleton<AdvertiseView>.Instance.isGoogleAdEnable = true;
            Singleton<AdvertiseView>.Instance.ShowGAD(new System.Action(() => {
                LoadBonusLevel();
            }));
        }
        else
            LoadBonusLevel();
    }

    private bool wantToShowGAD = false;
    public void OnNextTierButtonCickRacemode()
    {
        loadingScreen.SetActive(true);
        // If an interstitial is available it is shown and this method starts no scene load itself.
        // Otherwise a due tutorial video scene loads, or the current level reloads.
        if(AdMobMangerNew.instance.isAdAvailable)
        {
            AdMobMangerNew.instance.ShowInterstitial();
        }
        else
        {
            if (GlobalUtility.needToShowTutorialVideo)
            {
                if (NeedToShowTutorialVideo())
                {
                    loadingScreen.SetActive(true);
                    StartCoroutine(LoadVideoSceneAsync());
                }
                else
                {
                    LoadBonusLevel();
                }
            }
            else
            {
                LoadBonusLevel();
            }
        }
    }

    public void OnNextTierButtonClickManual()
    {
        // Same decision as the Race variant, but without the interstitial: a tutorial video scene
        // if one is due, otherwise the current level reloads.
        if (GlobalUtility.needToShowTutorialVideo)
        {
            if (NeedToShowTutorialVideo())
            {
                loadingScreen.SetActive(true);
                StartCoroutine(LoadVideoSceneAsync());
            }
            else
            {
                LoadBonusLevel();
            }
        }
        else
        {
            LoadBonusLevel();
        }
        
        
    }

    IEnumerator WaitAndLoadScene()
    {
        yield return new WaitForSeconds(.8f);
        LoadBonusLevel();
    }

    void LoadBonusLevel()
    {
        // The bonus flag is set only for CliffJump. Race re-arms the tutorial flag, then the
        // current scene is reloaded.
        if (GameManager.Instance.gameMode == GameModes.CliffJump)
        {
            GlobalUtility.isBonusLevel = true;
        }
        if (GameManager.Instance.gameMode == GameModes.Race)
        {
            GlobalUtility.needToShowTutorialVideo = true;
        }
        loadingScreen.SetActive(true);
        StartCoroutine(LoadSceneAsync());
    }

    IEnumerator LoadSceneAsync()
    {
        AsyncOperation lvl;
        // Reloads the scene that is currently loaded and moves the shared progress bar each frame.
        // The added 0.1 means the bar reads 0.1 at the start of the load.
        lvl = Application.LoadLevelAsync(Application.loadedLevel);
        while (!lvl.isDone)
        {
            GameManager.Instance.progresSlider.value = lvl.progress + .1f;
            yield return 0;
        }
        yield return lvl;
    }

    IEnumerator LoadVideoSceneAsync()
    {
        // Video steps map to scene indexes: 1 to 4, 2 to 3, and 3 to 5. For any other videoNumber,
        // sceneNumber stays -1 and nothing loads.
        int sceneNumber = -1;
        if (GlobalUtility.videoNumber == 1)
        {
            sceneNumber = 4;
        }
        if (GlobalUtility.videoNumber == 2)
        {
            sceneNumber = 3;
        }
        if (GlobalUtility.videoNumber == 3)
        {
            sceneNumber = 5;
        }
        if (sceneNumber > 0)
        {
            AsyncOperation lvl;
            lvl = Application.LoadLevelAsync(sceneNumber);
            while (!lvl.isDone)
            {
                GameManager.Instance.progresSlider.value = lvl.progress + .1f;
                yield return 0;
            }
            yield return lvl;
        }
        yield return 0;
    }

    public void OnJoyStickTouch()
    {
        // Touching the joystick ends its highlight, but only while it is glowing.
        if(isJoystickGlowing)
        {
            ToggleJoyStickGlow(false);
        }
    }

    void SetDiamondInMessage(int diamondCount)
    {
        if(GameManager.Instance.difficulty < Difficulty.MoreDifficult)
        {
            // Below MoreDifficult the first diamondCount diamonds are turned on. Only 0 turns any
            // off, so counts of 1 or 2 leave diamonds that were already on as they are.
            switch (diamondCount)
            {
                case 0:
                    diamondObjects[0].SetActive(false);
                    diamondObjects[1].SetActive(false);
                    diamondObjects[2].SetActive(false);
                    break;
                case 1:
                    diamondObjects[0].SetActive(true);
                    break;
                case 2:
                    diamondObjects[0].SetActive(true);
                    diamondObjects[1].SetActive(true);
                    break;
                case 3:
                    diamondObjects[0].SetActive(true);
                    diamondObjects[1].SetActive(true);
                    diamondObjects[2].SetActive(true);
                    break;
                default:
                    break;
            }
        }
        else
        {
            if(diamondCount > 0)
            {
                if(GameManager.Instance.difficulty == Difficulty.Beginner)
                {
                    jumpTimer.transform.FindChild("Circle").gameObject.SetActive(true);
                }
                else if (GameManager.Instance.difficulty == Difficulty.Intermediate)
                {
                    jumpTimer.transform.FindChild("Square").gameObject.SetActive(true);
                }
            }
            else
            {
                jumpTimer.transform.FindChild("Circle").gameObject.SetActive(false);
                jumpTimer.transform.FindChild("Square").gameObject.SetActive(false);
            }
        }
    }

    public void EnableTouchToStart()
    {
        // The Race ski timer starts here, at the scheduled call, and not on the first touch as in
        // the other modes.
        if (GameManager.Instance.gameMode.Equals(GameModes.Race))
        {
            StartCoroutine("CountSkiTime");
        }
        if (GlobalUtility.gameMode == GameModes.Practice)
        {
            touchToStart.transform.FindChild("msg").gameObject.SetActive(false);
        }
        // Practice raises the character camera to depth 4 and shows the start instruction over a
        // black background. OnTouchToStart then takes them away.
        if (GameManager.Instance.gameMode.Equals(GameModes.Practice))
        {
            characterViewCamera.depth = 4;
            aimInstruction.SetActive(false);
            instructionBlackBg.SetActive(true);
            startInstruction.SetActive(true);
        }
    }

    public void OnBoostButtonClick()
    {
        // Boosting needs wax and no crash. The pre-decrement shows the new count, so 3 wax
        // displays "2".
        if (GlobalUtility.redWaxCount > 0 && !HuckItCharacterControllerNew.instance.isCrashed)
        {
            redWaxCount.text = (--GlobalUtility.redWaxCount).ToString();
            StartCoroutine(Boosting());
        }
            
    }

    public void ShowReplayScreen()
    {
        // Replays need a stored user ID; without one the login panel opens instead.
        if(PlayerPrefs.GetString("ID",string.Empty)!= string.Empty)
        {
            print("----------------------------"+Singleton<KamCordManager>.Instance.firstVideoRecorded);
            Singleton<KamCordManager>.Instance.ShowRecordedVideo();
        }
        else
        {
            loginPanel.SetActive(true);
        }
        
    }

    public void PostScoreOnAPI()
    {
        // With an ID the score is posted. Without one the game pauses (isPaused false forces the
        // pause branch) and the login panel is shown.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("ID", string.Empty)))
        {
            postScoreOnAPIinTierMsg.SetActive(false);
            StartCoroutine(PostScore());
        }
        else
        {
            isPaused = false;
            OnPause();
            loginPanel.SetActive(true);
        }
    }

    //Show Trick label on guages
    public void ShowTrickLable(string trick)
    {
        // Tricks are announced only in CliffJump and Race. Each call resets the colour to white
        // and plays both tweens forward.
        if (GameManager.Instance.gameMode.Equals(GameModes.CliffJump) || GameManager.Instance.gameMode.Equals(GameModes.Race))
        {
            if(SoundManager.instance != null)
            {
                SoundManager.instance.TrickFXPlay();
            }
            trickLabel.text = trick;
            trickLabel.color = Color.white;
            trickLabelTweenScale.PlayForward();
            trickLabelTweenAlpha.PlayForward();
        }
    }

    IEnumerator PostScore()
    {
        // The query sends the sum of the level 1 and level 2 scores, the user ID and the total
        // cliff time, each URL-escaped.
        string url = GlobalUtility.GetHostName(false) + "post_score.php?game_mode=1&score=" + WWW.EscapeURL((GlobalUtility.level1Score + GlobalUtility.level2Score).ToString()) + "&userid=" + WWW.EscapeURL(PlayerPrefs.GetString("ID", string.Empty)) + "&score_time=" + WWW.EscapeURL(GlobalUtility.TotalCliffTime.ToString());
        print(url);
        WWW postScore = new WWW(url);
        yield return postScore;
        // On a network error, or a reply whose success field is not "true", nothing is shown. On
        // success the server's message appears after one second.
        if (postScore.error == null)
        {
            print(postScore.text);
            JSONObject json = new JSONObject(postScore.text);
            if (json.GetField("success").str.Equals("true"))
            {
                yield return new WaitForSeconds(1f);
                postScoreMessage.GetComponent<UILabel>().text = json.GetField("message").str;
                postScoreMessage.SetActive(true);
            }
        }
    }

    public void OnPostFeedOnFBButtonClick()
    {
        // Each click moves through whichever step is missing: initialise, then log in, then post.
        // Initialisation continues to login through OnInitComplete, and login continues to the
        // post through OnLoggedIn.
        if (!FB.IsInitialized)
        {
            FB.Init(OnInitComplete, OnHideUnity);
        }
        else if (!FB.IsLoggedIn)
        {
            CallFBLogin();
        }
        else
        {
            CallFBPostFeed();
        }
    }

    void OnInitComplete()
    {
        CallFBLogin();
    }

    void OnHideUnity(bool isGameShown)
    {
    }

    void CallFBLogin()
    {
        // Asks for publish permission, because the post that follows shares a feed story.
        FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" }, OnLoggedIn);
    }

    public void ChangeControllingValues()
    {
        // Syncs the sliders from the controller and global values like Start does, but without
        // resetting the camera value, and refreshes the ski-tune attempt counter shown as three
        // digits.
        accSensitivityValue = HuckItCharacterControllerNew.instance.maxSpeed;
        cameraSlider.value = camSliderValue;
        sensitivitySlider.value = accSensitivityValue / 100;
        joyStickSensitivitySlider.value = joyStickSensitivityValue;
        HuckItCharacterControllerNew.instance.joystickScaleSpeed = Mathf.Lerp(minJoyStickSensitivity, maxJoyStickSensitivity, joyStickSensitivityValue);
        skiTunesAttemptsValue.text = GlobalUtility.SkiTuneAttempts.ToString("000");
    }

    void OnLoggedIn(ILoginResult result)
    {
        // A failed login ends the flow silently and no post is made.
        if(result.Error == null)
        {
            CallFBPostFeed();
        }
    }

    void CallFBPostFeed()
    {
        System.Uri link = new System.Uri("http://www.skigame.example");
        string title = "Huck It";
        System.Uri picture = new System.Uri("http://www.skigame.example/images/hucksplash_18.png");
        // The story text is built from the current tier, level, difficulty and total points.
        string description = "I have completed Tier-" + GlobalUtility.currentTier + ", Level-" + GlobalUtility.currentLevel + " with difficulty set to " + GlobalUtility.difficulty + ". My Total-Score is " + GameManager.Instance.TotalPoints + ".";
        FB.FeedShare(string.Empty, link, title, string.Empty, description, picture, string.Empty, null);
    }

    public void OnEnhancePerformaceButtonClick()
    {
        // Closes the bonus-round popup and pauses the game; setting isPaused to false first makes
        // OnPause take its pause branch.
        TryBonusRoundPopup.SetActive(false);
        isPaused = false;
        OnPause();
    }

    public void OnPlayBonusRound()
    {
        loadingScreen.SetActive(true);
        // The bonus round is level 4. After a one-second wait, scene index 2 loads.
        GlobalUtility.currentLevel = 4;
        StartCoroutine(LoadStaticBonusLevel());
    }

    IEnumerator LoadStaticBonusLevel()
    {
        yield return new WaitForSeconds(1f);
        AsyncOperation load=Application.LoadLevelAsync(2);
        yield return load;
    }

    public void OnHelpButtonClick()
    {
        isPaused = false;
        OnPause();
    }

    public void OnQuestionHelpButtonClick()
    {
        questionPanel.SetActive(true);
        // The character camera is turned off while the question panel is open. Closing it turns
        // the camera back on only if the start instruction is still showing.
        characterViewCamera.gameObject.SetActive(false);
        SoundManager.instance.MainMenuForwardButtonSFXPlay();
    }

    public void OnCloseButtonClickAtTutorial()
    {
        if (startInstruction.activeSelf)
        {
            characterViewCamera.gameObject.SetActive(true);
        }
        questionPanel.SetActive(false);
        SoundManager.instance.MainMenuBackButtonSFXPlay();
    }

    void ToggleBoostButton(bool status)
    {
        if(status)
        {
            boostButton.GetComponent<UIButton>().enabled = true;
            boostButton.GetComponent<UISprite>().color = Color.white;
        }
        else
        {
            boostButton.GetComponent<UIButton>().enabled = false;
            Color temp = Color.gray;
            temp.a = .7f;
            boostButton.GetComponent<UISprite>().color = temp;
        }
        // The state is recorded so that Update and Boosting can tell whether a toggle is needed.
        isBostEnabled = status;
    }
    IEnumerator Boosting()
    {
        // A boost lasts three seconds, the same as the drain time in ShowBoostProgress. The button
        // is disabled meanwhile and afterwards comes back, or is removed if no wax is left.
        SoundManager.instance.BoostSFXPlay();
        StartCoroutine(ShowBoostProgress());
        HuckItAnimationController.Instance.ResetTilt();
        ToggleBoostButton(false);
        HuckItCharacterControllerNew.instance.isBoosted = true;
        
        float boostTime = 3f;
        yield return new WaitForSeconds(boostTime);
        if (GlobalUtility.redWaxCount != 0)
        {
            ToggleBoostButton(true);
        }
        else
        {
            boostButton.SetActive(false);
        }
        HuckItCharacterControllerNew.instance.isBoosted = false;
    }

    IEnumerator CountSkiTime()
    {
        // Ticks once per second of scaled time, so the clock stops during a pause. No time is
        // added while the live tutorial plays or after an early race landing.
        yield return new WaitForSeconds(1f);
        if (!HuckItCharacterControllerNew.instance._isLiveTutorialPlaying && !HuckItCharacterControllerNew.instance.isLandedSuccessInRaceModeBeforeEnds)
        {
            skiCliffTime += 1;
            int mnt = (int)(skiCliffTime / 60);
            if(mnt < 60)
            {
                timeValue.text = (mnt.ToString("00") + ":" + ((int)(skiCliffTime % 60)).ToString("00"));
            }
            else
            {
                timeValue.text = ((mnt/60).ToString("00") + ":" + (mnt % 60).ToString("00"));
            }
            
            // In CliffJump the second is also added to the per-level cliff time for level 1 or 2.
            if (GlobalUtility.gameMode == GameModes.CliffJump)
            {
                if (GlobalUtility.currentLevel == 1)
                {
                    GlobalUtility.level1CliffTime++;
                }
                else if (GlobalUtility.currentLevel == 2)
                {
                    GlobalUtility.level2CliffTime++;
                }
            }
        }
        // The coroutine starts itself again by name while no landing zone has been reached and
        // there was no crash, so OnCharacterLand's StopCoroutine by name can cut the chain.
        if (GameManager.Instance.currentLandingZone.Equals(LandingPad.LandingZone.None) && !HuckItCharacterControllerNew.instance.isCrashed && !HuckItCharacterControllerNew.instance.isLandedSuccessInRaceModeBeforeEnds)
        {
            StartCoroutine("CountSkiTime");
        }
    }

    IEnumerator ShowJumpTime()
    {
        yield return new WaitForSeconds(2f);
        // After a crash the diamonds are cleared and the banner is hidden before the timer panel
        // appears. TempBG is shown only for a crash.
        if (HuckItCharacterControllerNew.instance.isCrashed)
        {
            SetDiamondInMessage(0);
            jumpTimer.enabled = true;
            jumpTimer.transform.FindChild("banner").gameObject.SetActive(false);
        }
        jumpTimer.gameObject.SetActive(true);
        if (HuckItCharacterControllerNew.instance.isCrashed)
        {
            jumpTimer.transform.FindChild("TempBG").gameObject.SetActive(true);
        }
        // An active race banner also opens the popup background panel.
        if (jumpTimer.transform.FindChild("racebanner").gameObject.activeSelf)
        {
            popupBgPanel.SetActive(true);
        }
    }

    /// <summary>
    /// The loop advances i by about one per second, so each pulse follows the glow curve for
    /// roughly a second. It then restarts while the glow flag is set. Lerp clamps the curve value
    /// to 0..1.
    /// </summary>
    IEnumerator ProcessJumpGlow()
    {
        float i = 0.0f;
        float rate = 1f;
        Color temp = jumpButtonGlow.color;
        while (i < 1.0)
        {
            i += (rate * Time.deltaTime);
            temp.a = Mathf.Lerp(0, 1f, jumpButtonGlowCurve.curve.Evaluate(i));
            jumpButtonGlow.color = temp;
            yield return 0;
        }
        if (isJumpButtonGlowing)
        {
            StartCoroutine("ProcessJumpGlow");
        }
    }

    /// <summary>
    /// A grey tint with a rate of 5 gives a pulse of about 0.2 seconds, with alpha between 0.5 and
    /// 1 on the same curve. It repeats while the joystick glow flag is set.
    /// </summary>
    IEnumerator ProcessJoystickGlow()
    {
        float i = 0.0f;
        float rate = 5f;
        joystickBGTexture.color = new Color(200 / 255f, 200 / 255f, 200 / 255f);
        Color temp = joystickBGTexture.color;
        while (i < 1.0)
        {
            i += (rate * Time.deltaTime);
            temp.a = Mathf.Lerp(.5f, 1f, jumpButtonGlowCurve.curve.Evaluate(i));
            joystickBGTexture.color = temp;
            yield return 0;
        }
        if (isJoystickGlowing)
        {
            StartCoroutine("ProcessJoystickGlow");
        }
    }

    void UpdateLevelDetails()
    {
        // Runs from OnEnable and from the manager's event. Points are counted up only when
        // currentPoints is positive. The zone checkboxes are only turned on here, never off.
        if (GlobalUtility.gameMode == GameModes.CliffJump)
        {
            gameModeText.text = "Freeride Mode";
        }
        else if (GlobalUtility.gameMode == GameModes.Race)
        {
            gameModeText.text = "Race Mode";
        }
        currentDifficulty.text = GameManager.Instance.difficulty.ToString();
        currentLevelNo.text = GameManager.Instance.CurrentLevel.ToString();
        currentTierNo.text = GameManager.Instance.CurrentTier.ToString();
        totalPoints.text = GameManager.Instance.TotalPoints.ToString("00000000");
        skiTunesAttemptsValue.text = GlobalUtility.SkiTuneAttempts.ToString("000");
        if (GameManager.Instance.currentPoints > 0)
        {
            StartCoroutine(CountPoints());
        }

        if (GameManager.Instance.IsD1Complete)
        {
            zone1Checkbox.enabled = true;
        }
        if (GameManager.Instance.IsD2Complete)
        {
            zone2Checkbox.enabled = true;
        }
        if (GameManager.Instance.IsD3Complete)
        {
            zone3Checkbox.enabled = true;
        }
    }

    /// <summary>
    /// The screenshot runs as a coroutine, because the capture has to wait until the end of the
    /// frame.
    /// </summary>
    public void TakeLavelScreenShot()
    {
        StartCoroutine(TakeScreenShot());
    }

    IEnumerator TakeScreenShot()
    {
        GlobalUtility.screenCapture = new Texture2D(Screen.width, Screen.height);
        // ReadPixels must run after the frame has been rendered, which is why the wait comes
        // before it.
        yield return new WaitForEndOfFrame();
        GlobalUtility.screenCapture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        GlobalUtility.screenCapture.Apply();

        while(GlobalUtility.screenCapture == null)
        {yield return 0;}

        screenShotImage.mainTexture = GlobalUtility.screenCapture;
        // Once the capture is set as the share image, the listed objects and the environment are
        // destroyed, and unused assets are unloaded before a garbage collection.
        foreach (GameObject obj in GameManager.Instance.tobeDeletedObjects)
        {
            DestroyImmediate(obj);
        }

        yield return 0;
        if (GameManager.environment != null)
        {
            DestroyImmediate(GameManager.environment);
            GameManager.environment = null;
        }

        AsyncOperation ope = Resources.UnloadUnusedAssets();
        yield return ope;
        System.GC.Collect();
    }

    IEnumerator CountPoints()
    {
        // The environment tree is destroyed before the score panel opens.
        DestroyImmediate(GameManager.Instance.environmentsTree);

        //For score panel 
        gameStatePanel.GetComponent<GameStateView>().SetStats();
        gameStatePanel.SetActive(true);

        if (GlobalUtility.gameMode == GameModes.CliffJump)
        {
            SoundManager.instance.CliffRacePracticeMusicStop(2);
        }
        
        // Points divisible by 5 are added in five steps 0.2 s apart: 250 points gives five steps
        // of 50, about one second in total. Any other amount is added one point at a time every
        // 0.01 s.
        int points = GameManager.Instance.currentPoints;
        int pointsToAdd = points / 5;
        if (points % 5 == 0)
        {
            while (points > 0)
            {
                GameManager.Instance.TotalPoints += pointsToAdd;
                totalPoints.text = GameManager.Instance.TotalPoints.ToString("00000000");
                points -= pointsToAdd;
                yield return new WaitForSeconds(.2f);
            }
        }
        else
        {
            while (points > 0)
            {
                GameManager.Instance.TotalPoints++;
                totalPoints.text = GameManager.Instance.TotalPoints.ToString("00000000");
                points--;
                yield return new WaitForSeconds(.01f);
            }
        }
        yield return 0;
        // Outside Race, the score is posted and the popup appears once every zone the difficulty
        // uses is complete: D1 on Beginner, D1 and D2 on Intermediate, or all three zones.
        if (GlobalUtility.gameMode != GameModes.Race)
        {
            if (GameManager.Instance.IsD1Complete && GameManager.Instance.IsD2Complete && GameManager.Instance.IsD3Complete || GameManager.Instance.IsD1Complete && GameManager.Instance.difficulty.Equals(Difficulty.Beginner) || GameManager.Instance.IsD1Complete && GameManager.Instance.IsD2Complete && GameManager.Instance.difficulty.Equals(Difficulty.Intermediate))
            {
                yield return 0;
                yield return 0;
                if (!string.IsNullOrEmpty(PlayerPrefs.GetString("ID", string.Empty)))
                {
                    PostScoreOnAPI();
                }
                yield return 0;
                popupBgPanel.SetActive(true);
            }
        }
        else
        {
            // post score  on api for racemode
            if (PlayerPrefs.GetString("ID", string.Empty) != string.Empty)
            {
                StartCoroutine(PostScore());
            }

            Debug.Log("-=-=-=-=-=-==-=-=-=-=->" + GlobalUtility.currentTier);
            Debug.Log("-=-=-=-=-=-==-=-=-=-=->" + GlobalUtility.difficulty);
            if (!(GlobalUtility.currentTier == 3 && GlobalUtility.difficulty.Equals(Difficulty.MostDifficult)))
            {
                DataManager.instance.AutoSaveProgress();
            }
            
            yield return 0;
            yield return new WaitForSeconds(1f);
            yield return 0;
        }
    }
    public void CollectGC()
    {
        StartCoroutine(GCBeforeAdvertisement());
    }

    /// <summary>
    /// The environment tree is destroyed and unused assets are unloaded and collected before the
    /// Google ad is shown.
    /// </summary>
    IEnumerator GCBeforeAdvertisement()
    {
        DestroyImmediate(GameManager.Instance.environmentsTree);
        yield return 0;

        AsyncOperation ope = Resources.UnloadUnusedAssets();
        yield return ope;
        System.GC.Collect();
        Singleton<AdvertiseView>.Instance.isGoogleAdEnable = true;
        Singleton<AdvertiseView>.Instance.ShowGAD();
    }

    IEnumerator WaitAndDisableDirHelper(float delayTime)
    {
        // The helper is hidden after the delay only if Update has not hidden it already.
        directionHelper.SetActive(true);
        yield return new WaitForSeconds(delayTime);
        if (isDirectionVisible)
        {
            directionHelper.SetActive(false);
            isDirectionVisible = false;
        }
    }

    IEnumerator ShowBoostProgress()
    {
        // The progress fill drains from 1 to 0 over three seconds; at t = 1.5 s it is 0.5.
        float t = 0.0f;
        float fill = 0.0f;
        float rechargeTime = 3.0f;
        UISprite progresSprite = boostButton.transform.FindChild("progress").GetComponent<UISprite>();
        progresSprite.fillAmount = 1.0f;
        progresSprite.gameObject.SetActive(true);
        t = 0.0f;
        while (t < rechargeTime)
        {
            fill = Mathf.Lerp(1.0f, 0.0f, t / rechargeTime);
            progresSprite.fillAmount = fill;
            yield return null;
            t += Time.deltaTime;
        }
        progresSprite.gameObject.SetActive(false);
    }


    void SetCurrentTier(int tier)
    {
        // Handler for TierSelection's event; the chosen tier is passed on to the game manager.
        print("Tier Selected--" + tier);
        GameManager.Instance.ChangeCurrentTierFromTierSelectionPanel(tier); 
    }

    public void StatisticsArrowRotationToggle()
    {
        // The two arrows are flipped to opposite states, so the pair alternates on each call.
        statisticsLeftArrow.SetActive(!statisticsLeftArrow.activeSelf);
        statisticsRightArrow.SetActive(!statisticsRightArrow.activeSelf);
    }

    public void HideTutorialInstructions()
    {
        // Practice-only hints close here; in other modes only the proceed button and the
        // controller's own instruction are closed.
        if (GameManager.Instance.gameMode.Equals(GameModes.Practice))
        {
            tiltInstruction.SetActive(false);
            jumpInstruction.SetActive(false);
            joystickInstruction.SetActive(false);
        }
        tapToProceedButton.SetActive(false);
        HuckItCharacterControllerNew.instance.HideTutorialInstruction();
        // The null check covers the case where Start destroyed joystickVideo.
        if(joystickVideo != null && joystickVideo.activeInHierarchy)
        {
            joystickVideo.SetActive(false);
        }
    }
}
