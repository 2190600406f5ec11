using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in holds one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test: its own PlayerPrefs file, an empty engine with host/'s scenes, a first start (nothing
/// kept from another test), and the game's log lines kept for reading.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
	readonly StringWriter _log = new StringWriter();
	readonly TextWriter _console = Console.Out;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
		Console.SetOut(_log);
		Engine.Reset();
		Scenes.Register();
		PlayerManager.GameData = null;
		typeof(PlayerManager).GetField("_CurrentID", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		ChooseManager.Player_ID = 0;
		ChooseManager.Player_Model = new PlayerModel();
		ChooseManager.Gold_Double = false;
	}

	public void Dispose()
	{
		Engine.Reset();
		Console.SetOut(_console);
		File.Delete(prefsFile);
	}

	protected string Log { get { return _log.ToString(); } }

	/// <summary>Progress as if saved by an earlier run: "Gold=5000" and the like.</summary>
	protected void Saved(params string[] lines) { File.WriteAllLines(prefsFile, lines); }

	protected Dictionary<string, int> Saved()
	{
		var values = new Dictionary<string, int>();
		foreach (string line in File.ReadAllLines(prefsFile)) values[line.Split('=')[0]] = int.Parse(line.Split('=')[1]);
		return values;
	}

	protected static void Load(string scene)
	{
		Engine.Load(scene);
		Engine.Frame();
	}

	protected static void Frames(int count) { for (int i = 0; i < count; i++) Engine.Frame(); }

	/// <summary>Runs frames until the condition holds; false if it never did within max frames.</summary>
	protected static bool Until(Func<bool> condition, int max)
	{
		for (int i = 0; i < max; i++)
		{
			if (condition()) return true;
			Engine.Frame();
		}
		return condition();
	}

	protected static void Click(string path)
	{
		string refused = null;
		Engine.Frame(() => refused = Commands.Click("UI Root/Container/" + path));
		Assert.Null(refused);
	}

	protected static void Key(KeyCode key) { Commands.Run("key " + key); }

	protected static GameObject Ui(string path) { return Commands.Find("UI Root/Container/" + path); }

	protected static string Text(string path) { return Ui(path).GetComponent<UILabel>().text; }

	protected static bool Shown(string path)
	{
		GameObject go = Ui(path);
		return go != null && go.activeInHierarchy;
	}
}
