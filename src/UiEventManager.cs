/*
 * Drives the main menu scene: each button handler toggles one panel and plays the forward or back
 * click sound through SoundManager. Awake resets time scale, spawns the persistent manager prefab
 * when SoundManager.instance is null and initialises the difficulty panel. OnEnable subscribes to
 * the play panel's next-button event, and OnDisable removes it. Every frame, accelerometer input
 * tilts the title texts, a flare marker and the skier camera. Starting a game shows an
 * interstitial through AdvertiseView, then picks a build index and loads it asynchronously while
 * updating the progress slider.
 */
using UnityEngine;
using System.Collections;

public class UiEventManager : MonoBehaviour
{
	public static UiEventManager instance;
	
	public GameObject playPanel, leaderboardPanel, mainScreenPanelBlackBG, settingPanel, difficultyPanel, shopPanel, loading;
	public GameObject sponsorPanel,creditPanel, helpPanel, loginPanel, skierImage;
	
	public GameObject managerPrefab;
	
	public Transform huckTextTransform, itTextTransform, skierCharacterTransform, skierViewCamera;
	public Transform uiFlareTransform, flareTargetTransform;
	
	/// <summary>
	/// Matched against QualitySettings.names by SetQualityLevel, so these must equal quality level
	/// names defined in the project.
	/// </summary>
	const string AndroidStandardQuality = "HUCKIT_HIGH";
	const string AndroidMidQuality = "HUCKIT_LOW";
	
	public GameObject userDetails;
	public UILabel userName;
	
	public GameObject maleSkier, femaleSkier;
	
	public GameObject restoreMessage;

	public UISlider progresSlider;
	
	
	AsyncOperation level;
	
	/// <summary>
	/// Horizontal travel, in local units, of the two title texts per unit of accelerometer x.
	/// </summary>
	float textAnimAlignValueForHuck = 120, textAnimAlignValueForIt = 100;
	
	/// <summary>
	/// Slowly trailing copy of the acceleration input, updated in LateUpdate. The camera methods
	/// tilt further the more the live reading differs from it.
	/// </summary>
	Vector3 initAccel;
	
	/// <summary>
	/// Read by FakePlayerCameraControl instead of Utility.GetAccelerationInput.
	/// </summary>
	public Vector3 accel;
	public Vector3 init;
	public PopupView popupView;
	public Camera uiCamera, envCamera;
	
	/// <summary>
	/// True while the shop panel is open, which makes Update use the character-selection camera.
	/// </summary>
	bool isClothUpgradeSelectes;

	#region MonoBehaviourFunctions
	
	void Awake()
	{

		// Sets the bonus-level flag to 1 on every menu load.
		PlayerPrefs.SetInt ("IsBonusLevelUnlocked", 1);

		// Resets time in case a previous scene left it changed, since StartCinematics ramps
		// timeScale from near 0.
		Time.timeScale = 1f;
		
		GlobalUtility.gameMode = GameModes.CliffJump;
		
		if(SoundManager.instance == null)
		{
			// The spawned object is kept across scene loads, so later menu loads find
			// SoundManager.instance already set.
			DontDestroyOnLoad(Instantiate(managerPrefab));
		}
		
		instance = this;
		
		textAnimAlignValueForHuck = 120f;
		textAnimAlignValueForIt = 100f;
		
		// GetComponent works on an inactive panel, so Init runs here before the panel is first
		// shown.
		difficultyPanel.GetComponent<DifficultyPanelManager>().Init();
	}
	
	void OnEnable()
	{
		SetSkierOnMain();
		// Paired with the removal in OnDisable, so repeated enables do not stack handlers.
		PlayPanelManager.onNextButtonClickDelegate += OnNextButtonClickAtPlay;
		
		// The custom ad is destroyed and reloaded on every enable.
		Singleton<CustomAdView>.Instance.DestroyAd();
		Singleton<CustomAdView>.Instance.LoadCustomAd();

		// Guarded here, while ShowAd and HideAd call the instance directly.
		if(AdMobMangerNew.instance != null)
		{
			AdMobMangerNew.instance.HideRectBanner();
		}
	}
	
