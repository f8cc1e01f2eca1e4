/*
 * Drives the game through scripted steps and checks what each step leaves behind, from the
 * practice and beginner runs through the pause menu, tier choice, debug panel, wind, cinematic,
 * replay and tutorial video. Each test opens a TestGame and feeds it command strings (tap, set,
 * wait, tilt, stick, press, pointer) through Do or Try. It then checks either the scene's text
 * dump from Host.Look or static game state read directly. Helpers chain common sequences so a test
 * reaches a given point in play before asserting. Statics such as GlobalUtility flags, PlayerPrefs
 * keys and environment variables are set before the steps that read them, so the order of setup
 * matters.
 */
using UnityEngine;
using Xunit;

// Practice, pause menu, tier choice, HUD and debug panel, wind, opening cinematic, replay and tutorial videos,
// played from the menu through the slope scene as the example builds it.
public class SlopeJobsTests
{
	/// <summary>
	/// Assertions search this dump for "name: text" substrings, so a check matches any element
	/// whose line contains the text, not only an exact label.
	/// </summary>
	static string Look() => Host.Look();
	/// <summary>
	/// A missing object counts as off: the null-conditional gives null, which does not equal true,
	/// so the result is false rather than an exception.
	/// </summary>
	static bool On(string name) => Host.FindAny(name)?.activeInHierarchy == true;
	/// <summary>
	/// The static instance is read on every use, so after a restart or scene reload this points at
	/// the current skier rather than one captured earlier.
	/// </summary>
	static HuckItCharacterControllerNew Skier => HuckItCharacterControllerNew.instance;

	/// <summary>
	/// Goes from the main menu through the play panel, closes the bonus-round popup, and presses
	/// play on the difficulty screen; the closing 2 s wait lets the slope come up before callers
	/// continue.
	/// </summary>
	static void BeginnerRun(TestGame g) => g.Do("tap UiEventManager.OnPlayButtonClickAtMain", "tap PlayPanelManager.OnNextButtonClick", "tap PlayPanelManager.HideTryBonusRoundPopup", "wait 0.1",
		"tap UiEventManager.OnPlayButtonClickAtDifficulty", "wait 2");

	/// <summary>
	/// Registers through the account panel, then logs in with the separate Email and Password
	/// fields set to the same values; the half-second wait gives the login time to answer before
	/// the next step.
	/// </summary>
	static void LogIn(TestGame g) => g.Do("tap UiEventManager.OnAccountButtonClick", "tap LoginView.OnRegisterButtonClickAtLogin", "set RegisterName Ann", "set RegisterEmail ann@x.io",
		"set RegisterPassword pw", "set RegisterConfirm pw", "tap LoginView.OnRegisterButtonClick", "set Email ann@x.io", "set Password pw", "tap LoginView.OnLoginButtonClick", "wait 0.5");

	// The opening cinematic and the countdown after it play by themselves; the touch after them starts the run.
	static void AfterTheCinematic(TestGame g) => g.Do("wait 36", "tap InGameView.OnTouchToStart");

	// Skips the live tutorial and steers the running skier into a tree beside the track; the crash shows touch-to-reset.
	static void IntoATree(TestGame g) => g.Do("tap InGameView.OnSkipTutorialButtonCliked", "tilt 0.7 0", "wait 0.3", "tilt 0 0", "wait 3");

	static void UntilReadyToJump()
	{
		// Advances one frame at a time until the skier can jump, capped at 300 frames so a run
		// that never gets there ends the loop instead of hanging; callers jump either way.
		for (int i = 0; i < 300 && !Skier.IsReadyForJump; i++) Engine.Frame();
	}

