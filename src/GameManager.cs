/*
 * Runs one cliff-jump session. On load it restores saved progress, shows the landing pads for the
 * current level, tier and difficulty, and subscribes to landing, crash and pad events from
 * HuckItCharacterControllerNew and LandingPad. Pad events record which zone the skier is in. A
 * land or crash event starts WaitAndResetScene, which scores the jump, saves progress, and then
 * reloads the scene or moves on to the next tier, difficulty, level or bonus scene. Level, tier
 * and the D1–D3 flags are static, so they survive those reloads, while Instance points to the most
 * recently awakened component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Static, so the environment is instantiated only once; OnEnable keeps it with
	/// DontDestroyOnLoad, so later scene loads share it.
	/// </summary>
	public static GameObject environment = null;
	public GameObject environmentPrefab;
	public static GameManager Instance;
	public delegate void DifficultyChanged(Difficulty curDiff);
	/// <summary>
	/// Raised by the difficulty setter with the new value, before wind and fog are updated.
	/// </summary>
	public static event DifficultyChanged changeDifficulty;

	public delegate void DisablePracticeModeCollider ();
	/// <summary>
	/// Raised from Start in every mode except Practice.
	/// </summary>
	public static event DisablePracticeModeCollider disablePracticeModeCollider;

	public delegate void LevelDetails ();
	public string version;
	public GameModes gameMode;
	/// <summary>
	/// One-based level number. Awake copies it from GlobalUtility, and it indexes Levels as
	/// _currentLevel - 1.
	/// </summary>
	private static int _currentLevel = 1;
	/// <summary>
	/// Invoked without a null check from the reset, debug-panel, tier-panel and difficulty paths,
	/// so it must be assigned before any of them run.
	/// </summary>
	public LevelDetails updateLevelDetails;
	/// <summary>
	/// One-based tier, used as _currentTier - 1 into each tiers list. It is reset to 1 when a
	/// difficulty's last tier is passed.
	/// </summary>
	private static int _currentTier = 1;
	public static Difficulty currentDifficulty;
	/// <summary>
	/// Rebuilt in Awake as the sum of the level 1 and level 2 scores.
	/// </summary>
	private static int _totalPoints = 0;

	/// <summary>
	/// Points for the last jump, set by CountPoints or by the race branch of WaitAndResetScene.
	/// </summary>
	public int currentPoints;

	/// <summary>
	/// Levels is indexed by level number for difficulty values below 3. Level1 is indexed by
	/// difficulty value minus 3 for the higher values.
	/// </summary>
	public List<Tiers> Levels = new List<Tiers>();
	public List<Tiers> Level1 = new List<Tiers>();

	public GameObject loadingScreen;

	/// <summary>
	/// The difficulty setter reads entries 0 to 2, so this list needs at least three colours.
	/// </summary>
	public List<Color> fogColors = new List<Color>();

	public GameObject raceCheckPoint;

	public GameObject practiceLandingZone;

	public UISlider progresSlider;

	public GameObject level1DirectionalLinesPrefab;
	public GameObject level2DirectionalLinesPrefab;
	public GameObject raceModeDirectionalLinesPrefab;
	public GameObject huckItTreeNewPrefab;
	public GameObject environmentsTree;

	/// <summary>
	/// Set by LoadBonusLevel just before the bonus scene starts loading.
	/// </summary>
	public bool isLoadingBonusLevel = false;

	/// <summary>
	/// Set when WaitAndResetScene starts, so further land or crash events in the same run do not
	/// start a second reset.
	/// </summary>
	private bool isResetting = false;

	private GameObject _skiTracks;

	private LandingPad.LandingZone _currentLandingZone;

	/// <summary>
	/// Multiplies tier points in CountPoints. In a race with a committed long jump it adds five
	/// points per unit.
	/// </summary>
	public int inAirMovementPoints = 1;

	public string trickDetails = "NO TRICK (X1)";

	/// <summary>
	/// Receives the environment instance created in OnEnable.
	/// </summary>
	public List<GameObject> tobeDeletedObjects = new List<GameObject>();
	/// <summary>
	/// Cleared by OnLand, so later D1–D3 or practice pad events cannot overwrite the zone recorded
	/// at touchdown.
	/// </summary>
	private bool updateTierChecking = true;

	/// <summary>
	/// Static, so completion survives scene reloads. GetSavedProgress loads them from
	/// GlobalUtility; SetTierAndLevel and the two panel methods clear them.
	/// </summary>
	private static bool _isD1Complete = false;
	private static bool _isD2Complete = false;
	private static bool _isD3Complete = false;

	public AdMobAdView admobView;

	#region Properties
	public int CurrentLevel {
		get { return _currentLevel; }
	}
	
	public int CurrentTier {
		get { return _currentTier; }
	}

	public int TotalPoints {
		get {
			return _totalPoints;
		}
		set {
			_totalPoints = value;
		}
	}

	public bool IsD1Complete {
		get {
			return _isD1Complete;
		}
	}

	public bool IsD2Complete {
		get {
			return _isD2Complete;
		}
	}

	public bool IsD3Complete {
		get {
			return _isD3Complete;
		}
	}
	
	/// <summary>
	/// Setting this notifies changeDifficulty listeners and resets wind through
	/// ChangeLevelDifficulty, then picks the fog. MoreDifficult uses colour 1 starting at 50,
	/// MostDifficult colour 2 at 20, and Difficult or any other value colour 0 at 300. Both
	/// accessors use the static currentDifficulty, not GlobalUtility.difficulty.
	/// </summary>
	public Difficulty difficulty {
		get {
			return currentDifficulty;
		}
		set {
			currentDifficulty = value;
			if(changeDifficulty != null)
				changeDifficulty (currentDifficulty);
			ChangeLevelDifficulty ();
			switch (difficulty) {
			case Difficulty.Difficult:
				RenderSettings.fogColor = fogColors [0];
				RenderSettings.fogStartDistance = 300f;
				break;
			case Difficulty.MoreDifficult:
				RenderSettings.fogColor = fogColors [1];
				RenderSettings.fogStartDistance = 50f;
				break;
			case Difficulty.MostDifficult:
				RenderSettings.fogColor = fogColors [2];
				RenderSettings.fogStartDistance = 20f;
				break;
			default:
				RenderSettings.fogColor = fogColors [0];
				RenderSettings.fogStartDistance = 300f;
				break;
			}
		}
	}
	
	/// <summary>
	/// Zone multiplier for CountPoints. For a difficulty value of 2 or less: tier 1 gives 5, tier 2
	/// gives 10, tier 3 gives 25, and any other tier gives 1. Higher difficulty values give 0.
	/// </summary>
	public int zoneDiff {
		get {
			if ((int)currentDifficulty <= 2) {
				if (CurrentTier == 1) {
						return 5;
				} else if (CurrentTier == 2) {
						return 10;
				} else if (CurrentTier == 3) {
						return 25;
				} else {
						return 1;
				}
			} else {
				return 0;
			}
		}
	}

	public int jumpPoints {
		get{ return _tierPoints; }
	}

	public int WeatherPoints {
		get{ return _whetherPoints;}
	}

	/// <summary>
	/// Weather factor: 1 for Difficult, Beginner and Intermediate, 2 for MoreDifficult, 3 for
	/// MostDifficult, and 0 otherwise.
	/// </summary>
	internal int _whetherPoints {
		get {
			if (difficulty == Difficulty.Difficult || difficulty == Difficulty.Beginner || difficulty == Difficulty.Intermediate)
				return 1;
			else if (difficulty == Difficulty.MoreDifficult)
				return 2;
			else if (difficulty == Difficulty.MostDifficult)
				return 3;
			else
				return 0;
		}
	}
	/// <summary>
	/// Points for the diamond just landed. WaitAndResetScene sets this before CountPoints reads it;
	/// a practice landing leaves the previous value in place.
	/// </summary>
	internal int _tierPoints = 0;

	/// <summary>
	/// Finds the tagged holder on first use and caches it. Start creates one when none exists, so
	/// reads after Start find it.
	/// </summary>
	public Transform skiTracks {
		get {
			if(_skiTracks == null)
				_skiTracks = GameObject.FindGameObjectWithTag("SkiTracks");
			return _skiTracks.transform;
		}
	}

	public LandingPad.LandingZone currentLandingZone {
		get {
			return _currentLandingZone;
		}
	}
	#endregion

	/// <summary>
	/// Directional-line instances made by InstantiateYellowArrows. A non-null value stops a second
	/// copy being made.
	/// </summary>
	GameObject _level1DirLines;
	GameObject _level2DirLines;
	GameObject _raceModeDirLines;

	/// <summary>
	/// Instance is set here, before OnEnable calls SetGameProgressLocally, which reads through it.
	/// </summary>
	void Awake()
	{
		Instance = this;
		
		if (SoundManager.instance != null)
			StartCoroutine(MusicInitialized());
		
		// Loading progress is local for now
		if(!GlobalUtility.isGameProgressLoaded)
			GetSavedProgress();
		
		DataManager.instance.LoadLevelsScore(); 
		DataManager.instance.LoadLevelsWiseCliffTime();
		
		
		gameMode = GlobalUtility.gameMode;
		
		isResetting = false;
		
		SetDeviceDependentTargetFPS();
		// Total points are rebuilt from the stored per-level scores on each scene load.
		_totalPoints = GlobalUtility.level1Score + GlobalUtility.level2Score;
		
		if (_currentLevel != GlobalUtility.currentLevel) {
			_currentLevel = GlobalUtility.currentLevel;
		}
		
		// Outside CliffJump and Practice, the current tier's pads are shown and enabled here;
		// OnEnable does this for the other modes.
		if (gameMode != GameModes.CliffJump && gameMode != GameModes.Practice) {
			if ((int)GlobalUtility.difficulty < 3) {
				// Assumes the current tier has at least three landing zones.
				for (int i = 0; i < 3; i++) {
					Levels [_currentLevel - 1].tiers [_currentTier - 1].landingZone [i].gameObject.SetActive (true);
					Levels [_currentLevel - 1].tiers [_currentTier - 1].landingZone [i].gameObject.GetComponent<LandingPad> ().ToggleLandingPad (true);
				}
			} else if ((int)GlobalUtility.difficulty > 2) {
				// Difficulty values of 3 and up index Level1 by value minus 3; for example, a
				// value of 4 reads Level1[1].
				for (int i = 0; i < Level1 [(int)GlobalUtility.difficulty - 3].tiers [_currentTier - 1].landingZone.Length; i++) {	
					Level1 [(int)GlobalUtility.difficulty - 3].tiers [_currentTier - 1].landingZone [i].gameObject.SetActive (true);
					Level1 [(int)GlobalUtility.difficulty - 3].tiers [_currentTier - 1].landingZone [i].gameObject.GetComponent<LandingPad> ().ToggleLandingPad (true);
				}
			}
		}
	}
	
	void OnEnable()
	{
		// The static check keeps a single environment across reloads.
		if (environment == null) {
			environment = Instantiate(environmentPrefab) as GameObject;
			tobeDeletedObjects.Add(environment);
			DontDestroyOnLoad(environment);
		}
		
		if (!GlobalUtility.isGameProgressLoaded)
			GetSavedProgress();
		
		gameMode = GlobalUtility.gameMode;
		// The matching removals are in OnDisable, so handlers of a disabled or destroyed instance
		// do not stay subscribed.
		HuckItCharacterControllerNew.onLand += OnLand;
		HuckItCharacterControllerNew.onChrash += OnChrash;
		
		// Race and Practice return early, so they skip the pad set-up, the checkpoint removal and
		// the asset unload below.
		if (gameMode.Equals (GameModes.Race)) {
			SetRaceMode();
			SetGameProgressLocally();
			InstantiateYellowArrows();
			return;
		} else if (gameMode.Equals (GameModes.Practice)) {
			InstantiateYellowArrows ();
			practiceLandingZone.SetActive (true);
			LandingPad.onPracticeLandingZone += OnPracticeLandingZone;
			return;
		} else {
			LandingPad.onD1 += OnD1;
			LandingPad.onD2 += OnD2;
			LandingPad.onD3 += OnD3;
			
			// A completed diamond's pad is toggled off but stays active. D3 is only checked on the
			// Levels path.
			if (_isD1Complete) { // diamond 1 is complete
				if ((int)GlobalUtility.difficulty < 3)
					Levels [_currentLevel - 1].tiers [_currentTier - 1].landingZone [0].gameObject.GetComponent<LandingPad> ().ToggleLandingPad (false);
				else
					Level1 [(int)GlobalUtility.difficulty - 3].tiers [_currentTier - 1].landingZone [0].gameObject.GetComponent<LandingPad> ().ToggleLandingPad (false);
			}
			if (_isD2Complete) { // diamond 2 is complete
				if ((int)GlobalUtility.difficulty < 3)
					Levels [_currentLevel - 1].tiers [_currentTier - 1].landingZone [1].gameObject.GetComponent<LandingPad> ().ToggleLandingPad (false);
				else
					Level1 [(int)GlobalUtility.difficulty - 3].tiers [_currentTier - 1].landingZone [1].gameObject.GetComponent<LandingPad> ().ToggleLandingPad (false);
			}
			if (_isD3Complete && (int)GlobalUtility.difficulty < 3) { // diamond 3 is complete
				Levels [_currentLevel - 1].tiers [_currentTier - 1].landingZone [2].gameObject.GetComponent<LandingPad> ().ToggleLandingPad (false);
			}
			// Once all three diamonds are done at a difficulty value below 3, the pads are hidden
			// and the bonus scene loads.
			if (_isD1Complete && _isD2Complete && _isD3Complete  && (int)GlobalUtility.difficulty < 3) {
				Levels [_currentLevel - 1].tiers [_currentTier - 1].landingZone [0].gameObject.SetActive (false);
				Levels [_currentLevel - 1].tiers [_currentTier - 1].landingZone [1].gameObject.SetActive (false);
				Levels [_currentLevel - 1].tiers [_currentTier - 1].landingZone [2].gameObject.SetActive (false);
				LoadBonusLevel ();
			}
			
			// On level 1, Beginner needs only D1, and Intermediate needs both D1 and D2, before
			// the bonus scene loads.
			if (GlobalUtility.difficulty.Equals(Difficulty.Beginner) && _isD1Complete && CurrentLevel == 1) {
				for(int i = 0; i < Level1 [(int)GlobalUtility.difficulty - 3].tiers [_currentTier - 1].landingZone.Length; i++){
					Level1 [(int)GlobalUtility.difficulty - 3].tiers [_currentTier - 1].landingZone [i].gameObject.SetActive (false);
				}
				LoadBonusLevel();
			}
			
			if (GlobalUtility.difficulty.Equals(Difficulty.Intermediate) && _isD1Complete && _isD2Complete && CurrentLevel == 1) {
				for(int i = 0; i < Level1 [(int)GlobalUtility.difficulty - 3].tiers [_currentTier - 1].landingZone.Length; i++){
					Level1 [(int)GlobalUtility.difficulty - 3].tiers [_currentTier - 1].landingZone [i].gameObject.SetActive (false);
				}
				LoadBonusLevel();
			}
			
			// When no diamond is complete, every pad of the current tier is shown and enabled. The
			// tier-count check keeps the index inside the tiers list.
			if ((int)GlobalUtility.difficulty < 3) {
				if (!_isD1Complete && !_isD2Complete && !_isD3Complete && _currentTier <= Levels [_currentLevel - 1].tiers.Count) {
					for (int i = 0; i < Levels [_currentLevel - 1].tiers [_currentTier - 1].landingZone.Length; i++) {
						Levels [_currentLevel - 1].tiers [_currentTier - 1].landingZone [i].gameObject.SetActive (true);
						Levels [_currentLevel - 1].tiers [_currentTier - 1].landingZone [i].gameObject.GetComponent<LandingPad> ().ToggleLandingPad (true);
					}
				}
			} else if((GlobalUtility.difficulty.Equals(Difficulty.Beginner) && !_isD1Complete) ||
			          (GlobalUtility.difficulty.Equals(Difficulty.Intermediate) && !_isD1Complete && !_isD2Complete)){
				if (CurrentLevel == 1 && _currentTier <= Level1 [(int)GlobalUtility.difficulty - 3].tiers.Count) {
					for (int i = 0; i < Level1 [(int)GlobalUtility.difficulty - 3].tiers [_currentTier - 1].landingZone.Length; i++) {
						Level1 [(int)GlobalUtility.difficulty - 3].tiers [_currentTier - 1].landingZone [i].gameObject.SetActive (true);
						Level1 [(int)GlobalUtility.difficulty - 3].tiers [_currentTier - 1].landingZone [i].gameObject.GetComponent<LandingPad> ().ToggleLandingPad (true);
					}
				}
			}
			
			// Highlights the restored tier in the tier panel; only the non-race, non-practice path
			// reaches here.
			TierSelection.instance.HighlightSelectedTier (CurrentTier);
		}
		
		if (!gameMode.Equals (GameModes.Race)) {
			Destroy (raceCheckPoint);
		}
		
		StartCoroutine(RemoveUnUsedAssets());
		InstantiateYellowArrows ();
	}
	
	/// <summary>
	/// Waits 0.15 s, unloads unused assets, and forces a full garbage collection only after that
	/// unload finishes.
	/// </summary>
	IEnumerator RemoveUnUsedAssets()
	{
		yield return new WaitForSeconds(.15f);
		
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	/// <summary>
	/// Started from Awake only when a sound manager exists; it skips the music during a bonus
	/// round.
	/// </summary>
	IEnumerator MusicInitialized()
	{
		yield return new WaitForSeconds(.5f);
		
		if(!CurrentGameState.isBonusRound)
			SoundManager.instance.CliffRacePracticeMusicPlay();
	}
	
	/// <summary>
	/// Removes every handler this class may have added, including the race and practice ones.
	/// Removing a handler that was never added has no effect.
	/// </summary>
	void OnDisable()
	{	
		HuckItCharacterControllerNew.onLand -= OnLand;
		HuckItCharacterControllerNew.onChrash -= OnChrash;
		LandingPad.onD1 -= OnD1;
		LandingPad.onD2 -= OnD2;
		LandingPad.onD3 -= OnD3;
		LandingPad.onRaceCheckPoint -= OnRaceCheckPoint;
		LandingPad.onPracticeLandingZone -= OnPracticeLandingZone;
	}
	
	/// <summary>
	/// Creates the persistent SkiTracks holder only when no tagged object exists, then clears the
	/// landing zone for the new run.
	/// </summary>
	void Start()
	{
		if(GameObject.FindGameObjectWithTag("SkiTracks") == null) {
			_skiTracks = new GameObject();
			_skiTracks.gameObject.name = "SkiTracks";
			_skiTracks.tag = "SkiTracks";
			DontDestroyOnLoad(_skiTracks);
		}
		
		_currentLandingZone = LandingPad.LandingZone.None;
		
		if(gameMode != GameModes.Practice && disablePracticeModeCollider != null)
			disablePracticeModeCollider();	
	}

	void Update()
	{
	}

	/// <summary>
	/// GlobalUtility.GetGameProgress runs first so the flags and tier copied into the statics are
	/// the stored ones.
	/// </summary>
	void GetSavedProgress()
	{
		GlobalUtility.GetGameProgress();
		_isD1Complete = GlobalUtility.isD1Complete;
		_isD2Complete = GlobalUtility.isD2Complete;
		_isD3Complete = GlobalUtility.isD3Complete;
		_currentTier = GlobalUtility.currentTier;
	}

	/// <summary>
	/// iPhone keeps the platform's default frame rate; every other platform is capped at 30.
	/// </summary>
	void SetDeviceDependentTargetFPS()
	{
		if(Application.platform == RuntimePlatform.Android)
			Application.targetFrameRate = 30; // we need quality
		else if(Application.platform != RuntimePlatform.IPhonePlayer)
			Application.targetFrameRate = 30;
	}
	
	void ShowLoadingScreen()
	{
		loadingScreen.SetActive (true);
	}
	
	/// <summary>
	/// Sets the bonus flag on this object and in GlobalUtility before the loading coroutine starts.
	/// </summary>
	void LoadBonusLevel()
	{
		isLoadingBonusLevel=true;
		GlobalUtility.isBonusLevel=true;
		StartCoroutine(Loading());
	}
	
	/// <summary>
	/// Stops the music at once, shows a full progress bar, waits half a second, then loads scene
	/// index 2.
	/// </summary>
	IEnumerator Loading()
	{
		if(SoundManager.instance != null)
			SoundManager.instance.CliffRacePracticeMusicStop(0f);
		
		loadingScreen.SetActive (true);
		progresSlider.value = 1;
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(LoadSceneAsync(2));
		yield return 0;
	}

	/// <summary>
	/// Subscribes to the race checkpoint and turns its collider on with the race tag;
	/// OnRaceCheckPoint then records the Race zone.
	/// </summary>
	void SetRaceMode()
	{
		LandingPad.onRaceCheckPoint += OnRaceCheckPoint;
		
		raceCheckPoint.GetComponent<BoxCollider>().enabled=true;
		raceCheckPoint.tag="race";
	}
	
	/// <summary>
	/// Score and cliff time come from level 1 or level 2; any other level saves zeros. Tier, D1–D3
	/// flags, mode and wax count are captured with isCleared false, then passed to DataManager for
	/// the current level.
	/// </summary>
	void SetGameProgressLocally()
	{
		int score = 0, time = 0;
		
		if(Instance.CurrentLevel == 1)
		{
			score = GlobalUtility.level1Score;
			time = GlobalUtility.level1CliffTime;
		}
		if(Instance.CurrentLevel == 2)
		{
			score = GlobalUtility.level2Score;
			time = GlobalUtility.level2CliffTime;
		}
		
		LevelProgressTemplate levelProgressTemp = new LevelProgressTemplate();
		
		levelProgressTemp.difficulty = GlobalUtility.difficulty;
		levelProgressTemp.completedTier = Instance.CurrentTier;
		levelProgressTemp.isD1Completed = Instance.IsD1Complete;
		levelProgressTemp.isD2Completed = Instance.IsD2Complete;
		levelProgressTemp.isD3Completed = Instance.IsD3Complete;
		levelProgressTemp.gameMode = GlobalUtility.gameMode;
		levelProgressTemp.score = score ;
		levelProgressTemp.cliffTime = time;
		levelProgressTemp.isCleared = false;
		levelProgressTemp.redWaxCount = GlobalUtility.redWaxCount;
		
		DataManager.instance.SetGameProgressLocally(levelProgressTemp, Instance.CurrentLevel);
	}
	
	/// <summary>
	/// Runs once per landing or crash. It waits waitTime seconds, scores the jump from the zone the
	/// pad events recorded, and saves progress. It then reloads the scene, advances the tier after
	/// a race, or leaves the scene as it is when a game state panel is open or the required
	/// diamonds are done.
	/// </summary>
	IEnumerator WaitAndResetScene (float waitTime)
	{
		// In CliffJump, each reset uses up one ski-tune attempt; the count does not go below zero.
		if(GlobalUtility.SkiTuneAttempts > 0 && GlobalUtility.gameMode == GameModes.CliffJump)
		{
			GlobalUtility.SkiTuneAttempts -=1;
		}
		
		isResetting=true;
		yield return new WaitForSeconds (waitTime);
		
		// Consecutive committed long-jump crashes at Beginner or Intermediate are counted; any
		// other outcome resets the count to zero.
		if (HuckItCharacterControllerNew.instance.isLongJumpCommited && HuckItCharacterControllerNew.instance.isCrashed
		    && (GlobalUtility.difficulty == Difficulty.Beginner || GlobalUtility.difficulty == Difficulty.Intermediate)) {
			InGameView.landingFailureCount++;
		} else
			InGameView.landingFailureCount = 0;
		InGameView.instance.touchToReset.SetActive (false);
		
		// When InGameView is already resetting, the coroutine ends here with no scoring or reload.
		if (!InGameView.instance.isResetting) {
			
			
			if (!HuckItCharacterControllerNew.instance.isCrashed) {
				yield return 0;
				// D1 is worth 5 at Beginner and 10 otherwise. D2 is worth 5 at Beginner, 10 at
				// Intermediate and 50 at any other difficulty. D3 is always 100. Each diamond
				// landing also clears the failure count.
				if (currentLandingZone == LandingPad.LandingZone.D1) {	
					if(SoundManager.instance != null)
						SoundManager.instance.CrowdApplauseSFXPlay();
					
					_isD1Complete = true;
					if (difficulty.Equals(Difficulty.Beginner)) {
						_tierPoints = 5;
					}
					else if (difficulty.Equals(Difficulty.Intermediate)) {
						_tierPoints = 10;
					}
					else{
						_tierPoints = 10;
					}
					
					InGameView.failureCount = 0;
				} else if (currentLandingZone == LandingPad.LandingZone.D2) {
					if(SoundManager.instance != null)
						SoundManager.instance.CrowdApplauseSFXPlay();
					
					_isD2Complete = true;
					if (difficulty.Equals (Difficulty.Beginner)) {
						_tierPoints = 5;
					} else if (difficulty.Equals (Difficulty.Intermediate)) {
						_tierPoints = 10;
					} else {
						_tierPoints = 50;
					}
					
					InGameView.failureCount = 0;
				} else if (currentLandingZone == LandingPad.LandingZone.D3) {
					if(SoundManager.instance != null)
						SoundManager.instance.CrowdApplauseSFXPlay();
					_isD3Complete = true;
					_tierPoints = 100;
					InGameView.failureCount = 0;
				}else if(currentLandingZone == LandingPad.LandingZone.Practice){
					if(SoundManager.instance != null)
						SoundManager.instance.CrowdApplauseSFXPlay();
				}
				
				// The yields spread the work over frames. CountPoints must come after _tierPoints
				// is set above.
				yield return 0;
				CountPoints ();
				yield return 0;
				// Race points are 100 minus the whole seconds of cliff time, plus five per in-air
				// point after a committed long jump; 100 s or more gives 1. Example: 37.6 s with a
				// long jump and inAirMovementPoints 1 gives 100 - 37 + 5 = 68.
				if (currentLandingZone == LandingPad.LandingZone.Race) {
					if(SoundManager.instance != null)
						SoundManager.instance.CrowdApplauseSFXPlay();
					if (InGameView.instance.skiCliffTime < 100f) {
						if (HuckItCharacterControllerNew.instance.isLongJumpCommited) {
							currentPoints = (100 - (int)InGameView.instance.skiCliffTime + inAirMovementPoints*5);
						} else {
							currentPoints = (100 - (int)InGameView.instance.skiCliffTime);
						}
					}else{
						currentPoints = 1;
					}
					
					if (CurrentLevel == 1) {
						GlobalUtility.level1Score += currentPoints;
					}
					if (CurrentLevel == 2) {
						GlobalUtility.level2Score += currentPoints;
					}
					yield return new WaitForSeconds(2);
				}
				
				updateLevelDetails();
				yield return 0;
				
				Singleton<KamCordManager>.Instance.StopRecording();
				
				yield return new WaitForSeconds(1);
				
				// Scores are stored first, then the progress snapshot, and then progress is sent
				// through DataManager's API call.
				DataManager.instance.SetLevelScoreNcliffTime();
				SetGameProgressLocally();
				DataManager.instance.ManualSetProgressToAPI();
				
				yield return new WaitForSeconds(4);
				
				// After a race finish, GlobalUtility's mode becomes CliffJump and the next tier is
				// set up.
				if (currentLandingZone == LandingPad.LandingZone.Race) {
					
					GlobalUtility.gameMode = GameModes.CliffJump;
					StartCoroutine(SetTierAndLevel());
				}
			} else {
				// A crash saves scores and progress but awards nothing and does not send progress
				// to the API.
				yield return 0;
				Singleton<KamCordManager>.Instance.StopRecording();
				
				DataManager.instance.SetLevelScoreNcliffTime();
				SetGameProgressLocally();
				
			}
			yield return new WaitForEndOfFrame();
			
			// For difficulty values below 3, the scene reloads until all three diamonds are done,
			// and always reloads in Practice, except after a race finish, which SetTierAndLevel
			// handles. For values 3 and up, outside Race, it reloads until Beginner has D1 or
			// Intermediate has D1 and D2.
			if ((int)difficulty < 3) {
				if (!_isD1Complete || !_isD2Complete || !_isD3Complete || gameMode.Equals (GameModes.Practice)) {
					if (!gameMode.Equals (GameModes.Race) || currentLandingZone != LandingPad.LandingZone.Race) {
						// An open game state panel blocks the reload.
						if(!InGameView.instance.gameStatePanel.activeInHierarchy) {
							ShowLoadingScreen ();
							StartCoroutine (LoadSceneAsync (Application.loadedLevel));
						}
					}
				}
			}else if(gameMode != GameModes.Race){
				if((difficulty.Equals(Difficulty.Beginner) && !IsD1Complete) ||
				   (difficulty.Equals(Difficulty.Intermediate) && (!IsD1Complete || !IsD2Complete))){
					if(!InGameView.instance.gameStatePanel.activeInHierarchy) {
						ShowLoadingScreen ();
						StartCoroutine (LoadSceneAsync (Application.loadedLevel));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Waits a frame, then starts the load. For scene 2 the bar is simply set full. Otherwise it
	/// shows the load progress plus 0.1 each frame until the load is done.
	/// </summary>
	IEnumerator LoadSceneAsync (int levelNo)
	{
		yield return 0;
		AsyncOperation async = Application.LoadLevelAsync (levelNo);
		
		if (levelNo == 2) {
			progresSlider.value = 1;
		} else {
			while(!async.isDone){
				progresSlider.value = async.progress + .1f;
				yield return 0;
			}
		}
		yield return async;
	}
	
	/// <summary>
	/// Loops forever. Each pass moves the wind toward a new random target over 4 to 9 whole
	/// seconds, because the integer Random.Range excludes its upper bound.
	/// </summary>
	IEnumerator RandomizeAirFrequency ()
	{
		while (true) {
			yield return StartCoroutine (SmoothLerpWindDirections(Random.Range (4, 10), GetRandomWindVectorThreshold()));
		}
	}
	
	/// <summary>
	/// Static, so other scripts read the current wind; only x is set here.
	/// </summary>
	static public Vector3 windDirection = Vector3.zero;
	
	/// <summary>
	/// i grows by deltaTime divided by time, so the loop lasts about time seconds; for example,
	/// time 5 gives a rate of 0.2 per second. Each frame lerps from the current wind toward the
	/// target, so the wind closes in faster than linearly. The wind returns to zero when the loop
	/// ends.
	/// </summary>
	IEnumerator SmoothLerpWindDirections (float time, float diffThresh)
	{
		float rate = 1.0f / time;
		float i = 0.0f;
		while (i < 1.0f) {
			i += rate * Time.deltaTime;
			windDirection = Vector3.Lerp (windDirection, new Vector3 (diffThresh, 0f, 0f), i);
			yield return 0;
		}
		windDirection = Vector3.zero;
	}
	
	/// <summary>
	/// Moves to the next tier with all diamonds cleared. Past the last tier, level 1 Beginner moves
	/// to Intermediate and Intermediate to Difficult; on the Levels path Difficult moves to
	/// MoreDifficult and MoreDifficult to MostDifficult. The checks read the static difficulty, but
	/// the changes are written to GlobalUtility.difficulty.
	/// </summary>
	IEnumerator SetTierAndLevel ()
	{
		_currentTier++;
		_isD3Complete = _isD2Complete = _isD1Complete = false;
		yield return 0;
		if (CurrentLevel == 1 && (difficulty == Difficulty.Beginner || difficulty == Difficulty.Intermediate)) {
			if (_currentTier > Level1 [(int)GlobalUtility.difficulty - 3].tiers.Count) {
				if (_currentLevel <= Level1.Count && difficulty == Difficulty.Beginner) {
					if (_currentLevel == 1) {
						GlobalUtility.difficulty = Difficulty.Intermediate;
					}
				} else if (_currentLevel <= Level1.Count && difficulty == Difficulty.Intermediate) {
					if (_currentLevel == 1) {
						GlobalUtility.difficulty = Difficulty.Difficult;
					}
				}
				_currentTier = 1;
			}
		} else {
			if (_currentTier > Levels [_currentLevel - 1].tiers.Count) {
				if (_currentLevel <= Levels.Count) {
					if (difficulty == Difficulty.Difficult) {
						GlobalUtility.difficulty = Difficulty.MoreDifficult;
					} else if (difficulty == Difficulty.MoreDifficult) {
						GlobalUtility.difficulty = Difficulty.MostDifficult;
					} else if (difficulty == Difficulty.MostDifficult) {
						// Finishing MostDifficult marks the level complete, restarts at Difficult
						// tier 1, and clears the loaded flag so saved progress is read again.
						DataManager.instance.SetProgressForCompletedLevel(GlobalUtility.currentLevel);
						GlobalUtility.difficulty = Difficulty.Difficult;// to Difficult for restart
						_currentTier = 1;
						GlobalUtility.isGameProgressLoaded = false;
						
						// From level 1, level 2 is selected and unlocked in PlayerPrefs unless it
						// is already cleared. Otherwise the music is stopped, and any mode except
						// CliffJump returns to scene 0.
						if (GlobalUtility.currentLevel == 1 && !DataManager.instance.levelWiseCleared["LEVEL2"]){
							GlobalUtility.currentLevel++;
							UnityEngine.PlayerPrefs.SetInt("IsLevel2Unlocked",1);
						} else {
							if(SoundManager.instance != null)
								SoundManager.instance.CliffRacePracticeMusicStop(2f);
							if(gameMode != GameModes.CliffJump) {
								ShowLoadingScreen ();StartCoroutine(LoadSceneAsync(0));yield break;
							}
						}
						
					}
				}
				_currentTier = 1;
			}
		}

		yield return 0;
		// gameMode is this object's field, which the race branch of WaitAndResetScene leaves
		// unchanged, so after a race the scene reloads here.
		if (gameMode != GameModes.CliffJump) {
			ShowLoadingScreen ();
			StartCoroutine(LoadSceneAsync (Application.loadedLevel));
		}
	}
	
	/// <summary>
	/// Public entry that unloads unused assets after the current frame has ended.
	/// </summary>
	public void CollectGarbage ()
	{
		StartCoroutine (GarbageCollector ());
	}
	
	IEnumerator GarbageCollector ()
	{
		yield return 0;
		yield return new WaitForEndOfFrame ();
		AsyncOperation ope = Resources.UnloadUnusedAssets ();
		yield return ope;
	}
	
	
	
	/// <summary>
	/// Freezes the recorded landing zone, then starts a 3-second reset unless one is already
	/// running.
	/// </summary>
	void OnLand ()
	{
		updateTierChecking = false;
		
		if(!isResetting) StartCoroutine(WaitAndResetScene (3));
	}
	
	void OnChrash ()
	{
		// A race removes the banner ad on a crash.
		if (GlobalUtility.gameMode == GameModes.Race) {
			admobView.DestroyAd();
		}
		
		if(!isResetting) StartCoroutine(WaitAndResetScene (3));
	}
	
	/// <summary>
	/// Each diamond handler records its zone on entry and None on exit, but only until OnLand
	/// freezes the zone.
	/// </summary>
	void OnD1 (bool isOnDimond)
	{
		if (updateTierChecking) {
			if (isOnDimond)
				_currentLandingZone = LandingPad.LandingZone.D1;
			else
				_currentLandingZone = LandingPad.LandingZone.None;
		}
	}
	
	void OnD2 (bool isOnDimond)
	{
		if (updateTierChecking) {
			if (isOnDimond)
				_currentLandingZone = LandingPad.LandingZone.D2;
			else
				_currentLandingZone = LandingPad.LandingZone.None;
		}
	}
	
	void OnD3 (bool isOnDimond)
	{
		if (updateTierChecking) {
			if (isOnDimond)
				_currentLandingZone = LandingPad.LandingZone.D3;
			else
				_currentLandingZone = LandingPad.LandingZone.None;
		}
	}
	
	
	/// <summary>
	/// Unlike the diamond handlers, this ignores updateTierChecking and also tells the character
	/// controller that the checkpoint was reached.
	/// </summary>
	void OnRaceCheckPoint (bool isOnDimond)
	{
		if (isOnDimond) {
			_currentLandingZone = LandingPad.LandingZone.Race;
			HuckItCharacterControllerNew.instance.ReachedToCheckpoint();
		} else {
			_currentLandingZone = LandingPad.LandingZone.None;
		}
	}	

	void OnPracticeLandingZone (bool isOnDimond)
	{
		if (updateTierChecking) {
			if (isOnDimond)
				_currentLandingZone = LandingPad.LandingZone.Practice;
			else
				_currentLandingZone = LandingPad.LandingZone.None;
		}
	}
	
	//Following code is for DeBug Panel
	
	public void ChangeLevelFromDebugPanel (int LevelNo)
	{
		// Level 2 starts at Difficult and any other level at Beginner, both at tier 1 with
		// diamonds cleared, before the scene reloads.
		_currentLevel = LevelNo;
		GlobalUtility.currentLevel = LevelNo;
		if (LevelNo == 2) {
			GlobalUtility.difficulty = Difficulty.Difficult;
		} else {
			GlobalUtility.difficulty = Difficulty.Beginner;
		}
		_currentTier = 1;
		
		_isD1Complete = false;
		_isD2Complete = false;
		_isD3Complete = false;
		ShowLoadingScreen ();
		StartCoroutine(LoadSceneAsync (Application.loadedLevel));
		updateLevelDetails ();
	}
	
	
	public void ChangeCurrentTierFromTierSelectionPanel (int tierNo)
	{
		// Only the tier is written to GlobalUtility; the diamond flags are cleared in this class's
		// statics before the reload.
		_currentTier = tierNo;
		GlobalUtility.currentTier = tierNo;
		
		_isD1Complete = false;
		_isD2Complete = false;
		_isD3Complete = false;
		ShowLoadingScreen ();
		StartCoroutine(LoadSceneAsync (Application.loadedLevel));
		updateLevelDetails ();
	}
	
	/// <summary>
	/// Nothing is awarded unless _tierPoints is positive. Above difficulty value 2 the result is
	/// tier points times the multiplier; otherwise weather points times zone value are added.
	/// Example: weather 2, zone 10, tier points 50 and multiplier 1 give 2*10 + 50 = 70. Only level
	/// 1 or level 2 scores receive points.
	/// </summary>
	private void CountPoints ()
	{
		if (_tierPoints > 0) {
			if ((int)difficulty > 2) {
				currentPoints = _tierPoints * inAirMovementPoints;
			} else {
				currentPoints = _whetherPoints * zoneDiff + _tierPoints * inAirMovementPoints;
			}
		} else {
			currentPoints = 0;
		}
		
		if (CurrentLevel == 1) {
			GlobalUtility.level1Score += currentPoints;
		}
		if (CurrentLevel == 2) {
			GlobalUtility.level2Score += currentPoints;
		}
	}

	/// <summary>
	/// Arrows appear while the YellowArrow preference is 1, its default. Level 2 in Race at
	/// Difficult gets the level-2 and race lines. Otherwise, difficulty values above 2 or Practice
	/// get the level-1 lines, plus the race lines in a race.
	/// </summary>
	public void InstantiateYellowArrows()
	{
		if(GlobalUtility.currentLevel == 2 && (Instance.gameMode == GameModes.Race) && (GlobalUtility.difficulty == Difficulty.Difficult) && (PlayerPrefs.GetInt("YellowArrow",1) == 1)){
			if(_level2DirLines == null) _level2DirLines = (GameObject) Instantiate(level2DirectionalLinesPrefab);
			if (GlobalUtility.gameMode.Equals (GameModes.Race)) {
				if(_raceModeDirLines == null) _raceModeDirLines = (GameObject) Instantiate(raceModeDirectionalLinesPrefab);
			}
		}else if(((int)GlobalUtility.difficulty > 2) || gameMode == GameModes.Practice){
			if (PlayerPrefs.GetInt("YellowArrow",1) == 1) {
				if(_level1DirLines == null) _level1DirLines = (GameObject) Instantiate(level1DirectionalLinesPrefab);
				if (GlobalUtility.gameMode.Equals (GameModes.Race)) {
					if(_raceModeDirLines == null) _raceModeDirLines = (GameObject) Instantiate(raceModeDirectionalLinesPrefab);
				}
			}
		}
	}

	/// <summary>
	/// Destroys whichever arrow sets were created.
	/// </summary>
	public void DestroyYellowArrows()
	{
		if (_level1DirLines != null) Destroy (_level1DirLines);
		if (_level2DirLines != null) Destroy (_level2DirLines);
		if (_raceModeDirLines != null) Destroy (_raceModeDirLines);
		
	}
	
	/// <summary>
	/// A difficulty change sets a single random wind value rather than the continuous wind loop,
	/// then refreshes level details.
	/// </summary>
	private void ChangeLevelDifficulty ()
	{
		SetWindDirectionOnce ();
		updateLevelDetails ();
	}
	
	/// <summary>
	/// Restarts the continuous wind loop for every difficulty except Difficult, which gets zero
	/// wind.
	/// </summary>
	private void SetWindDirectionContinues ()
	{
		StopCoroutine ("RandomizeAirFrequency");
		if (currentDifficulty != Difficulty.Difficult) {
			StartCoroutine ("RandomizeAirFrequency");
		} else {
			StopCoroutine ("SmoothLerpWindDirections");
			windDirection = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Stops the wind loops, zeroes the wind, and sets a fixed x value for the current difficulty.
	/// </summary>
	private void SetWindDirectionOnce ()
	{
		StopCoroutine ("RandomizeAirFrequency");
		StopCoroutine ("SmoothLerpWindDirections");
		windDirection = Vector3.zero;
		windDirection.x = GetRandomWindVectorThreshold ();
	}

	/// <summary>
	/// MoreDifficult draws from -0.25 to 0.25 and MostDifficult from -0.5 to 0.5. It redraws until
	/// the value differs from the last one stored in GlobalUtility. Every other difficulty returns
	/// 0.
	/// </summary>
	float GetRandomWindVectorThreshold ()
	{
		float thresh = 0f;
		float val = 0f;
		switch(currentDifficulty){
		case Difficulty.Difficult:
			StopCoroutine ("RandomizeAirFrequency");
			break;
		case Difficulty.MoreDifficult:
			thresh = .25f;
			break;
		case Difficulty.MostDifficult:
			thresh = .5f;
			break;
		default:
			break;
		}
		if(currentDifficulty  == Difficulty.MoreDifficult || currentDifficulty  == Difficulty.MostDifficult){
			val = Random.Range (thresh * -1, thresh);
			while(val == GlobalUtility.lastWindFactor)
				val = Random.Range (thresh * -1, thresh);
			GlobalUtility.lastWindFactor = val;
		}
		
		return val;
	}

	/// <summary>
	/// Loads the given scene index without showing the loading screen.
	/// </summary>
	public void LoadThisLevelAsync (int LevelNo)
	{
		StartCoroutine (LoadSceneAsync (LevelNo));
	}
	
}//class
