using System;
using UnityEngine;

/// <summary>
/// The state the scripts share across scenes: what is being played and how.
/// </summary>
public class GameConfig
{
	public static GameMode GameMode = GameMode.Normal;
	public static CarMode CarMode = CarMode.SmallCar;
	public static int Level = 0;
	// Starts from the saved setting (the key GameSave writes), so the menu music obeys it at once.
	public static bool GameSoundOpen = PlayerPrefs.GetInt(GameSave.GameDataKey.nKeySound, 1) == 1;
	public static PlayerState PlayerState = PlayerState.Pause;
	public static bool IsPathOver = false;
	public static bool NNight = false;

	/// <summary>
	/// Night from 19:00 to 06:59 by the local clock.
	/// </summary>
	public static void ComputNightLevel()
	{
		int hour = DateTime.Now.Hour;
		NNight = hour >= 19 || hour < 7;
	}
}
