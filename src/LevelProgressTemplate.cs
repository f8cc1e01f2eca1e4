/// <summary>
/// One level's saved progress. A new one starts at tier 1 in CliffJump, at difficulty Difficult
/// (0).
/// </summary>
public class LevelProgressTemplate
{
	public Difficulty difficulty;
	public int completedTier = 1;
	public bool isD1Completed, isD2Completed, isD3Completed;
	public GameModes gameMode = GameModes.CliffJump;
	public int score;
	public int cliffTime;
	public bool isCleared;
	public int redWaxCount;
}
