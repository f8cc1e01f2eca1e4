// Stand-in for the Everyplay video-recording service: keeps the recording state and the last clip's metadata.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Everyplay
{
	static bool recording, paused, hasClip;
	static readonly Dictionary<string, object> metadata = new Dictionary<string, object>();

	public static void StartRecording()
	{
		recording = true;
		paused = false;
		metadata.Clear();
	}

	public static void StopRecording()
	{
		hasClip |= recording;
		recording = paused = false;
	}

	public static void PauseRecording() { paused = recording; }

	public static void ResumeRecording() { paused = false; }

	public static bool IsPaused() { return paused; }

	public static void SetMetadata(string key, object value) { metadata[key] = value; }

	public static void PlayLastRecording()
	{
		// Only logs here; the Everyplay SDK opens its own player to show the last recording.
		Debug.Log(hasClip ? "Playing last recording (" + string.Join(", ", metadata.Select(m => m.Key + "=" + m.Value)) + ")" : "No recording to play");
	}
}
