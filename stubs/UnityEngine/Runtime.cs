// Stand-in for the Unity engine's runtime services: Time, Input, PlayerPrefs (kept in the file that the setting
// GAME_PREFS_FILE names), Application (scene loading through the host's builders), Debug, Resources, yield
// instructions, WWW (a real HTTP GET, or POST of a WWWForm), Screen, SystemInfo, QualitySettings and RenderSettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }
		internal static void Advance(float step)
		{
			deltaTime = step * timeScale;
			time += deltaTime;
			realtimeSinceStartup += step;
			frameCount++;
		}
		internal static void Reset() { timeScale = 1f; deltaTime = time = realtimeSinceStartup = 0; fixedDeltaTime = 0.02f; frameCount = 0; }
	}

	public enum KeyCode { Space, Escape, Return, C, P, R }

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
		public static Vector3 acceleration;
		public static Vector3 mousePosition;
		/// <summary>Host: the key goes down for the next frame, as a key press does.</summary>
		public static void PressKey(KeyCode k) { down.Add(k); held.Add(k); }
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static bool GetKey(KeyCode k) => held.Contains(k);
		/// <summary>
		/// Clears held along with down, so GetKey here is true only in the frame of a press; in
		/// Unity it stays true for as long as the key is held.
		/// </summary>
		internal static void EndFrame() { down.Clear(); held.Clear(); }
		internal static void Reset() { EndFrame(); acceleration = Vector3.zero; mousePosition = Vector3.zero; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static string loadedFrom;
		static string Path => Environment.GetEnvironmentVariable("GAME_PREFS_FILE") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-playerprefs.json");
		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null || loadedFrom != Path)
				{
					loadedFrom = Path;
					values = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}
		internal static void Reload() { values = null; }
		/// <summary>
		/// Writes the file on every set; Unity keeps changes in memory until Save or quit.
		/// </summary>
		static void Set(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); Save(); }
		public static void Save() { File.WriteAllText(Path, JsonSerializer.Serialize(Values)); }
		public static int GetInt(string key, int def = 0) { JsonElement e; return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : def; }
		public static float GetFloat(string key, float def = 0f) { JsonElement e; return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : def; }
		public static string GetString(string key, string def = "") { JsonElement e; return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : def; }
		public static void SetInt(string key, int v) { Set(key, v); }
		public static void SetFloat(string key, float v) { Set(key, v); }
		public static void SetString(string key, string v) { Set(key, v); }
		public static bool HasKey(string key) => Values.ContainsKey(key);
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate = -1;
		public static void LoadLevel(int index) { Engine.pendingLevel = index; Engine.pendingLoad = null; }
		public static AsyncOperation LoadLevelAsync(int index)
		{
			Engine.pendingLevel = index;
			return Engine.pendingLoad = new AsyncOperation { progress = 0.9f };
		}
		/// <summary>
		/// Only logs the address; Unity opens it in a browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Debug
	{
		/// <summary>Where log lines go; the host prints them.</summary>
		public static Action<string> logger = Console.WriteLine;
		public static void Log(object message) { logger?.Invoke(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Log("Error: " + message); }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
		// A scene loaded in the background is ready a frame after it was asked for.
		internal int readyFrame = Time.frameCount + 1;
	}

	public static class Resources
	{
		/// <summary>
		/// Frees nothing and is done at once; in Unity, unloading finishes later.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };
	}

	// A real HTTP GET, or a POST of a form, done at once: the servers it talks to are on this machine.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string url, text = "", error;
		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			try
			{
				HttpResponseMessage r = (form == null ? client.GetAsync(url) : client.PostAsync(url, new FormUrlEncodedContent(form.fields))).GetAwaiter().GetResult();
				text = r.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { error = e.Message; }
		}
		public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "");
	}
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public static class Screen
	{
		public static int width = 1136, height = 640;
		public static int sleepTimeout;
	}
	public static class SleepTimeout { public const int NeverSleep = -1; }
	public static class SystemInfo { public static int systemMemorySize = 2048; }
	public static class QualitySettings
	{
		static int level = 2;
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
	}
	public static class RenderSettings
	{
		public static Material skybox;
		public static Color fogColor;
		public static float fogStartDistance, fogEndDistance;
	}
}
