public static class CurrentGameState
{
	public static GameModes gameMode {
		get { return GlobalUtility.gameMode; }
		set { GlobalUtility.gameMode = value; }
	}

	public static bool isBonusRound {
		get { return GlobalUtility.isBonusLevel; }
	}

	// Fills GlobalUtility from the saved progress without marking it loaded, so GameManager still
	// takes it over when the slope starts. Progress already loaded in play is left alone.
	public static void GetGameProgress()
	{
		if (GlobalUtility.isGameProgressLoaded)
			return;
		GlobalUtility.GetGameProgress();
		GlobalUtility.isGameProgressLoaded = false;
	}

	// The menu's copy of InGameView's check: a tutorial video is due before this tier.
	public static bool NeedToShowTutorialVideo()
	{
		GetGameProgress();
		int tier = GlobalUtility.currentTier, video = GlobalUtility.videoNumber;
		Difficulty d = GlobalUtility.difficulty;
		return GlobalUtility.currentLevel == 1 && (d == Difficulty.Beginner && (tier == 2 && video == 1 || tier == 3 && video == 2)
			|| d == Difficulty.Intermediate && tier == 1 && video == 3);
	}
}
