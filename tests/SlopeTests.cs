using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The slope (scene 1): the menu to a scored landing, the cliff-jump run, crash and reset, race mode, and the rules they rest on.</summary>
public class SlopeTests
{
	static HuckItCharacterControllerNew Skier => HuckItCharacterControllerNew.instance;
	static bool On(string path) => Host.Look().Contains(path);

	// Skis on until the skier passes z (the jump trigger spans z -205..-150, the edge is at -150).
	static void Until(float z) { for (int i = 0; i < 900 && Skier.transform.position.z < z; i++) Engine.Frame(); }

	// The slope loaded as a later run of this level loads it (the opening cinematic already seen), the live tutorial skipped.
	static void Slope(TestGame game, Difficulty difficulty = Difficulty.Beginner, int tier = 1, int level = 1, int wax = 0)
	{
		DataManager.instance.SetGameProgressLocally(new LevelProgressTemplate { difficulty = difficulty, completedTier = tier, redWaxCount = wax }, level);
		GlobalUtility.currentLevel = level;
		GlobalUtility.isGameProgressLoaded = false;
		GlobalUtility.isCinematicPlayed = true;
		PlayerPrefs.SetInt("LiveTutorialPlay", 0);
		Engine.Load(1);
		game.Do("wait 2.6", "tap InGameView.OnTouchToStart");
	}

	[Fact]
	public void MenuToACliffJumpLandingInD1ScoresSavesAndItsDiamondLoadsTheBonusRound()
	{
		using (var game = new TestGame())
		{
			// The README's session: the opening cinematic and the countdown play by themselves; the touch after them starts the run.
			game.Do("tap UiEventManager.OnPlayButtonClickAtMain", "tap PlayPanelManager.OnLevel1ButtonClick", "tap PlayPanelManager.OnNextButtonClick",
				"tap PlayPanelManager.HideTryBonusRoundPopup", "wait 0.1", "tap UiEventManager.OnPlayButtonClickAtDifficulty", "wait 36");
			Assert.True(Skier.transform.position.z == -255 && On("touchToStart/msg: TOUCH TO START") && !On("countDown"));
			// The live tutorial: the tilt hint, then in the jump zone its jump hint before the edge, the jump, the joystick hint and its video.
			game.Do("tap InGameView.OnTouchToStart", "wait 3.5", "tap InGameView.HideTutorialInstructions", "wait 1.5");
			Assert.True(On("tutorialInstruction: Press Jump Button Or Tilt The Device Swiftly Back.") && Skier.transform.position.z < -150);
			game.Do("tap InGameView.Jump", "wait 12", "tap InGameView.HideVideo", "tap InGameView.HideTutorialInstructions", "stick 0.01 0", "wait 8");
			Assert.True(Skier.isLongJumpCommited && !Skier.isCrashed && GameManager.Instance.currentLandingZone == LandingPad.LandingZone.D1);
			Assert.True(On("jumpTimer/banner: NICE LANDING!") && On("gameStatePanel/levelScoreLabel: 5") && On("InGameView/totalPoints: 00000005"));
			Assert.Equal(5, DataManager.LoadProgress(1).score);
			Assert.True(DataManager.LoadProgress(1).isD1Completed);
			game.Do("wait 3", "tap InGameView.OnNextTierButtonCick", "wait 3");
			Assert.Equal(2, Application.loadedLevel);
		}
	}

	[Fact]
	public void TreeAndBadLandingsCrashTheSkierResetReloadsAndTheThirdBringsTheTutorialVideo()
	{
		using (var game = new TestGame())
		{
			Slope(game);
			game.Do("wait 1", "tilt 0.7 0", "wait 0.3", "tilt 0 0", "wait 3");
			Assert.True(Skier.isCrashed && Skier.huckItCharacterRagdoll.activeSelf && On("touchToReset/msg: TOUCH TO RESET") && !On("HAVING TROUBLE?"));
			game.Do("tap InGameView.Reset", "wait 1");
			Assert.True(!Skier.isCrashed && InGameView.failureCount == 1);
			for (int run = 1; run <= 3; run++)
			{
				if (run == 3)
				{
					// After three failures the failure message shows its popup, and its close hides it.
					Assert.True(On("TryBonusRoundPopup/msg: HAVING TROUBLE?"));
					game.Do("tap InGameView.HideFailureMessage");
					Assert.False(On("HAVING TROUBLE?"));
				}
				game.Do("tap InGameView.OnTouchToStart");
				Until(-160);
				game.Do("tilt 0 -0.5", "tilt 0 -0.9", "stick 0.01 1", "wait 2", "stick 0 0", "tilt 0 0", "wait 2");
				Assert.True(Skier.isCrashed && Skier.isLongJumpCommited);
				game.Do("tap InGameView.Reset", "wait 1");
			}
			Assert.Equal(3, InGameView.landingFailureCount);
			Assert.True(On("videoModel/title: JOYSTICK TUTORIAL") && !On("touchToStart/msg"));
			// The video holds the run, through the countdown, until its own continue shows after 5 s and then the touch to start.
			game.Do("wait 3");
			Assert.True(Skier.transform.position.z == -255 && !On("tapToProceedButtonForVideo"));
			Assert.StartsWith("refused", game.Try("tap InGameView.HideVideo"));
			game.Do("wait 1.5", "tap InGameView.HideVideo");
			Assert.True(!On("videoModel") && !On("TAP TO CONTINUE") && On("touchToStart/msg: TOUCH TO START") && Skier.transform.position.z == -255);
			game.Do("tap InGameView.OnTouchToStart", "wait 1");
			Assert.True(Skier.transform.position.z > -255);
		}
	}

