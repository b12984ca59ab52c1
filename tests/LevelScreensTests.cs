// The level's screens (finish, crash, rewind replay, pause) through the host's commands and the
// game's own code, in the whole level scene (course, player and GUI).
using EngineHost;
using UnityEngine;
using Xunit;
using GameState = GameStateManager.GameState;
using LevelState = GameSave.LevelState;

public class LevelScreensTests
{
	const string Gui = "GameGUI/";

	/// <summary>The menu's part: mode, car and level chosen, then the level loaded (level 0..29 over the three cars).</summary>
	static void Load(GameMode mode, int level)
	{
		GameConfig.GameMode = mode;
		GameConfig.CarMode = (CarMode)(level / 10);
		GameConfig.Level = level % 10;
		Engine.LoadScene(SceneName.LevelName(GameConfig.CarMode, GameConfig.Level));
	}

	/// <summary>The intro flown, the throttle lever touched (play starts), then driving for the seconds given.</summary>
	static void Drive(string seconds)
	{
		TestHost.Do("wait 4.2", "touch 0 1664 500", "wait " + seconds, "untouch 0");
		Assert.Equal(GameState.Playing, State);
	}

	/// <summary>The course helper's parking: the three gates of the level passed, the car's eight pixels in the bay; the
	/// meter holds over 70% for 2 s, blinks, then the finish screen slides in.</summary>
	static void Park()
	{
		string gate = (GameConfig.Level % 2 == 0) ? "PathManagerNew/Cone" : "PathManager/Door";
		for (int i = 1; i <= 3; i++)
			TestHost.Do("trigger PlayerCar(Clone) " + gate + i);
		for (int i = 1; i <= 8; i++)
			TestHost.Do("trigger PlayerCar(Clone)/ParkingPixels/Pixel" + i + " ParkingPlace");
		TestHost.Do("wait 4");
		Assert.Equal(GameState.LevelUp, State);
	}

	static GameState State
	{
		get { return GameStateManager.instance.gameState; }
	}

	static bool Shown(string layer)
	{
		return TestHost.Find(Gui + layer).transform.localPosition == Vector3.zero;
	}

	static bool Active(string path)
	{
		return TestHost.Find(Gui + path).activeInHierarchy;
	}

	static string Click(string path)
	{
		return TestHost.Do("click " + Gui + path, "wait 0.5");
	}

	static LevelState Saved(int level)
	{
		return GameSave.instance.getLevelData(GameMode.Normal, CarMode.SmallCar, level).nLevelState;
	}

