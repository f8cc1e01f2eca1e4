/*
 * Tier picker that passes clicks on buttons 1, 2 or 3 to whatever handler is assigned to the
 * SetTier delegate. The current-tier button opens the popup. HighlightSelectedTier activates the
 * child named "selected" under the matching button, and values other than 1 to 3 change nothing.
 */
using UnityEngine;
using System.Collections;

public class TierSelection : MonoBehaviour
{

		private const string SELECTED = "selected";

		public static TierSelection instance;

		public GameObject tierSelectionPopup;

		public GameObject tier1Button;
		public GameObject tier2Button;
		public GameObject tier3Button;

		public delegate void setTier (int tier);

		/// <summary>
		/// Must be assigned before any tier button is clicked, because invoking an unassigned
		/// delegate throws a NullReferenceException.
		/// </summary>
		public setTier SetTier;

		void Awake ()
		{
				instance = this;
		}

		public void OnTier1ButtonClick ()
		{
				SetTier (1);
		}

		public void OnTier2ButtonClick ()
		{
				SetTier (2);
		}

		public void OnTier3ButtonClick ()
		{
				SetTier (3);
		}

		public void OnCurrentTierButtonClick ()
		{
				tierSelectionPopup.SetActive (true);
		}

		public void HighlightSelectedTier (int tier)
		{
				switch (tier) {
				case 1:
						// FindChild returns null if the button has no child named "selected", and
						// reading .gameObject from that null then throws. Nothing here turns off
						// the other buttons' markers.
						tier1Button.transform.FindChild (SELECTED).gameObject.SetActive (true);              
						break;
				case 2:
						tier2Button.transform.FindChild (SELECTED).gameObject.SetActive (true);
						break;
				case 3:
                        tier3Button.transform.FindChild (SELECTED).gameObject.SetActive (true);
						break;
				}
		}

		IEnumerator FindReferenceOfOldAtlas ()
		{
				UISprite[] sprites = FindObjectsOfType<UISprite>();
				foreach (UISprite sprite in sprites) {
						print(sprite.atlas);
						yield return 0;
				}
		}
}
