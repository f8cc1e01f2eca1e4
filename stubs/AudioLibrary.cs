// Stand-in for the audio library (AudioController, AudioObject, categories, audio items): keeps which audio IDs
// are playing, one music track at a time, pause/unpause, and the volumes of categories and items. No sound is made.
using System.Collections.Generic;
using UnityEngine;

public class AudioCategory
{
	public float Volume = 1f;
}

public class AudioItem
{
	public float Volume = 1f;
	// Seconds until a play of this item ends by itself; 0 plays until stopped (music, loops).
	public float length;
}

// One playing sound, on its own object with an AudioSource; it ends after its item's length unless paused.
public class AudioObject : MonoBehaviour
{
	internal string audioID;
	internal float length, time;
	bool paused;

	public void Play() { paused = false; }
	public void Pause() { paused = true; }
	public bool IsPaused() { return paused; }

	void Update()
	{
		if (paused || length <= 0f) return;
		time += Time.deltaTime;
		if (time >= length) AudioController.Stop(audioID);
	}
}

public class AudioController : MonoBehaviour
{
	static readonly Dictionary<string, AudioCategory> categories = new Dictionary<string, AudioCategory>();
	static readonly Dictionary<string, AudioItem> items = new Dictionary<string, AudioItem>();
	static readonly Dictionary<string, AudioObject> playing = new Dictionary<string, AudioObject>();
	static AudioObject music;

	// Plays the item from its start; an ID already playing is restarted rather than doubled.
	public static AudioObject Play(string audioID)
	{
		AudioObject a;
		if (!playing.TryGetValue(audioID, out a) || a == null)
		{
			GameObject go = new GameObject("Audio " + audioID);
			DontDestroyOnLoad(go);
			go.AddComponent<AudioSource>();
			a = go.AddComponent<AudioObject>();
			a.audioID = audioID;
			playing[audioID] = a;
		}
		a.length = GetAudioItem(audioID).length;
		a.time = 0f;
		a.Play();
		return a;
	}

	public static AudioObject PlayMusic(string audioID)
	{
		if (music != null && music.audioID != audioID) Stop(music.audioID);
		music = Play(audioID);
		return music;
	}

	// Position, parent, volume, delay and start time are not modelled.
	public static AudioObject PlayMusic(string audioID, Vector3 worldPosition, Transform parent, float volume, float delay, float startTime)
	{
		return PlayMusic(audioID);
	}

	public static void Stop(string audioID)
	{
		AudioObject a;
		if (!playing.TryGetValue(audioID, out a)) return;
		playing.Remove(audioID);
		if (a == music) music = null;
		if (a != null) Destroy(a.gameObject);
	}

	// Fading out is not modelled: the sound stops at once.
	public static void Stop(string audioID, float fadeOut) { Stop(audioID); }

	public static bool IsPlaying(string audioID)
	{
		AudioObject a;
		return playing.TryGetValue(audioID, out a) && a != null && !a.IsPaused();
	}

	public static void PauseMusic() { if (music != null) music.Pause(); }
	public static void UnpauseMusic() { if (music != null) music.Play(); }
	public static bool IsMusicPaused() { return music != null && music.IsPaused(); }

	public static AudioCategory GetCategory(string name)
	{
		AudioCategory c;
		if (!categories.TryGetValue(name, out c)) categories[name] = c = new AudioCategory();
		return c;
	}

	public static void SetCategoryVolume(string name, float volume) { GetCategory(name).Volume = volume; }

	public static AudioItem GetAudioItem(string audioID)
	{
		AudioItem i;
		if (!items.TryGetValue(audioID, out i)) items[audioID] = i = new AudioItem();
		return i;
	}
}
