/*
 * Runs the player in a lane-steering run. It handles left and right steering from button presses,
 * a scaled-up jump, crashes and revives, a score that counts seconds, and four colored wax pickups
 * that add points, an extra life, a speed boost or a double-points window. Control comes in
 * through Unity callbacks and public UI handlers. PlayerWaxCollider forwards wax contacts to
 * PickUpCollidedWax, which goes through PickUpWax to one coroutine per color. Several members
 * share state: the static isGameOver and score, canDie with _redPowerCount for the extra life,
 * canDoublesThePoint with doublePointsTimer, and _speedReset, which a yellow pickup arms and a
 * revive fires. A crash either revives through StartAgain or ends the run and shows the summary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerMovement : MonoBehaviour {

	/// <summary>
	/// Update, jumping and steering all stop while it is true; Start clears it for each round,
	/// StartAgain after a revive.
	/// </summary>
	public static bool isGameOver;
	/// <summary>
	/// Holds the pending undo of a yellow-wax speed boost; only StartAgain invokes it, and
	/// ResetSpeed clears it again.
	/// </summary>
	private delegate void SpeedReset ();
	public Animator playerAnimator;
	public bool canJump;
	public BoxCollider2D playerCollider;
	public BoxCollider2D playerWaxCollider;
	public Sprite[] playerSprites;
	public SpriteRenderer playerSprite;
	/// <summary>
	/// Indexed by the static currentPlayer; each entry supplies name-searched sprites, a collider
	/// offset and the sprite shown while an extra life is held.
	/// </summary>
	public List<BonusPlayer> players;
	public GameObject musicParticles;
	public int yellowWaxPoints;
	public int blueWaxPoints;
	public int RedWaxPoints;
	public int GreenWaxPoints;
	public ParticleSystem snowParticle;
	public ParticleSystem powerParticle;
	public Transform jumpButton;
	public GameObject leftPressedSprite;
	public GameObject rightPressedSprite;
	public GameObject playObject;
	public GameObject pauseObject;
	public GameObject pauseMessage;
	public UILabel blueWaxCountLable;
	public UILabel redWaxCountLable;
	public UILabel yellowWaxCountLable;
	public UILabel greenWaxCountLable;
	public GameObject summary;
	public UILabel totalScoreInSummary;
	public UILabel bonusScoreInSummary;
	public UILabel timeValue;
	public UILabel waxPointsCount;
	public GameObject racemodeMsgInSummary;
	public GameObject pauseButton;
	public bool isBlueWaxCollected;
	public UILabel powerTimer;
	public GameObject powerTimerParent;
	public UILabel powerTimerParentLabel;
	private Color powerTimerColor;
	public GameObject restartButton;
	public GameObject mainMenuButton;
	public GameObject loadingScreen;
	public UISlider loadingProgress;
	public UILabel pointPopupLabel;
	public UITexture lifeSprite;
	public GameObject questionPanel;
	public TweenScale multiplierBoxAnimation;
	public GameObject pausePanel;
	public GameObject confirmationPanel;
	public GameObject confirmResetPanel;
	public LoaderView loaderInstance;
	/// <summary>
	/// Sum of pickup points, doubled inside the green window; at a final crash it is added to score
	/// to give bonusRoundPoints.
	/// </summary>
	private int _waxPoints;
	private int bonusRoundPoints;
	private Vector3 targetScale;
	/// <summary>
	/// Static count of whole seconds survived, raised once per second by ScoreCount and zeroed in
	/// Start.
	/// </summary>
	private static int score;
	private float startTime;
	/// <summary>
	/// Reference time for TimeCaluclation, which computes the remaining window as 10 - (Time.time -
	/// doublePointsTimer).
	/// </summary>
	private float doublePointsTimer;
	public bool canDie;
	private bool canWalkThruRock;
	private bool canDoublesThePoint;
	private int timeRemainForPower;
	private bool isPaused;
	private VCDPadBase dpad;
	/// <summary>
	/// -1 for left, 0 for straight, 1 for right; PlayerSideMovement multiplies it into the sideways
	/// speed.
	/// </summary>
	private int direction;
	private bool _isLeftPressed;
	private bool _isRightPressed;
	private SpeedReset _speedReset;
	internal int _blueWaxCount;
	internal int _redWaxCount;
	internal int _greenWaxCount;
	internal int _yellowWaxCount;
	internal int _blueWaxDoubleCount;
	internal int _redWaxDoubleCount;
	internal int _greenWaxDoubleCount;
	internal int _yellowWaxDoubleCount;
	/// <summary>
	/// WaxPickUpBlue sets this to 1 and each revive decrements it; reaching 0 makes the player
	/// mortal again.
	/// </summary>
	private int _bluePowerCount;
	private int _redPowerCount;
	private AudioSource bonusRoundMusic;
	private Transform thisTransform;
	private bool _summaryShown;
	private float bonusRoundMusicPitchThreshold = 1.25f;

	/// <summary>
	/// The setter ignores its value; the score changes only through the static field.
	/// </summary>
	public string SCORE
	{
		get{ return score.ToString ();}
		set{ }
	}
	public int TimeScore 
	{
		get {return score;}
		set{ }
	}

    /// <summary>
    /// Static, so it survives scene reloads; each Awake advances it by one and wraps, cycling the
    /// characters round by round.
    /// </summary>
    public static int currentPlayer=-1;

    void Awake()
    {

        // Pausing sets timeScale to 0, so this makes the new scene run even if it was entered
        // while frozen.
        Time.timeScale = 1;

        StartCoroutine(SoundLoader());
        SetDeviceDependentTargetFPS();
        thisTransform = transform;
		if (SoundManager.instance != null) {
			bonusRoundMusic = SoundManager.instance.BonusRoundMusicPlay ().GetComponent<AudioSource> ();
					
					}
        setCurrentPlayer();
        

    }

    void setCurrentPlayer()
    {


        // With three players the values go -1→0 on the first load, then 1, 2 and back to 0.
        currentPlayer++;
        if (currentPlayer >= players.Count)
        { 
            currentPlayer = 0; 
        }

        playerSprite.sprite =players[currentPlayer].sprites[GetSpriteId ("Straight")];
        musicParticles.SetActive(false);
        // Only the character at index 1 shows the music particles.
        if (currentPlayer == 1)
            musicParticles.SetActive(true);
        
        // Both the crash collider and the wax collider take the character's offset so they stay
        // aligned with its sprite.
        playerCollider.offset = players[currentPlayer].colliderOffset;
        playerWaxCollider.offset = players[currentPlayer].colliderOffset;

    }

    void OnEnable()
    {
        if (GlobalUtility.currentLevel == 4)
        {
            loaderInstance.needToChangeText = true;
        }
        powerTimerColor = Color.white;
        AdMobMangerNew.instance.HideRectBanner();
        

    }

	void Start () {

		AdMobMangerNew.instance.ShowBanner ();
        if (GlobalUtility.currentLevel == 4)
        {
            Singleton<KamCordManager>.Instance.StartBonusRoundRecording();
            Singleton<CustomAdView>.Instance.LoadCustomAd();
        }
        // Start resets score and the game-over flag each time the scene loads, then ScoreCount
        // reschedules itself once per second.
        score = 0;
        isGameOver = false;
        snowParticle.GetComponent<Renderer>().sortingLayerName="SnowParticle";
        canJump = true;
        canDie = true;
        StartCoroutine (ScoreCount ());
        // The "000" format pads counts, so 7 shows as "007".
        blueWaxCountLable.text = _blueWaxCount.ToString("000");
        greenWaxCountLable.text = _greenWaxCount.ToString("000");
        redWaxCountLable.text = _redWaxCount.ToString("000");
        yellowWaxCountLable.text = _yellowWaxCount.ToString("000");
        GlobalUtility.redWaxCount = _redWaxCount;


    }


	void Update () 
	{
		if(!isGameOver)
		{
			PlayerSideMovement();
			if(canDoublesThePoint)
				TimeCaluclation ();
		}
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		// With walk-through active and charges left, the obstacle's collider becomes a trigger and
		// the crash path is skipped; OnTriggerExit2D spends the charge when the player leaves it.
		if (canWalkThruRock && _bluePowerCount > 0 && other.collider.tag.Equals ("Obstacle")) 
		{
			other.collider.isTrigger = true;
			return;
				}
		// This also stops ScoreCount, which is why the revive branch below starts it again.
		StopAllCoroutines ();
		playerCollider.enabled = false;
        playerSprite.sprite = players[currentPlayer].sprites[GetSpriteId("Crash")];
		isGameOver = true;
		if (SoundManager.instance != null) {
			SoundManager.instance.AbeCrashFXPlay ();
				}
        snowParticle.gameObject.SetActive(false);
        musicParticles.SetActive(false);
		// canDie is false while an extra life from blue wax is held, so the crash becomes a revive
		// instead of the end of the run.
		if (!canDie) {

			DecreseMusicPitch();
			StartCoroutine (StartAgain ());
            StartCoroutine(ScoreCount());
			
		}else{
            summary.GetComponent<GameStateView>().SetStats();
            // For example, 90 seconds survived plus 250 wax points gives 340.
            bonusRoundPoints = score + _waxPoints;
			// Only levels 1 and 2 add to the stored level totals; any other level adds nothing to
			// them.
			if(GlobalUtility.currentLevel== 1)
				GlobalUtility.level1Score += bonusRoundPoints;
			if(GlobalUtility.currentLevel== 2)
				GlobalUtility.level2Score += bonusRoundPoints;

			DataManager.instance.SetLevelScoreNcliffTime();
            totalScoreInSummary.text = (GlobalUtility.level1Score + GlobalUtility.level2Score).ToString("00000000");
			bonusScoreInSummary.text = bonusRoundPoints.ToString("0000");
			// Sets the resting 0.2 scale that the jump returns to.
			thisTransform.localScale = Vector3.one * 0.2f;
			AdMobMangerNew.instance.HideBanner();
			StartCoroutine (ShowSummary ());
		}

	}
	void OnTriggerExit2D(Collider2D other) 
	{
		if (other.CompareTag("Obstacle") && _bluePowerCount > 0)
		{
			_bluePowerCount--;
			if (_bluePowerCount == 0)
			{
				canWalkThruRock = false;
					}
		}
	}

	void OnApplicationFocus (bool focusStatus)
	{
		// Pauses when focus is lost, unless a load is under way or the game is already paused.
		if (!loadingScreen.activeSelf && !focusStatus && !isPaused) {
			isPaused = false;
			OnPause ();
			pauseButton.SetActive (true);
				
				}
	}

	public void ShowLastRecordedVideo()
	{
		Singleton<KamCordManager>.Instance.ShowRecordedVideo ();
	}


	void OnTriggerEnter2D(Collider2D other)
	{

	}

	/// <summary>
	/// Called from PlayerWaxCollider's trigger; obstacles are filtered out so only pickups reach
	/// PickUpWax.
	/// </summary>
	public void PickUpCollidedWax(Collider2D other)
	{
		if (other.CompareTag ("Obstacle"))
			return;
		StartCoroutine (PickUpWax (other));
	}

	void ResetSpeed()
	{
		// Undoes the +3 from WaxPickUpYellow; clearing the delegate keeps a later revive from
		// subtracting again.
		TrackMovement.instance.speed -= 3;
		_speedReset = null;
	}
	void IncreseMusicPitch()
	{
		if (bonusRoundMusic.pitch < bonusRoundMusicPitchThreshold) {
			bonusRoundMusic.pitch += 0.05f;
				}
	}

	/// <summary>
	/// Each revive lowers the music pitch by 0.05 while it is above 1.
	/// </summary>
	void DecreseMusicPitch()
	{
		if (bonusRoundMusic.pitch > 1f) {
			bonusRoundMusic.pitch -= 0.05f;
				}
	}
	/// <summary>
	/// Outside level 4 it passes the red wax count on, switches to race mode and loads scene 1; in
	/// level 4 it shows the restart and main menu buttons instead.
	/// </summary>
	public void LoadNewLevel()
	{
		_summaryShown = true;
		if (GlobalUtility.currentLevel != 4) 
		{
			GlobalUtility.redWaxCount = _redWaxCount;
			GlobalUtility.gameMode = GameModes.Race;
			CurrentGameState.gameMode = GameModes.Race;
			StartCoroutine (LoadSceneAsync (1));
				} 
		else 
		{
			restartButton.SetActive (true);
			mainMenuButton.SetActive (true);
				}
	}

	public void OnJump()
	{
		
		// Clearing canJump blocks a second jump until landing; starting Jump by name lets
		// StartAgain stop it with StopCoroutine("Jump").
		if (canJump &&!isGameOver && !isPaused) {
			canJump = false;
			StartCoroutine ("Jump");
			if(SoundManager.instance != null){
				SoundManager.instance.AbeJumpFXPlay();
			}
		}
	}

	public void OnLeftPress()
	{
		if (!isGameOver && !isPaused) {
			_isLeftPressed = true;
			direction = -1;
			leftPressedSprite.SetActive (true);
			// The tilted sprite is only set on the ground, so the jump sprite stays during a jump.
			if (canJump) {
                playerSprite.sprite = players[currentPlayer].sprites[GetSpriteId("Left")];
            }
            // Holding both buttons cancels out to straight.
            if (_isRightPressed) {
				SetStraight();
			}
		}
	}

	public void OnRightPress()
	{
		if (!isGameOver && !isPaused) {
			_isRightPressed = true;
			direction = 1;
			rightPressedSprite.SetActive (true);
			if (canJump) {
                playerSprite.sprite = players[currentPlayer].sprites[GetSpriteId("Right")];
            }
			if (_isLeftPressed) {
			SetStraight ();
			}
		}
	}
	public void OnLeftRelease()
	{
		leftPressedSprite.SetActive (false);
        _isLeftPressed = false;
        SetStraight();
		// If the other button is still held, its press is applied again so steering follows the
		// remaining button.
		if (_isRightPressed) {
			OnRightPress ();		
			}
		
	}
	public void OnRightRelease()
	{
		rightPressedSprite.SetActive (false);
        _isRightPressed = false;
        SetStraight();
        if (_isLeftPressed) {
			OnLeftPress ();
			}
	}

	public void SetStraight()
	{
		if (!isGameOver) {
			direction = 0;
			if(canJump)
                playerSprite.sprite = players[currentPlayer].sprites[GetSpriteId("Straight")];
        }
	}

	public void RestartLevel()
	{
		// Reloading the current scene runs Awake again, which also moves on to the next character.
		StartCoroutine (LoadSceneAsync (Application.loadedLevel));
	}
	public void BackToMainLevel()
	{
		isGameOver = true;
		StartCoroutine (LoadSceneAsync (0));
	}

	public void OnMainMenuButtonClick()
	{
		confirmationPanel.SetActive (true);
	}
	
	public void OnQuitCancelButtonClick()
	{
		confirmationPanel.SetActive (false);
	}

	public void ResetGame()
	{
		confirmResetPanel.SetActive (true);
	}

	public void OnConfirmReset()
	{
        // Level 4 loads scene 2 directly; other levels reset progress first.
        if (GlobalUtility.currentLevel == 4)
        {
            loadingScreen.SetActive(true);
            Application.LoadLevel(2);
        }
        else
        {
            // If any step throws, the rest are skipped and the exception is swallowed, but finally
            // still loads scene 1.
            try
            {
                DataManager.instance.StartOverLevel(GameManager.Instance.CurrentLevel);
                HuckItCharacterControllerNew.instance.CanLiveTutorialBeingShow = true;
                GlobalUtility.videoNumber = 0;
                GlobalUtility.isLastStepOfTutorial = false;
                GlobalUtility.firstTimeBonusHelpIsShown = false;
                GlobalUtility.needToShowTutorialVideo = true;
                SoundManager.instance.MainMenuForwardButtonSFXPlay();
                GlobalUtility.isGameProgressLoaded = false;
                GameManager.Instance.loadingScreen.SetActive(true);
            }
            catch
            {
            }
            finally
            {
                Application.LoadLevel(1);
            }
        }
	}
	public void OnDeclineReset()
	{
		confirmResetPanel.SetActive (false);
	}

	/// <summary>
	/// Toggles pause. With timeScale at 0, deltaTime movement and every WaitForSeconds coroutine
	/// freeze until resumed.
	/// </summary>
	public void OnPause()
	{
		if(isPaused)
		{
			pauseMessage.SetActive (false);
			Time.timeScale = 1;
			playObject.SetActive(false);
			pauseObject.SetActive (true);
			isPaused = false;
			pausePanel.SetActive (false);
			// The banner comes back only if the run is still going.
			if(!isGameOver)
				AdMobMangerNew.instance.ShowBanner();
			confirmationPanel.SetActive (false);

            SoundManager.instance.ResumeCountDown();
			SoundManager.instance.TurnOnSFXVolume();
            

		}else{
			AdMobMangerNew.instance.HideBanner();
			pauseMessage.SetActive (true);
			Time.timeScale = 0;
			pauseObject.SetActive(false);
			
			playObject.SetActive(true);
			isPaused = true;
			pausePanel.SetActive (true);
            if(AudioController.IsPlaying("CountDownTimer"))
                SoundManager.instance.PauseCountDown();
			SoundManager.instance.TurnOffSFXVolume();
			
		}
	}

	public void OnQuestionButtonClick()
	{
		// Uses the same isPaused flag and timeScale as OnPause; HideQuestionPanel reverses both.
		if (!isPaused) {
			AdMobMangerNew.instance.HideBanner();
			questionPanel.SetActive (true);
			isPaused = true;
			Time.timeScale = 0;
			
		}
        if (AudioController.IsPlaying("CountDownTimer"))
            SoundManager.instance.PauseCountDown();
    }

	public void HideQuestionPanel()
	{
		AdMobMangerNew.instance.ShowBanner();
		Time.timeScale = 1;
		isPaused = false;
		questionPanel.SetActive (false);
        SoundManager.instance.ResumeCountDown();

    }

	void SetDeviceDependentTargetFPS()
	{
		// The iPhone branch leaves the platform's default frame rate.
		if (Application.platform == RuntimePlatform.Android) {
			Application.targetFrameRate = 60;
				} 
		else if (Application.platform == RuntimePlatform.IPhonePlayer) {

				} 
		else {
			Application.targetFrameRate = 60;
			}
	}

	void TimeCaluclation()
	{
		// The cast truncates: with doublePointsTimer at 100 and Time.time at 103.5, the result is
		// 10 - 3.5 = 6.5, shown as 6.
		timeRemainForPower = (int)(10 - (Time.time - doublePointsTimer));
		powerTimer.text = timeRemainForPower.ToString ();

		// Below 1 the window closes, and the label is hidden by setting its alpha to 0.
		if ( timeRemainForPower < 1) {
			timeRemainForPower = 0;
			canDoublesThePoint = false;
			powerTimerColor.a = 0;
			powerTimerParentLabel.color = powerTimerColor;
			powerTimerParent.transform.localScale = Vector3.one;
			multiplierBoxAnimation.enabled = false;
				}
		// Both bounds are strict on an int, so only a value of 2 turns the box's pulse on.
		if (timeRemainForPower < 3 && timeRemainForPower > 1) 
			{
				multiplierBoxAnimation.enabled = true;

			}
	}

	void PlayerSideMovement()
	{
		// Moves 5 units per second sideways, scaled by direction.
		thisTransform.Translate(Vector3.right * Time.deltaTime * direction * 5);
	}

    int GetSpriteId(string animationName)
    {
        // A linear search by sprite name; a missing name falls back to index 0.
        for (int i = 0; i < players[currentPlayer].sprites.Length; i++)
        {
            if (players[currentPlayer].sprites[i].name == animationName)
            {
                return i;

            }
        }
        return 0;
    }

    #region Points
    void PopupPoints(string points)
	{
		pointPopupLabel.text = points;
		pointPopupLabel.gameObject.SetActive (true);
		// Cancelling first gives each new popup a full second on screen.
		CancelInvoke ("HidePopupPoints");
		Invoke ("HidePopupPoints", 1f);
	}

	void HidePopupPoints()
	{
		pointPopupLabel.gameObject.SetActive (false);
	}

	IEnumerator ScoreCount()
	{
		yield return new WaitForSeconds (1);
		score++;
		// Shows minutes:seconds; for example, a score of 125 shows "02:05".
		timeValue.text = (score / 60).ToString ("00") + ":" + (score%60).ToString ("00");
		// Speed grows by twice the fixed step each second, which is 0.04 with Unity's default of
		// 0.02.
		TrackMovement.instance.speed += Time.fixedDeltaTime *2;
		// Every 50 seconds obstacleProbability rises by one, up to a value of 3.
		if ((score % 50 == 0) && (TrackMovement.instance.obstacleProbability < 3)) {
			TrackMovement.instance.obstacleProbability++;
				}
		if(!isGameOver)
		StartCoroutine (ScoreCount ());
	}
	#endregion

	IEnumerator PowerParticles()
	{
		powerParticle.Play ();
		yield return new WaitForSeconds (0.5f);
	}

	#region Coroutines
	/// <summary>
	/// The revive hides the extra-life sprite and waits a second. It then restores pose and scale,
	/// spends the life, fires any pending speed reset, and blinks for two seconds while the crash
	/// collider, turned off by the crash, stays off.
	/// </summary>
	IEnumerator StartAgain()
	{
        players[currentPlayer].playerInstanceSprite.SetActive(false);
        direction = 0;
		StopCoroutine ("Jump");
		yield return new WaitForSeconds (1);
		thisTransform.rotation = Quaternion.identity;
		_redPowerCount--;
		// Blue wax set _redPowerCount to 1, so a single revive makes the player mortal again.
		if(_redPowerCount == 0)
		canDie = true;
        playerSprite.sprite = players[currentPlayer].sprites [GetSpriteId ("Straight")];
        thisTransform.localScale = new Vector3 (0.2f, 0.2f, 1f);
		canJump = true;
		isGameOver = false;
        snowParticle.gameObject.SetActive(true);
        if (currentPlayer == 1)
            musicParticles.gameObject.SetActive(true);

        if (_speedReset != null) {
			_speedReset();
				}
		playerAnimator.SetTrigger ("Blink");
		yield return new WaitForSeconds (2);
		playerAnimator.SetTrigger ("Normal");
		// If a jump started during the blink, canJump is false and Jump turns the collider back on
		// itself when it lands.
		if(canJump)
			playerCollider.enabled = true;

	}

	/// <summary>
	/// The first loop grows the scale toward 0.4 in about half a second, because the timer advances
	/// at twice deltaTime. Lerping from the current scale with a rising t eases the motion out. The
	/// second loop shrinks back, and once 0.3 is passed it lands: it restores the sprite, colliders
	/// and canJump and forces the timer to 1 to leave the loop.
	/// </summary>
	IEnumerator Jump()
	{
        playerSprite.sprite = players[currentPlayer].sprites[GetSpriteId("Jump")];
		playerCollider.enabled = false;
		playerWaxCollider.enabled = false;
		targetScale = new Vector3 (0.4f, 0.4f , 1);
		float timer = 0;
		while (timer < 1) {
			timer += Time.deltaTime *2 ;
			thisTransform.localScale = Vector3.Lerp (thisTransform.localScale, targetScale, timer);
			yield return 0;
				}

		timer = 0;
		targetScale = new Vector3 (0.2f, 0.2f , 1);
		while (timer < 1) {
			timer += Time.deltaTime;
			thisTransform.localScale = Vector3.Lerp (thisTransform.localScale, targetScale, timer);
			if (timer > 0.3f) {
                playerSprite.sprite = players[currentPlayer].sprites[GetSpriteId("Straight")];
                timer = 1;
				canJump = true;
				playerCollider.enabled = true;
				playerWaxCollider.enabled = true;
				
			}
			yield return 0;
			
		}
	}

	IEnumerator ShowSummary()
	{
		// Level 4 waits an extra second, stops the recording and, for character 2, shows an
		// interstitial.
		if (GlobalUtility.currentLevel == 4) {
			yield return new WaitForSeconds(1);
			Singleton<KamCordManager>.Instance.StopBonusRoundRecording();
			if(currentPlayer == 2)
				AdMobMangerNew.instance.ShowInterstitial ();
				}
		yield return new WaitForSeconds(2);
		summary.SetActive (true);
		if(GlobalUtility.currentLevel == 4)
		racemodeMsgInSummary.SetActive (false);
		if (SoundManager.instance != null) {
			SoundManager.instance.BonusRoundMusicStop(5.0f);
				}
	}
	#endregion

	#region Post
	/// <summary>
	/// Sends the combined level score, the stored ID and the total cliff time as escaped query
	/// parameters, then prints the response.
	/// </summary>
	IEnumerator PostScore()
	{
		string url = GlobalUtility.GetHostName (false) + "post_score.php?" +
				"game_mode=" + 1 + "&" +
				"score=" + WWW.EscapeURL ((GlobalUtility.level1Score + GlobalUtility.level2Score).ToString ()) + "&" +
				"userid=" + WWW.EscapeURL (PlayerPrefs.GetString ("ID", string.Empty)) + "&" +
				"score_time=" + WWW.EscapeURL (GlobalUtility.TotalCliffTime.ToString ());
		
		WWW postScore = new WWW (url);
		yield return postScore;
		print (postScore.text);
	}
	#endregion

	IEnumerator LoadSceneAsync(int levelNo)
	{
		// The first yield lets the UI height change apply before the loading screen appears.
		UIManager.Instance.GetComponent<UIRoot> ().manualHeight = 1080;
		yield return 0;
		loadingScreen.SetActive (true);
		
		
		// WaitForSeconds runs on scaled time, so with timeScale still 0 from a pause the wait
		// below would never end.
		Time.timeScale = 1;
		yield return new WaitForSeconds (1);
		AsyncOperation async = Application.LoadLevelAsync (levelNo);
		while (!async.isDone) {
			// Unity's async progress stops at 0.9 until the scene activates, so adding 0.1 lets
			// the bar reach full.
			loadingProgress.value = async.progress+0.1f;
			yield return 0;
				}
		yield return async;
	}

	IEnumerator SoundLoader()
	{
		// Plays the crash and pickup effects with the SFX category muted, stops them after a
		// second, then restores the saved volume (0.9 by default).
		AudioController.SetCategoryVolume ("SFX", 0);
		SoundManager.instance.AbeCrashFXPlay ();
		SoundManager.instance.WaxPickupPlay ();
		SoundManager.instance.WaxPickupPlay ();
		yield return new WaitForSeconds (1);
		AudioController.Stop ("AbeCrash");
		AudioController.Stop ("WaxPickup");
		AudioController.SetCategoryVolume ("SFX", PlayerPrefs.GetFloat ("SoundFXVolume", 0.9f));
	}

	#region WaxCollection

	IEnumerator WaxPickUpGreen()
	{
		// The label and counter update first; the point total waits a frame.
		_greenWaxCount++;
		greenWaxCountLable.text = _greenWaxCount.ToString("000");
		yield return 0;
		multiplierBoxAnimation.enabled = false;
		powerTimerColor.a = 1;
		powerTimerParentLabel.color = powerTimerColor;
		
		powerTimer.transform.localScale = Vector3.one;
		yield return 0;
		// Doubling is checked before the window is set, so the green wax that opens a window is
		// not doubled, but ones collected inside it are.
		if (canDoublesThePoint) {

			_greenWaxDoubleCount++;
			_waxPoints += GreenWaxPoints * 2;
			PopupPoints (GreenWaxPoints * 2 + " points");
			yield return 0;
				} 
		else {

			_waxPoints += GreenWaxPoints;
			PopupPoints (GreenWaxPoints + " points");
			yield return 0;
			}
		canDoublesThePoint = true;
		
		// Leftover time carries over: collected with 4 seconds left at time 50, the timer becomes
		// 54, and the next calculation gives 10 - (50 - 54) = 14. With no window running the value
		// is 0, so the window is a fresh 10 seconds.
		doublePointsTimer = Time.time + timeRemainForPower;
		
		yield return 0;
		
		if (SoundManager.instance != null) {
			SoundManager.instance.WaxPickupPlay ();
				}
		yield return 0;

	}


	IEnumerator WaxPickUpBlue()
	{
		_blueWaxCount++;
		// This is set on every blue pickup, even when an extra life is already held.
		_redPowerCount =1;
		blueWaxCountLable.text = _blueWaxCount.ToString("000");
			
		
		yield return 0;
		if (canDoublesThePoint) {
			_blueWaxDoubleCount++;
			
			if(canDie)
			PopupPoints (blueWaxPoints * 2 +" points & 1 extra life!");
			else
				PopupPoints (blueWaxPoints * 2 +" points!");
			yield return 0;
			_waxPoints += blueWaxPoints * 2;
				} 
			else {
			
			if(canDie)
			PopupPoints (blueWaxPoints +" points & 1 extra life!");
			else
				PopupPoints (blueWaxPoints +" points!");
			yield return 0;
			_waxPoints += blueWaxPoints;
			}
			
		yield return 0;

		// Grants the extra life only if none is held; canDie false routes the next crash to
		// StartAgain.
		if (canDie) {
			canDie = false;
            players[currentPlayer].playerInstanceSprite.SetActive(true);
            isBlueWaxCollected = true;

				}
		yield return 0;
		if (SoundManager.instance != null) {
			SoundManager.instance.WaxPickupPlay ();
				}
		yield return 0;
	}

	IEnumerator WaxPickUpRed()
	{
		// This count reaches race mode through GlobalUtility.redWaxCount, set in Start and in
		// LoadNewLevel.
		_redWaxCount++;
        redWaxCountLable.text = _redWaxCount.ToString("000");

		
		yield return 0;
		if (canDoublesThePoint) {
			_redWaxDoubleCount++;
			_waxPoints += RedWaxPoints * 2;
			PopupPoints(RedWaxPoints * 2 +" points & 1 turbo for racemode");

			yield return 0;
				} 
		else {
			_waxPoints += RedWaxPoints;
			
			PopupPoints (RedWaxPoints +" points & 1 turbo for racemode");
			yield return 0;
				}

		if (SoundManager.instance != null) {
			SoundManager.instance.WaxPickupPlay ();
				}
		yield return 0;
		
	}
	
	IEnumerator WaxPickUpYellow()
	{
		_yellowWaxCount++;
        yellowWaxCountLable.text = _yellowWaxCount.ToString("000");

		
		// The +3 applies at once; only the next revive undoes it through _speedReset.
		_speedReset = new SpeedReset (ResetSpeed);
		TrackMovement.instance.speed += 3;
		yield return 0;
		if (canDoublesThePoint) 
		{

			_yellowWaxDoubleCount++;
			_waxPoints += yellowWaxPoints * 2;
			PopupPoints (yellowWaxPoints * 2+" points");

		
				} 
			else 
			{
			_waxPoints += yellowWaxPoints;

			PopupPoints (yellowWaxPoints + " points");

				}

		
		
		yield return 0;
		if (SoundManager.instance != null) {
			SoundManager.instance.WaxPickupPlay ();
				}
		yield return 0;
	}

	IEnumerator PickUpWax(Collider2D other)
	{
		// Each color waits for its own coroutine to finish before the total label is refreshed.
		if (other.CompareTag ("BlueWax")) {
			powerParticle.Play ();
			yield return StartCoroutine (WaxPickUpBlue ());
				}
		else if (other.CompareTag ("GreenWax")) 
		{
			powerParticle.Play ();
			yield return StartCoroutine (WaxPickUpGreen ());
				}
		else if (other.CompareTag ("RedWax")) 
		{
			powerParticle.Play ();
			yield return StartCoroutine (WaxPickUpRed ());
				}
		else if (other.CompareTag ("YellowWax")) 
		{
			powerParticle.Play ();
			yield return StartCoroutine (WaxPickUpYellow ());
				}
		
		waxPointsCount.text = _waxPoints.ToString ("0000");
		yield return 0;
		
		// Only objects the BonusRound pool reports as spawned are despawned; others are left in
		// place.
		if (PoolManager.Pools ["BonusRound"].IsSpawned (other.transform)) {
			PoolManager.Pools ["BonusRound"].Despawn (other.transform);
				}
		
	}
	#endregion
}
