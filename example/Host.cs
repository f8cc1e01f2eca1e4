// The engine's part for the console start: scenes registered, the game server stand-in started on 127.0.0.1
// and the game's host setting pointed at it, and the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using GameServerStandIn;
using UnityEngine;
using Object = UnityEngine.Object;

public class Host : IDisposable
{
	public readonly GameServer server;
	readonly StringBuilder log = new StringBuilder();
	readonly List<GameObject> held = new List<GameObject>();

	public Host(int port = 0)
	{
		server = new GameServer(port);
		server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl);
		Debug.logger = line => log.AppendLine(line);
		Engine.Reset();
		Scenes.Register();
		Engine.Load(0);
		Engine.Frame();
	}

	public void Dispose() { server.Stop(); Debug.logger = Console.WriteLine; }

	/// <summary>Runs one typed command and returns what it printed, the Debug.Log lines first.</summary>
	public string Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string result = "";
		if (words.Length == 0) return "";
		string[] args = words.Length > 1 ? words[1].Split(' ') : new string[0];
		try
		{
			switch (words[0])
			{
				case "tap": result = Tap(words[1]); Engine.Frame(); break;
				case "tilt": Input.acceleration = new Vector3(Number(args[0]), Number(args[1]), -1f); Engine.Frame(); break;
				case "stick":
					foreach (VCAnalogJoystickBase stick in Object.FindObjectsOfType<VCAnalogJoystickBase>()) { stick.AxisX = Number(args[0]); stick.AxisY = Number(args[1]); }
					Engine.Frame();
					break;
				case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0], true)); Engine.Frame(); break;
				case "press": result = Press(words[1], true); Engine.Frame(); break;
				case "release": result = Press(words[1], false); Engine.Frame(); break;
				case "pointer": Input.mousePosition = new Vector3(Number(args[0]), Number(args[1]), 0f); Engine.Frame(); break;
				case "wait": Engine.Run(Number(args[0])); break;
				case "set": Set(FindAny(args[0]) ?? throw new ArgumentException(), words[1].Substring(args[0].Length).Trim()); Engine.Frame(); break;
				case "look": result = Look(); break;
				default: result = "unknown command: " + words[0]; break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) { result = "bad command: " + line; }
		string printed = log.ToString();
		log.Clear();
		return (printed + result).TrimEnd();
	}

	/// <summary>Types into an input, drags a slider or flips a toggle on the named object.</summary>
	static void Set(GameObject g, string value)
	{
		if (g.GetComponent<UIInput>() != null) g.GetComponent<UIInput>().value = value;
		else if (g.GetComponent<UISlider>() != null) g.GetComponent<UISlider>().value = Number(value);
		else g.GetComponent<UIToggle>().value = bool.Parse(value);
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>
	/// Touches the shown object, its collider and any UIButton enabled, that the scene wires to the handler "Type.Method [arg]", and runs
	/// every handler of that event, each on the component of its type above the object, else the live one, else an
	/// inactive one, as a button's event calls its target wherever it sits. Anything else is refused.
	/// </summary>
	string Tap(string handler)
	{
		TouchEvents touched = Object.FindObjectsOfType<TouchEvents>().FirstOrDefault(t => t.events.Any(e => e.Contains(handler)) && Touchable(t));
		if (touched == null) return "refused: no shown button, slider or touch area calls " + handler;
		foreach (string call in touched.events.First(e => e.Contains(handler)))
		{
			string[] words = call.Split(new[] { ' ' }, 2);
			int dot = words[0].LastIndexOf('.');
			string typeName = words[0].Substring(0, dot), method = words[0].Substring(dot + 1);
			MonoBehaviour[] all = Scenes.All().SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b.GetType().Name == typeName).ToArray();
			MonoBehaviour component = all.FirstOrDefault(b => touched.transform.IsChildOf(b.transform)) ?? all.FirstOrDefault(b => b.isActiveAndEnabled) ?? all.FirstOrDefault();
			if (!component) continue;
			MethodInfo m = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).First(x => x.Name == method && x.GetParameters().Length == words.Length - 1);
			Engine.Call(component, method, words.Length == 1 ? new object[0] : new[] { Convert(words[1], m.GetParameters()[0].ParameterType, touched.gameObject) });
		}
		return "";
	}

	/// <summary>
	/// A touch that goes down on the named object (true) where a tap could reach it, or lifts from the object it went
	/// down on (false), sent to that object as NGUI's OnPress.
	/// </summary>
	string Press(string name, bool down)
	{
		GameObject g = down ? FindAny(name) : held.FirstOrDefault(h => h.name == name);
		if (g == null || (down && !(g.activeInHierarchy && Touchable(g.transform)))) return "refused: no " + (down ? "shown button called " : "touch held on ") + name;
		if (down) held.Add(g); else held.Remove(g);
		Engine.Send(g, "OnPress", down);
		return "";
	}

	static bool Touchable(Component t) => t.GetComponent<UIButton>() is UIButton b ? b.isEnabled : t.GetComponent<Collider>() is Collider c && c.enabled;

	// An object argument is the touched object when it bears that name, else the live one of that name.
	static object Convert(string arg, Type t, GameObject touched)
	{
		GameObject named = touched.name == arg ? touched : FindAny(arg);
		if (t == typeof(GameObject)) return named;
		if (t == typeof(Transform)) return named?.transform;
		if (t.IsEnum) return Enum.Parse(t, arg, true);
		if (t == typeof(float)) return Number(arg);
		return System.Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
	}

	/// <summary>A live object by name, the active one first.</summary>
	public static GameObject FindAny(string name) =>
		Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name)
		?? Scenes.All().FirstOrDefault(g => g.name == name);

	/// <summary>The loaded scene, the active panels, the text of every visible label and what a touch can reach.</summary>
	public static string Look()
	{
		StringBuilder s = new StringBuilder("scene " + Application.loadedLevel + "\n");
		foreach (GameObject panel in Object.FindObjectsOfType<UIPanel>().Select(p => p.gameObject))
			s.Append("panel ").AppendLine(Scenes.Path(panel.transform));
		foreach (UILabel label in Object.FindObjectsOfType<UILabel>().Where(l => l.enabled && !string.IsNullOrEmpty(l.text)))
			s.Append("  ").Append(Scenes.Path(label.transform)).Append(": ").AppendLine(label.text.Replace("\n", " "));
		foreach (TouchEvents t in Object.FindObjectsOfType<TouchEvents>().Where(Touchable))
			foreach (string[] e in t.events) s.Append("  tap ").Append(string.Join(" + ", e)).Append(" (").Append(Scenes.Path(t.transform)).AppendLine(")");
		return s.ToString();
	}
}
