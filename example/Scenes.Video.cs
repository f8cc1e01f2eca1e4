// Scenes 3, 4 and 5: the tutorial videos (4 plays clip 1, 3 clip 2, 5 clip 3, as InGameView picks them).
using UnityEngine;

public static partial class Scenes
{
	static readonly string[] videoTexts = { "Backflip Tutorial - Watch & Learn", "Frontflip Tutorial - Watch & Learn", "Spin Tutorial - Watch & Learn" };

	static void Video(int index)
	{
		VideoManager video = Add<VideoManager>("VideoManager");
		video.videoText = videoTexts[index == 4 ? 0 : index == 3 ? 1 : 2];
		video.canvas = Make("canvas", video.transform, null, typeof(UIPanel));
		video.videoTitle = Add<UnityEngine.UI.Text>("videoTitle", video.canvas.transform);
		video.tapToProceedButtonForVideo = Label("tapToProceedButtonForVideo", video.canvas.transform, "Tap to continue").gameObject;
		video.tapToProceedButtonForVideo.SetActive(false);
		video.flipsVideoAnimator = Add<Animator>("videoObj", video.canvas.transform);
		video.videoObj = video.flipsVideoAnimator.gameObject;
		video.videoObj.SetActive(false);
		video.loadingScreen = Label("loadingScreen", video.transform, "Loading...").gameObject;
		video.loadingScreen.SetActive(false);
	}
}
