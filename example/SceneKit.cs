// What a scene file would hold, built in code: the helpers the scene builders share.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene(0, Menu);
		Engine.RegisterScene(1, Slope);
		Engine.RegisterScene(2, Bonus);
		for (int i = 3; i <= 5; i++) { int n = i; Engine.RegisterScene(n, () => Video(n)); }
	}

	/// <summary>Every live object, inactive ones too.</summary>
	public static IEnumerable<GameObject> All() => Object.FindObjectsOfType<Transform>().Select(t => t.root).Distinct().SelectMany(r => Tree(r.gameObject));
	static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children().SelectMany(c => Tree(c.gameObject)));
	static IEnumerable<Transform> children(this Transform t) { foreach (Transform c in t) yield return c; }

	public static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

	/// <summary>A new object under parent, with the given tag and components.</summary>
	public static GameObject Make(string name, Transform parent = null, string tag = null, params Type[] components)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		if (tag != null) g.tag = tag;
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}

	/// <summary>A new object under parent holding one component T.</summary>
	public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		GameObject g = Make(name, parent);
		g.SetActive(active);
		return g.AddComponent<T>();
	}

	/// <summary>A label under parent, with its text.</summary>
	public static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel l = Add<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	/// <summary>A hidden panel with its title.</summary>
	public static GameObject Panel(string name, Transform parent, string title)
	{
		GameObject g = Make(name, parent, null, typeof(UIPanel));
		Label("Title", g.transform, title);
		g.SetActive(false);
		return g;
	}

	/// <summary>
	/// Fills the unset fields of a component that hold plain engine or widget objects with a child of that
	/// name (blank art for textures, materials and sprites); fields of the game's own scripts are wired by hand.
	/// </summary>
	public static T Wire<T>(T component) where T : Component
	{
		foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			if (f.GetValue(component) is Object o && o) continue;
			if (t == typeof(GameObject)) f.SetValue(component, Make(f.Name, component.transform));
			else if (t == typeof(Transform)) f.SetValue(component, Make(f.Name, component.transform).transform);
			else if (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Engine).Assembly && !t.IsAbstract)
				f.SetValue(component, Make(f.Name, component.transform).AddComponent(t));
			else if (t == typeof(Texture) || t == typeof(Texture2D)) f.SetValue(component, new Texture2D(4, 4) { name = f.Name });
			else if (typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
				f.SetValue(component, Activator.CreateInstance(t));
		}
		return component;
	}

	/// <summary>
	/// Wires one event of g (a button, slider or touch area: its click, or its press and its release as two events)
	/// to handlers "Type.Method [arg]", as a scene file does; g gets the collider that a touch needs.
	/// </summary>
	public static GameObject Events(GameObject g, params string[] handlers)
	{
		if (g.GetComponent<Collider>() == null) g.AddComponent<BoxCollider>();
		(g.GetComponent<TouchEvents>() ?? g.AddComponent<TouchEvents>()).events.Add(handlers);
		return g;
	}

	/// <summary>One button under parent for each handler of the component type, named after the handler.</summary>
	public static void Buttons(Transform parent, string type, string handlers)
	{
		foreach (string h in handlers.Split(' ')) Events(Make(h, parent, null, typeof(UIButton)), type + "." + h);
	}

	/// <summary>Blank placeholder art.</summary>
	public static T[] Blank<T>(int count) where T : Object, new() => Enumerable.Range(0, count).Select(i => new T { name = typeof(T).Name + i }).ToArray();
}

/// <summary>The events of a button, slider or touch area, each the handlers that it calls in order, as a scene file holds them.</summary>
public class TouchEvents : MonoBehaviour
{
	public readonly List<string[]> events = new List<string[]>();
}
