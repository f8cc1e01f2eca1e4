/*
 * Every progress read and write goes through LoadProgress and SetGameProgressLocally, so
 * PlayerPrefs is the one store, and the dictionaries and GlobalUtility scores are caches reread
 * from it after each change. Server sync runs as coroutines: GetProgress writes the server's rows
 * into PlayerPrefs, and SetProgress sends levels 1 and 2 from PlayerPrefs. Each reports its
 * outcome through a static event. AutoSaveProgress links a finished race to both the local save
 * and the upload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Keeps each level's progress in PlayerPrefs under "LEVEL<n>_<Field>" and syncs it with the game server.
public class DataManager : MonoBehaviour {

	public static DataManager instance;

	/// <summary>
	/// Each event gets one bool: whether the server call succeeded and, for reads, returned any
	/// rows.
	/// </summary>
	public delegate void APIResponse(bool success);
	/// <summary>
	/// Raised by the check-only read that CheckLevelProgress starts.
	/// </summary>
	public static event APIResponse onDataAquiredFromAPI;
	/// <summary>
	/// Raised by ManualGetProgressFromAPI after any rows are applied.
	/// </summary>
	public static event APIResponse onGetFromAPI;
	/// <summary>
	/// Raised when SetProgress ends. It is also false when no user ID is saved.
	/// </summary>
	public static event APIResponse onStoreToAPI;

	/// <summary>
	/// Keyed "LEVEL1" and "LEVEL2" only, and refreshed by LoadLevelsCompletion and
	/// LoadLevelWiseCurrentDifficulty.
	/// </summary>
	public Dictionary<string, bool> levelWiseCleared = new Dictionary<string, bool>();
	public Dictionary<string, Difficulty> levelWiseCurrentDifficulty = new Dictionary<string, Difficulty>();

	void Awake()
	{
		instance = this;
		// Filled in Awake, so both dictionaries hold both levels before any Start reads them.
		LoadLevelsCompletion();
		LoadLevelWiseCurrentDifficulty();
	}

	static string Key(int level, string field)
	{
		// E.g. level 2 and field "Score" give "LEVEL2_Score".
		return "LEVEL" + level + "_" + field;
	}

	// Level 1 starts at Beginner, level 2 at Difficult; practice and bonus keep the chosen difficulty (Beginner before any).
	static Difficulty StartDifficulty(int level)
	{
		// && binds tighter than ||. Traced: level 1 gives Beginner, level 2 gives Difficult, level
		// 3 with difficulty None gives Beginner, and level 3 with Intermediate keeps Intermediate.
		return level == 1 || level > 2 && GlobalUtility.difficulty == Difficulty.None ? Difficulty.Beginner : level == 2 ? Difficulty.Difficult : GlobalUtility.difficulty;
	}

	public static LevelProgressTemplate LoadProgress(int level)
	{
		LevelProgressTemplate p = new LevelProgressTemplate();
		// Missing keys fall back to a fresh level: start difficulty, tier 1, CliffJump and zeros.
		// These match what ResetLevelProgress writes.
		p.difficulty = (Difficulty)PlayerPrefs.GetInt(Key(level, "Difficulty"), (int)StartDifficulty(level));
		p.completedTier = PlayerPrefs.GetInt(Key(level, "CompletedTier"), 1);
		p.isD1Completed = PlayerPrefs.GetInt(Key(level, "IsD1")) == 1;
		p.isD2Completed = PlayerPrefs.GetInt(Key(level, "IsD2")) == 1;
		p.isD3Completed = PlayerPrefs.GetInt(Key(level, "IsD3")) == 1;
		p.gameMode = (GameModes)PlayerPrefs.GetInt(Key(level, "GameMode"), (int)GameModes.CliffJump);
		p.score = PlayerPrefs.GetInt(Key(level, "Score"));
		p.cliffTime = PlayerPrefs.GetInt(Key(level, "CliffTime"));
		p.isCleared = PlayerPrefs.GetInt(Key(level, "IsCleared")) == 1;
		p.redWaxCount = PlayerPrefs.GetInt(Key(level, "RedWaxCount"));
		return p;
	}

	public void SetGameProgressLocally(LevelProgressTemplate p, int level)
	{
		// Writes every field, so any field left at its template default replaces what was saved
		// before.
		PlayerPrefs.SetInt(Key(level, "Difficulty"), (int)p.difficulty);
		PlayerPrefs.SetInt(Key(level, "CompletedTier"), p.completedTier);
		PlayerPrefs.SetInt(Key(level, "IsD1"), p.isD1Completed ? 1 : 0);
		PlayerPrefs.SetInt(Key(level, "IsD2"), p.isD2Completed ? 1 : 0);
		PlayerPrefs.SetInt(Key(level, "IsD3"), p.isD3Completed ? 1 : 0);
		PlayerPrefs.SetInt(Key(level, "GameMode"), (int)p.gameMode);
		PlayerPrefs.SetInt(Key(level, "Score"), p.score);
		PlayerPrefs.SetInt(Key(level, "CliffTime"), p.cliffTime);
		PlayerPrefs.SetInt(Key(level, "IsCleared"), p.isCleared ? 1 : 0);
		PlayerPrefs.SetInt(Key(level, "RedWaxCount"), p.redWaxCount);
	}

	public void LoadLevelsScore()
	{
		// A level never saved reads as score 0.
		GlobalUtility.level1Score = PlayerPrefs.GetInt(Key(1, "Score"));
		GlobalUtility.level2Score = PlayerPrefs.GetInt(Key(2, "Score"));
	}

	public void LoadLevelsWiseCliffTime()
	{
		GlobalUtility.level1CliffTime = PlayerPrefs.GetInt(Key(1, "CliffTime"));
		GlobalUtility.level2CliffTime = PlayerPrefs.GetInt(Key(2, "CliffTime"));
	}

	public void SetLevelScoreNcliffTime()
	{
		// Writes only the score and time keys and leaves the other fields as saved.
		PlayerPrefs.SetInt(Key(1, "Score"), GlobalUtility.level1Score);
		PlayerPrefs.SetInt(Key(2, "Score"), GlobalUtility.level2Score);
		PlayerPrefs.SetInt(Key(1, "CliffTime"), GlobalUtility.level1CliffTime);
		PlayerPrefs.SetInt(Key(2, "CliffTime"), GlobalUtility.level2CliffTime);
	}

	public void LoadLevelsCompletion()
	{
		levelWiseCleared["LEVEL1"] = LoadProgress(1).isCleared;
		levelWiseCleared["LEVEL2"] = LoadProgress(2).isCleared;
	}

	public void LoadLevelWiseCurrentDifficulty()
	{
		levelWiseCurrentDifficulty["LEVEL1"] = LoadProgress(1).difficulty;
		levelWiseCurrentDifficulty["LEVEL2"] = LoadProgress(2).difficulty;
	}

	public void SetProgressForCompletedLevel(int level)
	{
		// Sets only the cleared flag, then refreshes the dictionary so readers see it at once.
		PlayerPrefs.SetInt(Key(level, "IsCleared"), 1);
		LoadLevelsCompletion();
	}

	// The level starts again from its first difficulty and tier, with no score, time or wax.
	public void ResetLevelProgress(int level)
	{
		// A fresh template already holds tier 1, CliffJump, no D flags, and zero score, time and
		// wax, and is not cleared. Only the difficulty needs setting.
		LevelProgressTemplate p = new LevelProgressTemplate();
		p.difficulty = StartDifficulty(level);
		SetGameProgressLocally(p, level);
		// Clearing the flag makes the next CurrentGameState.GetGameProgress reload from the reset
		// keys instead of keeping the old values in GlobalUtility.
		GlobalUtility.isGameProgressLoaded = false;
		// The GlobalUtility scores and times and both dictionaries are reread, so nothing still
		// shows the old run.
		LoadLevelsScore();
		LoadLevelsWiseCliffTime();
		LoadLevelsCompletion();
		LoadLevelWiseCurrentDifficulty();
	}

	// Like ResetLevelProgress, but a cleared level stays cleared.
	public void StartOverLevel(int level)
	{
		// Read before the reset, because the reset writes isCleared as false.
		bool cleared = LoadProgress(level).isCleared;
		ResetLevelProgress(level);
		if (cleared)
			SetProgressForCompletedLevel(level);
	}

	// After a finished race: saves the tier (or difficulty) the run moves on to, then syncs. The last
	// tier of MostDifficult is left to GameManager, which marks the level cleared.
	public void AutoSaveProgress()
	{
		GameManager gm = GameManager.Instance;
		int level = gm.CurrentLevel;
		Difficulty d = GlobalUtility.difficulty;
		LevelProgressTemplate p = new LevelProgressTemplate();
		// The tier the player moves on to; e.g. finishing tier 2 of 3 saves 3.
		p.completedTier = gm.CurrentTier + 1;
		// Level 1 at Beginner or Intermediate has its own tier lists: (int)d - 3 maps Beginner (3)
		// to Level1[0] and Intermediate (4) to Level1[1]. Every other case uses Levels[level - 1].
		bool level1List = level == 1 && (d == Difficulty.Beginner || d == Difficulty.Intermediate);
		if (p.completedTier > (level1List ? gm.Level1[(int)d - 3] : gm.Levels[level - 1]).tiers.Count) {
			// Past the last tier of MostDifficult, nothing is saved or sent here.
			if (d == Difficulty.MostDifficult)
				return;
			p.completedTier = 1;
			// The order is Beginner, Intermediate, Difficult, then +1 to MoreDifficult and
			// MostDifficult. E.g. finishing the last Intermediate tier saves Difficult at tier 1.
			d = d == Difficulty.Beginner ? Difficulty.Intermediate : d == Difficulty.Intermediate ? Difficulty.Difficult : d + 1;
		}
		p.difficulty = d;
		// Levels other than 1 and 2 save 0 for score and time.
		p.score = level == 1 ? GlobalUtility.level1Score : level == 2 ? GlobalUtility.level2Score : 0;
		p.cliffTime = level == 1 ? GlobalUtility.level1CliffTime : level == 2 ? GlobalUtility.level2CliffTime : 0;
		p.redWaxCount = GlobalUtility.redWaxCount;
		// The local save must come first, because SetProgress rereads PlayerPrefs to build its
		// request.
		SetGameProgressLocally(p, level);
		ManualSetProgressToAPI();
	}

	// A newly registered or logged-out player starts both levels afresh.
	public void ManualSetProgressToAPIForNewlyRegistered()
	{
		ResetLevelProgress(1);
		ResetLevelProgress(2);
	}

	public void CheckLevelProgress(string userId)
	{
		StartCoroutine(GetProgress(userId, false));
	}

	public void ManualGetProgressFromAPI()
	{
		// Uses the user ID saved under "ID". An empty one still sends the request.
		StartCoroutine(GetProgress(PlayerPrefs.GetString("ID", string.Empty), true));
	}

	public void ManualSetProgressToAPI()
	{
		StartCoroutine(SetProgress(PlayerPrefs.GetString("ID", string.Empty)));
	}

	// The parsed reply when the call went through and the server says success, else null.
	static JSONObject Answer(WWW www)
	{
		// A transport error gives null, the same as a server refusal, so callers cannot tell the
		// two apart.
		if (www.error != null)
			return null;
		JSONObject json = new JSONObject(www.text);
		JSONObject success = json.GetField("success");
		// Success must arrive as the string "true" or "1". Any other value, or no field at all,
		// counts as failure.
		return success != null && (success.str == "true" || success.str == "1") ? json : null;
	}

	static int Number(JSONObject row, string field)
	{
		// Throws on a missing field or a non-number. GetProgress catches that for its whole batch.
		return int.Parse(row.GetField(field).str);
	}

	// Only checks whether the server holds progress (apply false), or also stores it locally (apply true).
	IEnumerator GetProgress(string userId, bool apply)
	{
		WWW www = new WWW(GlobalUtility.GetHostName(false) + "get_progress.php?userid=" + WWW.EscapeURL(userId));
		yield return www;
		JSONObject json = Answer(www);
		// Rows are expected under "response", one per level.
		JSONObject rows = json == null ? null : json.GetField("response");
		bool found = rows != null && rows.Count > 0;
		// A failed or empty reply skips applying but still raises onGetFromAPI with false.
		if (found && apply) {
			try {
				// Rows are written as they parse, so a bad row leaves the earlier rows saved yet
				// reports false.
				for (int i = 0; i < rows.Count; i++) {
					LevelProgressTemplate p = new LevelProgressTemplate();
					p.difficulty = (Difficulty)Number(rows[i], "difficulty");
					p.completedTier = Number(rows[i], "completed_tier");
					p.isD1Completed = Number(rows[i], "is_d1") == 1;
					p.isD2Completed = Number(rows[i], "is_d2") == 1;
					p.isD3Completed = Number(rows[i], "is_d3") == 1;
					p.gameMode = (GameModes)Number(rows[i], "game_mode");
					p.score = Number(rows[i], "score");
					p.cliffTime = Number(rows[i], "cliff_time");
					p.isCleared = Number(rows[i], "is_cleared") == 1;
					p.redWaxCount = Number(rows[i], "red_wax_count");
					// The row's own level field picks the keys, so row order does not matter.
					SetGameProgressLocally(p, Number(rows[i], "level"));
				}
			} catch (System.Exception e) {
				Debug.Log("Progress from the server not understood: " + e.Message);
				found = false;
			}
			// Caches are reloaded even when parsing stopped partway.
			GlobalUtility.isGameProgressLoaded = false;
			LoadLevelsCompletion();
			LoadLevelWiseCurrentDifficulty();
		}
		if (apply) {
			if (onGetFromAPI != null)
				onGetFromAPI(found);
		} else if (onDataAquiredFromAPI != null)
			onDataAquiredFromAPI(found);
	}

	// Sends every level that has saved progress; a player without an account has nothing to store.
	IEnumerator SetProgress(string userId)
	{
		// Without a saved ID, no request is made and false is reported.
		bool stored = userId != string.Empty;
		for (int level = 1; level <= 2 && stored; level++) {
			// A level never saved, with no Difficulty key, is skipped and does not count as a
			// failure.
			if (!PlayerPrefs.HasKey(Key(level, "Difficulty")))
				continue;
			LevelProgressTemplate p = LoadProgress(level);
			// All fields go as query parameters of one GET request. Only the user ID is escaped;
			// the rest are integers.
			WWW www = new WWW(GlobalUtility.GetHostName(false) + "set_progress.php?userid=" + WWW.EscapeURL(userId)
				+ "&level=" + level + "&difficulty=" + (int)p.difficulty + "&completed_tier=" + p.completedTier
				+ "&is_d1=" + (p.isD1Completed ? 1 : 0) + "&is_d2=" + (p.isD2Completed ? 1 : 0) + "&is_d3=" + (p.isD3Completed ? 1 : 0)
				+ "&game_mode=" + (int)p.gameMode + "&score=" + p.score + "&cliff_time=" + p.cliffTime
				+ "&is_cleared=" + (p.isCleared ? 1 : 0) + "&red_wax_count=" + p.redWaxCount);
			yield return www;
			// The first refused level ends the loop, so level 2 is not sent after level 1 fails.
			stored = Answer(www) != null;
		}
		if (onStoreToAPI != null)
			onStoreToAPI(stored);
	}
}
