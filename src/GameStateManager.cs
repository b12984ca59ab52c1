/*
 * Singleton holding the current game state, which other code reads and sets; it starts at
 * WaitReady on Awake.
 */
using UnityEngine;

public class GameStateManager : MonoBehaviour {

	/// <summary>
	/// GameUIManager's callbacks check and set these states, for example Playing, Crash and
	/// LevelUp.
	/// </summary>
	public enum GameState
	{
		Cruise,
		WaitReady,
		WaitToStart,
		Playing,
		Pause,
		Crash,
		WaitCountDown,
		WaitToResume,
		LevelUp,
		Playing_Mirror
	}

	private GameState m_GameState;
	public GameState gameState {
		get {
			return m_GameState;
		}
		set {
			m_GameState = value;
		}
	}

	private static GameStateManager _instance;
	
	public static GameStateManager instance {
		get {
			return _instance;
		}
	}

	
	private void Awake()
	{
		GameSave save = GameSave.instance;
		Debug.Log("GameStateManager Awake");

		_instance = this;
		m_GameState = GameState.WaitReady;
	}
}
