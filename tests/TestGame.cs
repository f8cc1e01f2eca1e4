using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started afresh as a restart of the app starts it: the scripts' static state cleared, a PlayerPrefs
/// file of the test's own, the host with its scenes and the server stand-in on a free loopback port.
/// </summary>
public sealed class TestGame : IDisposable
{
	public Host host;
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

	public TestGame()
	{
		Environment.SetEnvironmentVariable("GAME_PREFS_FILE", prefs);
		Environment.SetEnvironmentVariable("GAME_RANDOM_SEED", "7");
		ClearStatics();
		host = new Host();
	}

	/// <summary>Clears every static field of the game's scripts and stand-ins and runs their initializers again.</summary>
	public static void ClearStatics()
	{
		foreach (Assembly a in new[] { typeof(GameManager).Assembly, typeof(UILabel).Assembly })
			foreach (Type t in a.GetTypes().Where(t => !t.ContainsGenericParameters && t.Namespace != "UnityEngine" && t.Namespace != "GameServerStandIn"))
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				if (t.TypeInitializer != null) RunInitializer(t.TypeInitializer);
			}
	}

	// Reflection's Invoke does not run a type initializer twice; a call from emitted code does.
	static void RunInitializer(ConstructorInfo initializer)
	{
		DynamicMethod call = new DynamicMethod("init", null, null, initializer.DeclaringType, true);
		ILGenerator il = call.GetILGenerator();
		il.Emit(OpCodes.Call, initializer);
		il.Emit(OpCodes.Ret);
		call.Invoke(null, null);
	}

	/// <summary>Restarts the app: statics cleared and scene 0 loaded again, the PlayerPrefs file kept.</summary>
	public void Restart()
	{
		host.Dispose();
		ClearStatics();
		host = new Host();
	}

	/// <summary>Runs the typed commands; a tap that the scene refuses fails the test (Try types one that may be refused).</summary>
	public string Do(params string[] commands) => string.Join("\n", commands.Select(c =>
	{
		string output = host.Execute(c);
		Assert.False(output.StartsWith("refused"), c + ": " + output);
		return output;
	}));

	public string Try(string command) => host.Execute(command);

	/// <summary>Registers an account on the server stand-in, the password in a posted form as the game sends it.</summary>
	public static void Register(string name, string email, string password = "p")
	{
		WWWForm form = new WWWForm();
		form.AddField("password", password);
		new WWW(GlobalUtility.GetHostName(false) + "register.php?name=" + name + "&email=" + email, form);
	}
	public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

	public void Dispose()
	{
		host.Dispose();
		File.Delete(prefs);
		Assert.Empty(Engine.Errors);
	}
}
