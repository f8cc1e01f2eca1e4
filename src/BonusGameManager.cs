/*
 * Sets up the bonus-round scene and its one-time help. On start it clears the bonus flag, frees
 * any leftover environment and starts the bonus music. For Beginner or Intermediate players who
 * have not yet seen the help, it opens the question panel after half a second. Hiding that panel
 * plays the navigation tweens and marks the help as seen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BonusGameManager : MonoBehaviour
{
		public PlayerMovement playerMovement;
		public GameObject questionPanel;
		public GameObject navigationInstructions;
		public TweenPosition[] tweenPos;
		public TweenScale[] tweenScale;
		public UIRoot uiRoot;
		AudioSource audioSource;
		
		void Start ()
		{
				GlobalUtility.isBonusLevel = false;
				if (!GlobalUtility.firstTimeBonusHelpIsShown) {
						if (GlobalUtility.difficulty == Difficulty.Beginner || GlobalUtility.difficulty == Difficulty.Intermediate) {
								StartCoroutine(ShowHelpPanelByDelay());
						}
				}

				if (GameManager.environment != null) {
						// Destroys the previous environment at once and forces a collection, so
						// its memory is freed before the bonus round runs.
						DestroyImmediate (GameManager.environment);
						GameManager.environment = null;
						System.GC.Collect ();
				}
				audioSource = SoundManager.instance.BonusRoundMusicPlay ().GetComponent<AudioSource> ();
		
		
		
		}
		
		void Update ()
		{
		}
	

		IEnumerator ShowHelpPanelByDelay ()
		{
				yield return new WaitForSeconds (0.5f);
				questionPanel.SetActive (true);
		}

		public void HideHelpPanel ()
		{
				
				if (!GlobalUtility.firstTimeBonusHelpIsShown) {
						if (GlobalUtility.difficulty == Difficulty.Beginner || GlobalUtility.difficulty == Difficulty.Intermediate) {								
								ShowNavigationInstruction ();
								// Set after showing, so later calls do nothing.
								GlobalUtility.firstTimeBonusHelpIsShown = true;
						}
				}
		}

		public void ShowNavigationInstruction ()
		{
				navigationInstructions.SetActive (true);
				for (int i=0; i<tweenPos.Length; i++) {
						tweenPos [i].Play ();
				}
				for (int i=0; i<tweenScale.Length; i++) {
						tweenScale [i].Play ();
				}
		}


		
		public void CloseNavigationInstruction ()
		{
				navigationInstructions.SetActive (false);
		}
}
