/*
 * Shows an ad while this view is active and tears it down when the view goes inactive. It uses
 * either the Google ad path or a downloaded texture; after teardown, the texture path requests a
 * fresh ad for the next showing.
 */
using UnityEngine;

public class LoadingView : MonoBehaviour {
	public UITexture uiTexture;
	
	void OnEnable(){
		ShowAd ();
	}
	
	void OnDisable(){
		DestroyAd ();
	}
	
	void ShowAd(){
		if (Singleton<AdvertiseView>.Instance.isGoogleAdEnable) {
			Singleton<AdvertiseView>.Instance.ShowGAD();
		} else {
			if (Singleton<AdvertiseView>.Instance.isAdAvailable) {
				Texture2D downloadedFile = Singleton<AdvertiseView>.Instance.GetAd();
				uiTexture.mainTexture = downloadedFile;
				uiTexture.gameObject.SetActive(true);
				uiTexture.width = downloadedFile.width;
				uiTexture.height = downloadedFile.height;
			} else {
				// With no ad ready, the texture is hidden and an ad is requested, so a later
				// enable can show it.
				uiTexture.gameObject.SetActive(false);
				Singleton<AdvertiseView>.Instance.LoadAd();
			}
		}
	}
	
	void DestroyAd(){
		try {
			if (Singleton<AdvertiseView>.Instance.isGoogleAdEnable) {
			} else {
				Singleton<AdvertiseView>.Instance.DestroyAd();
				Singleton<AdvertiseView>.Instance.LoadAd();
			}
		} catch {
		}
	}
	
	public void OnCloseButtonClick(){
		DestroyAd ();
		uiTexture.gameObject.SetActive(false);
	}
	
	public void OnAdClick(){
		Application.OpenURL (Singleton<AdvertiseView>.Instance.GetAdLink());
	}
}
