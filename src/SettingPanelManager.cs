/*
 * Mirrors saved player settings into toggle and slider widgets when the panel is enabled, and
 * writes each change back to PlayerPrefs. Each toggle handler reads its integer key, flips it
 * between 0 and 1, stores the new value, sets the widget to match and plays a click sound. The two
 * slider handlers save a float volume and apply it straight to an audio category. The yellow-arrow
 * handler also adds or removes arrows through GameManager when one exists.
 */
using UnityEngine;

public class SettingPanelManager : MonoBehaviour 
{

	public UIToggle flipControlsToggle;
	public UIToggle jumpControlToggle;
	public UIToggle shadowsToggle;
	public UIToggle fxToggle;
	public UIToggle facebookToggle;
	public UIToggle instagramToggle;
	public UIToggle googleToggle;
	public UIToggle yellowArrowToggle;

	public UISlider musicScrollBar;
	public UISlider soundScrollBar;

	void Update () 
	{
	
	}

	/// <summary>
	/// Defaults here match the handlers: jump controls, FX and yellow arrow count as on when never
	/// saved, and the rest as off.
	/// </summary>
	void OnEnable ()
	{
		if(PlayerPrefs.GetInt("FlipControls", 0) == 1)
		{
			flipControlsToggle.value = true;
		
		}

		if(PlayerPrefs.GetInt("JumpControls", 1) == 1)
		{
			jumpControlToggle.value = true;
			
		}

		if(PlayerPrefs.GetInt("Shadows", 0) == 1)
		{
			shadowsToggle.value = true;
			
		}

		if(PlayerPrefs.GetInt("FX", 1) == 1)
		{
			fxToggle.value = true;
			
		}

		if(PlayerPrefs.GetInt("FacebookPost", 0) == 1)
		{
			facebookToggle.value = true;
			
		}

		if(PlayerPrefs.GetInt("InstagramPost", 0) == 1)
		{
			instagramToggle.value = true;
			
		}

		if(PlayerPrefs.GetInt("GooglePost", 0) == 1)
		{
			googleToggle.value = true;
			
		}

		if(PlayerPrefs.GetInt("YellowArrow", 1) == 1)
		{
			yellowArrowToggle.value = true;
		
		}

		// Both volumes fall back to 0.9 when no value has been saved.
		musicScrollBar.value = PlayerPrefs.GetFloat("MusicVolume",0.9f);
		soundScrollBar.value = PlayerPrefs.GetFloat("SoundFXVolume",0.9f);
	}


	public void OnFlipControlsToggleClick()
	{
		SoundManager.instance.RadioButton2Play();
		// A missing key reads as 0 here, so the first click turns flip controls on and stores 1.
		// The else branch runs only for a stored value other than 0, and a value that is neither 0
		// nor 1 matches no branch and changes nothing.
		if(PlayerPrefs.GetInt("FlipControls", 0) == 0)
		{
			PlayerPrefs.SetInt("FlipControls", 1);
			flipControlsToggle.value = true;
		}
		else if(PlayerPrefs.GetInt("FlipControls", 1) == 1)
		{
			PlayerPrefs.SetInt("FlipControls", 0);
			flipControlsToggle.value = false;
		}
		
	}

	public void OnJumpControlToggleClick()
	{
		SoundManager.instance.RadioButton2Play();
		// With no saved key this reads 1, so the first click stores 0 and turns jump controls off.
		if(PlayerPrefs.GetInt("JumpControls", 1) == 0)
		{
			PlayerPrefs.SetInt("JumpControls", 1);
			jumpControlToggle.value = true;
		}
		else if(PlayerPrefs.GetInt("JumpControls", 1) == 1)
		{
			PlayerPrefs.SetInt("JumpControls", 0);
			jumpControlToggle.value = false;
		}
	}


	public void OnShadowsToggleClick()
	{
		SoundManager.instance.RadioButton2Play();
		// Like flip controls, a missing key counts as off, so the first click stores 1.
		if(PlayerPrefs.GetInt("Shadows", 0) == 0)
		{
			PlayerPrefs.SetInt("Shadows", 1);
			shadowsToggle.value = true;
		}
		else if(PlayerPrefs.GetInt("Shadows", 1) == 1)
		{
			PlayerPrefs.SetInt("Shadows", 0);
			shadowsToggle.value = false;
		}

	}

