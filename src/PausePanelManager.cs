/*
 * Runs the in-game pause menu: each button handler shows or hides a panel or dialog and plays the
 * forward or back sound. Settings and shop replace the pause panel and call SetManualHeight, and
 * their back handlers undo both steps. Sponsors, credits, leaderboard and help open on top of it.
 * Returning to the main menu or starting over destroys the ad and stops recording before a scene
 * loads. Sharing and score posting need a stored "ID". Without one they open the login panel; with
 * one they go through Facebook login and sharing, or through a coroutine that posts the score.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using System.Collections.Generic;
public class PausePanelManager : MonoBehaviour {
	
	public GameObject settingPanel;
	public GameObject loginPanel;
	public GameObject shopPanel;
	public GameObject sponsorsPanel;
	public GameObject helpPanel;
	public GameObject leaderboardPanel;
	public GameObject creditsPanel;
	public GameObject confirmOnExit;
	public GameObject confirmOnStartOver;
	public GameObject buttonsInRaceMode;
	public GameObject buttonsInOtherModes;
	public GameObject optionsInShare;
	public GameObject loadingScreen;
	public GameObject femaleSkier;
	public GameObject errorConnection;
	public GameObject postScoreMessage;

	void OnEnable() {

		// Each time the menu opens, the rectangle banner is hidden and the loading screen is
		// cleared.
		AdMobMangerNew.instance.HideRectBanner ();

		loadingScreen.SetActive (false);
		// Practice mode shows the buttonsInRaceMode set, and every other mode shows
		// buttonsInOtherModes.
		if (GlobalUtility.gameMode.Equals (GameModes.Practice)) {
			buttonsInOtherModes.SetActive (false);
			buttonsInRaceMode.SetActive (true);
		} else {
			buttonsInRaceMode.SetActive (false);
			buttonsInOtherModes.SetActive (true);
		}
	}
	
	void Update() {
		
	}

	/// <summary>
	/// This handler and the exit button only open the confirm dialog; OnOKButtonClickAtConfirm does
	/// the leaving.
	/// </summary>
	public void OnMainMenuButtonClick () {
		confirmOnExit.SetActive (true);
		ForwardSFXPlay ();
	}

	/// <summary>
	/// Skips the confirm dialog and leaves straight away.
	/// </summary>
	public void OnMainMenuButtonClickDirect()
	{
		ForwardSFXPlay ();
		OnOKButtonClickAtConfirm ();

		}

	public void OnExitGameButtonClick() {
		confirmOnExit.SetActive (true);
		ForwardSFXPlay ();
	}

	/// <summary>
	/// Clears the loaded-progress flag and then loads scene index 0 behind the loading screen. The
	/// music stop is skipped when no SoundManager exists.
	/// </summary>
	public void OnOKButtonClickAtConfirm() {
		InGameView.instance.admobView.DestroyAd ();
		Singleton<KamCordManager>.Instance.StopRecording();
		GlobalUtility.isGameProgressLoaded = false;
		if (SoundManager.instance != null)
			SoundManager.instance.CliffRacePracticeMusicStop(0.0f);
		loadingScreen.SetActive(true);
		GameManager.Instance.LoadThisLevelAsync(0);
		ForwardSFXPlay ();
	}

	public void OnCancelButtonClickAtConfirm () {
		confirmOnExit.SetActive (false);
		BackwardSFXPlay ();
	}

	/// <summary>
	/// OnBackButtonClickAtSettingPanel reverses each of these steps.
	/// </summary>
	public void OnSettingButtonClick() {
		
		UIManager.Instance.SetManualHeight ();
		settingPanel.SetActive (true);
		gameObject.SetActive (false);
		ForwardSFXPlay ();
	}

	public void OnBackButtonClickAtSettingPanel () {
		UIManager.Instance.ResetManualHeight ();
		settingPanel.SetActive (false);
		gameObject.SetActive (true);
		BackwardSFXPlay ();
	}

	public void OnShopButtonClick() {
		UIManager.Instance.SetManualHeight ();
		shopPanel.SetActive (true);
		gameObject.SetActive (false);
		ForwardSFXPlay ();
	}
	
	/// <summary>
	/// Pushes the GlobalUtility gravity, jump, joystick and accelerometer values into the live
	/// character controller and the in-game sliders before returning to the pause panel.
	/// </summary>
	public void OnBackButtonClickAtShopPanel () {
		UIManager.Instance.ResetManualHeight ();
		try{
		if(HuckItCharacterControllerNew.instance)
		{
		HuckItCharacterControllerNew.gravityStatic=GlobalUtility.Gravity ;
		HuckItCharacterControllerNew.jumpSpeedStatic=GlobalUtility.JumpFactor ;
		HuckItCharacterControllerNew.instance.ChangeControllingValues();
		
		}
		
		if(InGameView.instance)
		{
		InGameView.instance.joyStickSensitivitySlider .value =GlobalUtility.JoystickSensitivity;
		// AccFactor is on a 0-100 scale and the slider on 0-1, so 75 becomes 0.75 and its label
		// reads 75%.
		InGameView.instance.sensitivitySlider .value =GlobalUtility.AccFactor/100f;
		InGameView.instance.joystickSliderValue.text = ""+(InGameView.instance.joyStickSensitivitySlider.value*100)+"%";
		InGameView.instance.accSenseSliderValue.text =""+(InGameView.instance.sensitivitySlider.value*100)+"%";
		InGameView.instance.ChangeControllingValues();
		}
		}catch
		{
		}
		finally
		{
			// Runs even if the updates above throw, so leaving the shop always restores the pause
			// panel.
			shopPanel.SetActive (false);
		gameObject.SetActive (true);
		BackwardSFXPlay ();
			}
	}

	public void OnResumeButtonClick() {
		InGameView.instance.isPaused = true;
		InGameView.instance.OnPause ();
		ForwardSFXPlay ();
	}
	
	public void ChangeCharacterOutfits() {
		// Both the static instance and femaleSkier must exist. Turning the component off and on
		// makes Unity run its OnDisable and OnEnable again.
		if ((FemaleCharacterOutfits.instance && femaleSkier)) {
			FemaleCharacterOutfits.instance.ChangeClothesAndSki ();
			femaleSkier.GetComponent<FemaleCharacterOutfits> ().enabled = false;
			femaleSkier.GetComponent<FemaleCharacterOutfits> ().enabled = true;
		}
		if (CharacterOutfits.instance) {
			CharacterOutfits.instance.ChangeClothesAndSki ();
		}
	}

	public void ForwardSFXPlay() {
		SoundManager.instance.MainMenuForwardButtonSFXPlay ();
	}

	public void BackwardSFXPlay() {
		SoundManager.instance.MainMenuBackButtonSFXPlay ();
	}

	public void OnStartOverButtonClick () {
		confirmOnStartOver.SetActive (true);
		ForwardSFXPlay ();
	}

		public void OnYesButtonClickAtConfirmOnStartOver() {
		// If any step throws, the remaining steps are skipped, but finally still hides the
		// progress popup and reloads the current scene.
		try{
		InGameView.instance.admobView.DestroyAd();
		Singleton<KamCordManager>.Instance.StopRecording();
			
		FindObjectOfType<PopupView>().ShowProgress("Progress Start Over...");
		DataManager.instance.StartOverLevel(GameManager.Instance.CurrentLevel);
		
		// Resets tutorial state and sends the player back to level 1 before the reload.
		HuckItCharacterControllerNew.instance.CanLiveTutorialBeingShow=true ;
		GlobalUtility.videoNumber = 0;
		GlobalUtility.isLastStepOfTutorial = false;
		GlobalUtility.firstTimeBonusHelpIsShown = false;
		GlobalUtility.needToShowTutorialVideo = true;
		GlobalUtility.currentLevel = 1;
		ForwardSFXPlay ();

		GlobalUtility.isGameProgressLoaded = false;
		GameManager.Instance.loadingScreen.SetActive(true);
		}catch{
		
		}
		finally{
		FindObjectOfType<PopupView>().HideProgress();
		Application.LoadLevel(Application.loadedLevel);
		}

	}

	public void OnNoButtonClickAtConfirmOnStartOver() {
		confirmOnStartOver.SetActive (false);
		ForwardSFXPlay ();
	}

	public void OnShareGameButtonClick() {
			// A stored ID counts as logged in; without one, the login panel opens instead of
			// sharing.
			if(PlayerPrefs.GetString("ID",string.Empty) != string.Empty)
			{
				OnFBButtonClick();

			}else{

				loginPanel.SetActive (true);
			}
		ForwardSFXPlay ();
	}

	public void OnFBButtonClick() {

		// Does nothing without a stored ID. The progress popup shown here is hidden by OnLoggedIn
		// on failure or by CallFBShareGame.
		if(PlayerPrefs.GetString("ID",string.Empty) != string.Empty)
		{
				FindObjectOfType<PopupView>().ShowProgress("Sharing With Facebook...");
				// With no active Facebook session, it logs in with publish permissions first and
				// shares from the OnLoggedIn callback.
				if(!FB.IsLoggedIn)
				{
					FB.LogInWithPublishPermissions (new List<string> () {  "email,publish_actions" }, OnLoggedIn);
				}else
				{
						CallFBShareGame();
			}
		}
}
	/// <summary>
	/// Unlike settings and shop, this panel and the credits, leaderboard and help panels open over
	/// the pause panel and leave it active.
	/// </summary>
	public void OnSponsorsButtonClick() {
		UIManager.Instance.SetManualHeight ();
		sponsorsPanel.SetActive (true);
		ForwardSFXPlay ();
	}
	
	public void OnBackButtonClickAtSponsors () {
		UIManager.Instance.ResetManualHeight ();
		sponsorsPanel.SetActive (false);
		BackwardSFXPlay ();
	}

	public void OnCreditsButtonClick() {
		UIManager.Instance.SetManualHeight ();
		creditsPanel.SetActive (true);
		ForwardSFXPlay ();
	}
	
	public void OnBackButtonClickAtCredits() {
		UIManager.Instance.ResetManualHeight ();
		creditsPanel.SetActive (false);
		BackwardSFXPlay ();
	}

	public void OnLeaderboardButtonClick() {
		UIManager.Instance.SetManualHeight ();
		leaderboardPanel.SetActive (true);
		ForwardSFXPlay ();
	}
	
	public void OnBackButtonClickAtLeaderboard() {

		UIManager.Instance.ResetManualHeight ();
		leaderboardPanel.SetActive (false);
		BackwardSFXPlay ();
	}

	public void OnHelpButtonClick() {
		UIManager.Instance.SetManualHeight ();
		helpPanel.SetActive (true);
		ForwardSFXPlay ();
	}
	
	public void OnBackButtonClickAtHelp() {
		UIManager.Instance.ResetManualHeight ();
		helpPanel.SetActive (false);
		BackwardSFXPlay ();
	}

	public void OnEnhancePerformanceButtonClick() {
		OnShopButtonClick ();	
	}

	void OnLoggedIn(ILoginResult result) {
		// A null Error is treated as a successful login.
		if (result.Error == null) {
				CallFBShareGame ();
			} else {
				FindObjectOfType<PopupView>().HideProgress();
				errorConnection.SetActive (true);
				print ("Please Check your internet connection");
			}

	}
	public void DisableShareOptions() {
		optionsInShare.SetActive (false);
	}

	public void DisablePostScoreMessage() {
		postScoreMessage.SetActive (false);
	}
	public void PostScoreOnAPI() {
		// Uses the same ID check as sharing; the PostScore coroutine does the posting.
		if (!string.IsNullOrEmpty(PlayerPrefs.GetString("ID",string.Empty))) {
			StartCoroutine(PostScore());

		} else {
			loginPanel.SetActive (true);
		}
		ForwardSFXPlay ();
	}

	IEnumerator PostScore() {
		// Sends the sum of the two level scores, the stored user ID and TotalCliffTime, each
		// URL-escaped. Level scores of 300 and 450 are sent as score=750.
		string url = GlobalUtility.GetHostName (false) +"post_score.php?game_mode=1&score=" 
		+ WWW.EscapeURL((GlobalUtility.level1Score + GlobalUtility.level2Score).ToString ()) +
			"&userid=" + WWW.EscapeURL (PlayerPrefs.GetString("ID",string.Empty)) +
				"&score_time="+ WWW.EscapeURL (GlobalUtility.TotalCliffTime.ToString ());
		print(url);
		WWW postScore = new WWW(url);
		yield return postScore;
		print (postScore.text);
		JSONObject json = new JSONObject (postScore.text,-2,false,false);
		// If success is "true", the server message shows. If a success field holds any other
		// value, nothing shows. If there is no success field, the connection message shows.
		if (json.HasField ("success")) {
			if (json.GetField ("success").str.Equals ("true")) {
				postScoreMessage.GetComponent<UILabel> ().text = json.GetField ("message").str;
				postScoreMessage.SetActive (true);
			}
		} else {
				postScoreMessage.GetComponent<UILabel> ().text = "Please check your internet connection.";
				postScoreMessage.SetActive (true);
			}
	}
	#region interface and socialMebers
	
	#region FB.Init() example
	
	private void OnInitComplete()
	{
	}
	
	private void OnHideUnity(bool isGameShown)
	{
	}
	#endregion
	
		private void CallFBShareGame() {
		  
		  // If FeedShare throws, the connection error shows. Either way, finally hides the
		  // progress popup that OnFBButtonClick opened.
		  try {
					var uri = new System.Uri ("http://www.skigame.example");
					string caption = "Huck It is a next-generation realistic 3D freeride and racing ski game designed as a detailed virtual recreation of Utah’s most rugged alpine ski resort. Pull sick tricks, then race to the finish—Huck It offers the best of both worlds.";
					var imgUri = new System.Uri("http://www.skigame.example/images/splash_18.png");
					FB.FeedShare ("",uri,caption,"","",imgUri);
				} catch {
				errorConnection.SetActive (true);
				print ("Check your Internet Connection");
			} finally {
				FindObjectOfType<PopupView>().HideProgress();
				}
	}
	#endregion
		

}
