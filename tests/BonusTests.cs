/*
 * Tests the bonus round end to end through TestGame's scripted commands ("tap Class.Method", "wait
 * seconds") and Host's object lookups. Enter reaches scene 2 in one of two ways: through the menu
 * taps, or by setting GlobalUtility as a slope run does and then loading level 2 directly. It
 * returns the round's PlayerMovement. Put spawns a wax or rock from the BonusRound pool right on
 * the skier and waits, so a test decides what the skier meets; each test that calls it first
 * disables TrackMovement. Assertions then read labels, static flags, PlayerPrefs and the loaded
 * level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The bonus round (scene 2), reached from the menu's level choice (level 4) or as a slope run hands over to it.</summary>
public class BonusTests
{
	static PlayerMovement Enter(TestGame game, int level = 4)
	{
		// Level 4 is the menu's bonus choice, so it goes through the play panel; any other level
		// is treated as a slope run handing over.
		if (level == 4)
		{
			game.Do("tap UiEventManager.OnPlayButtonClickAtMain", "tap PlayPanelManager.OnBonusLevelButtonClick", "tap PlayPanelManager.OnNextButtonClick");
			// The try-bonus popup shows only on some visits, so when it is absent "wait 0" fills
			// its place; 2.5 seconds then lets the scene load finish before the level is checked.
			game.Do(Active("TryBonusRound") ? "tap PlayPanelManager.OnTryBonusRound" : "wait 0", "wait 2.5");
		}
		else
		{
			// As a tier's last diamond leaves the run (GameManager.LoadBonusLevel).
			GlobalUtility.currentLevel = level;
			GlobalUtility.difficulty = Difficulty.Beginner;
			GlobalUtility.isBonusLevel = GlobalUtility.isGameProgressLoaded = true;
			Application.LoadLevel(2);
			game.Do("wait 0.1");
		}
		// Both paths must end in scene 2, or the test fails here before looking for the skier.
		Assert.Equal(2, Application.loadedLevel);
		return TestGame.Find<PlayerMovement>();
	}

	/// <summary>Places a spawned piece of the track on the skier, through the pool as TrackMovement spawns it.</summary>
	static Transform Put(TestGame game, string tag)
	{
		TrackMovement track = TrackMovement.instance;
		// "Obstacle" takes the track's rock prefab, and any other tag takes the first wax prefab
		// carrying that tag; First throws if no wax has it.
		Transform prefab = tag == "Obstacle" ? track.obstacle : track.waxes.First(w => w.CompareTag(tag));
		// Spawning at the skier's own position makes the piece overlap the skier at once, and the
		// 0.4 second wait gives the contact time to be handled.
		Transform t = PoolManager.Pools["BonusRound"].Spawn(prefab, TestGame.Find<PlayerMovement>().transform.position, Quaternion.identity);
		game.Do("wait 0.4");
		return t;
	}

	/// <summary>
	/// Uses activeInHierarchy, so an object whose parent is inactive counts as inactive even if it
	/// is switched on itself.
	/// </summary>
	static bool Active(string name) => Host.FindAny(name).activeInHierarchy;

	[Fact]
	public void RoundPlaysMusicHelpSteeringJumpSpeedAndScore()
	{
		using (var game = new TestGame())
		{
			PlayerMovement pm = Enter(game, 1);
			TrackMovement.instance.obstacleProbability = 0; // no rocks: steering and scoring, not dodging
			Assert.True(AudioController.IsPlaying("BonusRoundMusic"));
			float speed = TrackMovement.instance.speed;
			game.Do("wait 0.5");
			Assert.True(Active("HelpPanel"));
			game.Do("tap BonusGameManager.HideHelpPanel");
			Assert.False(Active("HelpPanel"));
			Assert.True(Active("NavigationInstructions"));
			// Steering needs both panels closed first; 0.2 seconds of holding left must carry the
			// skier past x = -0.5.
			game.Do("tap BonusGameManager.CloseNavigationInstruction", "tap PlayerMovement.OnLeftPress", "wait 0.2");
			float x = pm.transform.position.x;
			Assert.True(x < -0.5f);
			game.Do("tap PlayerMovement.OnLeftRelease", "wait 0.2");
			// After release the skier must stay put, compared to 3 decimal places.
			Assert.Equal(x, pm.transform.position.x, 3);
			game.Do("tap PlayerMovement.OnRightPress", "wait 0.4", "tap PlayerMovement.OnRightRelease");
			// 0.4 seconds of steering right must move the skier more than one unit to the right of
			// where it stopped.
			Assert.True(pm.transform.position.x > x + 1);
			game.Do("tap PlayerMovement.OnJump", "wait 0.3");
			// While the jump is in the air the skier is drawn larger and its collider is off.
			Assert.True(pm.transform.localScale.x > 0.3f && !pm.playerCollider.enabled);
			game.Do("wait 1");
			// About 2.6 seconds have passed since the round began, so TimeScore is expected to
			// reach at least 2 and the track to have sped up.
			Assert.True(pm.playerCollider.enabled && pm.TimeScore >= 2 && TrackMovement.instance.speed > speed);
			// The label is "00:0" plus the seconds, e.g. TimeScore 2 gives "00:02", which holds
			// only while the score is a single digit.
			Assert.Equal("00:0" + pm.TimeScore, Host.FindAny("timeValue").GetComponent<UILabel>().text);
			game.Do("tap PlayerMovement.OnLeftPress", "wait 1");
			// Holding left for a full second drives the skier past x = -2.5, off the track, which
			// ends the game.
			Assert.True(PlayerMovement.isGameOver && pm.transform.position.x < -2.5f, "off the track at " + pm.transform.position.x);
		}
	}

	[Fact]
	public void WaxPickupsGivePowersAndPoints()
	{
		using (var game = new TestGame())
		{
			PlayerMovement pm = Enter(game);
			TrackMovement.instance.enabled = false; // held still: only what the test places reaches the skier
			Transform blue = Put(game, "BlueWax");
			// A blue wax makes the skier unable to die, shows the player's sprite, goes back to
			// the pool and pops up its reward.
			Assert.False(pm.canDie);
			Assert.True(pm.players[PlayerMovement.currentPlayer].playerInstanceSprite.activeSelf);
			Assert.False(PoolManager.Pools["BonusRound"].IsSpawned(blue));
			Assert.Contains("pointPopupLabel: 20 points & 1 extra life!", Host.Look());
			Put(game, "GreenWax");
			Assert.Equal("9", pm.powerTimer.text);
			Put(game, "RedWax");
			float speed = TrackMovement.instance.speed;
			Put(game, "YellowWax");
			// A yellow wax raises the track speed by at least 3.
			Assert.True(TrackMovement.instance.speed >= speed + 3);
			// 20 blue + 10 green, then red and yellow doubled: 50 + 30.
			Assert.Equal("0110", pm.waxPointsCount.text);
			game.Do("wait 10");
			// After 10 more seconds the power timer has run down to 0 and the popup is gone.
			Assert.Equal("0", pm.powerTimer.text);
			Assert.DoesNotContain("pointPopupLabel", Host.Look());
			Put(game, "RedWax");
			// With the powers over, a red wax adds 25 undoubled: 110 + 25 = 135. Two red waxes now
			// show as "002".
			Assert.Equal("0135", pm.waxPointsCount.text);
			Assert.Equal("002", pm.redWaxCountLable.text);
		}
	}

	[Fact]
	public void CrashWithExtraLifeBlinksWithoutEndsTheRound()
	{
		using (var game = new TestGame())
		{
			// Starts the level's total at 100, so the test can check that the round's points are
			// added to it and not written over it.
			GlobalUtility.level1Score = 100;
			PlayerMovement pm = Enter(game, 1);
			TrackMovement.instance.enabled = false;
			game.Do("wait 1");
			Put(game, "BlueWax");
			Put(game, "BlueWax"); // a second blue still gives one life
			Transform rock = Put(game, "Obstacle");
			// The rock ends the game at once, even with an extra life in hand.
			Assert.True(PlayerMovement.isGameOver);
			PoolManager.Pools["BonusRound"].Despawn(rock); // passed by, as the track takes it away
			game.Do("wait 1");
			// With the rock gone, the extra life resumes the round within a second and sets the
			// Blink trigger, which the Animator stub keeps.
			Assert.False(PlayerMovement.isGameOver);
			Assert.True(pm.playerAnimator.parameters.ContainsKey("Blink"));
			game.Do("wait 2");
			Assert.True(pm.playerCollider.enabled);
			Put(game, "Obstacle");
			// The second rock, with no life left, ends the round. Its points are the seconds
			// survived plus 40 for the two blue waxes; e.g. TimeScore 5 gives 45, a total of 145,
			// also saved under LEVEL1_Score.
			int points = pm.TimeScore + 40;
			Assert.Equal(100 + points, GlobalUtility.level1Score);
			Assert.Equal(100 + points, PlayerPrefs.GetInt("LEVEL1_Score"));
			game.Do("wait 2");
			Assert.True(Active("Summary"));
			// The summary pads the round's points to four digits, e.g. 45 becomes "0045".
			Assert.Equal(points.ToString("0000"), pm.bonusScoreInSummary.text);
			game.Do("wait 4");
			Assert.True(Active("NextButton"));
			Assert.Equal((100 + points).ToString(), Host.FindAny("scoreTextLable").GetComponent<UILabel>().text);
		}
	}

	[Fact]
	public void NextLoadsTheSlopeInRaceModeWithRedWaxKept()
	{
		using (var game = new TestGame())
		{
			Enter(game, 1);
			TrackMovement.instance.enabled = false;
			Put(game, "RedWax");
			Put(game, "Obstacle");
			// Seven seconds cover the summary and the Next button, as in the crash test; then Next
			// has 1.5 seconds to load the slope.
			game.Do("wait 7", "tap PlayerMovement.LoadNewLevel", "wait 1.5");
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal(GameModes.Race, GlobalUtility.gameMode);
			// The one red wax picked up in the round carries over into the slope run.
			Assert.Equal(1, GlobalUtility.redWaxCount);
		}
	}

	[Fact]
	public void BonusLevelOffersRestartMainMenuPauseHelpAndResetConfirm()
	{
		using (var game = new TestGame())
		{
			Enter(game);
			game.Do("wait 0.6", "tap BonusGameManager.HideHelpPanel", "tap BonusGameManager.CloseNavigationInstruction");
			game.Do("tap PlayerMovement.OnPause");
			// Pausing stops game time by setting timeScale to 0.
			Assert.True(Active("PausePanel") && Time.timeScale == 0);
			game.Do("tap PlayerMovement.ResetGame");
			Assert.True(Active("ResetConfirm"));
			game.Do("tap PlayerMovement.OnDeclineReset", "tap PlayerMovement.OnPause");
			// Declining closes the reset prompt, and the second OnPause closes the pause panel.
			Assert.False(Active("ResetConfirm") || Active("PausePanel"));
			game.Do("tap PlayerMovement.OnQuestionButtonClick");
			Assert.True(Active("HelpPanel") && Time.timeScale == 0);
			game.Do("tap PlayerMovement.HideQuestionPanel");
			TrackMovement.instance.enabled = false;
			Put(game, "Obstacle");
			game.Do("wait 8");
			Assert.False(Active("RaceModeMsg"));
			game.Do("tap PlayerMovement.LoadNewLevel");
			// In the round entered from the menu, LoadNewLevel leaves the Restart and Main Menu
			// buttons showing.
			Assert.True(Active("RestartButton") && Active("MainMenuButton"));
			game.Do("tap PlayerMovement.OnMainMenuButtonClick");
			Assert.True(Active("QuitConfirm"));
			game.Do("tap PlayerMovement.OnQuitCancelButtonClick", "tap PlayerMovement.RestartLevel", "wait 2");
			// isGameOver is static, so the restarted round must clear it, as well as hiding the
			// summary.
			Assert.True(Application.loadedLevel == 2 && !Active("Summary") && !PlayerMovement.isGameOver);
			PlayerMovement round = TestGame.Find<PlayerMovement>();
			game.Do("tap PlayerMovement.OnPause", "tap PlayerMovement.ResetGame", "tap PlayerMovement.OnConfirmReset", "wait 0.1");
			// Confirming the reset reloads scene 2; a new PlayerMovement, checked by reference,
			// proves the round was built again.
			Assert.True(Application.loadedLevel == 2 && TestGame.Find<PlayerMovement>() != round);
		}
	}

	[Fact]
	public void NextRoundAfterTheMainMenuIsNotFrozen()
	{
		using (var game = new TestGame())
		{
			Enter(game);
			// The round is paused before leaving to the main menu.
			game.Do("tap PlayerMovement.OnPause", "tap PlayerMovement.OnMainMenuButtonClick", "tap PlayerMovement.BackToMainLevel", "wait 2");
			Assert.Equal(0, Application.loadedLevel);
			PlayerMovement pm = Enter(game);
			game.Do("tap PlayerMovement.OnLeftPress", "wait 0.2");
			// In the next round the score must count and steering must move the skier, so game
			// time is running again.
			Assert.True(pm.TimeScore >= 1 && pm.transform.position.x < 0);
		}
	}
}