	[Fact]
	public void PracticeShowsEachTutorialHintAndLandsInThePracticeZone()
	{
		using (var game = new TestGame())
		{
			// The countdown ends on the practice start screen; its "?" opens the help, whose close brings the skier's camera back.
			game.Do("tap UiEventManager.OnPracticeButtonClick", "wait 4");
			Assert.Contains("startInstruction: TOUCH TO START YOUR PRACTICE RUN", Look());
			// An exact compare with -255 holds only while the skier still stands at the start, so
			// it also proves the countdown has not released the run.
			Assert.True(Skier.transform.position.z == -255 && On("characterViewCamera"));
			game.Do("tap InGameView.OnQuestionHelpButtonClick");
			Assert.True(On("questionPanel") && !On("characterViewCamera"));
			game.Do("tap InGameView.OnCloseButtonClickAtTutorial");
			Assert.True(!On("questionPanel") && On("characterViewCamera"));
			game.Do("tap InGameView.OnTouchToStart", "wait 4");
			Assert.Contains("practiceMenu: PRACTICE", Look());
			Assert.Contains("tiltInstruction: TILT TO TURN", Look());
			Assert.Contains("skipTutorialButtonPractice: SKIP TUTORIAL", Look());
			// Once the run starts, the start instruction leaves the dump entirely, not just its
			// text.
			Assert.DoesNotContain("startInstruction", Look());
			game.Do("tap InGameView.HideTutorialInstructions", "wait 1.5");
			Assert.Contains("jumpInstruction: JUMP NOW!", Look());
			game.Do("tap InGameView.Jump", "wait 1");
			Assert.Contains("joystickInstruction: USE THE JOYSTICK", Look());
			// The tutorial video is closed and the remaining hint hidden before the small stick
			// input and the wait carry the skier down to a landing.
			game.Do("wait 11", "tap InGameView.HideVideo", "tap InGameView.HideTutorialInstructions", "stick 0.01 0", "wait 5");
			Assert.Equal(LandingPad.LandingZone.Practice, GameManager.Instance.currentLandingZone);
			Assert.Contains("banner: NICE LANDING!", Look());
			// After this run the video counter stands at 1 and the live tutorial is marked as not
			// showable, which is why the next run, checked at the end, shows no instruction lines.
			Assert.True(GlobalUtility.videoNumber == 1 && !Skier.CanLiveTutorialBeingShow);
			game.Do("wait 11", "tap InGameView.OnTouchToStart", "wait 4");
			// A z past -200 shows the second run has left the start, and the mode is still
			// practice after the reset.
			Assert.True(Skier.transform.position.z > -200 && GameManager.Instance.gameMode == GameModes.Practice);
			Assert.DoesNotContain("Instruction:", Look());
		}
	}

	[Fact]
	public void SkippedTutorialStaysOffAfterARestart()
	{
		using (var game = new TestGame())
		{
			// Skipping right after the start touch sets the skip flag checked below; the test then
			// relies on that flag outliving Restart.
			game.Do("tap UiEventManager.OnPracticeButtonClick", "wait 2", "tap InGameView.OnTouchToStart", "tap InGameView.OnSkipTutorialButtonCliked", "wait 4");
			Assert.DoesNotContain("SKIP TUTORIAL", Look());
			Assert.True(!Skier._isLiveTutorialPlaying && Skier.transform.position.z > -200 && GlobalUtility.isTutorialSkipped);
			game.Restart();
			BeginnerRun(game);
			AfterTheCinematic(game);
			game.Do("wait 4");
			// Restart brings up a fresh game in the same TestGame, yet the beginner run after the
			// cinematic shows neither the skip button nor the live tutorial.
			Assert.False(On("skipTutorialButton") || Skier._isLiveTutorialPlaying);
		}
	}

