/*
 * Tests the main menu scene by driving TestGame with tap, set and wait commands built from the
 * class prefixes below. It checks what is shown through Obj and On, label text through Text, and
 * saved values in PlayerPrefs. Some tests set state up before tapping: they write progress through
 * DataManager, set PlayerPrefs keys, mark store products paid with InAppPurchaseManager.SetPaid,
 * or set the Facebook user's environment variables. The account and leaderboard tests also reach
 * the game's server directly, through Get (a blocking HTTP GET) and TestGame.Register.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using IAP = InAppPurchaseManager.InAppProducts;

/// <summary>The main menu (scene 0): its panels, level and difficulty choice, settings, shop, store, account and leaderboard.</summary>
public class MenuTests
{
	/// <summary>
	/// Splits at the first slash only. "Level2/$/Lock" finds any object named Level2, then its
	/// child path "$/Lock" under it; a name with no slash is looked up on its own. A child that is
	/// not found ends in a NullReferenceException.
	/// </summary>
	static GameObject Obj(string path)
	{
		string[] p = path.Split(new[] { '/' }, 2);
		return p.Length == 1 ? Host.FindAny(path) : Host.FindAny(p[0]).transform.Find(p[1]).gameObject;
	}
	/// <summary>
	/// Active in the hierarchy, so an object under a hidden panel counts as hidden.
	/// </summary>
	static bool On(string path) => Obj(path).activeInHierarchy;
	static string Text(string path) => Obj(path).GetComponent<UILabel>().text;
	static string Message() => Text("LoginPanel/MessageBox");
	/// <summary>
	/// Command prefixes: each one is completed with a method name, giving e.g. "tap
	/// PlayPanelManager.OnNextButtonClick".
	/// </summary>
	const string U = "tap UiEventManager.", P = "tap PlayPanelManager.", D = "tap DifficultyPanelManager.", S = "tap ShopPanelManager.",
		G = "tap SettingPanelManager.", L = "tap LoginView.";
	/// <summary>
	/// Sends a blocking GET to the host name plus the given path and returns the body, or an empty
	/// string if the request threw.
	/// </summary>
	static string Get(string call) => new WWW(GlobalUtility.GetHostName(false) + call).text;

	[Fact]
	public void MainMenuPlaysMusicShowsSkierAndOpensPanelsWithSounds()
	{
		using (var game = new TestGame())
		{
			game.Do("wait 1.2");
			Assert.True(AudioController.IsPlaying("MainMenuMusic"));
			Assert.True(On("MaleSkier") && !Obj("Skier/FemaleSkier").activeSelf);
			// Each entry is "open back panel". For example, SettingButtonClickAtMain opens
			// SettingPanel, and BackButtonClickAtSetting closes it.
			foreach (string[] p in ("SettingButtonClickAtMain BackButtonClickAtSetting SettingPanel|ShopButtonClickAtMain BackButtonClickAtShop ShopPanel|" +
				"LeaderBoardButtonClickAtMain BackButtonClickAtLeadeboard LeaderboardPanel|PlayButtonClickAtMain BackButtonClickAtPlay PlayPanel|" +
				"SponsorButtonClick BackButtonClickAtSponsorPanel SponsorPanel|CreditsButtonClick BackButtonClickAtCreditPanel CreditPanel|" +
				"HelpButtonClick BackButtonClickAtHelpPanel HelpPanel").Split('|').Select(x => x.Split(' ')))
			{
				// The sound is stopped before the tap, so IsPlaying afterwards shows that the tap
				// started it.
				AudioController.Stop("MainMenuForwardButton");
				game.Do(U + "On" + p[0]);
				// The trailing newline makes this match the whole panel name, not a longer name
				// that begins with it.
				Assert.Contains("panel UI Root/" + p[2] + "\n", Host.Look());
				Assert.True(AudioController.IsPlaying("MainMenuForwardButton"));
				AudioController.Stop("MainMenuBackButton");
				game.Do(U + "On" + p[1]);
				Assert.DoesNotContain("panel UI Root/" + p[2] + "\n", Host.Look());
				Assert.True(AudioController.IsPlaying("MainMenuBackButton"));
			}
		}
	}

	[Fact]
	public void LevelChoiceLocksLevel2OffersBonusOnceThenOpensDifficultyOrBonusRound()
	{
		using (var game = new TestGame())
		{
			game.Do(U + "OnPlayButtonClickAtMain", P + "OnLevel2ButtonClick");
			// Level 2 shows its lock, and the Next button is disabled, so tapping it gives
			// "refused".
			Assert.True(On("Level2/$/Lock") && !On("Level Bonus/$") && On("NextButton/disable"));
			Assert.StartsWith("refused", game.Try(P + "OnNextButtonClick"));
			game.Do(P + "OnLevel1ButtonClick");
			AudioController.Stop("MainMenuForwardButton");
			game.Do(P + "OnNextButtonClick");
			// The first Next on level 1 offers the bonus round; dismissing the offer opens the
			// difficulty panel for level 1.
			Assert.True(On("PlayPanel/TryBonusRound") && AudioController.IsPlaying("MainMenuForwardButton"));
			game.Do(P + "HideTryBonusRoundPopup", "wait 0.1");
			Assert.True(On("DifficultyPanel") && !On("UI Root/PlayPanel") && GlobalUtility.currentLevel == 1);
			// Choosing the bonus level and Next loads scene 2 as level 4.
			game.Do(U + "OnBackButtonClickAtDifficulty", P + "OnBonusLevelButtonClick", P + "OnNextButtonClick", "wait 2");
			Assert.True(GlobalUtility.currentLevel == 4 && Application.loadedLevel == 2);
		}
	}

	[Fact]
	public void ClearedLevel1UnlocksLevel2AndAsksToResetBeforeReplay()
	{
		using (var game = new TestGame())
		{
			DataManager.instance.SetProgressForCompletedLevel(1);
			// With this key at 1, Next goes on without the try-bonus popup that the level test has
			// to dismiss.
			PlayerPrefs.SetInt("BONUS_ROUND_FOR_FIRST_TIME", 1);
			game.Do(U + "OnPlayButtonClickAtMain", "wait 0.1");
			Assert.True(On("Level1/CompletedMark") && !On("Level2/$") && On("Level1/LevelSelected"));
			game.Do(P + "OnNextButtonClick");
			// Level 1 is already cleared, so Next first asks to reset instead of opening the
			// difficulty panel.
			Assert.True(On("PlayPanel/ResetConfirmation") && !On("DifficultyPanel"));
			game.Do(P + "OnOKClickAtResetConfirm");
			// OK clears level 1's cleared flag and goes on to the difficulty choice.
			Assert.False(DataManager.LoadProgress(1).isCleared);
			Assert.True(On("DifficultyPanel"));
		}
	}

	[Fact]
	public void DifficultyChoiceLocksFromProgressAndPlayLoadsTheSlope()
	{
		using (var game = new TestGame())
		{
			DataManager.instance.SetGameProgressLocally(new LevelProgressTemplate { difficulty = Difficulty.Intermediate }, 1);
			PlayerPrefs.SetInt("BONUS_ROUND_FOR_FIRST_TIME", 1);
			game.Do(U + "OnPlayButtonClickAtMain", P + "OnNextButtonClick", "wait 0.1");
			// With progress at Intermediate, Beginner is marked done, Intermediate is unlocked and
			// selected, and Diff1 is locked.
			Assert.True(On("DiffBeg/CompletedMark") && !On("DiffInt/Lock") && On("Diff1/Lock") && On("DiffInt/LevelSelected"));
			// A cleared difficulty's button is switched off and takes no touch.
			Assert.StartsWith("refused", game.Try(D + "OnDifficultyBeginnerButtonClick"));
			game.Do(D + "OnDifficulty1ButtonClick");
			// Tapping a locked diamond shows the locked message and disables Play.
			Assert.True(On("DifficultyPanel/LockedMessage") && On("PlayButton/disable"));
			Assert.StartsWith("refused", game.Try(U + "OnPlayButtonClickAtDifficulty"));
			game.Do(D + "OnOkButtonClickAtMSG", D + "OnDifficultyIntermediateButtonClick");
			Assert.False(On("PlayButton/disable"));
			// An unlocked diamond, tapped or scrolled to after a locked one, can be played.
			DataManager.instance.SetGameProgressLocally(new LevelProgressTemplate { difficulty = Difficulty.MoreDifficult }, 1);
			game.Do(U + "OnBackButtonClickAtDifficulty", P + "OnNextButtonClick", "wait 0.1", D + "OnDifficulty3ButtonClick", D + "OnOkButtonClickAtMSG", D + "OnDifficulty2ButtonClick");
			Assert.False(On("PlayButton/disable"));
			DifficultyPanelManager panel = TestGame.Find<DifficultyPanelManager>();
			// Centering by scrolling, with no tap, must also update the Play button after a short
			// wait.
			panel.gridCenterChild.CenterOn(panel.difficulty3Button.transform);
			game.Do("wait 0.1");
			Assert.True(On("PlayButton/disable"));
			panel.gridCenterChild.CenterOn(panel.difficulty2Button.transform);
			game.Do("wait 0.1");
			Assert.False(On("PlayButton/disable"));
			AudioController.Stop("MainMenuForwardButton");
			game.Do(U + "OnPlayButtonClickAtDifficulty");
			Assert.True(On("UI Root/Loading") && AudioController.IsPlaying("MainMenuForwardButton"));
			game.Do("wait 2");
			Assert.Equal(1, Application.loadedLevel);
			// The diamond last centered before Play decides the saved difficulty.
			Assert.Equal(Difficulty.MoreDifficult, GlobalUtility.difficulty);
		}
	}

	[Fact]
	public void PracticeLoadsTheSlopeInPracticeMode()
	{
		using (var game = new TestGame())
		{
			game.Do(U + "OnPracticeButtonClick", "wait 2");
			Assert.Equal(1, Application.loadedLevel);
			// Practice always plays the slope as level 3.
			Assert.True(GlobalUtility.gameMode == GameModes.Practice && GlobalUtility.currentLevel == 3);
		}
	}

	[Fact]
	public void SettingsTogglesAndVolumesAreSavedAppliedAndKept()
	{
		using (var game = new TestGame())
		{
			// Each entry is (the toggle's method part, its PlayerPrefs key, its starting value);
			// every toggle is tapped once, so each key must end at 1 minus its start, e.g.
			// FlipControls 0 to 1, and JumpControls 1 to 0.
			var toggles = new[] { ("FlipControls", "FlipControls", 0), ("JumpControl", "JumpControls", 1), ("Shadows", "Shadows", 0), ("FX", "FX", 1),
				("Facebook", "FacebookPost", 0), ("Instagram", "InstagramPost", 0), ("Google", "GooglePost", 0), ("YelloArrow", "YellowArrow", 1) };
			game.Do(U + "OnSettingButtonClickAtMain", "set musicScrollBar 0.4", G + "OnMusicVolumeChanges",
				"set soundScrollBar 0.25", G + "OnSoundFXVolumeChanges");
			foreach (var t in toggles) game.Do(G + "On" + t.Item1 + "ToggleClick");
			Assert.Equal(0.4f, AudioController.GetCategory("Music").Volume);
			// The volumes are read back after a restart, so they must have been saved and applied
			// again.
			game.Restart();
			Assert.Equal(0.4f, AudioController.GetCategory("Music").Volume);
			Assert.Equal(0.25f, AudioController.GetCategory("SFX").Volume);
			game.Do(U + "OnSettingButtonClickAtMain");
			SettingPanelManager s = TestGame.Find<SettingPanelManager>();
			Assert.Equal(0.4f, s.musicScrollBar.value);
			Assert.All(toggles, t => Assert.Equal(1 - t.Item3, PlayerPrefs.GetInt(t.Item2)));
			// Toggles that started at 0 now show as checked.
			Assert.True(s.flipControlsToggle.value && s.shadowsToggle.value && s.googleToggle.value);
		}
	}

	[Fact]
	public void ShopEquipsOwnedSkisDressesTheSkierAndLockedSkisAskTheStore()
	{
		using (var game = new TestGame())
		{
			game.Do(U + "OnShopButtonClickAtMain", "tap UICenterOnChild.CenterOn Ski5");
			// Centering an unowned ski shows its card and the buy button, while the equipped ski
			// stays All Mountain.
			Assert.True(On("Skis/BuySkis") && GlobalUtility.SkiName == "All Mountain" && Text("SkiCard/nameLabel") == "Down Hill");
			game.Do(S + "OnSkiPurchaseButtonClick", S + "OnSkiPurchaseButtonClickAtConfirm");
			// The store answers unpaid until a product is marked paid, and names the product in
			// the failure message.
			Assert.Equal("The payment for AllSki was not made.", Text("ShopPanel/PurchaseFailed"));
			game.Do(S + "DisableFailedMessage", S + "OnSelectUpgradesTab", S + "OnRightArrowClick", S + "PurchaseSkiTuneAttempts");
			Assert.Equal("The payment for SkiTune was not made.", Text("ShopPanel/PurchaseFailed"));
			game.Do("tap UICenterOnChild.CenterOn Cloth3", S + "OnSelectCharacterTab", S + "SelectWoman", U + "OnBackButtonClickAtShop");
			FemaleCharacterOutfits woman = TestGame.Find<FemaleCharacterOutfits>();
			Assert.True(woman != null && !On("MaleSkier") && GlobalUtility.playerType == PlayerType.Woman);
			// Cloth3 is the third outfit, clothes[2], and it becomes the body material's texture.
			Assert.Same(woman.clothes[2], woman.body.material.mainTexture);
			PlayerPrefs.SetInt("SlalomPurchased", 1);
			game.Do(U + "OnShopButtonClickAtMain", S + "OnSelectUpgradesTab", S + "OnRightArrowClick", "tap UICenterOnChild.CenterOn Ski3");
			// An owned Slalom is equipped just by centering it, with gravity 104 and jump factor
			// 9.3, and no buy button.
			Assert.True(GlobalUtility.SkiName == "Slalom" && GlobalUtility.Gravity == 104f && GlobalUtility.JumpFactor == 9.3f && !On("Skis/BuySkis"));
		}
	}

	[Fact]
	public void StoreAnswersUnpaidUntilATestPaysThenUnlocksAndRestores()
	{
		using (var game = new TestGame())
		{
			game.Do(U + "OnPlayButtonClickAtMain", P + "OnLevel2ButtonClick", P + "PurchaseLevel2",
				P + "OnPurchaseButtonClick");
			Assert.Equal("The payment for Level2 was not made.", Text("PlayPanel/PurchaseFailed"));
			game.Do(P + "ShowPurchasePopup", P + "OnUnlockFullGame");
			Assert.Equal("The payment for FullGameUnlock was not made.", Text("PlayPanel/PurchaseFailed"));
			// A failed purchase closes both the progress and purchase popups.
			Assert.False(On("Popup/ProgressPanel") || On("PlayPanel/PurchasePopup"));
			game.Do(P + "OnLevel1ButtonClick", P + "OnNextButtonClick", P + "HideTryBonusRoundPopup", "wait 0.1", D + "ShowPurchasePopup", D + "OnUnlockFullGame");
			Assert.Equal("The payment for FullGameUnlock was not made.", Text("DifficultyPanel/PurchaseFailed"));
			Assert.True(On("DifficultyPanel/PurchaseFailed") && !On("DifficultyPanel/PurchasePopup"));
			game.Do(U + "OnBackButtonClickAtDifficulty", U + "OnBackButtonClickAtPlay", U + "OnShopButtonClickAtMain");
			Assert.StartsWith("refused", game.Try(S + "RestorePurchaseFromShop FullGameUnlock"));
			game.Do(U + "OnBackButtonClickAtShop", U + "OnPlayButtonClickAtMain", P + "OnLevel2ButtonClick", P + "PurchaseLevel2");
			// Restoring with nothing paid reports that there is nothing to restore; 10.5 seconds
			// lets the message appear.
			game.Do(U + "RestorePurchasesButtonClick", "wait 10.5");
			Assert.Equal("YOU DON'T HAVE ANY PURCHASED ITEM TO RESTORE!", Text("MainScreen/RestoreMessage"));
			InAppPurchaseManager.SetPaid(IAP.Level2);
			InAppPurchaseManager.SetPaid(IAP.SkiTune);
			game.Do(P + "OnPurchaseButtonClick");
			// Once Level2 is paid, buying unlocks the level, enables Next and saves
			// IsLevel2Purchased as 1.
			Assert.True(!On("Level2/$") && !On("NextButton/disable") && PlayerPrefs.GetInt("IsLevel2Purchased") == 1);
			game.Do(U + "OnBackButtonClickAtPlay", U + "OnShopButtonClickAtMain", S + "OnSelectUpgradesTab", S + "OnRightArrowClick", S + "PurchaseSkiTuneAttempts");
			// A paid SkiTune gives 3 attempts.
			Assert.Equal("3", Text("SkiTunes/SkiTunesAttempts"));
			game.Do(U + "OnBackButtonClickAtShop", U + "RestorePurchasesButtonClick", "wait 10.5");
			Assert.Equal("PURCHASED ITEMS ARE RESTORED.", Text("MainScreen/RestoreMessage"));
		}
	}

	[Fact]
	public void AccountRegistersLogsInSyncsEditsLogsOutAndSignsInWithFacebook()
	{
		using (var game = new TestGame())
		{
			// "set" fills the named input with the text after it.
			game.Do(U + "OnAccountButtonClick", L + "OnRegisterButtonClickAtLogin", "set RegisterName Ann", "set RegisterEmail ann@x.io",
				"set RegisterPassword pw", "set RegisterConfirm pw", L + "OnRegisterButtonClick");
			Assert.Equal("Registered. Please log in.", Message());
			game.Do("set Email ann@x.io", "set Password pw", L + "OnLoginButtonClick");
			Assert.Equal("Welcome, Ann", Message());
			game.Do("wait 0.5");
			Assert.True(!On("UI Root/LoginPanel") && !On("Popup/ProgressPanel") && PlayerPrefs.GetString("Name") == "Ann");
			// After login, the server holds progress for user 1, so the login also synced the
			// progress.
			Assert.Contains("\"success\":\"true\"", Get("get_progress.php?userid=1"));
			game.Do(U + "OnAccountButtonClick", U + "OnEditButtonClick", "wait 0.2");
			Assert.True(On("UpdateButton") && TestGame.Find<LoginView>().emailAtRegister.value == "ann@x.io");
			game.Do("set RegisterName Anna", L + "OnUpdateButtonClick", "wait 0.2", U + "OnAccountButtonClick");
			Assert.Equal("Anna", Text("UserDetails/UserName").Trim());
			game.Do(U + "OnLogoutButtonClick", U + "OnAccountButtonClick");
			// Logging out shows the login panel again and empties the saved ID.
			Assert.True(On("UI Root/LoginPanel") && PlayerPrefs.GetString("ID") == "");
			Environment.SetEnvironmentVariable("FB_USER_NAME", "Cy");
			Environment.SetEnvironmentVariable("FB_USER_EMAIL", "cy@x.io");
			// The Facebook user comes from these variables; as the second account, it gets ID 2.
			game.Do(L + "OnFacebookLoginButtonClick", "wait 0.5");
			Environment.SetEnvironmentVariable("FB_USER_NAME", null);
			Assert.True(!On("UI Root/LoginPanel") && PlayerPrefs.GetString("Name") == "Cy" && PlayerPrefs.GetString("ID") == "2");
		}
	}

	[Fact]
	public void AccountFieldsThatAreEmptyOrWrongShowTheirMessage()
	{
		using (var game = new TestGame())
		{
			// Registration checks the name first, then that the passwords match, then the email,
			// so each missing or wrong field brings up its own message.
			game.Do(U + "OnAccountButtonClick", L + "OnRegisterButtonClickAtLogin", "set RegisterEmail bo@x.io", L + "OnRegisterButtonClick");
			Assert.Equal("Please enter a User Name", Message());
			game.Do("set RegisterName Bo", "set RegisterPassword a", "set RegisterConfirm b", L + "OnRegisterButtonClick");
			Assert.Equal("Password & Confirm Password not matched!", Message());
			game.Do("set RegisterEmail bo@", "set RegisterConfirm a", L + "OnRegisterButtonClick");
			Assert.Equal("Please Enter A Valid Email Address.", Message());
			game.Do(L + "OnCancelButtonClickAtRegister", "set Email bo@x.io", "set Password a", L + "OnLoginButtonClick");
			Assert.Equal("This email is not registered.", Message());
			game.Do(L + "OnForgotPasswordButtonClick", "set ForgotEmail bo.x.io", L + "OnSendPasswordButtonClick");
			Assert.Equal("Please Enter A Valid Email Address.", Message());
			game.Do(L + "OnCancelButtonClickAtForgotPass", L + "OnFacebookLoginButtonClick");
			// With no Facebook user set, sign-in shows the Facebook response and no loading
			// screen.
			Assert.True(On("LoginPanel/FacebookResponse") && !On("LoginPanel/LoadingScreen"));
		}
	}

	[Fact]
	public void LeaderboardShowsPostedScoresBestFirst()
	{
		using (var game = new TestGame())
		{
			game.Do(U + "OnLeaderBoardButtonClickAtMain");
			Assert.Equal("No scores yet.", Text("LeaderboardPanel/Message"));
			// Accounts are numbered in the order they register, so Ann is user 1 and Ben is user
			// 2.
			TestGame.Register("Ann", "a@x.io");
			TestGame.Register("Ben", "b@x.io");
			Get("post_score.php?game_mode=1&score=120&userid=1&score_time=75");
			// score_time is in seconds: 3700 is 1 h 1 min 40 s, shown as "01 H 01 M", and 75 is
			// shown as "01 M 15 S".
			Get("post_score.php?game_mode=1&score=300&userid=2&score_time=3700");
			game.Do(U + "OnBackButtonClickAtLeadeboard", U + "OnLeaderBoardButtonClickAtMain");
			Transform grid = TestGame.Find<LeaderboardManager>().gridOfLeaderboard.transform;
			string Cell(int row, string column) => grid.GetChild(row).Find(column + "/Label").GetComponent<UILabel>().text;
			string[] columns = { "PositionNumber", "PlayerName", "Score", "Time" };
			Assert.Equal(2, grid.childCount);
			// Rows come best score first, with names in capitals.
			Assert.Equal(new[] { "1", "BEN", "300", "01 H 01 M" }, columns.Select(c => Cell(0, c)));
			Assert.Equal(new[] { "2", "ANN", "120", "01 M 15 S" }, columns.Select(c => Cell(1, c)));
			Assert.False(On("LeaderboardPanel/Message"));
			// With more rows than a page, holding an arrow moves the list's scroll bar until it is let go.
			for (int i = 3; i <= 7; i++)
			{
				TestGame.Register("P" + i, "p" + i + "@x.io");
				Get("post_score.php?game_mode=1&score=" + i + "&userid=" + i + "&score_time=1");
			}
			game.Do(U + "OnBackButtonClickAtLeadeboard", U + "OnLeaderBoardButtonClickAtMain", "tap LeaderboardManager.OnDownButtonClick", "wait 0.1");
			UIScrollBar bar = TestGame.Find<LeaderboardManager>().sliderOfLeaderboard;
			// Holding Down for 0.1 seconds takes the scroll bar to the bottom (1); once it is
			// released, Up takes it back to the top (0).
			Assert.Equal(1f, bar.value);
			game.Do("tap LeaderboardManager.OnBottomButtonRelease", "tap LeaderboardManager.OnUpButtonClick", "wait 0.1");
			Assert.Equal(0f, bar.value);
		}
	}
}
