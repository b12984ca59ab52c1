// The rules that need no scene (save, stars and score, replay cursor, input, scene names, payment callback),
// through the game's own code.
using EngineHost;
using UnityEngine;
using XQPlugins;
using Xunit;
using LevelState = GameSave.LevelState;
using PayType = XQPlugins.PayManager.PayType;

/// <summary>
/// These tests call game code directly without loading a scene. Only the save tests need Fresh or
/// Restart. The Replay, PlayerInput and GameTools tests build their own objects or call static
/// functions.
/// </summary>
public class RulesTests
{
	static GameSave Save
	{
		// This reads the instance again on each use, because TestHost.Restart clears GameSave's
		// static instance field and a stored reference would point at the old save.
		get { return GameSave.instance; }
	}

	static void Restart(string deviceId = "this-device")
	{
		// This keeps the current prefs file. A different device id makes the next start read a
		// save written on another device.
		TestHost.Restart(TestHost.PrefsFile, deviceId);
	}

	static LevelState State(GameMode mode, CarMode car, int level)
	{
		return Save.getLevelData(mode, car, level).nLevelState;
	}

	// ---- GameSave ----

	[Fact]
	public void PassKeepsTheBetterValidTimeAndOpensTheNextLevel()
	{
		TestHost.Fresh();
		// A pass in 400 hundredths is ignored: level 0 keeps UnLock, and level 1 stays locked.
		Save.setLevelPass(GameMode.Normal, CarMode.SmallCar, 0, 400);
		Assert.Equal(LevelState.UnLock, State(GameMode.Normal, CarMode.SmallCar, 0));
		Assert.Equal(LevelState.Lock, State(GameMode.Normal, CarMode.SmallCar, 1));

		// Of 2000, 1500, 3000 and 300, the kept time is 1500. Slower times do not replace a better
		// one, and 300, like 400, is not taken.
		Save.setLevelPass(GameMode.Normal, CarMode.SmallCar, 0, 2000);
		Save.setLevelPass(GameMode.Normal, CarMode.SmallCar, 0, 1500);
		Save.setLevelPass(GameMode.Normal, CarMode.SmallCar, 0, 3000);
		Save.setLevelPass(GameMode.Normal, CarMode.SmallCar, 0, 300);
		GameSave.LevelData d = Save.getLevelData(GameMode.Normal, CarMode.SmallCar, 0);
		Assert.Equal(LevelState.Pass, d.nLevelState);
		Assert.Equal(1500, d.nUsedTime);
		Assert.Equal(3, d.nStar);
		// Score 1000 at 1500 hundredths fits the score rule checked below: 1500 is this level's
		// three-star limit.
		Assert.Equal(1000, d.nScore);
		Assert.Equal(LevelState.UnLock, State(GameMode.Normal, CarMode.SmallCar, 1));
		Assert.Equal(LevelState.Lock, State(GameMode.Normal, CarMode.SmallCar, 2));
		// Levels are kept per car, so passing a small-car level opens nothing for the limousine.
		Assert.Equal(LevelState.Lock, State(GameMode.Normal, CarMode.Limousine, 1));
		// Each pass reports the mode's and the total score and stars to Game Center.
		Assert.Equal(1000, GameCenterManager.ReportedScores["grp.AlraTo.Parking3DCity.ScoreInNormal"]);
		// Only one level is passed, so the total is that level's 3 stars.
		Assert.Equal(3, GameCenterManager.ReportedScores["grp.AlraTo.Parking3DCity.StarsInTotal"]);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void StarsAndScoreAreRecomputedFromTheSavedTimeAfterARestart()
	{
		TestHost.Fresh();
		// Truck level 0: reference time 80 s, so 160.00 s is twice it: 2 stars, score 500.
		Save.setLevelPass(GameMode.Normal, CarMode.Truck, 0, 16000);
		// After the restart the stars and score must equal those computed from the saved 16000.
		// The level state is read back, and level 1 is open again.
		Restart();
		GameSave.LevelData d = Save.getLevelData(GameMode.Normal, CarMode.Truck, 0);
		Assert.Equal(LevelState.Pass, d.nLevelState);
		Assert.Equal(16000, d.nUsedTime);
		Assert.Equal(2, d.nStar);
		Assert.Equal(500, d.nScore);
		Assert.Equal(LevelState.UnLock, State(GameMode.Normal, CarMode.Truck, 1));
	}

	[Fact]
	public void ModeUnlockOpensTheFirstLevelOfEachCarAndIsKept()
	{
		TestHost.Fresh();
		Assert.False(Save.isUnLockMode(GameMode.Kids));
		Assert.Equal(LevelState.Lock, State(GameMode.Kids, CarMode.SmallCar, 0));
		// Unlocking a mode opens level 0 of each of the three cars and nothing more. Another mode
		// such as Fun stays locked.
		Save.setUnLockMode(GameMode.Kids);
		Restart();
		Assert.True(Save.isUnLockMode(GameMode.Kids));
		Assert.False(Save.isUnLockMode(GameMode.Fun));
		for (int car = 0; car < 3; car++)
		{
			Assert.Equal(LevelState.UnLock, State(GameMode.Kids, (CarMode)car, 0));
			Assert.Equal(LevelState.Lock, State(GameMode.Kids, (CarMode)car, 1));
			Assert.Equal(LevelState.Lock, State(GameMode.Fun, (CarMode)car, 0));
		}
	}

	[Fact]
	public void UnlockAllOpensEveryModeAndLevelAndRemovesAds()
	{
		TestHost.Fresh();
		Assert.False(Save.isUnLockAll());
		// This opens every level without marking any mode as unlocked or setting the unlock-all
		// flag.
		Save.setUnLockAllLevels();
		Assert.Equal(LevelState.UnLock, State(GameMode.Baby, CarMode.Truck, 9));
		Assert.False(Save.isUnLockMode(GameMode.Baby));
		Assert.False(Save.isUnLockAll());

		// Unlock-all marks all four modes as unlocked, opens all 4 × 3 × 10 levels, turns on
		// rewind and switches ads off. All of this is read back after the restart.
		Save.setUnLockAll();
		Restart();
		Assert.True(Save.isUnLockAll());
		Assert.True(Save.rewindTime);
		Assert.False(XQADSave.instance.enableAD);
		for (int mode = 0; mode < 4; mode++)
		{
			Assert.True(Save.isUnLockMode((GameMode)mode));
			for (int car = 0; car < 3; car++)
				for (int level = 0; level < 10; level++)
					Assert.Equal(LevelState.UnLock, State((GameMode)mode, (CarMode)car, level));
		}
	}

	[Fact]
	public void RewindPurchaseIsReadBackAfterARestart()
	{
		TestHost.Fresh();
		Assert.False(Save.rewindTime);
		// The rewind flag is a settable property, and its value is read back from the save after a
		// restart.
		Save.rewindTime = true;
		Restart();
		Assert.True(Save.rewindTime);
	}

	[Fact]
	public void SaveFromAnotherDeviceResetsToNormalsFirstLevels()
	{
		TestHost.Fresh("a");
		Save.setLevelPass(GameMode.Normal, CarMode.SmallCar, 0, 2000);
		Save.setUnLockMode(GameMode.Kids);
		Save.setUnLockMode(GameMode.Fun);
		Save.rewindTime = true;

		// On device "b", the save written on device "a" is treated as a fresh one. Modes and
		// rewind are cleared, times are zero, and only Normal level 0 of each car is open.
		Restart("b");
		Assert.False(Save.isUnLockMode(GameMode.Kids));
		Assert.False(Save.isUnLockMode(GameMode.Fun));
		Assert.False(Save.rewindTime);
		for (int mode = 0; mode < 4; mode++)
			for (int car = 0; car < 3; car++)
				for (int level = 0; level < 10; level++)
				{
					GameSave.LevelData d = Save.getLevelData((GameMode)mode, (CarMode)car, level);
					LevelState open = mode == (int)GameMode.Normal && level == 0 ? LevelState.UnLock : LevelState.Lock;
					Assert.Equal(open, d.nLevelState);
					Assert.Equal(0, d.nUsedTime);
				}
	}

	// ---- GameTools ----

	// Limousine level 4 has a reference time of 150 s (15000 hundredths); each mode loosens it by its factor.
	[Theory]
	[InlineData(GameMode.Normal, 15000, 30000)]
	[InlineData(GameMode.Kids, 18750, 37500)]
	[InlineData(GameMode.Fun, 30000, 60000)]
	[InlineData(GameMode.Baby, 45000, 90000)]
	public void StarsAndScoreFollowTheModesThresholds(GameMode mode, int threeStars, int twoStars)
	{
		Assert.Equal(3, GameTools.getStarNumber(mode, CarMode.Limousine, 4, threeStars));
		// Both limits are inclusive. At the three-star time there are still 3 stars, and one
		// hundredth more gives 2. The same holds for 2 and 1 at twice that time.
		Assert.Equal(2, GameTools.getStarNumber(mode, CarMode.Limousine, 4, threeStars + 1));
		Assert.Equal(2, GameTools.getStarNumber(mode, CarMode.Limousine, 4, twoStars));
		Assert.Equal(1, GameTools.getStarNumber(mode, CarMode.Limousine, 4, twoStars + 1));
		// The three points fit score = 1000 × limit ÷ time. For Normal, 1000 × 15000 ÷ 7500 = 2000
		// and 1000 × 15000 ÷ 30000 = 500. The Kids, Fun and Baby limits are 1.25, 2 and 3 times
		// 15000.
		Assert.Equal(1000, GameTools.getScoreByTime(mode, CarMode.Limousine, 4, threeStars));
		Assert.Equal(2000, GameTools.getScoreByTime(mode, CarMode.Limousine, 4, threeStars / 2));
		Assert.Equal(500, GameTools.getScoreByTime(mode, CarMode.Limousine, 4, twoStars));
	}

	[Fact]
	public void TimeAndScoreAreFormattedForTheLabels()
	{
		// The input is in hundredths, shown as minutes:seconds:hundredths. For example, 12345 is 2
		// min, 3 s and 45 hundredths.
		Assert.Equal("02:03:45", GameTools.timeToString(12345));
		Assert.Equal("00:04:01", GameTools.timeToString(401));
		// A comma separates thousands, and values under 1000 get no separator.
		Assert.Equal("12,345", GameTools.scoreToString(12345));
		Assert.Equal("1,005", GameTools.scoreToString(1005));
		Assert.Equal("999", GameTools.scoreToString(999));
	}

	// ---- Replay ----

	static ReplayInformation Frame(int gameTime)
	{
		// Only gameTime identifies a frame here. Every other field is zero, identity or null.
		return new ReplayInformation(Vector3.zero, Quaternion.identity, Vector3.zero, Quaternion.identity,
			null, null, null, 0f, 0f, gameTime, null);
	}

	[Fact]
	public void ReplayCursorStaysInsideTheRecording()
	{
		Replay r = new Replay();
		// An empty recording returns null for both its last frame and a step back.
		Assert.Null(r.GetTheLastFrameInformation());
		Assert.Null(r.PreviousFrame());
		for (int i = 1; i <= 3; i++)
			r.AddReplayInformation(Frame(i));
		Assert.Equal(3, r.CurrentTotalFrame());
		Assert.Equal(3, r.GetTheLastFrameInformation().gameTime);
		// After recording, the cursor sits on the last frame. Next stays on frame 3, and Previous
		// stops at frame 1.
		Assert.Equal(3, r.NextFrame().gameTime);
		Assert.Equal(2, r.PreviousFrame().gameTime);
		Assert.Equal(1, r.PreviousFrame().gameTime);
		Assert.Equal(1, r.PreviousFrame().gameTime);
		Assert.Equal(2, r.NextFrame().gameTime);
		// The last frame is read regardless of where the cursor stands.
		Assert.Equal(3, r.GetTheLastFrameInformation().gameTime);
	}

	[Fact]
	public void RewindThenEndReplayGoesOnFromTheRewoundFrame()
	{
		Replay r = new Replay();
		for (int i = 1; i <= 5; i++)
			r.AddReplayInformation(Frame(i));
		r.StartReplay();
		r.PreviousFrame();
		r.PreviousFrame();
		// Two steps back from frame 5 leave the cursor on frame 3. Ending the replay drops frames
		// 4 and 5, so recording resumes after frame 3.
		r.EndReplay();
		Assert.Equal(3, r.CurrentTotalFrame());
		r.AddReplayInformation(Frame(6));
		Assert.Equal(4, r.CurrentTotalFrame());
		Assert.Equal(6, r.GetTheLastFrameInformation().gameTime);
		Assert.Equal(3, r.PreviousFrame().gameTime);

		// Ending a replay that was not rewound keeps every frame.
		r.StartReplay();
		// The cursor is still on the last frame, so ending the replay drops nothing.
		r.EndReplay();
		Assert.Equal(4, r.CurrentTotalFrame());
	}

	// ---- PlayerInput ----

	[Fact]
	public void TouchInputIsClamped()
	{
		PlayerInput p = new PlayerInput();
		p.ThrottleInput = 2f;
		// Throttle is clamped to 0..1, and steering is clamped to -1..1. Values already inside
		// those ranges are kept as given.
		Assert.Equal(1f, p.ThrottleInput);
		p.ThrottleInput = -0.5f;
		Assert.Equal(0f, p.ThrottleInput);
		p.SteerInput = -3f;
		Assert.Equal(-1f, p.SteerInput);
		p.SteerInput = 3f;
		Assert.Equal(1f, p.SteerInput);
		p.SteerInput = -0.25f;
		Assert.Equal(-0.25f, p.SteerInput);
	}

	[Fact]
	public void AHeldKeyBlocksTouchWritesButNotTheKeysOwn()
	{
		PlayerInput p = new PlayerInput();
		p.IsThrottleKeyInput = true;
		p.IsSteerKeyInput = true;
		p.ThrottleInput = 0.5f;
		p.SteerInput = 0.5f;
		// While the key flags are set, the property setters write nothing, so both values stay 0.
		Assert.Equal(0f, p.ThrottleInput);
		Assert.Equal(0f, p.SteerInput);
		p.SetThrottleInput(5f);
		p.SetSteerInput(-0.75f);
		// The key methods still write, and they clamp as well, so 5 becomes 1.
		Assert.Equal(1f, p.ThrottleInput);
		Assert.Equal(-0.75f, p.SteerInput);

		p.IsThrottleKeyInput = false;
		// Once the throttle flag is cleared, property writes take effect again.
		p.ThrottleInput = 0.5f;
		Assert.Equal(0.5f, p.ThrottleInput);
	}

	// ---- SceneName ----

	[Theory]
	[InlineData(GameMode.Normal, CarMode.SmallCar, 0, "level1")]
	[InlineData(GameMode.Normal, CarMode.Limousine, 2, "level13")]
	[InlineData(GameMode.Baby, CarMode.Truck, 9, "level30")]
	[InlineData(GameMode.Normal, CarMode.SmallCar, 4, "level5")]
	[InlineData(GameMode.Fun, CarMode.SmallCar, 4, "level5")]
	[InlineData(GameMode.Kids, CarMode.SmallCar, 4, "level5_smallcar")]
	[InlineData(GameMode.Baby, CarMode.SmallCar, 4, "level5_smallcar")]
	[InlineData(GameMode.Kids, CarMode.Limousine, 4, "level15")]
	[InlineData(GameMode.Kids, CarMode.SmallCar, 3, "level4")]
	public void LevelNameFollowsCarModeAndIndex(GameMode mode, CarMode car, int index, string scene)
	{
		TestHost.Fresh();
		// The scene name depends on the current game mode, so it is set before each row is
		// checked.
		GameConfig.GameMode = mode;
		// The rows fit "level" + (car × 10 + index + 1), with SmallCar, Limousine and Truck as 0,
		// 1 and 2. For example, Limousine index 2 gives level13. In Kids and Baby only the small
		// car's index 4 gets "_smallcar".
		Assert.Equal(scene, SceneName.LevelName(car, index));
	}

	// ---- PayManager ----

	[Theory]
	[InlineData(PayType.UnLockKids, GameMode.Kids)]
	[InlineData(PayType.UnLockFun, GameMode.Fun)]
	[InlineData(PayType.UnLockBaby, GameMode.Baby)]
	public void PaySuccessUnlocksTheModeItNames(PayType pay, GameMode mode)
	{
		TestHost.Fresh();
		PayManager.instance.callback_payScuccess((int)pay);
		// Only the mode named by the payment is unlocked, with its truck level 0 open. The other
		// two paid modes stay locked.
		for (int m = (int)GameMode.Kids; m <= (int)GameMode.Baby; m++)
		{
			Assert.Equal(m == (int)mode, Save.isUnLockMode((GameMode)m));
			Assert.Equal(m == (int)mode ? LevelState.UnLock : LevelState.Lock, State((GameMode)m, CarMode.Truck, 0));
		}
		Assert.False(Save.rewindTime);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PaySuccessForRewindBuysTheRewindOnly()
	{
		TestHost.Fresh();
		// This callback overload takes the pay type as a string of its number.
		PayManager.instance.callback_payScuccess(((int)PayType.RewindTime).ToString());
		Assert.True(Save.rewindTime);
		Assert.False(Save.isUnLockMode(GameMode.Kids));
		// Buying rewind unlocks no mode and leaves ads on.
		Assert.True(XQADSave.instance.enableAD);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AskingToPayUnlocksNothing()
	{
		TestHost.Fresh();
		PayManager.instance.OnPay(PayType.UnLockAll);
		Engine.Run(1f);
		// Asking to pay only emits the "Pay_payGold:<pay type>" call. Without a result callback,
		// no flag, mode or level changes.
		Assert.Contains("Pay_payGold:" + (int)PayType.UnLockAll, AndroidHandle.Calls);
		Assert.False(Save.isUnLockAll());
		Assert.False(Save.rewindTime);
		Assert.True(XQADSave.instance.enableAD);
		// Indices 1 to 3 are the paid modes Kids, Fun and Baby, the same range as the loop in the
		// test above.
		for (int m = 1; m < 4; m++)
			Assert.False(Save.isUnLockMode((GameMode)m));
		Assert.Equal(LevelState.Lock, State(GameMode.Normal, CarMode.SmallCar, 1));
		Assert.Empty(Engine.Exceptions);
	}
}