	[Fact]
	public void PauseMenuResumesOpensPanelsPostsSharesStartsOverAndLeaves()
	{
		// These process-wide variables supply the name the share step posts under; they are
		// cleared after the game is disposed.
		System.Environment.SetEnvironmentVariable("FB_USER_NAME", "Ann");
		System.Environment.SetEnvironmentVariable("FB_USER_EMAIL", "ann@x.io");
		using (var game = new TestGame())
		{
			LogIn(game);
			game.Do("tap UiEventManager.OnPracticeButtonClick", "wait 4", "tap InGameView.OnPause");
			// Pausing freezes the run by setting Time.timeScale to 0; resuming sets it back to 1.
			Assert.True(On("pausePanel") && Time.timeScale == 0);
			game.Do("tap PausePanelManager.OnResumeButtonClick", "wait 1");
			Assert.True(!On("pausePanel") && Time.timeScale == 1);
			game.Do("tap InGameView.OnPause", "tap PausePanelManager.OnSettingButtonClick");
			Assert.True(On("SettingPanel") && !On("pausePanel"));
			// The jump, shadow and flip toggles apply at once to the HUD.
			game.Do("tap SettingPanelManager.OnJumpControlToggleClick", "tap SettingPanelManager.OnShadowsToggleClick", "tap SettingPanelManager.OnFlipControlsToggleClick");
			DebugView debug = TestGame.Find<DebugView>();
			// Each toggle changes its HUD element at once: the jump label, the shadow label, and
			// the jump button's anchor moving to the bottom left.
			Assert.True(debug.jumpButtonLable.text == "Jump On" && debug.shadowLabel.text == "Shadow Off" && debug.jumpButtonInGameView.GetComponent<UIAnchor>().side == UIAnchor.Side.BottomLeft);
			game.Do("tap PausePanelManager.OnBackButtonClickAtSettingPanel", "tap PausePanelManager.OnShopButtonClick");
			Assert.True(On("ShopPanel") && Look().Contains("SkiCard/nameLabel: All Mountain"));
			// Cancelling a change of skier keeps the one in play, whichever tab is open.
			game.Do("tap ShopPanelManager.SelectWoman", "tap ShopPanelManager.OnCancelButtonClickAtConfirmPlayerChange");
			Assert.True(GlobalUtility.playerType == PlayerType.Man && !On("ConfirmPlayerChange") && Look().Contains("SkiCard/nameLabel: All Mountain"));
			game.Do("tap PausePanelManager.OnBackButtonClickAtShopPanel", "tap PausePanelManager.PostScoreOnAPI", "wait 0.2");
			Assert.True(On("pausePanel") && !On("ShopPanel"));
			Assert.Contains("PostScoreMessage: Score posted.", Look());
			// Do returns the text the steps produce, here the share's log line.
			Assert.Contains("Facebook post by Ann", game.Do("tap PausePanelManager.OnShareGameButtonClick"));
			game.Do("tap PausePanelManager.OnStartOverButtonClick");
			Assert.Contains("ConfirmOnStartOver/Label: START THIS LEVEL OVER?", Look());
			game.Do("tap PausePanelManager.OnYesButtonClickAtConfirmOnStartOver", "wait 1");
			// Confirming the start over keeps level 1 and raises the flag for the tutorial video.
			Assert.True(!On("pausePanel") && GlobalUtility.currentLevel == 1 && GlobalUtility.needToShowTutorialVideo);
			game.Do("tap InGameView.OnPause", "tap PausePanelManager.OnMainMenuButtonClick", "tap PausePanelManager.OnCancelButtonClickAtConfirm");
			// Cancelling the exit leaves the slope scene (level 1) loaded; only the confirm that
			// follows reaches the main menu.
			Assert.True(!On("ConfirmOnExit") && Application.loadedLevel == 1);
			game.Do("tap PausePanelManager.OnMainMenuButtonClick", "tap PausePanelManager.OnOKButtonClickAtConfirm", "wait 1");
			Assert.Contains("MAIN MENU", Look());
		}
		System.Environment.SetEnvironmentVariable("FB_USER_NAME", null);
		System.Environment.SetEnvironmentVariable("FB_USER_EMAIL", null);
	}

	[Fact]
	public void PostScoreLogsAGuestInThereAndReportsALostServer()
	{
		using (var game = new TestGame())
		{
			// Creates the account ahead of time so the test can log in straight from the panel
			// that the guest's post opens.
			TestGame.Register("Ann", "ann@x.io", "pw");
			game.Do("tap UiEventManager.OnPracticeButtonClick", "wait 4", "tap InGameView.OnPause", "tap PausePanelManager.PostScoreOnAPI");
			// As a guest, posting a score opens the login panel instead of posting.
			Assert.True(On("LoginPanel"));
			game.Do("tap LoginView.OnBackButtonClick");
			Assert.True(!On("LoginPanel") && On("pausePanel"));
			game.Do("tap PausePanelManager.PostScoreOnAPI", "set Email ann@x.io", "set Password no", "tap LoginView.OnLoginButtonClick", "wait 0.2");
			// A wrong password keeps the panel open and shows the message there.
			Assert.True(On("LoginPanel") && Look().Contains("MessageBox: Wrong password."));
			game.Do("set Password pw", "tap LoginView.OnLoginButtonClick", "wait 0.2");
			// A successful login closes the panel and stores the account's id under the "ID" key;
			// the one account registered here has id "1".
			Assert.True(!On("LoginPanel") && PlayerPrefs.GetString("ID") == "1");
			game.Do("tap PausePanelManager.PostScoreOnAPI", "wait 0.2");
			Assert.Contains("PostScoreMessage: Score posted.", Look());
			// Stopping the test server makes the next post fail, which shows as the connection
			// message rather than an exception.
			game.host.server.Stop();
			game.Do("tap PausePanelManager.PostScoreOnAPI", "wait 0.2");
			Assert.Contains("PostScoreMessage: Please check your internet connection.", Look());
		}
	}

