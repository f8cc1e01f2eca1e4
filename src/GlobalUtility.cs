/*
 * Static state shared across scenes: the chosen mode, level, tier and difficulty, the scores and
 * per-level flags, and settings kept in PlayerPrefs behind properties. GetGameProgress copies one
 * level's saved progress in through DataManager and sets isGameProgressLoaded. DataManager clears
 * that flag after saving or resetting, so the next load rereads PlayerPrefs.
 */
using UnityEngine;

public static class GlobalUtility
{
	public static GameModes gameMode = GameModes.CliffJump;
	/// <summary>
	/// None until progress is loaded. DataManager's StartDifficulty treats None as Beginner for
	/// practice and bonus.
	/// </summary>
	public static Difficulty difficulty = Difficulty.None;
	public static PlayerType playerType = PlayerType.Man;
	// 1 and 2 are the levels, 3 is practice, 4 the bonus round alone.
	public static int currentLevel = 1;
	public static int currentTier = 1;
	public static int level1Score, level2Score;
	public static int level1CliffTime, level2CliffTime;
	public static int redWaxCount;
	public static bool isD1Complete, isD2Complete, isD3Complete;
	/// <summary>
	/// Set by GetGameProgress. While it is true, CurrentGameState.GetGameProgress skips reloading.
	/// </summary>
	public static bool isGameProgressLoaded;
	public static bool isBonusLevel;
	public static bool isBonusMode, isCliffMode, isRaceMode;
	public static bool isCinematicPlayed;
	public static bool isTutorialSkipped;
	public static bool isLastStepOfTutorial;
	public static bool needToShowTutorialVideo = true;
	public static int videoNumber;
	public static bool firstTimeBonusHelpIsShown;
	public static float lastWindFactor;
	public static Texture2D screenCapture;

	/// <summary>
	/// The sum of both levels' cliff times; e.g. 40 and 25 give 65.
	/// </summary>
	public static int TotalCliffTime {
		get { return level1CliffTime + level2CliffTime; }
	}

	// The equipped ski, kept in PlayerPrefs; the defaults are the first ski, All Mountain.
	public static string SkiName {
		get { return PlayerPrefs.GetString("SkiName", "All Mountain"); }
		set { PlayerPrefs.SetString("SkiName", value); }
	}

	public static string PracticeModeSkiName {
		get { return PlayerPrefs.GetString("PracticeModeSkiName", "All Mountain"); }
		set { PlayerPrefs.SetString("PracticeModeSkiName", value); }
	}

	public static string SkiDescription {
		get { return PlayerPrefs.GetString("SkiDescription", "Good For All Conditions."); }
		set { PlayerPrefs.SetString("SkiDescription", value); }
	}

	/// <summary>
	/// Each get reads PlayerPrefs afresh and returns the default until a value is set.
	/// UpgradesDescription turns these into shop percentages; e.g. Gravity 108 shows as (108 - 40)
	/// * 1.25 = 85%.
	/// </summary>
	public static float Gravity {
		get { return PlayerPrefs.GetFloat("Gravity", 108f); }
		set { PlayerPrefs.SetFloat("Gravity", value); }
	}

	public static float JumpFactor {
		get { return PlayerPrefs.GetFloat("JumpFactor", 9f); }
		set { PlayerPrefs.SetFloat("JumpFactor", value); }
	}

	public static float AccFactor {
		get { return PlayerPrefs.GetFloat("AccFactor", 85f); }
		set { PlayerPrefs.SetFloat("AccFactor", value); }
	}

	public static float JoystickSensitivity {
		get { return PlayerPrefs.GetFloat("JoystickSensitivity", 0.7f); }
		set { PlayerPrefs.SetFloat("JoystickSensitivity", value); }
	}

	public static int SelectedClothCombination {
		get { return PlayerPrefs.GetInt("SelectedClothCombination", 0); }
		set { PlayerPrefs.SetInt("SelectedClothCombination", value); }
	}

	public static int SkiTuneAttempts {
		get { return PlayerPrefs.GetInt("SkiTuneAttempts", 0); }
		set { PlayerPrefs.SetInt("SkiTuneAttempts", value); }
	}

	// Loads the saved progress of the current level (a level never saved starts fresh) and both levels' scores.
	public static void GetGameProgress()
	{
		// currentLevel must be set first. It picks which level's difficulty, tier, flags and wax
		// are loaded, while scores and cliff times come from both levels.
		LevelProgressTemplate p = DataManager.LoadProgress(currentLevel);
		difficulty = p.difficulty;
		currentTier = p.completedTier;
		isD1Complete = p.isD1Completed;
		isD2Complete = p.isD2Completed;
		isD3Complete = p.isD3Completed;
		redWaxCount = p.redWaxCount;
		LevelProgressTemplate l1 = DataManager.LoadProgress(1), l2 = DataManager.LoadProgress(2);
		level1Score = l1.score;
		level2Score = l2.score;
		level1CliffTime = l1.cliffTime;
		level2CliffTime = l2.cliffTime;
		isGameProgressLoaded = true;
	}

	// The game server's base address, ending in "/". Every caller passes false; the flag changes nothing.
	public static string GetHostName(bool option)
	{
		string url = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? string.Empty;
		// A trailing slash is added only when missing, so callers can append a script name such as
		// get_progress.php directly.
		return url.EndsWith("/") ? url : url + "/";
	}
}
