// The main menu's jobs, each through MainScene as the host builds it and the game's own code.
using EngineHost;
using UnityEngine;
using XQPlugins;
using Xunit;

/// <summary>
/// Every test begins with TestHost.Fresh, so the save file and the static game settings start
/// empty. The tests drive the menu only through host "click" and "wait" commands. They then read
/// scene objects by their hierarchy path.
/// </summary>
public class MainMenuTests
{
	/// <summary>
	/// Level buttons are named "&lt;page&gt;-page/&lt;index&gt;-AButton". The index keeps counting
	/// across pages: page 1 holds 07 and 09, and clicking "1-page/07-AButton" later sets
	/// unLockLevel to 7.
	/// </summary>
	const string Levels = "UIRoot/LevelLayer/ScrollView/Grid/";
	/// <summary>
	/// The return button rests at x = 100 while the level pages are shown and at x = -120 after it
	/// slides back out.
	/// </summary>
	const string Return = "UIRoot/AnchorTopLeft/ButtonReturn";

	/// <summary>
	/// Car buttons 0, 1 and 2 carry a "Label Stars" text such as "x6". Find asserts that the object
	/// exists, so a wrong path fails with that path in the message.
	/// </summary>
	static string Stars(int car)
	{
		return TestHost.Find("UIRoot/MainLayer/ButtonCar" + car).transform.Find("Label Stars").GetComponent<UILabel>().text;
	}

	/// <summary>
	/// This reads the widget's own enabled flag rather than whether the GameObject is active.
	/// Stars, locks and score labels are switched this way.
	/// </summary>
	static bool On(string path)
	{
		return TestHost.Get<UIWidget>(path).enabled;
	}

	/// <summary>A level passed in the time given (hundredths).</summary>
	static void Pass(GameMode mode, CarMode car, int level, int time)
	{
		// This writes straight into the save without any UI. For example, 1000 hundredths is 10 s,
		// which shows as "00:10:00".
		GameSave.instance.setLevelPass(mode, car, level, time);
	}

	static void OpenLevels(int car)
	{
		TestHost.StartGame();
		// After the 0.5 s wait the car button's slide has ended, and the level layer sits at local
		// position zero.
		TestHost.Do("click UIRoot/MainLayer/ButtonCar" + car, "wait 0.5");
	}

