/*
 * Shows the end-of-level results panel for three kinds of level (cliff jump, race and bonus) and
 * counts the scores up on screen. SetStats picks the matching Set*Stats method, which writes the
 * start values into the labels. Enabling the object starts the matching Animate* coroutine, which
 * waits 0.5 s and then reads the total and level scores back from the label text with int.Parse.
 * So those labels must already hold plain integers by then. Each coroutine lerps the labels toward
 * their targets once per frame while the point-count sound plays, then reveals the next or restart
 * button.
 */
using UnityEngine;
using System.Collections;

public class GameStateView : MonoBehaviour
{
	public UILabel levelNameLabel;
	public UILabel tierNameLabel;
	public UILabel scoreTextLable;
	public UILabel levelScoreLabel;
	public UILabel timeTextLabel;
	public UILabel trickLabel;
	public UILabel trickTextLabel;
	public GameObject nextButton;
	public GameObject restartButton;
	public GameObject nextButtonRacemode;
	#region Bonus props
	
	public UILabel redWexLable;
	
	public UILabel blueWexLable;
	
	public UILabel yelloWexLable;
	
	public UILabel greenWexLable;
	
	public UILabel redWexScoreLable;
	
	public UILabel blueWexScoreLable;
	
	public UILabel yelloWexScoreLable;
	
	public UILabel greenWexScoreLable;
	
	public GameObject[] difficultySprites;
	
	public bool isBonusLevel;
	
	public PlayerMovement playerMovement;
	#endregion

	public AdMobAdView adMobAdView;

	public GameObject shareButton;

	private int score;
	private int inAirMovementPoints;
	private float racemodeTimeInSec;
	

	void Start(){
		// The share button is optional; when it is assigned it is shown only on level 4 and hidden
		// on every other level.
		if (shareButton != null) {
			if(GlobalUtility.currentLevel == 4 ){
				shareButton.SetActive(true);
			} else {
				shareButton.SetActive(false);
			}
		}
	}

