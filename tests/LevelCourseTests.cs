// The course of a level through the whole scene (course, player, GUI): gates, parking, water and jumps, driven by the
// host's commands standing in for the car's physics.
using System.Linq;
using EngineHost;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test opens a level through Play, feeds host commands as newline-separated strings through
/// Run, and reads the course's state from renderer materials and door stripe colours. Every test
/// ends by asserting that the engine recorded no exceptions.
/// </summary>
public class LevelCourseTests
{
	/// <summary>
	/// The player car's object name, used both as the object that fires each gate trigger and as
	/// the root of the parking pixel paths.
	/// </summary>
	const string Car = "PlayerCar(Clone)";

	/// <summary>The level as the menu opens it; the intro flight runs out and a touch on the throttle lever starts play.</summary>
	static void Play(int number, GameMode mode = GameMode.Normal, bool fresh = true)
	{
		// With fresh false the host is not reset, so the parking test can play again over the
		// prefs it has just restarted from.
		if (fresh)
			TestHost.Fresh();
		GameConfig.GameMode = mode;
		// Levels run ten to a car: number 12 gives CarMode (11 / 10) = 1 and Level 11 % 10 = 1,
		// while number 1 gives CarMode 0 and Level 0.
		GameConfig.CarMode = (CarMode)((number - 1) / 10);
		GameConfig.Level = (number - 1) % 10;
		Engine.LoadScene("level" + number);
		// The 4.2 s wait covers the intro flight. The lever touch at x 1664, y 500 is held for one
		// 0.1 s step and then lifted, so play starts with no finger left on the lever.
		TestHost.Do("wait 4.2", "touch 0 1664 500", "wait 0.1", "untouch 0", "wait 0.1");
		// Stops the test at once if the start touch did not reach Playing, so no later assertion
		// runs on a level that never started.
		Assert.Equal(GameStateManager.GameState.Playing, GameStateManager.instance.gameState);
	}

	static string Pixels(int from, int to)
	{
		// Both ends are inclusive: Pixels(1, 5) gives five trigger lines, Pixel1 to Pixel5, each
		// entering ParkingPlace, and Pixels(6, 6) gives only Pixel6.
		return string.Join("\n", Enumerable.Range(from, to - from + 1).Select(i => "trigger " + Car + "/ParkingPixels/Pixel" + i + " ParkingPlace"));
	}

	static void Run(string commands)
	{
		// Each line becomes its own host command, run in order within a single Do call.
		TestHost.Do(commands.Split('\n'));
	}

	static string Material(string path)
	{
		Renderer r = TestHost.Get<Renderer>(path);
		// A disabled renderer reports "hidden", so a hidden arrow can be compared as a word
		// alongside the material names.
		return r.enabled ? r.sharedMaterial.name : "hidden";
	}

	static Color DoorColor(string door)
	{
		Renderer r = TestHost.Get<Renderer>("PathManager/" + door + "/Stripe1");
		// Color.clear marks a disabled stripe, so whole arrays of door colours can be compared in
		// one assertion.
		return r.enabled ? r.materials[0].GetColor("_Color") : Color.clear;
	}