	[Fact]
	public void RaceFromTheBonusRoundBoostsWithRedWaxEndsAtTheCheckpointWithTheTimeScoreAndMovesToTheNextTier()
	{
		using (var game = new TestGame())
		{
			GlobalUtility.gameMode = GameModes.Race;
			Slope(game, wax: 2);
			game.Do("wait 1.5", "tap InGameView.OnBoostButtonClick");
			Assert.True(Skier.isBoosted && GlobalUtility.redWaxCount == 1 && On("redWaxCount: 1"));
			Until(-160);
			// In the air the game switches the boost button off, and it takes no touch.
			game.Do("tap InGameView.Jump", "stick 0.01 0", "wait 1");
			Assert.StartsWith("refused", game.Try("tap InGameView.OnBoostButtonClick"));
			game.Do("wait 11");
			Assert.Equal(1, GlobalUtility.redWaxCount);
			Assert.Equal(LandingPad.LandingZone.Race, GameManager.Instance.currentLandingZone);
			int time = (int)InGameView.instance.skiCliffTime;
			Assert.Equal(100 - time + 5, GameManager.Instance.currentPoints);
			Assert.True(On("timeTextLabel: 100 Sec - " + time + " Sec = " + (100 - time)) && On("tierNameLabel: Race mode"));
			game.Do("wait 3");
			Assert.True(GameManager.Instance.CurrentTier == 2 && GlobalUtility.gameMode == GameModes.CliffJump);
		}
	}

	[Fact]
	public void AHelicopterByTheStickSetsTheTrickTextAndMultiplierAndASmallTurnAcrossZeroDegreesLands()
	{
		using (var game = new TestGame())
		{
			Slope(game);
			game.Do("tap DebugView.OnDebug", "tap DebugView.OnJoyStickSlider", "set joyStickSensitivitySlider 1", "tap InGameView.OnJoyStickSensitivitySliderChange", "tap DebugView.OnDebug");
			Until(-160);
			// At the slider's top rate a whole spin takes 2.7 s of the 3 s flight; let go past 360° to land within 60° of the takeoff heading.
			game.Do("tap InGameView.Jump", "stick 1 0", "wait 2.7", "stick 0.01 0", "wait 9");
			Assert.True(On("gameStatePanel/trickLabel: RIGHT HELICOPTER (X2)") && On("gameStatePanel/levelScoreLabel: 10"));
			Assert.Equal(2, GameManager.Instance.inAirMovementPoints);
			// A heading turned a little left of a straight takeoff, across 0°, lands.
			Slope(game);
			Until(-160);
			game.Do("tap InGameView.Jump", "wait 0.5", "stick -0.2 0", "wait 0.3", "stick 0.01 0", "wait 9");
			Assert.True(Skier.innerHuckItCharacter.eulerAngles.y > 355 && !Skier.isCrashed && On("banner: NICE LANDING!"));
		}
	}

	[Fact]
	public void LevelsPathScoresWeatherTimesZoneBonusPlusZonePoints()
	{
		using (var game = new TestGame())
		{
			Slope(game, Difficulty.Difficult, 3, 2);
			game.Do("wait 2");
			game.Do(Enumerable.Repeat("tilt -0.5 0", 6).Concat(new[] { "tilt 0 0" }).ToArray());
			Until(-165);
			game.Do("tap InGameView.Jump", "stick 0.01 0", "wait 9");
			Assert.Equal(LandingPad.LandingZone.D2, GameManager.Instance.currentLandingZone);
			Assert.Equal(1 * 25 + 50, GameManager.Instance.currentPoints);
			Assert.Contains("gameStatePanel/trickTextLabel: 50", Host.Look());
			Assert.Equal(75, GlobalUtility.level2Score);
		}
	}

	[Fact]
	public void LevelDetailsShowOneCircleZoneForBeginnerAndTwoSquareZonesForIntermediate()
	{
		using (var game = new TestGame())
		{
			foreach (Difficulty d in new[] { Difficulty.Beginner, Difficulty.Intermediate })
			{
				Slope(game, d);
				Assert.Equal(d == Difficulty.Beginner ? "D1" : "D1 D2", string.Join(" ", Object.FindObjectsOfType<LandingPad>().Select(p => p.name).Where(n => n[0] == 'D').OrderBy(n => n)));
				Transform zones = InGameView.instance.levelDetails.transform.GetChild(0).GetChild(3);
				bool Shown(string p) => zones.Find(p).gameObject.activeSelf;
				Assert.True(d == Difficulty.Beginner
					? !Shown("Zone 1/Diamond") && Shown("Zone 1/Circle") && !Shown("Zone 2") && !Shown("Zone 3")
					: Shown("Zone 1/Square") && Shown("Zone 2/Square") && !Shown("Zone 1/Diamond") && !Shown("Zone 3"));
			}
		}
	}

	[Fact]
	public void RaceAfterTheLastTierOfTheLastLevelReturnsToTheMenuAndStaysThere()
	{
		using (var game = new TestGame())
		{
			GlobalUtility.gameMode = GameModes.Race;
			Slope(game, Difficulty.MostDifficult, 3, 2);
			Assert.Equal("Difficulty\n[Most Difficult]", TestGame.Find<DebugView>().skyboxLabel.text);
			game.Do("stick 0.01 0", "wait 16");
			Assert.Equal(LandingPad.LandingZone.Race, GameManager.Instance.currentLandingZone);
			game.Do("wait 8");
			Assert.Equal(0, Application.loadedLevel);
			Assert.True(DataManager.LoadProgress(2).isCleared);
		}
	}
}