	public void OnFXToggleClick()
	{
		SoundManager.instance.RadioButton2Play();
		// FX counts as on when unsaved, so the first click stores 0.
		if(PlayerPrefs.GetInt("FX", 1) == 0)
		{
			PlayerPrefs.SetInt("FX", 1);
			fxToggle.value = true;
		}
		else if(PlayerPrefs.GetInt("FX", 1) == 1)
		{
			PlayerPrefs.SetInt("FX", 0);
			fxToggle.value = false;
		}
		
	}

	public void OnFacebookToggleClick()
	{
		// These social toggles play separate sounds for on and off, while the control toggles
		// above play one sound either way.
		if(PlayerPrefs.GetInt("FacebookPost", 0) == 0)
		{
			SoundManager.instance.CheckBoxPlay();
			PlayerPrefs.SetInt("FacebookPost", 1);
			facebookToggle.value = true;
		}
		else if(PlayerPrefs.GetInt("FacebookPost", 1) == 1)
		{
			SoundManager.instance.CheckBoxOffPlay();
			PlayerPrefs.SetInt("FacebookPost", 0);
			facebookToggle.value = false;
		}
		
	}

	public void OnInstagramToggleClick()
	{
		if(PlayerPrefs.GetInt("InstagramPost", 0) == 0)
		{
			SoundManager.instance.CheckBoxPlay();
			PlayerPrefs.SetInt("InstagramPost", 1);
			instagramToggle.value = true;
		}
		else if(PlayerPrefs.GetInt("InstagramPost", 1) == 1)
		{
			SoundManager.instance.CheckBoxOffPlay();
			PlayerPrefs.SetInt("InstagramPost", 0);
			instagramToggle.value = false;
		}
		
	}

	public void OnGoogleToggleClick()
	{
		if(PlayerPrefs.GetInt("GooglePost", 0) == 0)
		{
			SoundManager.instance.CheckBoxPlay();
			PlayerPrefs.SetInt("GooglePost", 1);
			googleToggle.value = true;
		}
		else if(PlayerPrefs.GetInt("GooglePost", 1) == 1)
		{
			SoundManager.instance.CheckBoxOffPlay();
			PlayerPrefs.SetInt("GooglePost", 0);
			googleToggle.value = false;
		}
		
	}

	public void OnYelloArrowToggleClick()
	{
		if(PlayerPrefs.GetInt("YellowArrow", 1) == 0)
		{
			SoundManager.instance.CheckBoxPlay();
			PlayerPrefs.SetInt("YellowArrow", 1);
			yellowArrowToggle.value = true;

			// Arrows are spawned only when a GameManager instance exists; the stored setting
			// changes either way.
			if(GameManager.Instance != null)
			{
				GameManager.Instance.InstantiateYellowArrows();
			}
		
		}
		else if(PlayerPrefs.GetInt("YellowArrow", 1) == 1)
		{
			SoundManager.instance.CheckBoxOffPlay();
			PlayerPrefs.SetInt("YellowArrow", 0);
			yellowArrowToggle.value = false;

			// Existing arrows are removed only when a GameManager instance exists.
			if(GameManager.Instance != null)
			{
				GameManager.Instance.DestroyYellowArrows();
			}
		}

	}

	/// <summary>
	/// Each call saves the slider value, applies it to the Music category volume at once, then
	/// plays a slider sound.
	/// </summary>
	public void OnMusicVolumeChanges()
	{
		PlayerPrefs.SetFloat("MusicVolume",musicScrollBar.value);
		
		AudioController.GetCategory("Music").Volume = musicScrollBar.value;
		
		SoundManager.instance.SliderSFXPlay();
		
	}
	
	/// <summary>
	/// Same steps as the music handler, but for the SFX category and its own key.
	/// </summary>
	public void OnSoundFXVolumeChanges()
	{
		PlayerPrefs.SetFloat("SoundFXVolume",soundScrollBar.value);
		
		AudioController.GetCategory("SFX").Volume = soundScrollBar.value;
		
		SoundManager.instance.SliderSFXPlay();
	}

}
