public static class GameSetting
{
	// The easiest difficulty of the diamond runs; harder ones check for a jump that was never taken.
	public const Difficulty Easy = Difficulty.Difficult;
}