	[Fact]
	public void Course_GatesTurnGreenOnlyInOrder_TheLastOneTurnsTheStopsYellow()
	{
		Play(1);
		Assert.Equal("GreenUV GreenDown RedUV", Material("PathManagerNew/Cone1/Arrow") + " " + Material("PathManagerNew/Cone1/Base") + " " + Material("PathManagerNew/Cone2/Arrow"));
		// Cones 2 and 3 are passed out of order, so they stay red and Cone1 stays green.
		Run("trigger " + Car + " PathManagerNew/Cone2\ntrigger " + Car + " PathManagerNew/Cone3\nwait 0.1");
		Assert.Equal("GreenUV RedUV RedUV", Material("PathManagerNew/Cone1/Arrow") + " " + Material("PathManagerNew/Cone2/Arrow") + " " + Material("PathManagerNew/Cone3/Arrow"));
		// Cone1 hides its arrow and turns Cone2 green; the following Cone3 is still out of order
		// and stays red.
		Run("trigger " + Car + " PathManagerNew/Cone1\ntrigger " + Car + " PathManagerNew/Cone3");
		Assert.Equal("hidden GreenUV RedUV", Material("PathManagerNew/Cone1/Arrow") + " " + Material("PathManagerNew/Cone2/Arrow") + " " + Material("PathManagerNew/Cone3/Arrow"));
		// The stops stay red until the last gate is passed.
		Assert.Equal("Stop_R", Material("Parking/Stop1"));
		Run("trigger " + Car + " PathManagerNew/Cone2\ntrigger " + Car + " PathManagerNew/Cone3\nwait 0.1");
		Assert.True(GameConfig.IsPathOver);
		Assert.Equal("hidden hidden Stop_Y Stop_Y", Material("PathManagerNew/Cone2/Arrow") + " " + Material("PathManagerNew/Cone3/Arrow") + " " + Material("Parking/Stop1") + " " + Material("Parking/Stop2"));
		// The bay lines' texture offset is read before a 0.5 s wait and compared after it, which
		// shows the lines scroll once the path is over.
		float border = TestHost.Get<Renderer>("ParkingPlace/Lines").material.GetTextureOffset("_MainTex").y;
		Run("wait 0.5");
		Assert.NotEqual(border, TestHost.Get<Renderer>("ParkingPlace/Lines").material.GetTextureOffset("_MainTex").y);

		// The door gates of an even level: green, then orange ones; the same order rule.
		Play(2);
		Assert.Equal(PathDoorChange.enableColor, DoorColor("Door1"));
		Assert.Equal(PathDoorChange.disableColor, DoorColor("Door2"));
		// Door3 before Door1 is ignored, Door1 then passes, and Door3 is still out of order.
		Run("trigger " + Car + " PathManager/Door3\ntrigger " + Car + " PathManager/Door1\ntrigger " + Car + " PathManager/Door3");
		Assert.Equal(new[] { Color.clear, PathDoorChange.enableColor, PathDoorChange.disableColor }, new[] { DoorColor("Door1"), DoorColor("Door2"), DoorColor("Door3") });
		Assert.False(GameConfig.IsPathOver);
		Run("trigger " + Car + " PathManager/Door2\ntrigger " + Car + " PathManager/Door3\nwait 0.1");
		Assert.True(GameConfig.IsPathOver);
		Assert.Equal("Stop_Y", Material("Parking/Stop2"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Parking_SeventyPercentHeldTwoSeconds_FinishesTheLevel_SavesItAndOpensTheFinishScreen()
	{
		Play(1);
		// Cleared so that the Single lookups below find only the reports from this run.
		GameCenterManager.ReportedScores.Clear();
		UISlider meter = TestHost.Get<UISlider>("GameGUI/GameLayer/Parking/Slider");
		// Five pixels of eight (62%) in the bay: no meter before the path is done, and not enough to finish after.
		Run(Pixels(1, 5) + "\nwait 0.5");
		Assert.False(meter.gameObject.activeSelf);
		Run("trigger " + Car + " PathManagerNew/Cone1\ntrigger " + Car + " PathManagerNew/Cone2\ntrigger " + Car + " PathManagerNew/Cone3\nwait 3");
		// Five of eight pixels gives 0.625, which lies between the 0.55 and 0.7 bounds.
		Assert.True(meter.gameObject.activeSelf && meter.value > 0.55f && meter.value < 0.7f);
		Assert.Equal(GameStateManager.GameState.Playing, GameStateManager.instance.gameState);
		// The sixth (75%): the meter passes 70% and two seconds later the level is finished.
		Run(Pixels(6, 6) + "\nwait 2.3");
		Assert.Equal(GameStateManager.GameState.LevelUp, GameStateManager.instance.gameState);
		// The countdown's Time is the value the save must hold as the level's used time.
		int time = GameLayer.instance.m_GameLayerCountDown.Time;
		GameSave.LevelData saved = GameSave.instance.getLevelData(GameMode.Normal, CarMode.SmallCar, 0);
		Assert.Equal(GameSave.LevelState.Pass, saved.nLevelState);
		Assert.Equal(time, saved.nUsedTime);
		Assert.Equal(3, saved.nStar);
		Assert.True(saved.nScore > 0);
		Assert.Equal(saved.nStar, GameCenterManager.ReportedScores.Single(s => s.Key.EndsWith("StarsInTotal")).Value);
		Assert.Equal(saved.nScore, GameCenterManager.ReportedScores.Single(s => s.Key.EndsWith("ScoreInNormal")).Value);
		// Passing level index 0 unlocks index 1 for the same mode and car.
		Assert.Equal(GameSave.LevelState.UnLock, GameSave.instance.getLevelData(GameMode.Normal, CarMode.SmallCar, 1).nLevelState);

		// The meter blinks, then the finish screen slides in: times, score counted up, stars.
		Run("wait 3");
		Assert.Equal(Vector3.zero, TestHost.Find("GameGUI/GameFinishLayer").transform.localPosition);
		Assert.True(TestHost.Find("GameGUI/GameFinishLayer/WellDoneLayer").activeSelf);
		string shown = TestHost.Do("show GameGUI/GameFinishLayer/WellDoneLayer");
		Assert.Contains("YourTime at (0, 80, 0) label[\"" + GameTools.timeToString(time) + "\"]", shown);
		Assert.Contains("TargetTime at (0, 20, 0) label[\"00:15:00\"]", shown);
		Assert.Contains("Score at (0, -100, 0) label[\"" + saved.nScore + "\"]", shown);
		// Splitting on the star sprite name gives one more piece than there are matches, so three
		// matches means three lit stars.
		Assert.Equal(3, shown.Split("Finish_StarOn").Length - 1);
		Assert.Empty(Engine.Exceptions);

		// Kept after a restart; a slower second run keeps the better time.
		TestHost.Restart(TestHost.PrefsFile);
		Play(1, fresh: false);
		// The 6 s wait makes this run slower on purpose; all eight pixels put 100% in the bay.
		Run("wait 6\ntrigger " + Car + " PathManagerNew/Cone1\ntrigger " + Car + " PathManagerNew/Cone2\ntrigger " + Car + " PathManagerNew/Cone3\n" + Pixels(1, 8) + "\nwait 3");
		Assert.Equal(GameStateManager.GameState.LevelUp, GameStateManager.instance.gameState);
		Assert.True(GameLayer.instance.m_GameLayerCountDown.Time > time);
		// The saved time is still the first run's, so the better time is the one kept.
		Assert.Equal(time, GameSave.instance.getLevelData(GameMode.Normal, CarMode.SmallCar, 0).nUsedTime);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Water_EndsTheRunOnTheFailScreen_ButNotInBabyMode()
	{
		Play(1);
		Run("trigger " + Car + " Water\nwait 1");
		Assert.Equal(GameStateManager.GameState.Crash, GameStateManager.instance.gameState);
		Assert.Equal(Vector3.zero, TestHost.Find("GameGUI/GameFinishLayer").transform.localPosition);
		string shown = TestHost.Do("show GameGUI/GameFinishLayer");
		// The expected BestTime is "---" because nothing was saved after the fresh start, and Next
		// is hidden on the fail screen.
		foreach (string line in new[] { "Mission at (0, 200, 0) label[\"1\"]", "TargetTime at (0, 100, 0) label[\"00:15:00\"]", "BestTime at (0, 0, 0) label[\"---\"]",
			"ButtonRetry at (-100, -380, 0) sprite[Retry] button", "ButtonHome at (-300, -380, 0) sprite[Home] button", "ButtonLevels at (100, -380, 0) sprite[Levels] button",
			"ButtonNext (hidden)", "WellDoneLayer (hidden)" })
			Assert.Contains(line, shown);
		Assert.Empty(Engine.Exceptions);

		Play(1, GameMode.Baby);
		// Baby mode spawns PlayerCarBaby, and water does not end its run.
		Run("trigger PlayerCarBaby(Clone) Water\nwait 1");
		Assert.Equal(GameStateManager.GameState.Playing, GameStateManager.instance.gameState);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Jump_SlowMotionSideViewAndNoSoundForTheTimeItsNameGives_TheExitRestores()
	{
		Play(1);
		// The time scale is still slowed at 1.9 s and back to 1 by 2.1 s, while the side view and
		// muted sound last until the exit trigger.
		Run("trigger " + Car + " JumpTriggerIn1\nwait 1.9");
		Assert.Equal(0.2f, Time.timeScale);
		Assert.Equal(ViewState.LEFT, Player.Instance().getFollowCameraViewState());
		Assert.False(GameConfig.GameSoundOpen);
		Run("wait 0.2");
		Assert.Equal(1f, Time.timeScale);
		Run("trigger " + Car + " JumpTriggerOut");
		Assert.Equal(ViewState.REAR, Player.Instance().getFollowCameraViewState());
		Assert.True(GameConfig.GameSoundOpen);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Replay_RewindPutsTheGatesAndBarrierArmsBack_AndPlayGoesOnFromThere()
	{
		// In Fun mode the wall collision below leads to the replay layer without any rewind
		// purchase.
		Play(1, GameMode.Fun);
		Transform arm = TestHost.Find("BalusterManager/Arm1").transform;
		Vector3 armAt = arm.localPosition;
		// Moving the arm to a 90 degree turn between recorded frames gives the rewind a changed
		// pose to restore.
		Run("wait 1\ntrigger " + Car + " PathManagerNew/Cone1\nmove BalusterManager/Arm1 -2 1 12 90\nwait 1\ncollide " + Car + " Wall\nwait 0.5");
		Assert.Equal("hidden GreenUV", Material("PathManagerNew/Cone1/Arrow") + " " + Material("PathManagerNew/Cone2/Arrow"));
		// About 2.5 s is recorded, so a fifth is roughly 0.5 s, which is before the gate was
		// passed at 1 s.
		Run("press GameGUI/GameRePlayLayer/Slider/Thumb\nslide GameGUI/GameRePlayLayer/Slider 0.2\nrelease GameGUI/GameRePlayLayer/Slider/Thumb\nwait 1");
		Assert.Equal("GreenUV RedUV", Material("PathManagerNew/Cone1/Arrow") + " " + Material("PathManagerNew/Cone2/Arrow"));
		Assert.Equal(armAt, arm.localPosition);
		Assert.Equal(Quaternion.identity, arm.localRotation);
		// After resuming, Cone2 before Cone1 is ignored again, which shows the gate order
		// restarted from the rewound state.
		Run("click GameGUI/GameRePlayLayer/ButtonResume\nwait 4\ntrigger " + Car + " PathManagerNew/Cone2\ntrigger " + Car + " PathManagerNew/Cone1");
		Assert.Equal("hidden GreenUV", Material("PathManagerNew/Cone1/Arrow") + " " + Material("PathManagerNew/Cone2/Arrow"));
		Assert.Empty(Engine.Exceptions);
	}
}
