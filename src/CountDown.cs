using UnityEngine;
using System.Collections;

// Counts down on its label, then enables the touch that starts the run and hides itself.
public class CountDown : MonoBehaviour {

	public bool needFullCountDown = true;

	void OnEnable ()
	{
		StartCoroutine (Count ());
	}

	IEnumerator Count ()
	{
		if (SoundManager.instance != null)
			SoundManager.instance.CountDownTimerPlay ();
		UILabel label = GetComponentInChildren<UILabel> ();
		for (int i = needFullCountDown ? 3 : 1; i > 0; i--) {
			label.text = i.ToString ();
			yield return new WaitForSeconds (1f);
		}
		label.text = "GO!";
		yield return new WaitForSeconds (0.5f);
		InGameView.instance.EnableTouchToStart ();
		gameObject.SetActive (false);
	}
}
