/*
 * Calls AdMobMangerNew.instance.HideRectBanner whenever this object becomes disabled.
 */
using UnityEngine;

public class HideLoaderAD : MonoBehaviour
{
	void OnDisable()
	{
			AdMobMangerNew.instance.HideRectBanner();
	}
}
