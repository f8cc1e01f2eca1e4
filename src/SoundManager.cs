/*
 * Plays and stops named audio items through AudioController, and other scripts reach it through
 * the static instance set in Awake. Awake restores the SFX and Music category volumes from
 * PlayerPrefs. The three music tracks are kept apart: each music play method stops the other two
 * with no fade before starting its own. The countdown clip's AudioObject is kept so it can be
 * paused and resumed later. SFX volume can be muted and then restored from the saved preference.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;
	
	/// <summary>
	/// Stored in PlayerPrefs as 1 or 0. Reading returns true only when the stored value is exactly
	/// 1, so a missing key reads as false.
	/// </summary>
	private bool LandingCliffPlayedFirstTime
	{
		get{return PlayerPrefs.GetInt("LandingCliffPlayedFirstTime", 0) == 1;}
		set{
			if(value == true) 
			{
				PlayerPrefs.SetInt("LandingCliffPlayedFirstTime", 1);
			} 
			else 
			{
				PlayerPrefs.SetInt("LandingCliffPlayedFirstTime", 0);
			}
		}
	}

	/// <summary>
	/// Holds the AudioObject from the latest CountDownTimerPlay. It stays null until that runs,
	/// which is why the pause and resume methods check it.
	/// </summary>
	AudioObject countDown;

	void Awake()
	{
		// The last SoundManager to wake replaces any earlier one in this field.
		instance = this;	

		// A missing key gives full volume 1 for both categories.
		AudioController.GetCategory("SFX").Volume = PlayerPrefs.GetFloat("SoundFXVolume", 1f);
		AudioController.GetCategory("Music").Volume = PlayerPrefs.GetFloat("MusicVolume", 1f);
	}
	
	void Start ()
	{
		
	}
	
	void OnEnable ()
	{

	}

	public void MainMenuMusicPlay(){

		CliffRacePracticeMusicStop(	0f);
		BonusRoundMusicStop(0f);

		AudioController.Play("MainMenuMusic");
	}
	
	public void MainMenuMusicStop(float fadeTime){
		AudioController.Stop("MainMenuMusic", fadeTime);
	}
	
	public  AudioObject BonusRoundMusicPlay(){

		CliffRacePracticeMusicStop(0f);
		MainMenuMusicStop(0f);

		// Unlike the menu music, this goes through PlayMusic and returns the AudioObject so the
		// caller can control the running track.
		return AudioController.PlayMusic("BonusRoundMusic");
	}
	
	public float GetBonusMusicVolume()
	{
		return AudioController.GetAudioItem ("BonusRoundMusic").Volume;
	}

	public  void BonusRoundMusicStop(float fadeTime){
		AudioController.Stop("BonusRoundMusic", fadeTime);
	}
	
	public  void CliffRacePracticeMusicPlay(){
		BonusRoundMusicStop(0f);
		MainMenuMusicStop (0f);

		// This guard stops the track from restarting when it is already playing.
		if(!AudioController.IsPlaying("CliffRacePracticeMusic"))
		{
			// Plays at the origin, parented to this transform, at the current Music category
			// volume, with both trailing arguments zero.
			AudioController.PlayMusic("CliffRacePracticeMusic", Vector3.zero, transform, AudioController.GetCategory("Music").Volume, 0f, 0f);
		}
	}
	
	public void CliffRacePracticeMusicStop(float fadeTime){
		AudioController.Stop("CliffRacePracticeMusic", fadeTime);
	}
	
	public void MainMenuBackButtonSFXPlay(){
		AudioController.Play("MainMenuBackButton");
	}
	
	public void MainMenuForwardButtonSFXPlay(){
		AudioController.Play("MainMenuForwardButton");
	}
	
	public void CrowdApplauseSFXPlay(){
		AudioController.Play("CrowdApplause");
	}
	
	public void LockedSFXPlay(){
		AudioController.Play("Locked");
	}
	
	public void SliderSFXPlay(){
		AudioController.Play("Slider");
	}

	public void RadioButtonPlay(){
		AudioController.Play("RadioButton");
	}

	public void RadioButton2Play(){
		AudioController.Play("RadioButton2");
	}
	
	public void CheckBoxPlay(){
		AudioController.Play("CheckBox");
	}
	
	public void CheckBoxOffPlay(){
		AudioController.Play("CheckBoxOff");
	}
	
	public void CountDownTimerPlay(){

		// Overwrites any earlier reference, so only the most recent countdown can be paused or
		// resumed.
		countDown = AudioController.Play("CountDownTimer");
	}

	public void PauseCountDown()
	{
		if (countDown != null)
						countDown.Pause ();
	}

	public void ResumeCountDown()
	{
		// Resumes only a clip that is paused. If the countdown is playing or was never started,
		// the call does nothing.
		if (countDown != null && countDown.IsPaused ())
						countDown.Play ();
	}

	public void WaxPickupPlay(){
		AudioController.Play("WaxPickup");
	}
	
	public void BoostSFXPlay(){
		AudioController.Play("Boost");
	}
	
	public void SkiTurnFXPlay(){
		AudioController.Play("SkiTurn");
	}
	
	public void PauseMusic(){
		AudioController.PauseMusic();
	}
	
	public void ResumeMusic(){
		if (AudioController.IsMusicPaused())
		{	
			AudioController.UnpauseMusic();
		}
	}
	
	public void AbeJumpFXPlay(){
		AudioController.Play("AbeJump");
	}
	
	public void CrashFXPlay(){
		AudioController.Play("Crash");
	}
	
	public void TrickFXPlay(){
		AudioController.Play("Trick");
	}
	
	public void AbeCrashFXPlay(){
		AudioController.Play("AbeCrash");
	}
	
	public void LandingCliffFirstTimeOnlyFXPlay(){
		AudioController.Play("LandingCliffFirstTime");
	}

	public void PlayPointCalc()
	{
		AudioController.Play("PointsPopUp");
	}

	public void StopPointCalc()
	{
		AudioController.Stop("PointsPopUp");
	}

	public void PlayFrontFlip()
	{
		AudioController.Play("frontflip");
	}
	
	public void PlayBackFlip()
	{
		AudioController.Play("backflip");
	}
	
	public void PlayHelicopterFlip()
	{
		AudioController.Play("helicopter");
	}

	public void TurnOffSFXVolume()
	{
		// Mutes without touching the saved preference, so TurnOnSFXVolume can bring back the
		// stored value.
		AudioController.GetCategory("SFX").Volume = 0f;	
	}
	
	public void TurnOnSFXVolume()
	{
		AudioController.GetCategory("SFX").Volume = PlayerPrefs.GetFloat("SoundFXVolume", 1f);
	}

	public void TurnOnSFXIfOff()
	{
		// Restores only when muted (volume 0 or below). For example, with a saved value of 0.5 and
		// a current value of 0, the volume becomes 0.5, while a current value of 0.3 is left
		// unchanged.
		if(AudioController.GetCategory("SFX").Volume <= 0f)
		{
			AudioController.GetCategory("SFX").Volume = PlayerPrefs.GetFloat("SoundFXVolume", 1f);	
		}
	}
}
