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
				case "tap": result = Tap(args[0], words[1].Contains(' ') ? words[1].Substring(words[1].IndexOf(' ') + 1) : null); Engine.Frame(); break;
				case "tilt": Input.acceleration = new Vector3(Number(args[0]), Number(args[1]), -1f); Engine.Frame(); break;
				case "stick":
					foreach (VCAnalogJoystickBase stick in Object.FindObjectsOfType<VCAnalogJoystickBase>()) { stick.AxisX = Number(args[0]); stick.AxisY = Number(args[1]); }
					Engine.Frame();
					break;
				case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0], true)); Engine.Frame(); break;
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

	/// <summary>Calls a public handler of the live component, as a wired button does.</summary>
	string Tap(string target, string arg)
	{
		int dot = target.LastIndexOf('.');
		string typeName = target.Substring(0, dot), method = target.Substring(dot + 1);
		// The live one, the one holding the named argument first (a list centring on its item); else an inactive
		// one, as a button's event calls its target wherever it sits.
		MonoBehaviour[] all = Scenes.All().SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b.GetType().Name == typeName).ToArray();
		GameObject near = arg == null ? null : FindAny(arg);
		MonoBehaviour component = all.Where(b => b.isActiveAndEnabled).OrderBy(b => near != null && near.transform.IsChildOf(b.transform) ? 0 : 1).FirstOrDefault() ?? all.FirstOrDefault();
		if (component == null) return "no live " + typeName;
		MethodInfo m = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
		if (m == null) return "no handler " + target;
		object[] values = arg == null ? new object[0] : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
		Engine.Call(component, method, values);
		return "";
	}

	static object Convert(string arg, Type t)
	{
		if (t == typeof(GameObject)) return FindAny(arg);
		if (t == typeof(Transform)) return FindAny(arg)?.transform;
		if (t.IsEnum) return Enum.Parse(t, arg, true);
		if (t == typeof(float)) return Number(arg);
		return System.Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
	}

	/// <summary>A live object by name, the active one first.</summary>
	public static GameObject FindAny(string name) =>
		Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name)
		?? Scenes.All().FirstOrDefault(g => g.name == name);

	/// <summary>The loaded scene, the active panels and the text of every visible label.</summary>
	public static string Look()
	{
		StringBuilder s = new StringBuilder("scene " + Application.loadedLevel + "\n");
		foreach (GameObject panel in Object.FindObjectsOfType<UIPanel>().Select(p => p.gameObject))
			s.Append("panel ").AppendLine(Scenes.Path(panel.transform));
		foreach (UILabel label in Object.FindObjectsOfType<UILabel>().Where(l => l.enabled && !string.IsNullOrEmpty(l.text)))
			s.Append("  ").Append(Scenes.Path(label.transform)).Append(": ").AppendLine(label.text.Replace("\n", " "));
		return s.ToString();
	}
}
