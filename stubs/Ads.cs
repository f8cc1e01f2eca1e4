// Stand-in for the ad services (house ads, Google ads, AdMob): no ad is ever available,
// a Google ad's callback runs at once, banners only record whether they are shown.
using System;
using UnityEngine;

public class AdvertiseView : MonoBehaviour
{
	public bool isGoogleAdEnable;
	public bool isAdAvailable { get { return false; } }

	public void LoadAd() { }
	public void LoadGAD() { }
	public void DestroyAd() { }
	public Texture2D GetAd() { return null; }
	public string GetAdLink() { return string.Empty; }

	public void ShowGAD(Action onClosed = null)
	{
		if (onClosed != null) onClosed();
	}
}

public class CustomAdView : MonoBehaviour
{
	public Texture2D texture2D;
	public string adLink = string.Empty;
	public bool isAdAvailable { get { return false; } }

	public void LoadCustomAd() { }
	public void DestroyAd() { }
}

public class AdMobAdView : MonoBehaviour
{
	public void DestroyAd() { }
}

public class AdMobMangerNew : MonoBehaviour
{
	public static AdMobMangerNew instance;
	public bool isAdAvailable { get { return false; } }

	void Awake() { instance = this; }

	public void ShowBanner() { }
	public void HideBanner() { }
	public void ShowRectBanner() { }
	public void HideRectBanner() { }
	public void ShowInterstitial() { }
}
