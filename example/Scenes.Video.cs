// Scenes 3, 4 and 5: the tutorial videos. The clip played follows GlobalUtility.videoNumber, not the scene
// (the menu always loads scene 3; InGameView picks 4, 3 or 5), so the three scenes hold the same objects.
using UnityEngine;

public static partial class Scenes
{
	static void Video(int index)
	{
		VideoManager video = Add<VideoManager>("VideoManager");
		video.videoText = "Trick Tutorial - Watch & Learn";
		video.canvas = Make("canvas", video.transform, null, typeof(UIPanel));
		video.videoTitle = Add<UnityEngine.UI.Text>("videoTitle", video.canvas.transform);
		video.tapToProceedButtonForVideo = Label("tapToProceedButtonForVideo", video.canvas.transform, "TAP TO CONTINUE").gameObject;
		Events(video.tapToProceedButtonForVideo, "VideoManager.OnClickContinue").SetActive(false);
		video.flipsVideoAnimator = Add<Animator>("videoObj", video.canvas.transform, false);
		video.videoObj = video.flipsVideoAnimator.gameObject;
		video.loadingScreen = Label("loadingScreen", video.transform, "LOADING...").gameObject;
		video.loadingScreen.SetActive(false);
	}
}