	[Fact]
	public void HomeScreenShowsStarTotalsOfPassedLevelsAndTheSavedUserId()
	{
		TestHost.Fresh();
		TestHost.StartGame();
		Assert.Contains("[audio] play Menu", TestHost.Log);
		// On a fresh save every car's star total is zero.
		Assert.Equal(new[] { "x0", "x0", "x0" }, new[] { Stars(0), Stars(1), Stars(2) });
		// With no saved UserID the label's object stays inactive.
		Assert.False(TestHost.Find("UIRoot/MainLayer/UserID").activeSelf);

		// 3 stars in Normal and 3 in Kids for the small car; an open but unplayed level counts nothing.
		Pass(GameMode.Normal, CarMode.SmallCar, 0, 1000);
		Pass(GameMode.Kids, CarMode.SmallCar, 0, 1000);
		// At 200 s this is more than twice the truck's 80 s reference time for level 0, so it
		// earns 1 star. That star is the "x1" on car 2. Car 1 got no pass and stays at "x0".
		Pass(GameMode.Normal, CarMode.Truck, 0, 20000);
		PlayerPrefs.SetString("UserID", "U42");
		// The new start reads the same prefs file, so the passes and the UserID written above must
		// be in it before the menu loads.
		TestHost.Restart(TestHost.PrefsFile);
		TestHost.StartGame();
		Assert.Equal(new[] { "x6", "x0", "x1" }, new[] { Stars(0), Stars(1), Stars(2) });
		// activeInHierarchy also needs every parent to be active, so this checks that the label
		// can actually be seen.
		Assert.True(TestHost.Find("UIRoot/MainLayer/UserID").activeInHierarchy);
		Assert.Equal("U42", TestHost.Get<UILabel>("UIRoot/MainLayer/UserID/LabelUserID").text);
		// The test requires that no exception was recorded during the run.
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CarButtonSlidesTheLevelPagesInAndReturnSlidesBack()
	{
		TestHost.Fresh();
		// Passing level 0 gives the first button stars and a score, and it opens the second
		// button.
		Pass(GameMode.Normal, CarMode.SmallCar, 0, 1000);
		OpenLevels(0);
		Assert.Equal(Vector3.zero, TestHost.Find("UIRoot/LevelLayer").transform.localPosition);
		// The main layer slides a full 1920 units to the left while the level layer takes its
		// place.
		Assert.Equal(-1920f, TestHost.Find("UIRoot/MainLayer").transform.localPosition.x);
		// The return button is checked 0.2 s after the slide ends, 0.7 s in total after the click.
		TestHost.Do("wait 0.2");
		Assert.True(TestHost.Get<UIButton>(Return).isEnabled);
		Assert.Equal(100f, TestHost.Find(Return).transform.localPosition.x);

		// Level 1 passed (3 stars, its score and best time), level 2 opened by it, level 3 locked.
		string first = Levels + "0-page/00-AButton/";
		Assert.True(On(first + "Star0") && On(first + "Star2") && On(first + "LabelScore") && !On(first + "SpriteLock"));
		// At 10 s the score is 1,500, which fits 1000 × 1500 ÷ 1000 under the score rule that
		// RulesTests checks. That rule means a reference time of 15 s for this level.
		Assert.Equal("1,500", TestHost.Get<UILabel>(first + "LabelScore").text);
		Assert.Equal("00:10:00", TestHost.Get<UILabel>(first + "LabelTime").text);
		// The second level is open but unplayed, so it shows neither a lock nor stars.
		Assert.False(On(Levels + "0-page/01-AButton/SpriteLock") || On(Levels + "0-page/01-AButton/Star0"));
		Assert.True(On(Levels + "0-page/02-AButton/SpriteLock") && On(Levels + "1-page/09-AButton/SpriteLock"));

		Transform view = TestHost.Find("UIRoot/LevelLayer/ScrollView").transform;
		TestHost.Do("click UIRoot/LevelLayer/ButtonNext", "wait 1");
		// One page is 1000 units wide. At -1000 the Next button is inactive, so this is the last
		// page.
		Assert.Equal(-1000f, view.localPosition.x);
		Assert.True(TestHost.Find("UIRoot/LevelLayer/ButtonPrev").activeSelf);
		Assert.False(TestHost.Find("UIRoot/LevelLayer/ButtonNext").activeSelf);
		TestHost.Do("click UIRoot/LevelLayer/ButtonPrev", "wait 1");
		Assert.Equal(0f, view.localPosition.x);
		Assert.False(TestHost.Find("UIRoot/LevelLayer/ButtonPrev").activeSelf);

		TestHost.Do("click " + Return, "wait 0.5");
		Assert.Equal(Vector3.zero, TestHost.Find("UIRoot/MainLayer").transform.localPosition);
		// Returning reverses the slide. The level layer leaves to the right at +1920, and the car
		// buttons can be pressed again.
		Assert.Equal(1920f, TestHost.Find("UIRoot/LevelLayer").transform.localPosition.x);
		Assert.Equal(-120f, TestHost.Find(Return).transform.localPosition.x);
		Assert.True(TestHost.Get<UIButton>("UIRoot/MainLayer/ButtonCar1").isEnabled);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LockedLevelOpensTheUnlockPopUpWhoseWaysUnlockNothingHere()
	{
		TestHost.Fresh();
		// With no pass saved, only the first level is open.
		OpenLevels(0);
		TestHost.Do("click " + Levels + "0-page/01-AButton", "wait 0.5");
		Assert.Equal(new Vector3(0, 0, -1), TestHost.Find("UIRoot/UnLockLayer").transform.localPosition);
		// While the pop-up is up, the host reports that a click on the first level's button does
		// nothing.
		Assert.Contains("nothing happens", TestHost.Do("click " + Levels + "0-page/00-AButton"));

		Assert.Contains("no video ad available", TestHost.Do("click UIRoot/UnLockLayer/ButtonFree", "wait 0.5"));
		// Buying only emits the "Pay_payGold:<pay type>" call. Without a purchase result, level 1
		// stays locked, as the next line checks.
		Assert.Contains("Pay_payGold:" + (int)PayManager.PayType.UnLockAllLevels, TestHost.Do("click UIRoot/UnLockLayer/ButtonBuy", "wait 0.5"));
		Assert.Equal(GameSave.LevelState.Lock, GameSave.instance.getLevelData(GameMode.Normal, CarMode.SmallCar, 1).nLevelState);

		TestHost.Do("click UIRoot/UnLockLayer/ButtonClose", "wait 0.5");
		// Closing the pop-up moves it to y = 1080, and the level buttons can be used again.
		Assert.Equal(1080f, TestHost.Find("UIRoot/UnLockLayer").transform.localPosition.y);
		Assert.True(TestHost.Get<UIButton>(Levels + "0-page/00-AButton").isEnabled);
		TestHost.Do("click UIRoot/LevelLayer/ButtonNext", "wait 1", "click " + Levels + "1-page/07-AButton", "wait 0.5");
		Assert.Equal(0f, TestHost.Find("UIRoot/UnLockLayer").transform.localPosition.y);
		Assert.Equal(7, UnLockLayer.instance.unLockLevel);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void OpenLevelLoadsThroughTheLoadingScene()
	{
		TestHost.Fresh();
		// A stale car and level are set first to show that clicking a level overwrites them with
		// the clicked car 0 and level 0.
		GameConfig.CarMode = CarMode.Truck;
		GameConfig.Level = 5;
		OpenLevels(0);
		TestHost.Do("click " + Levels + "0-page/00-AButton", "wait 0.02");
		// After 0.02 s the loading scene is active. About 0.1 s later the level scene named by
		// SceneName.LevelName(SmallCar, 0) has replaced it.
		Assert.Equal(SceneName.nLoading, Engine.SceneName);
		Assert.True(TestHost.Find("UIRoot/Loading_CN").activeSelf);
		Assert.Empty(Engine.Exceptions);
		TestHost.Do("wait 0.1");
		Assert.Equal("level1", Engine.SceneName);
		Assert.Equal(0, GameConfig.Level);
		Assert.Equal(CarMode.SmallCar, GameConfig.CarMode);
	}

	[Fact]
	public void SettingsAreSavedAndShownAgainAfterARestart()
	{
		TestHost.Fresh();
		TestHost.StartGame();
		TestHost.Do("click UIRoot/MainLayer/ButtonSetting", "wait 0.5");
		// While the settings layer is open, the car buttons beneath it are disabled.
		Assert.False(TestHost.Get<UIButton>("UIRoot/MainLayer/ButtonCar0").isEnabled);
		// The chosen mode is switched off: a second click on it does nothing.
		Assert.Contains("nothing happens", TestHost.Do("click UIRoot/SettingLayer/ButtonButtons"));
		// These clicks choose tilt control and the right-hand side, and they switch sound off.
		TestHost.Do("click UIRoot/SettingLayer/ButtonTilt", "click UIRoot/SettingLayer/ButtonRight", "click UIRoot/SettingLayer/ButtonSound");
		TestHost.Do("click UIRoot/SettingLayer/ButtonClose", "wait 0.5");
		Assert.True(TestHost.Get<UIButton>("UIRoot/MainLayer/ButtonCar0").isEnabled);

		TestHost.Restart(TestHost.PrefsFile);
		TestHost.StartGame();
		// Sound was saved as off, and TestHost.Restart reads it from the prefs, so the menu plays
		// no audio.
		Assert.DoesNotContain("[audio]", TestHost.Log);
		TestHost.Do("click UIRoot/MainLayer/ButtonSetting", "wait 0.5");
		Assert.Equal("SoundOff", TestHost.Get<UISprite>("UIRoot/SettingLayer/ButtonSound").spriteName);
		// The button for the current choice is the disabled one. Tilt and Right are disabled, and
		// Buttons can be clicked again.
		Assert.False(TestHost.Get<UIButton>("UIRoot/SettingLayer/ButtonTilt").isEnabled);
		Assert.True(TestHost.Get<UIButton>("UIRoot/SettingLayer/ButtonButtons").isEnabled);
		Assert.False(TestHost.Get<UIButton>("UIRoot/SettingLayer/ButtonRight").isEnabled);
		Assert.Equal(PlayerControlMode.TILT, PlayerControlConfig.playerControlMode);
		Assert.Equal(PlayerControlDirection.RIGHT, PlayerControlConfig.playerControlDirection);
		// Switching sound back on starts the menu music at once.
		Assert.Contains("[audio] play Menu", TestHost.Do("click UIRoot/SettingLayer/ButtonSound"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ShopAndRateStayHiddenWhileTheShopFollowsPurchaseResults()
	{
		TestHost.Fresh();
		TestHost.StartGame();
		Assert.Contains("hidden or switched off: nothing happens", TestHost.Do("click UIRoot/MainLayer/ButtonShop"));
		Assert.Contains("hidden or switched off: nothing happens", TestHost.Do("click UIRoot/MainLayer/ButtonRate"));
		// The shop and rate buttons do nothing, so the shop layer never moves to the origin.
		Assert.NotEqual(Vector3.zero, TestHost.Find("UIRoot/UpgateLayer").transform.localPosition);

		// The purchase-result callback is called directly. The shop's item markers follow it even
		// though the shop stays hidden.
		PayManager.instance.callback_payScuccess((int)PayManager.PayType.UnLockKids);
		PayManager.instance.callback_payScuccess((int)PayManager.PayType.RemoveAds);
		string shop = "UIRoot/UpgateLayer/Item";
		Assert.True(On(shop + "Kids/SpriteBought") && !On(shop + "Kids/SpriteLock"));
		Assert.True(On(shop + "NoAds/SpriteBought") && !On(shop + "NoAds/SpriteLock"));
		foreach (string item in new[] { "Fun", "Baby", "All", "Rewind" })
			Assert.True(On(shop + item + "/SpriteLock") && !On(shop + item + "/SpriteBought"), item);
		// The Kids purchase also clears the lock sprite on the Kids entry of the mode layer.
		Assert.False(On("UIRoot/ModeLayer/ModeKids/SpriteLock"));
		Assert.True(On("UIRoot/ModeLayer/ModeFun/SpriteLock"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ShareReachesItsStandInAndQuitEndsTheProgram()
	{
		TestHost.Fresh();
		TestHost.StartGame();
		Assert.Contains("XQUMengSocial.openShare", TestHost.Do("click UIRoot/MainLayer/ButtonShare"));
		Assert.False(Engine.QuitRequested);
		// The test expects Execute to return false for the quit click, with the engine recording
		// the quit request.
		Assert.False(HostCommands.Execute("click UIRoot/MainLayer/ButtonQuit"));
		Assert.True(Engine.QuitRequested);
	}
}
