/*
 * Plays one of the tutorial flip animations after a half-second delay, then shows the
 * tap-to-proceed button five seconds later. PlayVideo sets the Animator bool named after
 * GlobalUtility.videoNumber, advances that counter and clears needToShowTutorialVideo, acting only
 * while the counter is 1 to 3. OnClickContinue destroys the canvas, shows the loading screen,
 * frees memory, shows the banner and loads build index 1 half a second later.
 */
using UnityEngine;
using System.Collections;

public class VideoManager : MonoBehaviour
{
	public Animator flipsVideoAnimator;
	
	public GameObject tapToProceedButtonForVideo;

	public UnityEngine.UI.Text videoTitle;

	public GameObject canvas;

	public GameObject videoObj;

	public GameObject loadingScreen;

	public string videoText;

	void Start ()
	{
		videoObj.SetActive(true);
		StartCoroutine(PlayVideoByDelay());
	}

	void OnEnable ()
	{
		AdMobMangerNew.instance.HideRectBanner();
	}
	
	void Update ()
	{
		
		
	}
	
	
	public void PlayVideo()
	{
		if(GlobalUtility.videoNumber > 0 && GlobalUtility.videoNumber < 4)
		{
			videoTitle.text = videoText;

			GlobalUtility.needToShowTutorialVideo = false;
			
			// For example, videoNumber 2 sets bool "2" and becomes 3. At 4, PlayVideo does
			// nothing.
			flipsVideoAnimator.SetBool(GlobalUtility.videoNumber.ToString(),true);
			GlobalUtility.videoNumber++;
			
			StartCoroutine(WaitAndShowProceedButtonForVideo());
		}
	}
	
	IEnumerator PlayVideoByDelay()
	{

		yield return new WaitForSeconds(0.5f);
		PlayVideo();

	}

	IEnumerator WaitAndShowProceedButtonForVideo()
	{
		
		yield return new WaitForSeconds(5f);
		tapToProceedButtonForVideo.SetActive(true);
	
	}


	IEnumerator LoadSceneAsync(int levelNo)
	{
		yield return 0;
		AsyncOperation async = Application.LoadLevelAsync(levelNo);
		while (!async.isDone)
		{
			yield return 0;
		}
		
		yield return async;
	}

	IEnumerator PrepairForNewScene()
	{
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(LoadSceneAsync(1));


		yield return 0;
	}

	public void OnClickContinue()
	{
		// The canvas is destroyed before the unload and collection, so its assets can be released.
		DestroyImmediate(canvas);
		loadingScreen.SetActive(true);
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		AdMobMangerNew.instance.ShowRectBanner();
		StartCoroutine(PrepairForNewScene());
	}
}
