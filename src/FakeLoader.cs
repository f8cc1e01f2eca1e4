/*
 * Waits one frame, then fills the loading slider at 0.444 per second (about 2.25 s to reach 1) and
 * hides the ad banner, unless a bonus level is loading. In either case it deactivates itself.
 */
using System.Collections;

using UnityEngine;

public class FakeLoader : MonoBehaviour
{
	public UISlider slider;

	void Start() 
	{
		StartCoroutine (FakeProcessThred ());
	}

	void OnDisable()
	{
		StopCoroutine ("FakeProcessThred");
	}

	private IEnumerator FakeProcessThred()
	{
		float rate = 0.44444445f;
		float i = 0.0f;
		yield return 0;
		if (!GameManager.Instance.isLoadingBonusLevel) {
			while (i < 1.0f) {
				i += rate * Time.deltaTime;
				slider.value = i;
				yield return 0;
			}
			AdMobMangerNew.instance.HideRectBanner ();
		}
		gameObject.SetActive (false);
	}
}
