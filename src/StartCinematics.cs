/*
 * Decides at scene start whether to play the intro fly-over, and otherwise destroys itself at
 * once. The cinematic runs only when it has not played yet, the mode is not Practice and the
 * difficulty is Beginner. Outside Race mode, WaitCinematic spawns the environment prefab, ramps
 * Time.timeScale up to 1, raises the cinematic camera and fades fog distance from 6000 to 550. It
 * then hands control to the in-game view.
 */
using UnityEngine;
using System.Collections;

public class StartCinematics : MonoBehaviour
{
	public Animator cameraAnimator;

	public Camera cinematicCamera;

	public GameObject envPrefab;

	void Start ()
	{
		if(!GlobalUtility.isCinematicPlayed && GlobalUtility.gameMode != GameModes.Practice && GlobalUtility.difficulty == Difficulty.Beginner)
		{
			StartCoroutine(WaitCinematic());

			AdMobMangerNew.instance.HideRectBanner();
		}else{
			if(GlobalUtility.gameMode != GameModes.Practice)
			{
				// The skip path marks the cinematic as played only outside Practice, so a practice
				// run leaves the flag as it was.
				GlobalUtility.isCinematicPlayed = true;
			}

			DestroyImmediate(gameObject);

			GameManager.Instance.CollectGarbage();
		}
	}

	IEnumerator AnimationSpeedThred()
	{
		float rate = 1f;
		float tempAlphaTimer = 0;
		// Each step adds scaled deltaTime, and timeScale is lowered on the first pass, so this
		// ramp speeds up as timeScale grows rather than moving at a fixed rate.
		while (tempAlphaTimer < 1f)
		{
			tempAlphaTimer += Time.deltaTime * rate;
			Time.timeScale = Mathf.Lerp (0f, 1f, tempAlphaTimer);
			yield return 0;
		}

		Time.timeScale = 1f;
	}

	IEnumerator WaitCinematic()
	{
		// A rate of 1/30 makes the fog lerp below take 30 seconds of scaled game time.
		float rate = 1f/30f;
		float tempAlphaTimer = 0;

		yield return new WaitForEndOfFrame();

		if(GameManager.Instance.gameMode != GameModes.Race)
		{
			GameObject clone = Instantiate(envPrefab) as GameObject;
			clone.transform.SetParent(transform);

			StartCoroutine(AnimationSpeedThred());

			cameraAnimator.SetTrigger("Start");
			// A depth of 5 renders this camera over the gameplay camera until it drops to -5 after
			// the fade.
			cinematicCamera.depth = 5;
			
			RenderSettings.fogEndDistance = 6000;
			switch(GameManager.currentDifficulty)
			{
				case Difficulty.MoreDifficult:
				RenderSettings.fogEndDistance = 1700;
					break;
				case Difficulty.MostDifficult:
				RenderSettings.fogEndDistance = 900;				
				break;
			}
			
			cameraAnimator.speed = 0.2f;
			
			while (tempAlphaTimer < 1f)
			{
				
				tempAlphaTimer += Time.deltaTime * rate;
				RenderSettings.fogEndDistance = Mathf.Lerp (6000,550, tempAlphaTimer);
				
				yield return 0;
			}
			GlobalUtility.isCinematicPlayed = true;
			cinematicCamera.depth = -5;
			
			
			TreeManager.instance.DestroyRaceTrees();
		}
		GlobalUtility.isCinematicPlayed = true;

		// This compares difficulties by enum order, so only difficulties ranked above
		// MoreDifficult start the countdown here.
		if (GlobalUtility.difficulty > Difficulty.MoreDifficult) 
		{
			InGameView.instance.StartCountDown();
		}

		if(GlobalUtility.gameMode.Equals(GameModes.CliffJump))
		{
			// In CliffJump, touch-to-start is enabled only below MostDifficult. Other modes show
			// the countdown object instead.
			if (GlobalUtility.difficulty < Difficulty.MostDifficult)
				InGameView.instance.EnableTouchToStart ();

		}else{
			InGameView.instance.countDown.SetActive(true);
		}
		
		DestroyImmediate(gameObject);
		GameManager.Instance.CollectGarbage();
	}
}