	void SetSkierOnMain()
	{
		if (GlobalUtility.playerType == PlayerType.Man) 
		{
			femaleSkier.SetActive(false);
			maleSkier.SetActive(true);
		} 
		else 
		{
			maleSkier.SetActive(false);
			femaleSkier.SetActive(true);
		}
	}
	
	void Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	
		// The one-second delay runs before PlayMainMenuMusic, which also skips if the track is
		// already playing.
		Invoke("PlayMainMenuMusic", 1f);
	}

	public void ShowAd()
	{
		AdMobMangerNew.instance.ShowRectBanner();
	}

	public void HideAd()
	{
		AdMobMangerNew.instance.HideRectBanner();
	}
	
	void Update()
	{
		// The Huck text moves against the tilt and follows faster (8 × deltaTime) than the It
		// text, which moves with the tilt. For example, x = 0.5 pulls Huck toward -60 and It
		// toward 50.
		huckTextTransform.localPosition = new Vector3(Mathf.Lerp(huckTextTransform.localPosition.x, -Utility.GetAccelerationInput().x * textAnimAlignValueForHuck, Time.deltaTime * 8f), huckTextTransform.localPosition.y, 0f);
		
		itTextTransform.localPosition = new Vector3(Mathf.Lerp(itTextTransform.localPosition.x, Utility.GetAccelerationInput().x * textAnimAlignValueForIt, Time.deltaTime), itTextTransform.localPosition.y, 0f);
		
		// Clamped to ±185, and the ×5 factor means a tilt of 0.2 already reaches the edge (0.2 ×
		// 185 × 5 = 185). Depth is fixed at 500.
		flareTargetTransform.localPosition = new Vector3( Mathf.Lerp(flareTargetTransform.localPosition.x, Mathf.Clamp( Utility.GetAccelerationInput().x * 185f * 5f, -185f, 185f), Time.deltaTime), flareTargetTransform.localPosition.y, 500f);
		
		if(isClothUpgradeSelectes)
		{
			PlayerCharacterSelectionCamera();
		}
		else
		{
			PlayerCameraControll();
		}
	}
	
	void LateUpdate()
	{
		// The very slow blend (0.3 × deltaTime) lets a steadily held tilt gradually stop
		// deflecting the camera.
		initAccel = Vector3.Lerp(initAccel, Utility.GetAccelerationInput(), Time.deltaTime * 0.3f);
		// Maps the flare target from the UI camera to viewport space, pushes it 50 units forward,
		// and unprojects it with the environment camera so the flare sits over the 3D scene.
		uiFlareTransform.position = envCamera.ViewportToWorldPoint(uiCamera.WorldToViewportPoint(flareTargetTransform.position) + Vector3.forward * 50f);
	}
	
	void OnDisable()
	{
		PlayPanelManager.onNextButtonClickDelegate -= OnNextButtonClickAtPlay;
	}
	#endregion
	#region Set Visual Quality
	/// <summary>
	/// Chooses by system memory in MB: high quality at 1024 or more, low from 512 to 1024. At
	/// exactly 1024 both tests pass, so whichever name comes first in the list wins. The level
	/// already active is not re-applied.
	/// </summary>
	void SetQualityLevel()
	{
		string[] names = QualitySettings.names;
		
		for (int i = 0; i < names.Length; i++)
		{
			if (names[i].Equals(AndroidStandardQuality) && QualitySettings.GetQualityLevel() != i && SystemInfo.systemMemorySize >= 1024)
			{
				QualitySettings.SetQualityLevel(i, true);
				break;
			}
			if (names[i].Equals(AndroidMidQuality) && (QualitySettings.GetQualityLevel() != i && SystemInfo.systemMemorySize >= 512 && SystemInfo.systemMemorySize <= 1024))
			{
				QualitySettings.SetQualityLevel(i, true);
				break;
			}
		}
	}
	#endregion
	
	public void FakePlayerCameraControl()
	{
		Vector3 rayDir = new Vector3( Mathf.Lerp(0, Mathf.Clamp(-accel.y  * 2f * 60f,0, 70), Mathf.Abs((init.y - accel.y) * 2f)),  Mathf.Lerp(0, Mathf.Clamp(accel.x  * 2f * 80f,-80, 80f), Mathf.Abs((init.x - accel.x) * 2f)), 0f);
		// Pitch is clamped to 0–60 degrees, and both angles scale with the distance from init. For
		// example, accel (0.5, -0.5) with init at zero gives pitch 0.5 × 1 × 40 = 20 and yaw 0.5 ×
		// 1 × 40 = 20.
		skierViewCamera.localRotation = Quaternion.Euler( new Vector3(Mathf.Clamp(-accel.y * Mathf.Abs((init.y - accel.y) * 2f) * 40f, 0f, 60f), accel.x * (Mathf.Abs( init.x - accel.x) * 2f) * 40f, 0f));
		
	}
	
	
	public void PlayerCameraControll()
	{
		// Clamped tilt angles are blended from 0 by twice the gap between live input and
		// initAccel. As initAccel catches up, a held tilt fades back toward 0. For example, y =
		// -0.5 against a baseline of 0 gives pitch clamp(60, -15, 80) = 60 at blend 1.
		Vector3 rayDir = new Vector3(Mathf.Lerp(0, Mathf.Clamp(-Utility.GetAccelerationInput().y * 2f * 60f, -15f, 80f), Mathf.Abs((initAccel.y - Utility.GetAccelerationInput().y) * 2f)), Mathf.Lerp(0, Mathf.Clamp(Utility.GetAccelerationInput().x * 2f * 90f, -100f, 190f), Mathf.Abs((initAccel.x - Utility.GetAccelerationInput().x) * 2f)), 0f);
		
		// The skier rolls on z by up to ±20 degrees, easing at 2 × deltaTime, while the camera
		// eases at 3 × deltaTime.
		skierCharacterTransform.localRotation = Quaternion.Lerp(skierCharacterTransform.localRotation, Quaternion.Euler(new Vector3(0f, 0f, Mathf.Lerp(0, Mathf.Clamp(Utility.GetAccelerationInput().y * 2f * 20f, -20f, 20f), Mathf.Abs(initAccel.y - Utility.GetAccelerationInput().y)))), Time.deltaTime * 2f);
		skierViewCamera.localRotation = Quaternion.Lerp(skierViewCamera.localRotation, Quaternion.Euler(rayDir), Time.deltaTime * 3f);
	}
	
	
	public void PlayerCharacterSelectionCamera()
	{
		// Same as PlayerCameraControll, but blends from a resting pitch of -15 and yaw of 40 and
		// allows yaw up to 200, framing the character while the shop is open.
		Vector3 rayDir = new Vector3(Mathf.Lerp(-15, Mathf.Clamp(-Utility.GetAccelerationInput().y * 2f * 60f, -15f, 80f), Mathf.Abs((initAccel.y - Utility.GetAccelerationInput().y) * 2f)), Mathf.Lerp(40,  Mathf.Clamp(Utility.GetAccelerationInput().x * 2f * 90f, -100f, 200f), Mathf.Abs((initAccel.x - Utility.GetAccelerationInput().x) * 2f)), 0f);
		
		skierCharacterTransform.localRotation = Quaternion.Lerp(skierCharacterTransform.localRotation, Quaternion.Euler(new Vector3(0f, 0f, Mathf.Lerp(0, Mathf.Clamp(Utility.GetAccelerationInput().y * 2f * 20f, -20f, 20f), Mathf.Abs(initAccel.y - Utility.GetAccelerationInput().y)))), Time.deltaTime * 2f);
		skierViewCamera.localRotation = Quaternion.Lerp(skierViewCamera.localRotation, Quaternion.Euler(rayDir), Time.deltaTime * 3f);
	}
	#region Setting Panel
	public void OnSettingButtonClickAtMain()
	{
		settingPanel.SetActive(true);
		SoundManager.instance.MainMenuForwardButtonSFXPlay();
	}
	#endregion
	#region Store Panel
	public void OnShopButtonClickAtMain()
	{
		shopPanel.SetActive(true);
		isClothUpgradeSelectes = true;
		SoundManager.instance.MainMenuForwardButtonSFXPlay();
	}
	#endregion
	#region Leaderboard
	public void OnLeaderBoardButtonClickAtMain()
	{
		leaderboardPanel.SetActive(true);
		SoundManager.instance.MainMenuForwardButtonSFXPlay();
	}
	#endregion
	#region Play Panel
	public void OnPlayButtonClickAtMain()
	{
		GlobalUtility.gameMode = GameModes.CliffJump;
		playPanel.SetActive(true);
		SoundManager.instance.MainMenuForwardButtonSFXPlay();
	}
	
	#endregion
	
	#region Setting Panel Events
	public void OnBackButtonClickAtSetting()
	{
		settingPanel.SetActive(false);
		SoundManager.instance.MainMenuBackButtonSFXPlay();
	}
	#endregion
	
	#region HandleShop Panel Events
	public void OnBackButtonClickAtShop()
	{
		// Re-applies the skier choice, since the shop may have changed GlobalUtility.playerType.
		SetSkierOnMain();
		shopPanel.SetActive(false);
		SoundManager.instance.MainMenuBackButtonSFXPlay();
		isClothUpgradeSelectes = false;
	}
	#endregion
	
	#region Leaderboard
	public void OnBackButtonClickAtLeadeboard()
	{
		leaderboardPanel.SetActive(false);
		SoundManager.instance.MainMenuBackButtonSFXPlay();
	}
	#endregion
	
	#region Play Panel Events
	
	public void OnBackButtonClickAtPlay()
	{
		playPanel.SetActive(false);
		SoundManager.instance.MainMenuBackButtonSFXPlay();
	}
	
	public void OnNextButtonClickAtPlay()
	{
		playPanel.SetActive(false);
		// Level 4 skips the difficulty panel and starts at once.
		if (GlobalUtility.currentLevel == 4) 
		{
			OnPlayButtonClickAtDifficulty();
		} 
		else
		{
			difficultyPanel.SetActive(true);
		}
	}
	#endregion
	
	#region Difficulty Panel Events
	public void OnPlayButtonClickAtDifficulty()
	{

		// The music fades over 2 seconds while the interstitial shows, and the scene loads only
		// from the ad callback.
		SoundManager.instance.MainMenuMusicStop(2f);
		loading.SetActive(true);
		
		
		Singleton<AdvertiseView>.Instance.ShowGAD(new System.Action(delegate() {
			LoadGamePlayLevel();
		}));
		
	}
	
	public void OnBackButtonClickAtDifficulty()
	{
		difficultyPanel.SetActive(false);
		playPanel.SetActive(true);
		SoundManager.instance.MainMenuBackButtonSFXPlay();
	}
	#endregion
	
	#region Practice Panel Events
	public void OnPracticeButtonClick()
	{
		GlobalUtility.gameMode = GameModes.Practice;

		GlobalUtility.isTutorialSkipped = false;
		// Practice always runs as level 3 with the tutorial not skipped.
		GlobalUtility.currentLevel = 3;
		loading.SetActive(true);
		
		Singleton<AdvertiseView>.Instance.ShowGAD(new System.Action(delegate() {
			LoadPracticeLevel();
		}));
	}
	#endregion
	
	#region LoadScene
	public void LoadGamePlayLevel()
	{
		IdentifyGameMode();

		difficultyPanel.SetActive(false);
		loading.SetActive(true);

		// Build index 3 is used only for the tutorial video: CliffJump mode, not a bonus level,
		// the global flag set and CurrentGameState agreeing. Every other case loads index 2 for
		// level 4 and index 1 otherwise.
		if(CurrentGameState.gameMode == GameModes.CliffJump && !GlobalUtility.isBonusLevel && GlobalUtility.needToShowTutorialVideo)
		{
			if(CurrentGameState.NeedToShowTutorialVideo())
			{
				StartCoroutine(LoadGamePlayScene(3));
			}
			else if(GlobalUtility.currentLevel != 4)
			{
				StartCoroutine(LoadGamePlayScene(1));
			}else
			{
				StartCoroutine(LoadGamePlayScene(2));
			}
		}
		else 
		if(GlobalUtility.currentLevel != 4)
		{
			StartCoroutine(LoadGamePlayScene(1));
		}else
		{
			StartCoroutine(LoadGamePlayScene(2));
		}

	}

	private void IdentifyGameMode()
	{
		// Three separate tests can each switch to bonus mode: all three difficulties complete
		// below MostDifficult, Beginner with D1 complete at level 1, or Intermediate with D1 and
		// D2 complete at level 1.
		if (GlobalUtility.isD1Complete && GlobalUtility.isD2Complete && GlobalUtility.isD3Complete && GlobalUtility.difficulty < Difficulty.MostDifficult) {
			GlobalUtility.isBonusMode = true;
			GlobalUtility.isCliffMode = false;
			GlobalUtility.isRaceMode = false;
		}

		if(GlobalUtility.difficulty.Equals(Difficulty.Beginner) && GlobalUtility.isD1Complete && GlobalUtility.currentLevel == 1)
		{
			GlobalUtility.isBonusMode = true;
			GlobalUtility.isCliffMode = false;
			GlobalUtility.isRaceMode = false;
		}

		if(GlobalUtility.difficulty.Equals(Difficulty.Intermediate) && GlobalUtility.isD1Complete && GlobalUtility.isD2Complete && GlobalUtility.currentLevel == 1)
		{
			GlobalUtility.isBonusMode = true;
			GlobalUtility.isCliffMode = false;
			GlobalUtility.isRaceMode = false;
		}
	}
	
	public void LoadPracticeLevel()
	{
		
		SoundManager.instance.MainMenuMusicStop(2f);
		
		loading.SetActive(true);
		
		// Practice always loads build index 1.
		StartCoroutine(LoadGamePlayScene(1));
		
		SoundManager.instance.MainMenuForwardButtonSFXPlay();
	}
	#endregion
	
	#region Sponsor Panel 
	
	public void  OnSponsorButtonClick(){
		sponsorPanel.SetActive(true);
		
		SoundManager.instance.MainMenuForwardButtonSFXPlay();
	}
	
	public void OnBackButtonClickAtSponsorPanel()
	{
		sponsorPanel.SetActive(false);
		SoundManager.instance.MainMenuBackButtonSFXPlay();
	}
	#endregion
	#region Credit Panel 
	
	public void  OnCreditsButtonClick(){
		creditPanel.SetActive(true);
		
		SoundManager.instance.MainMenuForwardButtonSFXPlay();
	}
	
	public void OnBackButtonClickAtCreditPanel()
	{
		creditPanel.SetActive(false);
		SoundManager.instance.MainMenuBackButtonSFXPlay();
	}
	#endregion
	
	#region Help Panel 
	public void  OnHelpButtonClick(){
		helpPanel.SetActive(true);
		
		SoundManager.instance.MainMenuForwardButtonSFXPlay();
	}
	
	public void OnBackButtonClickAtHelpPanel()
	{
		helpPanel.SetActive(false);
		SoundManager.instance.MainMenuBackButtonSFXPlay();
	}
	#endregion
	#region Login Panel 
	
	public void OnAccountButtonClick()
	{
		SoundManager.instance.MainMenuForwardButtonSFXPlay();
		
		// An empty stored ID opens login. Otherwise the stored name is padded to at least 8
		// characters, so "abc" gets five trailing spaces.
		if(PlayerPrefs.GetString("ID" , string.Empty) == string.Empty)
		{
			loginPanel.SetActive(true);
		}else
		{
			userName.text = PlayerPrefs.GetString("Name" , string.Empty).PadRight(8,' ');
			userDetails.SetActive(true);
		}
	}
	
	public void UserDetailsDisable()
	{
		userDetails.SetActive(false);
	}
	
	
	public void OnBackButtonClickAtLoginPanel()
	{
		loginPanel.SetActive(false);
		SoundManager.instance.MainMenuBackButtonSFXPlay();
	}
	#endregion
	
	
	#region User Details
	public void OnLogoutButtonClick()
	{
		userDetails.SetActive(false);
		SoundManager.instance.MainMenuForwardButtonSFXPlay();
	}
	
	
	public void OnEditButtonClick()
	{
		userDetails.SetActive(false);
		SoundManager.instance.MainMenuForwardButtonSFXPlay();
		loginPanel.SetActive(true);
		loginPanel.GetComponent<LoginView>().OnEditButton();
	}
	
	#endregion
	
	#region In app Purchase
	
	public void RestorePurchasesButtonClick()
	{
		StartCoroutine(RestoringPurchases());
	}
	
	public void HideRestoreMessage()
	{
		restoreMessage.SetActive(false);
	}
	
	#endregion
	#region PlayMainMenuMusic
	
	public void PlayMainMenuMusic()
	{
		if(SoundManager.instance && !AudioController.IsPlaying("MainMenuMusic"))
		{
			SoundManager.instance.MainMenuMusicPlay();
		}
	}
	#endregion
	
	#region IEnumerator
	
	IEnumerator LoadGamePlayScene(int sceneNo)
	{
		// Gives the loading panel a second on screen before the load begins.
		yield return new WaitForSeconds(1f);

		AsyncOperation async = Application.LoadLevelAsync(sceneNo);
		
		
		while (!async.isDone)
		{
			// Adding 0.1 lets the bar approach full while progress sits near 0.9 during scene
			// activation.
			progresSlider.value = async.progress + 0.1f;
			yield return 0;
		}
		
		yield return async;
	}
	
	IEnumerator ProgressWait()
	{
		yield return new WaitForSeconds(5f);
		// Allows activation for the operation stored in level, five seconds after this starts.
		level.allowSceneActivation = true;
	}
	
	IEnumerator RestoringPurchases()
	{
		// About 10 seconds of fixed waits when connected: 2 before the check, 5 after the restore
		// request, 1 between the two reconnects and 2 before counting restored items. The progress
		// popup is hidden on every path.
		popupView.ShowProgress("Restoring Purchased Items...");
		
		int restoredItems = 0;

		yield return new WaitForSeconds(2f);
		if(Singleton<InAppPurchaseManager>.Instance.IsConnectedToStore)
		{
			Singleton<InAppPurchaseManager>.Instance.RequestRestorePurchase();
			yield return new WaitForSeconds(5f);
		
			Singleton<InAppPurchaseManager>.Instance.Reconnect();
			yield return new WaitForSeconds(1f);
			Singleton<InAppPurchaseManager>.Instance.Reconnect();
			
			yield return new WaitForSeconds(2f);
		
			restoredItems = Singleton<InAppPurchaseManager>.Instance.RestorePurchases();
			
			if(restoredItems > 0)
			{
				restoreMessage.GetComponent<UILabel>().text = "PURCHASED ITEMS ARE RESTORED.";
				restoreMessage.SetActive(true);
			}
			else
			{
				restoreMessage.GetComponent<UILabel>().text = "YOU DON\'T HAVE ANY PURCHASED ITEM TO RESTORE!";
				restoreMessage.SetActive(true);
			}
		}
		else
		{
			restoreMessage.GetComponent<UILabel>().text = "YOU ARE NOT CONNECTED TO THE APP STORE!";
			restoreMessage.SetActive(true);
		}
		
        popupView.HideProgress();
	}
	#endregion
}
