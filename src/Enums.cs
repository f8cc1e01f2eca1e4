/// <summary>
/// Difficulty ints are saved as numbers; Beginner 3 and Intermediate 4, less 3, index Level1.
/// </summary>
public enum Difficulty { None = -1, Difficult = 0, MoreDifficult = 1, MostDifficult = 2, Beginner = 3, Intermediate = 4, Novice }

public enum GameModes { Race = 0, CliffJump, Practice, FreeRide }

public enum PlayerType { Man, Woman }

public enum LoginType { Email, Facebook }
