using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>A new world for each test: its own persistent data folder, the example's scene builders.</summary>
public static class World
{
	/// <summary>What Debug wrote since the world started.</summary>
	public static readonly List<string> Log = new List<string>();

	static World()
	{
		Application.logMessageReceived += (condition, stackTrace, type) => Log.Add(condition);
	}

	public static Runner Start(string scene = "Intro")
	{
		Log.Clear();
		Runner runner = new Runner();
		runner.Start(scene, Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
		// The same random draws each run, so a test's world is the same each time.
		UnityEngine.Random.InitState(1);
		return runner;
	}

	/// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
	public static bool RunUntil(Func<bool> condition, float seconds = 10f)
	{
		for (int i = 0; i < seconds * 60 && !condition(); i++) Engine.Step();
		return condition();
	}

	/// <summary>Runs until the menu is up and its Play button shows (the sync has ended).</summary>
	public static MenuUI MenuReady()
	{
		Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Menu", 2f));
		MenuUI menu = UnityEngine.Object.FindObjectOfType<MenuUI>();
		Assert.True(RunUntil(() => menu.mainMenu.btnPlay.gameObject.activeInHierarchy, 5f));
		return menu;
	}
}
