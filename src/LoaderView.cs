/*
 * Fills a loading screen when it is enabled: it loads saved game progress, shows the current ad
 * image if one is ready, and sets a title and description to match the game mode. A click on the
 * ad opens the ad's link.
 */
using UnityEngine;
using System.Collections;

public class LoaderView : MonoBehaviour {
	public UILabel loadingTitle;
	public UILabel loadingDesc;
	public UITexture adTexture;
	public bool needToChangeText = true;
	
	void OnEnable() {
		CurrentGameState.GetGameProgress ();
		
		if (Singleton<CustomAdView>.Instance.isAdAvailable) {
			adTexture.mainTexture = Singleton < CustomAdView >.Instance.texture2D;
			adTexture.SetDimensions(Singleton<CustomAdView>.Instance.texture2D.width, Singleton<CustomAdView>.Instance.texture2D.width);
			adTexture.MakePixelPerfect ();
		}
		
		loadingDesc.text = string.Empty;
		// The description is cleared first. With needToChangeText false, or with a mode not listed
		// here, the title keeps its previous text and the description stays empty.
		if (needToChangeText) {
			// The bonus round is checked first, so it wins over whatever the game mode is.
			if (CurrentGameState.isBonusRound == true) {
				loadingTitle.text = "Bonus Mode"; 
				loadingDesc.text = "Collect as many waxes as you can. Try not to crash!!";
			} else if (CurrentGameState.gameMode == GameModes.CliffJump) {
				loadingTitle.text = "Freeride Mode";
				loadingDesc.text = "Land in the zones to collect points!";
			} else if (CurrentGameState.gameMode == GameModes.Race) {
				loadingTitle.text = "Race Mode";
				loadingDesc.text = "Get to the finish line as fast as you can to earn the most points!";
			}
		}
		
	}
	
	IEnumerator DisplayAd(){
		yield return new WaitForSeconds(0.2f);
		if(Singleton<CustomAdView>.Instance.isAdAvailable){
			adTexture.mainTexture = Singleton<CustomAdView>.Instance.texture2D;
			adTexture.MakePixelPerfect();
		}
	}
	
	public void OnClickAd(){
		if (Singleton < CustomAdView >.Instance.adLink != string.Empty) {
			Application.OpenURL(Singleton < CustomAdView >.Instance.adLink);
		}
	}
}
