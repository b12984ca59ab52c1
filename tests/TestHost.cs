// Shared by the tests: a fresh engine, save file and game state for each test, and the host's own commands.
using System;
using System.IO;
using System.Reflection;
using EngineHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestHost
{
	static bool registered;
	static StringWriter log;

	/// <summary>Everything back to a first start on this device, with an empty save file.</summary>
	public static void Fresh(string deviceId = "this-device")
	{
		if (PrefsFile != null && PrefsFile.Contains("parking-prefs-"))
			File.Delete(PrefsFile);
		Restart(Path.Combine(Path.GetTempPath(), "parking-prefs-" + Guid.NewGuid().ToString("N") + ".txt"), deviceId);
	}

	/// <summary>A new start of the program on the save file given, as after quitting and starting again.</summary>
	public static void Restart(string prefsFile, string deviceId = "this-device")
	{
		Environment.SetEnvironmentVariable("PLAYER_PREFS", prefsFile);
		Environment.SetEnvironmentVariable("DEVICE_ID", deviceId);
		Engine.Reset();
		typeof(GameSave).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(XQPlugins.IOS_GameCenter).GetField("IsInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		GameConfig.GameMode = GameMode.Normal;
		GameConfig.CarMode = CarMode.SmallCar;
		GameConfig.Level = 0;
		GameConfig.PlayerState = PlayerState.Pause;
		GameConfig.IsPathOver = false;
		GameConfig.GameSoundOpen = PlayerPrefs.GetInt(GameSave.GameDataKey.nKeySound, 1) == 1;
		PlayerControlConfig.playerInput = new PlayerInput();
		if (!registered)
		{
			Scenes.Register();
			registered = true;
		}
		log = new StringWriter();
		Console.SetOut(log);
	}

	public static string PrefsFile
	{
		get { return Environment.GetEnvironmentVariable("PLAYER_PREFS"); }
	}

	/// <summary>Starts the program as its start command does: at MainScene.</summary>
	public static void StartGame()
	{
		Engine.LoadScene(SceneName.nMain);
		Engine.Run(0.1f);
	}

	/// <summary>Runs host commands, one a line, and returns what they printed.</summary>
	public static string Do(params string[] commands)
	{
		int from = log.GetStringBuilder().Length;
		foreach (string c in commands)
			HostCommands.Execute(c);
		return log.GetStringBuilder().ToString(from, log.GetStringBuilder().Length - from);
	}

	/// <summary>All that the game and the host printed since the last Fresh.</summary>
	public static string Log
	{
		get { return log.ToString(); }
	}

	public static GameObject Find(string path)
	{
		GameObject g = Engine.FindPath(path);
		Assert.True(g != null, "no object at " + path);
		return g;
	}

	public static T Get<T>(string path) where T : Component
	{
		return Find(path).GetComponent<T>();
	}
}