	[Fact]
	public void ChosenTierReloadsTheSlopeAtThatTier()
	{
		using (var game = new TestGame())
		{
			BeginnerRun(game);
			game.Do("tap TierSelection.OnCurrentTierButtonClick");
			Assert.Contains("tierSelectionPopup/Title: CHOOSE A TIER", Look());
			game.Do("tap TierSelection.OnTier3ButtonClick", "wait 2");
			// The chosen tier is set in both GameManager and GlobalUtility, and the popup closes
			// after the reload.
			Assert.True(GameManager.Instance.CurrentTier == 3 && GlobalUtility.currentTier == 3 && !On("tierSelectionPopup"));
			game.Do("tap TierSelection.OnCurrentTierButtonClick");
			Assert.Contains("tier3Button/selected: SELECTED", Look());
			// Only the chosen tier's button carries the selected marker.
			Assert.DoesNotContain("tier1Button/selected", Look());
		}
	}

	[Fact]
	public void HudTuningButtonsSlidersAndDebugPanel()
	{
		using (var game = new TestGame())
		{
			// Marking the cinematic as played lets the touch right after the beginner run start
			// skiing with no cinematic wait.
			GlobalUtility.isCinematicPlayed = true;
			BeginnerRun(game);
			// The camera follows the running skier nearer or farther as the slider stands.
			game.Do("tap InGameView.OnTouchToStart", "set cameraSlider 0", "tap InGameView.OnCameraSliderChange", "wait 1");
			float near = (HuckItCamera.Instance.transform.position - Skier.transform.position).magnitude;
			game.Do("set cameraSlider 1", "tap InGameView.OnCameraSliderChange", "wait 1");
			// Moving the slider from 0 to 1 must push the camera more than 3 units farther from
			// the skier; the message reports the near distance on failure.
			Assert.True((HuckItCamera.Instance.transform.position - Skier.transform.position).magnitude > near + 3, "camera " + near);
			// Opens the debug panel and its wind and joystick sections, then taps each plus or
			// minus once before applying the camera, tilt and joystick sliders.
			game.Do("set cameraSlider 0.437", "tap DebugView.OnDebug", "tap InGameView.OnGravityPlus", "tap InGameView.OnJumpMinus",
				"tap DebugView.OnWindController", "tap InGameView.OnWindPlus", "tap InGameView.OnPlus", "tap InGameView.OnCameraSliderChange", "set sensitivitySlider 0.6", "tap InGameView.OnAccSensitivitySliderChange",
				"tap DebugView.OnJoyStickSlider", "set joyStickSensitivitySlider 0.5", "tap InGameView.OnJoyStickSensitivitySliderChange");
			string look = Look();
			Assert.True(look.Contains("gravityLabel: 86%") && look.Contains("jumpFactorLabel: 88%") && look.Contains("windFactorLabel2: 1 mph"), look);
			// The value checked is 0.01 above the 0.437 set on the slider, following the plus taps
			// made before the change was applied.
			Assert.Equal(0.447f, InGameView.camSliderValue, 3);
			// Float results are compared within 1e-5: a tilt slider of 0.6 stands at 60, and a
			// joystick slider of 0.5 gives a scale speed of 1.55.
			Assert.True(GlobalUtility.JoystickSensitivity == 0.5f && System.Math.Abs(Skier.joystickScaleSpeed - 1.55f) < 1e-5f && System.Math.Abs(InGameView.accSensitivityValue - 60f) < 1e-5f);
			game.Do("tap DebugView.OnFPS", "wait 1", "tap DebugView.OnJumpOnOffButtonClick");
			look = Look();
			// One second after FPS is switched off its label reads 30.00.
			Assert.True(look.Contains("fpsButtonLabel: FPS Off") && look.Contains("fpsLabel: 30.00") && look.Contains("jumpButtonLable: Jump On"), look);
			game.Do("tap DebugView.OnLevelChange", "wait 1");
			look = Look();
			// After the level change loads level 2, the FPS and jump labels keep their state; the
			// FPS label is only checked to contain "3".
			Assert.True(GameManager.Instance.CurrentLevel == 2 && look.Contains("fpsButtonLabel: FPS Off") && look.Contains("fpsLabel: 3") && look.Contains("jumpButtonLable: Jump On"), look);
		}
	}

