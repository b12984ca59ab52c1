/*
 * Drives the end-of-level popup. Awake wires six buttons and hides the leaderboard and upgrade
 * buttons. initLayer runs when the popup is shown: it picks the fail or well-done panel from the
 * game state and logs the result to analytics. The button handlers either push another layer
 * through GameUIManager or reload a scene named from GameConfig's car mode and level. OnRetry and
 * OnNext therefore need those globals to still hold the level just played.
 */
using UnityEngine;

public class GameFinishLayer : GamePopUpBase
{
	private void Awake()
	{
		// Stored so the static instance property returns this popup; that property stays null
		// until Awake runs.
		GameFinishLayer._instance = this;
		UIEventListener.Get(this.m_ButtonLevels.gameObject).onClick = this.OnLevels;
		UIEventListener.Get(this.m_ButtonHome.gameObject).onClick = this.OnHome;
		UIEventListener.Get(this.m_ButtonRetry.gameObject).onClick = this.OnRetry;
		UIEventListener.Get(this.m_ButtonNext.gameObject).onClick = this.OnNext;
		UIEventListener.Get(this.m_ButtonLeaderboard.gameObject).onClick = this.OnLeaderboard;
		UIEventListener.Get(this.m_ButtonUpgrade.gameObject).onClick = this.OnUpgrade;
		this.m_ButtonLeaderboard.gameObject.SetActive(false);
		this.m_ButtonUpgrade.gameObject.SetActive(false);
	}

	private void OnLevels(GameObject obj)
	{
		GameUIManager.instance.pushLayer(GameLevelLayer.instance);
	}

	private void OnHome(GameObject obj)
	{
		GameTools.LoadLevel("MainScene");
	}

	private void OnRetry(GameObject obj)
	{
		GameTools.LoadLevel(SceneName.LevelName(GameConfig.CarMode, GameConfig.Level));
	}

	private void OnNext(GameObject obj)
	{
		int nextLevel = GameConfig.Level;
		CarMode carMode = GameConfig.CarMode;
		// Level 9 is the last level of a car mode. From there the next stage wraps to level 0 of
		// the following mode, in the cycle SmallCar, Limousine, Truck, SmallCar, so Truck level 9
		// leads to SmallCar level 0. Below 9 only the level advances, e.g. 4 to 5.
		if (GameConfig.Level == 9)
		{
			if (GameConfig.CarMode == CarMode.SmallCar)
			{
				carMode = CarMode.Limousine;
			}
			else if (GameConfig.CarMode == CarMode.Limousine)
			{
				carMode = CarMode.Truck;
			}
			else if (GameConfig.CarMode == CarMode.Truck)
			{
				carMode = CarMode.SmallCar;
			}
			nextLevel = 0;
		}
		else
		{
			nextLevel++;
		}
		// The next stage is checked against saved progress first. If it is locked, the unlock
		// popup opens and GameConfig keeps the current stage. Otherwise GameConfig is updated
		// before the scene name is built from it.
		if (GameSave.instance.getLevelData(GameConfig.GameMode, carMode, nextLevel).nLevelState == GameSave.LevelState.Lock)
		{
			GameUIManager.instance.pushLayer(GameUnLockLayer.instance);
		}
		else
		{
			GameConfig.CarMode = carMode;
			GameConfig.Level = nextLevel;
			GameTools.LoadLevel(SceneName.LevelName(GameConfig.CarMode, GameConfig.Level));
		}
	}

	private void OnLeaderboard(GameObject obj)
	{
		XQPlugins.IOS_GameCenter.instance.showLeaderBoard();
	}

	private void OnUpgrade(GameObject obj)
	{
		GameUIManager.instance.pushLayer(GameUpgateLayer.instance);
	}

	public override void initLayer()
	{
		// A crash hides Next; a finished level shows it, and a finished level 9 also hides Home.
		if (GameStateManager.instance.gameState == GameStateManager.GameState.Crash)
		{
			this._GameFailLayer.gameObject.SetActive(true);
			this._GameWellDoneLayer.gameObject.SetActive(false);
			this._GameFailLayer.initLayer();
			this.m_ButtonNext.gameObject.SetActive(false);
			XQPlugins.XQUmengStatistics.instance.GameAnalytics_FailLevel(GameConfig.GameMode, GameConfig.CarMode, GameConfig.Level);
		}
		else
		{
			if (GameConfig.Level == 9)
			{
				this.m_ButtonHome.gameObject.SetActive(false);
				this.m_ButtonNext.gameObject.SetActive(true);
			}
			else
			{
				this.m_ButtonNext.gameObject.SetActive(true);
			}
			this._GameFailLayer.gameObject.SetActive(false);
			this._GameWellDoneLayer.gameObject.SetActive(true);
			this._GameWellDoneLayer.initLayer();
			XQPlugins.XQUmengStatistics.instance.GameAnalytics_FinishLevel(GameConfig.GameMode, GameConfig.CarMode, GameConfig.Level);
		}
	}

	public override void LayerToCenterFinish()
	{
	}

	public override void LayerToUpperFinish()
	{
	}

	public UIButton m_ButtonLevels;

	public UIButton m_ButtonHome;

	public UIButton m_ButtonRetry;

	public UIButton m_ButtonNext;

	public UIButton m_ButtonLeaderboard;

	public UIButton m_ButtonUpgrade;

	public GameFailLayer _GameFailLayer;

	public GameWellDoneLayer _GameWellDoneLayer;

	private static GameFinishLayer _instance;

	public static GameFinishLayer instance
	{
		get
		{
			return GameFinishLayer._instance;
		}
	}
}