	[Fact]
	public void FinishScreenGoesToTheNextLevelRetriesGoesHomeAndListsTheLevels()
	{
		TestHost.Fresh();
		// Parked within 4 s: the run is not saved, so level 2 stays locked and Next opens the unlock pop-up.
		Load(GameMode.Normal, 0);
		Drive("0.5");
		Park();
		Assert.True(Shown("GameFinishLayer"));
		Assert.True(Active("GameFinishLayer/WellDoneLayer") && !Active("GameFinishLayer/FailLayer"));
		Click("GameFinishLayer/ButtonNext");
		Assert.Equal("level1", Engine.SceneName);
		Assert.True(Shown("GameUnLockLayer") && Active("GameUnLockLayer/ButtonFree"));
		Click("GameUnLockLayer/ButtonClose");
		Assert.True(Shown("GameFinishLayer"));
		Click("GameFinishLayer/ButtonRetry");
		Assert.Equal("level1", Engine.SceneName);
		Assert.Equal(GameState.Cruise, State);

		// A run over 4 s is saved (3 stars, well within 15 s): the list shows it, and home counts its stars for the car.
		Drive("3");
		Park();
		Assert.Equal(LevelState.Pass, Saved(0));
		Assert.Equal(LevelState.UnLock, Saved(1));
		Click("GameFinishLayer/ButtonLevels");
		Assert.True(Shown("GameLevelLayer"));
		string first = Gui + "GameLevelLayer/ScrollView/Grid/0-page/00-AButton/";
		Assert.True(TestHost.Get<UISprite>(first + "Stars/Star3").enabled);
		Assert.False(TestHost.Get<UISprite>(Gui + "GameLevelLayer/ScrollView/Grid/0-page/01-AButton/Lock").enabled);
		Click("GameLevelLayer/ButtonClose");
		Assert.True(Shown("GameFinishLayer"));
		Click("GameFinishLayer/ButtonHome");
		Assert.Equal(SceneName.nMain, Engine.SceneName);
		Assert.Equal("x3", TestHost.Get<UILabel>("UIRoot/MainLayer/ButtonCar0/Label Stars").text);

		// Level 10 of the small car goes on to the limousine's first level.
		Load(GameMode.Normal, 9);
		Drive("3");
		Park();
		Click("GameFinishLayer/ButtonNext");
		Assert.Equal("level11", Engine.SceneName);
		Assert.Equal(CarMode.Limousine, GameConfig.CarMode);
		Assert.Equal(0, GameConfig.Level);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CrashWithoutTheRewindPurchaseOffersReliveAndRewindThenTheFailScreen()
	{
		TestHost.Fresh();
		Load(GameMode.Normal, 0);
		Drive("1");
		// A wheel's hit, one on the car's own layer and one on a barrier arm (Nocollision) are no crash.
		string log = TestHost.Do("collide PlayerCar(Clone)/Wheels/Wheel1 Wall", "collide PlayerCar(Clone) PlayerCar(Clone)/ParkingPixels/Pixel1",
			"collide PlayerCar(Clone) BalusterManager/Arm1", "wait 0.5");
		Assert.Equal(GameState.Playing, State);
		Assert.DoesNotContain("vibrate", log);

		log = TestHost.Do("collide PlayerCar(Clone) Wall", "wait 0.5");
		Assert.Equal(GameState.Crash, State);
		Assert.NotEqual(PlayerState.Play, GameConfig.PlayerState);
		Assert.False(TestHost.Get<MyCarPadel>("CarController(Clone)/MyCarPadel").isActivated);
		Assert.Contains("[device] vibrate", log);
		Assert.Contains("[audio] play Crash", log);
		Assert.True(Shown("GameCrashLayer"));
		// No relive ad here: that button is hidden. The rewind button asks the billing stand-in, which never pays.
		Assert.Contains("hidden or switched off", Click("GameCrashLayer/ButtonResume"));
		Assert.Contains("Pay_payGold:0", Click("GameCrashLayer/ButtonUnLock"));
		Assert.False(GameSave.instance.rewindTime);
		Assert.True(Shown("GameCrashLayer"));
		Click("GameCrashLayer/ButtonClose");
		Assert.True(Shown("GameFinishLayer"));
		Assert.True(Active("GameFinishLayer/FailLayer") && !Active("GameFinishLayer/WellDoneLayer") && !Active("GameFinishLayer/ButtonNext"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CrashWithRewindScrubsTheReplayAndResumesFromTheShownFrameUnderProtection()
	{
		TestHost.Fresh();
		Load(GameMode.Normal, 0);
		Drive("0.5");
		// Moved on (standing in for driving): through the first gate, pushing a barrier arm round.
		TestHost.Do("move PlayerCar(Clone) 0 0 10", "move BalusterManager/Arm1 -2 1 10 90", "trigger PlayerCar(Clone) PathManagerNew/Cone1", "wait 0.5",
			"move PlayerCar(Clone) 0 0 20", "wait 0.5");
		Transform arm = TestHost.Find("BalusterManager/Arm1").transform;
		Replay replay = Player.Instance().Replay;
		int frames = replay.CurrentTotalFrame();

		// The rewind bought while the crash layer is up (the store's callback): the replay opens on the last frame.
		TestHost.Do("collide PlayerCar(Clone) Wall", "wait 0.5");
		Assert.True(Shown("GameCrashLayer"));
		XQPlugins.PayManager.instance.callback_payScuccess(0);
		TestHost.Do("wait 0.5");
		Assert.True(GameSave.instance.rewindTime && TestHost.Get<UISprite>(Gui + "GameUpgateLayer/ItemRewind/Bought").enabled);
		Assert.Equal(GameState.Crash, State);
		Assert.True(Shown("GameRePlayLayer"));
		Assert.Equal(20f, TestHost.Find("PlayerCarMode(Clone)").transform.position.z);

		// Holding back steps one frame an Update (0.5 s: 25 frames); holding forward steps on.
		TestHost.Do("press GameGUI/GameRePlayLayer/ButtonPre", "wait 0.5", "release GameGUI/GameRePlayLayer/ButtonPre", "wait 0.1");
		UISlider slider = TestHost.Get<UISlider>(Gui + "GameRePlayLayer/Slider");
		Assert.InRange(slider.value * frames, frames - 27, frames - 23);
		TestHost.Do("press GameGUI/GameRePlayLayer/ButtonNext", "wait 0.2", "release GameGUI/GameRePlayLayer/ButtonNext", "wait 0.1");
		Assert.InRange(slider.value * frames, frames - 17, frames - 13);
		// The thumb dragged to a fifth: the car, the first gate, the arm and the timer as they were then.
		TestHost.Do("press GameGUI/GameRePlayLayer/Slider/Thumb", "slide GameGUI/GameRePlayLayer/Slider 0.2", "release GameGUI/GameRePlayLayer/Slider/Thumb", "wait 1");
		Assert.Equal(0f, TestHost.Find("PlayerCarMode(Clone)").transform.position.z);
		Assert.Equal(PathPointState.ShowAndEnabled, PathManagerNew.Instance().PathPointStates[0]);
		Assert.Equal(0f, Mathf.Round(arm.eulerAngles.y) % 360);
		Assert.Equal("00:00:" + (frames / 5 * 2).ToString("00"), TestHost.Get<UILabel>(Gui + "GameLayer/CountDown/Time").text);

		TestHost.Do("press GameGUI/GameRePlayLayer/Slider/Thumb", "slide GameGUI/GameRePlayLayer/Slider 0.5", "release GameGUI/GameRePlayLayer/Slider/Thumb", "wait 1");
		Assert.Equal(10f, TestHost.Find("PlayerCarMode(Clone)").transform.position.z);
		Assert.Equal(PathPointState.Hidden, PathManagerNew.Instance().PathPointStates[0]);
		Assert.Equal(90f, Mathf.Round(arm.eulerAngles.y));

		// Resume: the car is rebuilt where the replay showed it, later frames are dropped, play goes on under protection.
		Click("GameRePlayLayer/ButtonResume");
		Assert.Equal(GameState.Playing, State);
		Assert.Equal(10f, TestHost.Find("PlayerCar(Clone)").transform.position.z);
		Assert.InRange(replay.CurrentTotalFrame(), frames / 2, frames / 2 + 26);
		Assert.True(Active("GameLayer/Protection"));
		TestHost.Do("collide PlayerCar(Clone) Wall", "wait 4.6");
		Assert.Equal(GameState.Playing, State);
		Assert.False(Active("GameLayer/Protection"));
		// Once bought, a crash goes straight to the replay.
		TestHost.Do("collide PlayerCar(Clone) Wall", "wait 0.5");
		Assert.True(Shown("GameRePlayLayer"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void RewindBehindAStarsTimeBringsItBack_ResumeRightAfterADragGoesOnFromTheShownFrame_AndTheStarFadesAgain()
	{
		TestHost.Fresh();
		Load(GameMode.Normal, 0);
		Drive("15.6");
		UISprite star3 = TestHost.Get<UISprite>(Gui + "GameLayer/CountDown/Star3");
		Assert.Equal(0f, star3.alpha);
		TestHost.Do("collide PlayerCar(Clone) Wall", "wait 0.5");
		XQPlugins.PayManager.instance.callback_payScuccess(0);
		TestHost.Do("wait 0.5");
		Assert.True(Shown("GameRePlayLayer"));

		// Dragged back to half (7.75 s): the third star fades in again.
		TestHost.Do("press GameGUI/GameRePlayLayer/Slider/Thumb", "slide GameGUI/GameRePlayLayer/Slider 0.5", "release GameGUI/GameRePlayLayer/Slider/Thumb", "wait 1");
		Assert.Equal(1f, star3.alpha);
		GameLayerCountDown countDown = GameLayer.instance.m_GameLayerCountDown;
		int shown = countDown.Time;

		// Dragged on and resumed at once: play goes on from the frame shown, the replay no longer moves it.
		TestHost.Do("press GameGUI/GameRePlayLayer/Slider/Thumb", "slide GameGUI/GameRePlayLayer/Slider 0.3", "release GameGUI/GameRePlayLayer/Slider/Thumb");
		TestHost.Do("click " + Gui + "GameRePlayLayer/ButtonResume");
		Assert.Equal(GameState.Playing, State);
		int last = shown;
		for (int i = 0; i < 25; i++)
		{
			TestHost.Do("wait 0.02");
			Assert.InRange(countDown.Time, last, last + 3);
			last = countDown.Time;
		}

		// Past 15 s again, the star fades out again; no pop-up is left, so neither is the shade behind them.
		TestHost.Do("wait 9");
		Assert.Equal(0f, star3.alpha);
		Assert.Equal(0f, GameUIManager.instance.m_TextureShade.alpha);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PauseStopsPlaySwitchesTheSettingsShowsHelpAndLevelsAndCountsBackIn()
	{
		TestHost.Fresh();
		Load(GameMode.Normal, 0);
		Drive("0.5");
		Click("GameLayer/ButtonPause");
		Assert.Equal(0f, Time.timeScale);
		Assert.False(TestHost.Get<MyCarPadel>("CarController(Clone)/MyCarPadel").isActivated);
		Assert.True(Shown("PauseLayer"));

		// Sound, quality (the light's shadows), side and control mode switch at once and are saved.
		Click("PauseLayer/ButtonSound");
		Click("PauseLayer/ButtonQuality");
		Assert.Equal(LightShadows.None, TestHost.Get<Light>("Directional light").shadows);
		Click("PauseLayer/ButtonRight");
		Click("PauseLayer/ButtonWheel");
		Assert.Equal(PlayerControlDirection.RIGHT, PlayerControlConfig.playerControlDirection);
		Assert.Equal(PlayerControlMode.WHEEL, PlayerControlConfig.playerControlMode);
		Assert.Equal("SoundOff", TestHost.Get<UISprite>(Gui + "PauseLayer/ButtonSound").spriteName);
		Assert.Equal("0 1 1 2", PlayerPrefs.GetInt("sound") + " " + PlayerPrefs.GetInt("Quality") + " " + PlayerPrefs.GetInt("controlDirection") + " " + PlayerPrefs.GetInt("controlMode"));
		Click("PauseLayer/ButtonQuality");
		Assert.Equal(LightShadows.Soft, TestHost.Get<Light>("Directional light").shadows);

		// Help: three pages with next and back, then close to the pause layer.
		Click("PauseLayer/ButtonHelp");
		Assert.True(Shown("GameHelpLayer"));
		Click("GameHelpLayer/ButtonNext");
		Click("GameHelpLayer/ButtonNext");
		TestHost.Do("wait 1");
		Assert.Equal(-2640f, TestHost.Find(Gui + "GameHelpLayer/ScrollView").transform.localPosition.x);
		Assert.False(Active("GameHelpLayer/ButtonNext"));
		Click("GameHelpLayer/ButtonPre");
		Assert.True(Active("GameHelpLayer/ButtonNext") && Active("GameHelpLayer/ButtonPre"));
		Click("GameHelpLayer/ButtonClose");
		Assert.True(Shown("PauseLayer"));

		// Levels: a locked one opens the unlock pop-up (free by an ad); back out to the pause layer.
		Click("PauseLayer/ButtonLevels");
		Assert.True(Shown("GameLevelLayer"));
		Click("GameLevelLayer/ScrollView/Grid/0-page/01-AButton");
		Assert.True(Shown("GameUnLockLayer"));
		Assert.Contains("playADOfUnLock 1", Click("GameUnLockLayer/ButtonFree"));
		Click("GameUnLockLayer/ButtonClose");
		// Next page, dragged back to the first (the drag ends in a spring), then Next again: the back arrow is shown.
		Click("GameLevelLayer/ButtonNext");
		SpringPanel.Begin(TestHost.Find(Gui + "GameLevelLayer/ScrollView"), Vector3.zero, 13f);
		TestHost.Do("wait 1");
		Assert.False(Active("GameLevelLayer/ButtonPre"));
		Click("GameLevelLayer/ButtonNext");
		Assert.True(Active("GameLevelLayer/ButtonPre"));
		Assert.Equal(Color.white, TestHost.Get<UIButton>(Gui + "GameLevelLayer/ButtonPre").defaultColor);
		Click("GameLevelLayer/ButtonClose");
		Assert.True(Shown("PauseLayer"));

		// Continue: the layer slides away, 3, 2, 1, then play goes on with the controls back.
		Click("PauseLayer/ButtonContinue");
		Assert.Equal(GameState.WaitCountDown, State);
		Assert.Equal("3", TestHost.Get<UISprite>(Gui + "GameLayer/ResumeCountDown").spriteName);
		TestHost.Do("wait 1");
		Assert.Equal("2", TestHost.Get<UISprite>(Gui + "GameLayer/ResumeCountDown").spriteName);
		Assert.Equal(0f, Time.timeScale);
		TestHost.Do("wait 2");
		Assert.Equal(GameState.Playing, State);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(TestHost.Get<MyCarPadel>("CarController(Clone)/MyCarPadel").isActivated);
		Assert.False(Active("GameLayer/ResumeCountDown"));

		// Retry reloads the level; paused while waiting to start, Menu goes home; an open level in the list loads.
		Click("GameLayer/ButtonPause");
		Click("PauseLayer/ButtonRetry");
		Assert.Equal("level1", Engine.SceneName);
		TestHost.Do("wait 4.2");
		Click("GameLayer/ButtonPause");
		Assert.Equal(0f, Time.timeScale);
		Click("PauseLayer/ButtonLevels");
		Click("GameLevelLayer/ScrollView/Grid/0-page/00-AButton");
		Assert.Equal("level1", Engine.SceneName);
		Assert.Equal(GameState.Cruise, State);
		TestHost.Do("wait 4.2");
		Click("GameLayer/ButtonPause");
		Click("PauseLayer/ButtonMenu");
		Assert.Equal(SceneName.nMain, Engine.SceneName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Engine.Exceptions);
	}
}