	[Fact]
	public void FlyViewButtonsMoveAndTurnTheCameraWhileHeld()
	{
		using (var game = new TestGame())
		{
			// A fly button takes no touch until Fly On shows its panel; held, it moves the free camera 50 m a second.
			game.Do("tap UiEventManager.OnPracticeButtonClick", "wait 4", "tap DebugView.OnDebug", "tap DebugView.OnCord");
			// Try reports the outcome instead of failing; before Fly On the up button refuses the
			// press.
			Assert.StartsWith("refused", game.Try("press upButton"));
			Transform cam = HuckItCamera.Instance.transform;
			Vector3 start = cam.position;
			game.Do("tap DebugView.OnFlyView", "press upButton", "wait 1", "release upButton", "wait 1");
			Assert.Contains("cordLabel: [X:0.00] [Y:80.28] [Z:-209.33]", Look());
			game.Do("press leftButton", "wait 1", "release leftButton");
			// Holding left for a second moves x more than 45 units below the start, while z stays
			// about 51.7 past it from the earlier climb.
			Assert.True(cam.position.x < start.x - 45 && System.Math.Abs(cam.position.z - start.z - 51.7f) < 0.1f, cam.position.ToString());
			// The held middle button turns the camera by the pointer's drag: 10 px right yaws it 5 degrees a pixel a second, about its own y axis.
			float yaw = cam.eulerAngles.y;
			game.Do("press middleButton", "pointer 10 0", "release middleButton");
			// The change must fall between 1.6 and 1.8 degrees. At 5 degrees a pixel a second, 10
			// px gives 50 degrees a second, so 1.7 degrees is about 0.034 s, roughly one frame at
			// the 30 fps shown above.
			Assert.InRange(cam.eulerAngles.y - yaw, 1.6f, 1.8f);
			game.Do("tap DebugView.OnFlyView", "wait 3");
			// Turning fly view off brings the camera back within 0.5 units of where it started.
			Assert.True((cam.position - start).magnitude < 0.5f, cam.position.ToString());
		}
	}

	[Fact]
	public void WindBlowsByDifficultyTurnsTheSockAndPushesTheSkierInTheAir()
	{
		using (var game = new TestGame())
		{
			// A zero here makes the beginner run go without the live tutorial.
			PlayerPrefs.SetInt("LiveTutorialPlay", 0);
			BeginnerRun(game);
			Assert.False(On("innerWindSock"));
			game.Do("tap DebugView.OnDebug", "tap DebugView.OnLevelChange", "wait 2");
			// The first level change shows the sock with no wind yet.
			Assert.True(On("innerWindSock") && GameManager.windDirection.x == 0);
			float last = 0;
			// Each skybox tap moves to the next difficulty. The wind must stay within that
			// difficulty's limit, be zero where the limit is 0, and otherwise be nonzero and
			// differ from the last nonzero value.
			foreach (float limit in new[] { 0.25f, 0.5f, 0f, 0.25f })
			{
				game.Do("tap DebugView.OnSkybox");
				float x = GameManager.windDirection.x;
				Assert.True(Mathf.Abs(x) <= limit && (limit == 0 || x != 0 && x != last), "wind " + x);
				if (x != 0) last = x;
			}
			// The label shows the last wind as a rounded percentage in mph; 0.23 would read "23
			// mph".
			Assert.Contains("windFactorLabel2: " + Mathf.RoundToInt(Mathf.Abs(last) * 100) + " mph", Look());
			// Negative wind turns the sock to 180 degrees and any other to 0, checked to one
			// decimal place.
			Assert.Equal(last < 0 ? 180f : 0f, Host.FindAny("innerWindSock").transform.localEulerAngles.y, 1);
			game.Do("tap DebugView.OnDebug", "wait 2", "tap InGameView.OnTouchToStart");
			UntilReadyToJump();
			game.Do("tap InGameView.Jump", "wait 0.5");
			// Half a second after the jump, the skier's x has the same sign as the wind, so their
			// product is positive.
			Assert.True(Skier.transform.position.x * last > 0, "drift " + Skier.transform.position.x);
		}
	}