	void OnEnable () {
		// The coroutine picked here must match the Set*Stats call from SetStats, because it builds
		// on the label text that call wrote. In cliff or race mode, any other game mode starts no
		// coroutine.
		if (!isBonusLevel) {
			if(GameManager.Instance.gameMode == GameModes.CliffJump) {
				StartCoroutine(AnimateCliffStateScore(1f));
			} else if(GameManager.Instance.gameMode == GameModes.Race) {
				StartCoroutine(AnimateRaceStateScore(1f));
			}
		} else {
			StartCoroutine(AnimateBonusStateScore(1f));
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	#region Normal level stats
	public void SetStats(){
		if (!isBonusLevel) {
			if(GameManager.Instance.gameMode == GameModes.CliffJump) {
				
				SetCliffStats();
			} else {
				SetRaceStats();
			}
		} else {
			SetBonusStats();
		}
	}
	
	public void SetCliffStats(){
		// Any level other than 1 is labelled "Level 2".
		if (GlobalUtility.currentLevel == 1) {
			levelNameLabel.text = "Level 1";
		} else {
			levelNameLabel.text = "Level 2";
		}
		
		tierNameLabel.text = "Tier " + GameManager.Instance.CurrentTier;
		
		score = GameManager.Instance.TotalPoints + (GameManager.Instance.currentPoints - GameManager.Instance.inAirMovementPoints);

		// The total label starts at the points gathered before this level. The animation adds this
		// level's points on top of that value.
		scoreTextLable.text = GameManager.Instance.TotalPoints.ToString();
		levelScoreLabel.text = "0";
		// Elapsed time is skiCliffTime minus tempCliffRoundTime, in seconds. For example, 125 s
		// gives 2 minutes and shows "02:05".
		int timeInMin = (int) ((InGameView.instance.skiCliffTime - InGameView.instance.tempCliffRoundTime) / 60f);
		if(timeInMin < 60) {
			timeTextLabel.text = timeInMin.ToString("00") + ":" + ((int) ((InGameView.instance.skiCliffTime - InGameView.instance.tempCliffRoundTime)% 60f)).ToString("00");
		} else {
			// From one hour up, the format changes to hours:minutes. For example, 3720 s is 62
			// minutes and shows "01:02".
			int timeInHour = timeInMin / 60;
			timeTextLabel.text = timeInHour.ToString("00") + ":" + (timeInMin % 60).ToString("00");
		}

		// difficultySprites needs at least three entries. Any difficulty other than Beginner or
		// Intermediate turns on the third one.
		if (GameManager.Instance.difficulty == Difficulty.Beginner) {
			difficultySprites[0].SetActive(true);
		} else if(GameManager.Instance.difficulty == Difficulty.Intermediate) {
			difficultySprites[1].SetActive(true);
		} else {
			difficultySprites[2].SetActive(true);
		}

		trickLabel.text = GameManager.Instance.trickDetails + " :";
		trickTextLabel.text = "0";
	}

	IEnumerator AnimateCliffStateScore(float time){
		yield return new WaitForSeconds(0.5f);
		float i = 0.0f;
		float speed = 1f;
		// With time = 1 and speed = 1, the rate is 1 per second, so i reaches 1 after about one
		// second of frames. Mathf.Lerp clamps i to 1, so the last frame shows the exact target
		// even if i overshoots.
		float rate = (1.0f / time) * speed;

		// The value parsed here is the TotalPoints text that SetCliffStats wrote.
		int tempScore = int.Parse(scoreTextLable.text);
		SoundManager.instance.PlayPointCalc();
		while(i < 1.0f)
		{
			i += rate*Time.deltaTime;
			if (GameManager.Instance.difficulty > Difficulty.MostDifficult) {
				// Difficulty values above 2 leave out the weather-times-zone term, so only tier
				// points times trick points are counted; at 2 or below both terms are added, and the
				// trick label still shows only the trick share.
				levelScoreLabel.text = ((int) Mathf.Lerp(0, GameManager.Instance._tierPoints * GameManager.Instance.inAirMovementPoints, i)).ToString();
				trickTextLabel.text = ((int) Mathf.Lerp(0, GameManager.Instance._tierPoints * GameManager.Instance.inAirMovementPoints, i)).ToString();
				scoreTextLable.text = ((int) Mathf.Lerp(tempScore, tempScore + GameManager.Instance._tierPoints * GameManager.Instance.inAirMovementPoints, i)).ToString();
			} else {
				levelScoreLabel.text = ((int) Mathf.Lerp(0, GameManager.Instance._whetherPoints * GameManager.Instance.zoneDiff + GameManager.Instance._tierPoints * GameManager.Instance.inAirMovementPoints, i)).ToString();
				trickTextLabel.text = ((int) Mathf.Lerp(0, GameManager.Instance._tierPoints * GameManager.Instance.inAirMovementPoints, i)).ToString();
				scoreTextLable.text = ((int) Mathf.Lerp(tempScore, tempScore + (GameManager.Instance._whetherPoints * GameManager.Instance.zoneDiff + GameManager.Instance._tierPoints * GameManager.Instance.inAirMovementPoints), i)).ToString();
			}
			yield return 0;
		}
		SoundManager.instance.StopPointCalc();
		yield return new WaitForSeconds(0.3f);
		// The short waits space out the end of the count, the screenshot, the garbage collection
		// call and the button reveal.
		InGameView.instance.TakeLavelScreenShot();

		yield return new WaitForSeconds(0.5f);
		InGameView.instance.CollectGC();

		yield return new WaitForSeconds(0.5f);

		// Level 4 gets a restart button instead of the next button.
		if (GlobalUtility.currentLevel == 4) {
			restartButton.SetActive(true);
		} else {
			nextButton.SetActive(true);
		}
	}

	//======================time attac mode ==================//

	public void SetRaceStats(){
		// The raw race time is kept as a float and printed as it is in the time label.
		racemodeTimeInSec = InGameView.instance.skiCliffTime;
		if (GlobalUtility.currentLevel == 1) {
			levelNameLabel.text = "Level 1";
		} else {
			levelNameLabel.text = "Level 2";
		}

		tierNameLabel.text = "Race mode";

		// The value is cached here because AnimateRaceStateScore uses this field, not the live
		// GameManager value.
		inAirMovementPoints = GameManager.Instance.inAirMovementPoints;

		score = GameManager.Instance.TotalPoints + (GameManager.Instance.currentPoints - inAirMovementPoints);
		// When currentPoints is 1 or less, the panel shows a fixed result straight away: the total
		// is shown one higher, the time line ends in "= 0" and the level score is 1. The race
		// coroutine then skips its counting.
		if (GameManager.Instance.currentPoints > 1) {
			scoreTextLable.text = GameManager.Instance.TotalPoints.ToString ();
		} else {
			scoreTextLable.text = (GameManager.Instance.TotalPoints + 1).ToString ();
		}
		levelScoreLabel.text = "0";
		if (GameManager.Instance.currentPoints > 1) {
			// The line ends with "= " so the coroutine can append the counted value each frame.
			timeTextLabel.text = 100 + " Sec - " + racemodeTimeInSec + " Sec = ";
		} else {
			timeTextLabel.text = 100 + " Sec - " + racemodeTimeInSec + " Sec = 0";
			levelScoreLabel.text = "1";
		}
		trickLabel.text = GameManager.Instance.trickDetails + " :";
		trickTextLabel.text = "0";
	}
	
	IEnumerator AnimateRaceStateScore(float time){
		yield return new WaitForSeconds(0.5f);
		float i = 0.0f;
		float speed = 1f;
		float rate = (1.0f / time) * speed;
		int tempScore = int.Parse (scoreTextLable.text);
		int levelScore;
		// The count runs only when there are more than 1 current points, the same test
		// SetRaceStats uses.
		if (GameManager.Instance.currentPoints > 1) 
		{
			SoundManager.instance.PlayPointCalc ();
			while (i < 1.0f) {
				i += rate * Time.deltaTime;
				// After a committed long jump, the first pass counts only currentPoints minus five
				// times the air points; the second pass adds the rest. For example, with 300
				// points and 20 air points, this pass counts to 200 and the trick pass adds 100,
				// so the total still rises by 300.
				if (HuckItCharacterControllerNew.instance.isLongJumpCommited) {
					timeTextLabel.text = 100 + " Sec - " + racemodeTimeInSec +
						" Sec = " + ((int)Mathf.Lerp (0, GameManager.Instance.currentPoints - inAirMovementPoints * 5, i)).ToString ();
					levelScoreLabel.text = ((int)Mathf.Lerp (0, GameManager.Instance.currentPoints - inAirMovementPoints * 5, i)).ToString ();
					scoreTextLable.text = ((int)Mathf.Lerp (tempScore, tempScore + (GameManager.Instance.currentPoints - inAirMovementPoints * 5), i)).ToString ();
				} else {
					timeTextLabel.text = 100 + " Sec - " + racemodeTimeInSec +
						" Sec = " + ((int)Mathf.Lerp (0, GameManager.Instance.currentPoints, i)).ToString ();
					levelScoreLabel.text = ((int)Mathf.Lerp (0, GameManager.Instance.currentPoints, i)).ToString ();
					scoreTextLable.text = ((int)Mathf.Lerp (tempScore, tempScore + GameManager.Instance.currentPoints, i)).ToString ();
				}
				yield return 0;
			}
			SoundManager.instance.StopPointCalc ();
		}
		yield return new WaitForSeconds(1f);
		
		if (HuckItCharacterControllerNew.instance.isLongJumpCommited && GameManager.Instance.currentPoints > 1) {
			i = 0f;
			// Both scores are re-read from the labels so the trick pass continues exactly where
			// the first pass stopped.
			tempScore = int.Parse (scoreTextLable.text);
			levelScore = int.Parse (levelScoreLabel.text);
			SoundManager.instance.PlayPointCalc ();
			while (i < 1.0f) {
				i += rate * Time.deltaTime;
				trickTextLabel.text = ((int)Mathf.Lerp (0, inAirMovementPoints * 5, i)).ToString ();
				levelScoreLabel.text = ((int)Mathf.Lerp (levelScore, levelScore + inAirMovementPoints * 5, i)).ToString ();
				scoreTextLable.text = ((int)Mathf.Lerp (tempScore, tempScore + inAirMovementPoints * 5, i)).ToString ();
				yield return 0;
			}
			SoundManager.instance.StopPointCalc ();
		}
		
		yield return new WaitForSeconds(0.8f);
		InGameView.instance.TakeLavelScreenShot();

		yield return new WaitForSeconds(0.5f);
		InGameView.instance.CollectGC();

		yield return new WaitForSeconds(2f);
		
		// Race mode always ends on its own next button, whatever the level number.
		nextButtonRacemode.SetActive(true);
	}
	#endregion
	#region bonusLevel
	
	public void SetBonusStats(){
		// The bonus total starts from the sum of the stored level 1 and level 2 scores.
		scoreTextLable.text = (GlobalUtility.level1Score + GlobalUtility.level2Score).ToString();
		levelScoreLabel.text = "0";
		timeTextLabel.text = "0 sec";
	}
	
	IEnumerator AnimateBonusStateScore(float time){
		yield return new WaitForSeconds(0.5f);
		float i = 0.0f;
		float speed = 1f;
		// Dividing time by 4 makes each wax colour count in about a quarter of time. With time =
		// 1, each colour takes about 0.25 s.
		float rate = (1.0f / (time/4)) * speed;
		// This flag starts the point-count sound at most once across all four colours, whichever
		// colour comes first.
		bool soundPlayed = false;
		int tempScore;
		int tempLevelScore;
		int waxPoint;
		if (playerMovement._redWaxCount > 0) {
			tempScore = int.Parse(scoreTextLable.text);
			tempLevelScore = int.Parse(levelScoreLabel.text);
			// Doubled pickups count twice. For example, 5 red with 2 doubled at 10 points each
			// gives 3×10 + 2×20 = 70. The per-colour label counts each pickup once at base points
			// and shows 50, while the level and total scores rise by 70.
			waxPoint = (playerMovement._redWaxCount - playerMovement._redWaxDoubleCount) * playerMovement.RedWaxPoints +
						playerMovement._redWaxDoubleCount * playerMovement.RedWaxPoints * 2;
			if (!soundPlayed) {
				SoundManager.instance.PlayPointCalc ();
				soundPlayed = true;
			}
			while(i < 1.0f)
			{
				i += rate*Time.deltaTime;
				// The "000.##" format zero-pads the integer count to three digits, so 7 shows as
				// "007".
				redWexLable.text = ((int) Mathf.Lerp(0, playerMovement._redWaxCount, i)).ToString("000.##");
				redWexScoreLable.text = "= " + ((int) Mathf.Lerp(0, playerMovement._redWaxCount * playerMovement.RedWaxPoints, i)).ToString();
				
				levelScoreLabel.text = ((int) Mathf.Lerp(tempLevelScore, tempLevelScore + waxPoint, i)).ToString();
				scoreTextLable.text = ((int) Mathf.Lerp(tempScore, tempScore + waxPoint, i)).ToString();
				
				yield return 0;
			}
		}
		
		// Each colour re-reads both scores from the labels, so it continues from the value the
		// previous colour reached. A colour with a count of 0 is skipped, and its labels keep
		// whatever text they had.
		if (playerMovement._blueWaxCount > 0) {
			i = 0f;
			tempLevelScore = int.Parse(levelScoreLabel.text);
			tempScore = int.Parse(scoreTextLable.text);
			waxPoint = (playerMovement._blueWaxCount - playerMovement._blueWaxDoubleCount) * playerMovement.blueWaxPoints +
						playerMovement._blueWaxDoubleCount * playerMovement.blueWaxPoints * 2;
			if (!soundPlayed) {
				SoundManager.instance.PlayPointCalc ();
				soundPlayed = true;
			}
			while(i < 1.0f)
			{
				i += rate*Time.deltaTime;
				blueWexLable.text = ((int) Mathf.Lerp(0, playerMovement._blueWaxCount, i)).ToString("000.##");
				blueWexScoreLable.text = "= " + ((int) Mathf.Lerp(0, playerMovement._blueWaxCount * playerMovement.blueWaxPoints, i)).ToString();
				
				levelScoreLabel.text = ((int) Mathf.Lerp(tempLevelScore, tempLevelScore + waxPoint, i)).ToString();
				scoreTextLable.text = ((int) Mathf.Lerp(tempScore, tempScore + waxPoint, i)).ToString();
				
				// updating score 
				yield return 0;
			}
		}
		
		if (playerMovement._yellowWaxCount > 0) {
			i = 0f;
			tempLevelScore = int.Parse(levelScoreLabel.text);
			tempScore = int.Parse(scoreTextLable.text);
			waxPoint = (playerMovement._yellowWaxCount - playerMovement._yellowWaxDoubleCount) * playerMovement.yellowWaxPoints +
						playerMovement._yellowWaxDoubleCount * playerMovement.yellowWaxPoints * 2;
			if (!soundPlayed) {
				SoundManager.instance.PlayPointCalc ();
				soundPlayed = true;
			}
			while(i < 1.0f)
			{
				i += rate*Time.deltaTime;
				yelloWexLable.text = ((int) Mathf.Lerp(0, playerMovement._yellowWaxCount, i)).ToString("000.##");
				yelloWexScoreLable.text = "= " + ((int) Mathf.Lerp(0, playerMovement._yellowWaxCount * playerMovement.yellowWaxPoints, i)).ToString();
				
				levelScoreLabel.text = ((int) Mathf.Lerp(tempLevelScore, tempLevelScore + waxPoint, i)).ToString();
				scoreTextLable.text = ((int) Mathf.Lerp(tempScore, tempScore + waxPoint, i)).ToString();
				
				yield return 0;
			}
		}
		
		if (playerMovement._greenWaxCount > 0) {
			i = 0f;
			tempLevelScore = int.Parse(levelScoreLabel.text);
			tempScore = int.Parse(scoreTextLable.text);
			waxPoint = (playerMovement._greenWaxCount - playerMovement._greenWaxDoubleCount) * playerMovement.GreenWaxPoints +
						playerMovement._greenWaxDoubleCount * playerMovement.GreenWaxPoints * 2;
			if (!soundPlayed) {
				SoundManager.instance.PlayPointCalc ();
				soundPlayed = true;
			}
			while(i < 1.0f)
			{
				i += rate*Time.deltaTime;
				greenWexLable.text = ((int) Mathf.Lerp(0, playerMovement._greenWaxCount, i)).ToString("000.##");
				greenWexScoreLable.text = "= " + ((int) Mathf.Lerp(0, playerMovement._greenWaxCount * playerMovement.GreenWaxPoints, i)).ToString();
				
				levelScoreLabel.text = ((int) Mathf.Lerp(tempLevelScore, tempLevelScore + waxPoint, i)).ToString();
				scoreTextLable.text = ((int) Mathf.Lerp(tempScore, tempScore + waxPoint, i)).ToString();
				
				yield return 0;
			}
		}
		// The sound is stopped here even when every wax count was 0 and it never started.
		SoundManager.instance.StopPointCalc ();
		yield return new WaitForSeconds(1f);
		i = 0f;
		// The time bonus goes back to the full duration, about one second when time is 1.
		rate = (1.0f / time);
		tempScore = int.Parse(scoreTextLable.text);
		int levelScore = int.Parse(levelScoreLabel.text);
		SoundManager.instance.PlayPointCalc ();
		while(i < 1.0f)
		{
			i += rate*Time.deltaTime;
			// TimeScore is added to both the level and total scores and also shown in the time
			// label as seconds.
			timeTextLabel.text = ((int) Mathf.Lerp(0, playerMovement.TimeScore, i)).ToString() + " sec";
			
			levelScoreLabel.text = ((int) Mathf.Lerp(levelScore, levelScore + playerMovement.TimeScore, i)).ToString();
			scoreTextLable.text = ((int) Mathf.Lerp(tempScore, tempScore + playerMovement.TimeScore, i)).ToString();
			yield return 0;
		}
		SoundManager.instance.StopPointCalc ();
		yield return new WaitForSeconds(0.3f);
		// As in cliff mode, level 4 gets the restart button and every other level gets the next
		// button.
		if (GlobalUtility.currentLevel == 4) {
			restartButton.SetActive(true);
		} else {
			nextButton.SetActive(true);
		}
	}
	#endregion
}
