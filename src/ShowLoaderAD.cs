/*
 * Calls AdMobMangerNew.instance.ShowRectBanner each time this object becomes enabled.
 */
using UnityEngine;

public class ShowLoaderAD : MonoBehaviour {
	void OnEnable()
	{
		AdMobMangerNew.instance.ShowRectBanner();
	}
}