	[Fact]
	public void OpeningCinematicPlaysOnceOnTheFirstBeginnerRunNotInPractice()
	{
		using (var game = new TestGame())
		{
			game.Do("tap UiEventManager.OnPracticeButtonClick", "wait 2");
			// Practice creates no cinematic and leaves it marked as not played.
			Assert.True(TestGame.Find<StartCinematics>() == null && !GlobalUtility.isCinematicPlayed);
			game.Do("tap InGameView.OnPause", "tap PausePanelManager.OnMainMenuButtonClickDirect", "wait 1");
			BeginnerRun(game);
			StartCinematics cinematic = TestGame.Find<StartCinematics>();
			game.Do("tap InGameView.OnTouchToStart", "wait 1");
			// While the cinematic plays, its camera is set to depth 5 and the skier waits at the
			// start.
			Assert.True(cinematic != null && cinematic.cinematicCamera.depth == 5 && Skier.transform.position.z == -255);
			game.Do("wait 35");
			// After it ends, the destroyed component compares equal to null in Unity, the played
			// flag is set, and fog ends at 550.
			Assert.True(cinematic == null && GlobalUtility.isCinematicPlayed && RenderSettings.fogEndDistance == 550);
			game.Do("tap InGameView.OnPause", "tap PausePanelManager.OnStartOverButtonClick", "tap PausePanelManager.OnYesButtonClickAtConfirmOnStartOver", "wait 2");
			// Starting over after it has played brings no second cinematic.
			Assert.True(TestGame.Find<StartCinematics>() == null && Skier.transform.position.z == -255);
		}
	}

	[Fact]
	public void RunIsRecordedPausedWithTheGameAndReplayedAfterTheReset()
	{
		using (var game = new TestGame())
		{
			LogIn(game);
			BeginnerRun(game);
			Assert.False(On("replayButton"));
			AfterTheCinematic(game);
			game.Do("tap InGameView.OnPause");
			// Pausing the game pauses the recording as well, and resuming restarts it.
			Assert.True(Everyplay.IsPaused());
			game.Do("tap PausePanelManager.OnResumeButtonClick", "wait 1");
			Assert.False(Everyplay.IsPaused());
			IntoATree(game);
			game.Do("tap InGameView.Reset", "wait 2");
			Assert.Contains("replayButton: REPLAY", Look());
			// The replay output names the recorded level, mode and the crash's zero score.
			Assert.Contains("Playing last recording (Level=1, Game Mode=CliffJump, score=0)", game.Do("tap InGameView.ShowReplayScreen"));
		}
	}

	[Fact]
	public void DueTutorialVideoPlaysItsClipThenContinuesToTheSlope()
	{
		using (var game = new TestGame())
		{
			// Setting the counter to 1 makes a tutorial video due, so the tier change loads the
			// video scene (4) instead of the slope.
			GlobalUtility.videoNumber = 1;
			BeginnerRun(game);
			game.Do("wait 36", "tap TierSelection.OnCurrentTierButtonClick", "tap TierSelection.OnTier2ButtonClick", "wait 2");
			Assert.Equal(4, Application.loadedLevel);
			VideoManager video = TestGame.Find<VideoManager>();
			Assert.True(video.videoTitle.text == "Trick Tutorial - Watch & Learn" && video.flipsVideoAnimator.parameters["1"] is true);
			// Loading the video advances the counter to 2 and clears the flag; the continue button
			// stays hidden until 5 s have passed.
			Assert.True(GlobalUtility.videoNumber == 2 && !GlobalUtility.needToShowTutorialVideo && !On("tapToProceedButtonForVideo"));
			game.Do("wait 5");
			Assert.Contains("tapToProceedButtonForVideo: TAP TO CONTINUE", Look());
			game.Do("tap VideoManager.OnClickContinue", "wait 1");
			// Continue returns to the slope at the chosen tier, and a second later the slope is
			// still loaded.
			Assert.True(Application.loadedLevel == 1 && GameManager.Instance.CurrentTier == 2);
			game.Do("wait 1");
			Assert.Equal(1, Application.loadedLevel);
		}
	}
}
