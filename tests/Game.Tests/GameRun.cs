// Test helper: starts the game the way the start does (play's scenes, scene 0, a save folder of its own) and drives
// it with the start's device commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameRun : IDisposable
{
	readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	readonly Device device;

	// The scenes are registered once, as the start does.
	static GameRun() { Scenes.Register(); }

	public GameRun()
	{
		Environment.SetEnvironmentVariable("GAME_SAVE_PATH", saveFolder);
		PlayerPrefs.DeleteAll();
		device = new Device(TextWriter.Null);
	}

	// Starts (or restarts) the program from scene 0, keeping the saved game.
	public GameRun Start()
	{
		EngineLoop.Start(Scenes.FIRST);
		return this;
	}

	public GameRun Do(params string[] commands)
	{
		foreach (string c in commands)
			device.Command(c);
		return this;
	}

	public List<string> Screen() { return Device.Screen(); }

	// The line of the screen for the object whose path ends with path.
	public string Shown(string path)
	{
		return Screen().FirstOrDefault(l => ("/" + l).Contains("/" + path + " "));
	}

	// The texts of the labels on the screen whose path ends with path, in screen order; Text is the first.
	public List<string> Texts(string path)
	{
		return Screen().Where(l => ("/" + l).Contains("/" + path + " \"")).Select(l => l.Substring(l.IndexOf('"')).Trim('"')).ToList();
	}

	public string Text(string path) { return Texts(path).FirstOrDefault(); }

	public T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	// Title, then the garrison with its main panel, for a player who has seen the opening and answered the terms, and
	// (unless a value set before says otherwise) has seen the garrison's and the battle's tutorials. Values set before it
	// are saved with these, as a seeded save.
	public GameRun ToGarrison()
	{
		PlayerPrefs.SetInt("SHOW_OPENNING", 0);
		PlayerPrefs.SetInt("ACCESS_TERMS_GLOBAL", 1);
		PlayerPrefs.SetInt("GARRISON_TUTORIAL", PlayerPrefs.GetInt("GARRISON_TUTORIAL", 1));
		PlayerPrefs.SetInt("BATTLE_TUTORIAL", PlayerPrefs.GetInt("BATTLE_TUTORIAL", 1));
		PlayerPrefs.Save();
		Start().Do("wait 3", "tap btnStart", "wait 6");
		Assert.NotNull(Find<PanelMain>());
		return this;
	}

	// A save that seed sets up (on this run's own save folder) before the start, in the garrison. Its draws from there
	// (shop stock, where the monsters come, hits, drops, level-up cards) are fixed, so that each test plays the same game.
	public static GameRun Garrison(Action seed = null)
	{
		var run = new GameRun();
		if (seed != null) seed();
		run.ToGarrison();
		UnityEngine.Random.InitState(0);
		return run;
	}

	public void Dispose()
	{
		Assert.Empty(EngineLoop.exceptions);
		if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
	}
}
