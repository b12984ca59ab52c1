// The player's jobs in a level (host/LevelPlayer.cs with the course and GUI): intro flight, start, controls, camera,
// truck replay and night lights, played through the host's commands. Touch points: see the top of LevelPlayer.cs.
using EngineHost;
using UnityEngine;
using Xunit;

public class LevelPlayerTests
{
	static PlayerInput In => PlayerControlConfig.playerInput;

	static FollowCamera Cam => TestHost.Get<FollowCamera>("FollowCamera(Clone)");

	/// <summary>A level entered as the menu does it (GameConfig set, scene loaded), with the intro flight over.</summary>
	static void Enter(string scene, CarMode car = CarMode.SmallCar, GameMode mode = GameMode.Normal, float wait = 4.2f)
	{
		GameConfig.GameMode = mode;
		GameConfig.CarMode = car;
		GameConfig.Level = 0;
		Engine.LoadScene(scene);
		Engine.Run(wait);
	}

	static void NoExceptions()
	{
		Assert.True(Engine.Exceptions.Count == 0, Engine.Exceptions.Count == 0 ? "" : Engine.Exceptions[0].ToString());
	}

	[Fact]
	public void Intro_FliesThePathWithTheFadeThenWaitsToStartAtTheLevelsAngle()
	{
		TestHost.Fresh();
		Enter("level1", wait: 0.1f);
		Assert.False(TestHost.Find("CarController(Clone)").activeSelf);
		Assert.False(TestHost.Find("GameGUI").activeSelf);
		Assert.False(Cam.enabled);
		Assert.Equal(GameStateManager.GameState.Cruise, GameStateManager.instance.gameState);
		Assert.True(Vector3.Distance(Cam.transform.position, new Vector3(-40, 30, 60)) < 10f);

		Engine.Run(3.4f);
		Assert.True(TestHost.Get<iTweenCameraFade>("iTween Camera Fade").alpha > 0.2f);
		Assert.False(TestHost.Find("ProFlareSetup(Clone)").activeSelf);
		Assert.DoesNotContain("[audio] play Engine", TestHost.Log);

		Engine.Run(0.7f);
		Assert.False(TestHost.Find("WalkPath").activeSelf);
		Assert.True(TestHost.Find("CarController(Clone)").activeSelf && TestHost.Find("GameGUI").activeSelf && Cam.enabled);
		Assert.Equal(GameStateManager.GameState.WaitToStart, GameStateManager.instance.gameState);
		Assert.Contains("[audio] play Engine", TestHost.Log);
		Player player = TestHost.Get<Player>("Player");
		Assert.Equal(player.CameraX, Cam.rotationX);
		Assert.Equal(player.CameraY, Cam.rotationY);
		Assert.Equal(player.cameraDis, Cam.Distance);
		Assert.Equal(AutoMaticState.Forword, In.TargetGear);
		Engine.Run(1.5f);
		Assert.True(TestHost.Find("ProFlareSetup(Clone)").activeSelf);
		Assert.False(TestHost.Find("iTween Camera Fade").activeSelf);
		NoExceptions();
	}

	[Fact]
	public void Start_TheLeverStartsPlayTheTimerCountsHundredthsAndStarsFadeAsTargetTimesPass()
	{
		TestHost.Fresh();
		Enter("level1");
		TestHost.Do("wait 1");
		Assert.Equal("00:00:00", TestHost.Get<UILabel>("GameGUI/GameLayer/CountDown/Time").text);

		TestHost.Do("touch 0 1664 500", "wait 0.02");
		Assert.Equal(GameStateManager.GameState.Playing, GameStateManager.instance.gameState);
		Assert.Equal(PlayerState.Play, GameConfig.PlayerState);
		TestHost.Do("untouch 0", "wait 1");
		Assert.InRange(GameLayer.instance.m_GameLayerCountDown.Time, 98, 102);
		Assert.StartsWith("00:01:", TestHost.Get<UILabel>("GameGUI/GameLayer/CountDown/Time").text);
		Assert.InRange(TestHost.Get<Player>("Player").Replay.CurrentTotalFrame(), 49, 52);

		// level1 in Normal mode: three stars up to 15 s, two up to 30 s, then one.
		TestHost.Do("wait 13.5");
		Assert.Equal(1f, TestHost.Get<UISprite>("GameGUI/GameLayer/CountDown/Star3").alpha);
		TestHost.Do("wait 1.5");
		Assert.Equal(0f, TestHost.Get<UISprite>("GameGUI/GameLayer/CountDown/Star3").alpha);
		Assert.Equal(1f, TestHost.Get<UISprite>("GameGUI/GameLayer/CountDown/Star2").alpha);
		TestHost.Do("wait 15");
		Assert.Equal(0f, TestHost.Get<UISprite>("GameGUI/GameLayer/CountDown/Star2").alpha);
		Assert.Equal(1f, TestHost.Get<UISprite>("GameGUI/GameLayer/CountDown/Star1").alpha);
		NoExceptions();
	}

	[Fact]
	public void Start_ThePedalStartsPlayWhenTheControllerHasItSwitchedOn()
	{
		// The controller prefab holds the older pedal switched off (it would zero the lever's throttle); switched on, a
		// touch on it starts play as the lever does.
		TestHost.Fresh();
		Enter("level1");
		MyPadelDrag pedal = TestHost.Find("CarController(Clone)/MyPadelDrag").GetComponent<MyPadelDrag>();
		pedal.gameObject.SetActive(true);
		TestHost.Do("wait 0.1");
		Rect r = pedal.texRect;
		Engine.SetTouch(0, new Vector2(r.center.x, Screen.height - r.center.y));
		TestHost.Do("wait 0.2");
		Assert.Equal(GameStateManager.GameState.Playing, GameStateManager.instance.gameState);
		Assert.True(In.ThrottleInput > 0);
		TestHost.Do("untouch 0", "wait 0.5");
		Assert.Equal(0f, In.ThrottleInput);
		NoExceptions();
	}

	[Fact]
	public void Controls_TouchButtonsLeverBrakeAndGearDriveTheInputAndTheLights()
	{
		TestHost.Fresh();
		Enter("level1");
		GameObject brakeLights = TestHost.Find("PlayerCar(Clone)/BrakeLights"), rearLights = TestHost.Find("PlayerCar(Clone)/RearLights");

		// Steer buttons ramp up while held (0.1 a frame) and let go to 0.
		TestHost.Do("touch 1 192 192", "wait 0.1");
		Assert.Equal(-0.4f, In.SteerInput, 3);
		TestHost.Do("wait 0.2");
		Assert.Equal(-1f, In.SteerInput);
		TestHost.Do("untouch 1", "touch 2 448 192", "wait 0.1");
		Assert.Equal(0.4f, In.SteerInput, 3);
		TestHost.Do("untouch 2", "wait 0.02");
		Assert.Equal(0f, In.SteerInput);

		// The lever: pulled down to full throttle; let go, it slides back (throttle following it, at most 0.8) and rests at 0.
		TestHost.Do("touch 0 1664 500", "wait 0.04");
		Assert.InRange(In.ThrottleInput, 0.2f, 0.3f);
		TestHost.Do("touch 0 1664 256", "wait 0.04");
		Assert.Equal(1f, In.ThrottleInput);
		TestHost.Do("untouch 0", "wait 0.1");
		Assert.Equal(0.8f, In.ThrottleInput, 3);
		TestHost.Do("wait 0.5");
		Assert.Equal(0f, In.ThrottleInput);
		// Let go from low down, the throttle never goes up on the way back.
		TestHost.Do("touch 0 1664 450", "wait 0.04");
		float held = In.ThrottleInput;
		TestHost.Do("untouch 0");
		for (int i = 0; i < 5; i++)
		{
			TestHost.Do("wait 0.02");
			Assert.InRange(In.ThrottleInput, 0f, held);
		}

		// The brake pedal: full after 0.2 s, the brake lights on; let go, both fade out.
		Assert.False(brakeLights.activeSelf);
		TestHost.Do("touch 1 1152 256", "wait 0.3");
		Assert.Equal(1f, In.BrakeInput);
		Assert.True(brakeLights.activeSelf);
		TestHost.Do("untouch 1", "wait 0.3");
		Assert.Equal(0f, In.BrakeInput);
		Assert.False(brakeLights.activeSelf);

		// The gear: a tap below its middle is reverse (reversing lights on), a swipe up is forward again.
		TestHost.Do("touch 2 1408 250", "wait 0.04", "untouch 2", "wait 0.04");
		Assert.Equal(AutoMaticState.Back, In.TargetGear);
		Assert.True(rearLights.activeSelf);
		TestHost.Do("touch 2 1408 300", "wait 0.04", "touch 2 1408 400", "wait 0.04", "untouch 2", "wait 0.04");
		Assert.Equal(AutoMaticState.Forword, In.TargetGear);
		Assert.False(rearLights.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void Controls_SettingsPickTheWheelOnTheRightThenTiltWhichTurnsTheSteeringWheelModel()
	{
		TestHost.Fresh();
		GameSave.instance.controlMode = PlayerControlMode.WHEEL;
		GameSave.instance.controlDirection = PlayerControlDirection.RIGHT;
		Enter("level1");
		Transform model = TestHost.Find("PlayerCar(Clone)/CarIn/SteeringWheel/Model").transform;
		TestHost.Do("click GameGUI/GameLayer/ViewCarIn");

		// The steer buttons are off; the wheel sits on the right (centre 1600,320): a quarter turn to the left.
		TestHost.Do("touch 0 448 192", "wait 0.1", "untouch 0", "wait 0.02");
		Assert.Equal(0f, In.SteerInput);
		TestHost.Do("touch 0 1800 320", "wait 0.04", "touch 0 1600 520", "wait 0.04");
		Assert.Equal(-90f / 540f, In.SteerInput, 3);
		Assert.Equal(270f, model.localEulerAngles.y, 1);
		// Let go, it springs back (1080 degrees a second).
		TestHost.Do("untouch 0", "wait 0.2");
		Assert.Equal(0f, In.SteerInput);
		Assert.Equal(0f, model.localEulerAngles.y, 1);

		// Tilt, as the pause layer's button sets it: steering follows twice the tilt, the brake moves to the left edge.
		TestHost.Do("click GameGUI/GameLayer/ButtonPause", "wait 1", "click GameGUI/PauseLayer/ButtonTilt", "click GameGUI/PauseLayer/ButtonContinue", "wait 4");
		Assert.Equal(PlayerControlMode.TILT, PlayerControlConfig.playerControlMode);
		TestHost.Do("tilt 0.3", "wait 0.04");
		Assert.Equal(0.6f, In.SteerInput, 3);
		Assert.Equal(0.6f * 540f, model.localEulerAngles.y, 1);
		TestHost.Do("touch 1 160 256", "wait 0.3");
		Assert.Equal(1f, In.BrakeInput);
		NoExceptions();
	}

	[Fact]
	public void Controls_HeldThroughAPauseAndLetGoThere_AreFreeAfterIt_AndTheWheelModelTurnsBackWhenTheWheelIsSwitchedOff()
	{
		TestHost.Fresh();
		GameSave.instance.controlMode = PlayerControlMode.WHEEL;
		Enter("level1");
		MyCarWheel wheel = TestHost.Get<MyCarWheel>("CarController(Clone)/MyCarWheel");
		// A steering wheel model linked to the touch wheel, as its inspector field allows.
		wheel.SteerWheel = new GameObject("SteerWheelModel").transform;
		TestHost.Do("touch 0 1664 300", "touch 1 500 320", "wait 0.04", "touch 1 320 500", "wait 0.04");
		Assert.True(In.ThrottleInput > 0.5f);
		Assert.Equal(-90f / 540f, In.SteerInput, 3);
		Assert.Equal(270f, wheel.SteerWheel.localEulerAngles.z, 1);

		// Paused, the wheel is switched off for the buttons and both fingers lift; then the wheel again and continue.
		TestHost.Do("click GameGUI/GameLayer/ButtonPause", "wait 1", "click GameGUI/PauseLayer/ButtonButtons", "wait 0.1");
		Assert.Equal(0f, wheel.SteerWheel.localEulerAngles.z, 1);
		TestHost.Do("untouch 0", "untouch 1", "wait 0.1", "click GameGUI/PauseLayer/ButtonWheel", "click GameGUI/PauseLayer/ButtonContinue", "wait 4");
		Assert.Equal(GameStateManager.GameState.Playing, GameStateManager.instance.gameState);
		Assert.Equal(0f, In.ThrottleInput);
		Assert.False(wheel.isDraged);
		Assert.Equal(0f, wheel.SteerWheel.localEulerAngles.z, 1);
		NoExceptions();
	}

	[Fact]
	public void Controls_KeysDriveAndBlockTouchWhileHeld()
	{
		TestHost.Fresh();
		Enter("level1");
		TestHost.Do("key W", "key D", "key Space", "wait 0.04");
		Assert.Equal(1f, In.ThrottleInput);
		Assert.Equal(1f, In.SteerInput);
		Assert.Equal(1f, In.BrakeInput);
		Assert.Equal(AutoMaticState.Forword, In.TargetGear);

		// Lever, steer button and the brake's easing back cannot override a held key.
		TestHost.Do("touch 0 1664 500", "touch 1 192 192", "wait 0.2");
		Assert.Equal(1f, In.ThrottleInput);
		Assert.Equal(1f, In.SteerInput);
		Assert.Equal(1f, In.BrakeInput);

		// S wins over W (reverse); with the keys let go the touch controls write again.
		TestHost.Do("key DownArrow", "key LeftArrow", "wait 0.04");
		Assert.Equal(AutoMaticState.Back, In.TargetGear);
		Assert.Equal(-1f, In.SteerInput);
		TestHost.Do("unkey W", "unkey D", "unkey Space", "unkey DownArrow", "unkey LeftArrow", "wait 0.1");
		Assert.Equal(-1f, In.SteerInput);
		Assert.InRange(In.ThrottleInput, 0.2f, 0.3f);
		Assert.Equal(0f, In.BrakeInput);
		NoExceptions();
	}

	[Fact]
	public void Camera_ViewButtonsSwipePinchInCarMirrorsAndTheWall()
	{
		TestHost.Fresh();
		Enter("level1");
		FollowCamera cam = Cam;
		string[] views = { "ViewLeft", "ViewRight", "ViewForward", "ViewRear", "ViewTop" };
		float[] yaw = { 90, -90, 180, 0, 0 };
		for (int i = 0; i < views.Length; i++)
		{
			TestHost.Do("click GameGUI/GameLayer/" + views[i], "wait 0.04");
			Assert.Equal(yaw[i], cam.rotationX);
		}
		Assert.Equal(ViewState.TOP, cam.ViewState);
		Assert.Equal(cam.yMaxLimit, cam.rotationY);
		Assert.Equal(22.5f, cam.Distance);

		// A swipe on the free view turns it 0.3 degrees a pixel; another view goes back to the free one first.
		TestHost.Do("touch 0 900 700", "wait 0.02", "touch 0 1000 700", "wait 0.02");
		Assert.Equal(ViewState.FREE, cam.ViewState);
		float x = cam.rotationX;
		TestHost.Do("touch 0 1100 700", "wait 0.02", "untouch 0", "wait 0.02");
		Assert.Equal(x + 30f, cam.rotationX, 2);
		// A finger let go of the lever meanwhile leaves the swipe to the finger that began it.
		TestHost.Do("touch 0 900 700", "wait 0.02", "touch 0 1000 700", "touch 1 1664 500", "wait 0.02", "untouch 1", "wait 0.02");
		x = cam.rotationX;
		TestHost.Do("touch 0 1100 700", "wait 0.02", "untouch 0", "wait 0.02");
		Assert.Equal(x + 30f, cam.rotationX, 2);

		// Pinching out comes closer down to 10, in goes back out up to 40.
		TestHost.Do("touch 0 800 700", "touch 1 1000 700", "wait 0.02");
		for (int i = 1; i <= 10; i++)
			TestHost.Do("touch 1 " + (1000 + 100 * i) + " 700", "wait 0.02");
		Assert.Equal(10f, cam.Distance);
		TestHost.Do("untouch 0", "untouch 1", "wait 0.04", "touch 0 0 700", "touch 1 1920 700", "wait 0.02");
		for (int i = 1; i <= 19; i++)
			TestHost.Do("touch 1 " + (1920 - 100 * i) + " 700", "wait 0.02");
		Assert.Equal(40f, cam.Distance);
		TestHost.Do("untouch 0", "untouch 1", "wait 0.04");

		// The wall behind the car pulls the camera in front of it.
		TestHost.Do("move PlayerCar(Clone) 0 0 97 180", "wait 1");
		Assert.InRange(cam.transform.position.z, 97f, 99.99f);

		// In the car: seated at CarInPoint, the inside shown instead of the body; the mirrors slide in and out.
		TestHost.Do("click GameGUI/GameLayer/ViewCarIn", "wait 0.04");
		Assert.Same(TestHost.Find("PlayerCar(Clone)/CarIn/CarInPoint").transform, cam.transform.parent);
		Camera camera = cam.GetComponent<Camera>();
		Assert.True((camera.cullingMask & 1 << LayerMask.NameToLayer("CarIn")) != 0 && (camera.cullingMask & 1 << LayerMask.NameToLayer("CarOut")) == 0);
		Camera left = TestHost.Get<Camera>("PlayerCar(Clone)/CarIn/Camera_Left"), right = TestHost.Get<Camera>("PlayerCar(Clone)/CarIn/Camera_Right");
		Assert.Equal(-0.2f, left.rect.x);
		TestHost.Do("click GameGUI/GameLayer/Mirror/ButtonLeft", "click GameGUI/GameLayer/Mirror/ButtonRight", "wait 0.2");
		Assert.Equal(0.2f, left.rect.x);
		Assert.Equal(0.6f, right.rect.x);
		GameObject frame = TestHost.Find("GameGUI/GameLayer/Mirror/ButtonLeftMirror");
		// Its frame button covers the mirror's viewport (0.2, 0.55, 0.2, 0.4) on the 1920x1080 UI, 10 more each way.
		Assert.True(Vector3.Distance(new Vector3(-384, 270, 0), frame.transform.localPosition) < 0.01f);
		Assert.Equal(new Vector2(394, 442), (Vector2)frame.GetComponent<BoxCollider>().size);
		TestHost.Do("click GameGUI/GameLayer/Mirror/ButtonLeftMirror", "wait 0.2");
		Assert.Equal(-0.2f, left.rect.x);
		Assert.False(frame.activeSelf);
		Assert.True(TestHost.Find("GameGUI/GameLayer/Mirror/ButtonLeft").activeSelf);
		TestHost.Do("click GameGUI/GameLayer/ViewRear", "wait 0.04");
		Assert.Null(cam.transform.parent);
		Assert.False(TestHost.Find("PlayerCar(Clone)/CarIn").activeSelf);
		NoExceptions();
	}

	[Fact]
	public void Trucks_TheTrailerAndItsWheelsAreRecordedAndReplayed()
	{
		TestHost.Fresh();
		Enter("level21", CarMode.Truck, GameMode.Fun);
		Assert.NotNull(TestHost.Find("Truck").GetComponent<Axles>());
		TestHost.Do("touch 0 1664 500", "wait 0.04", "untouch 0", "move Trailer 0 0 -9 0", "wait 0.5",
			"move Trailer 2 0 -8 20", "move Trailer/Wheels/Wheel1/Model 1 0 -5 65", "wait 0.5", "collide Truck Wall", "wait 1");

		// The replay models stand where the last recorded frame had the truck, the trailer and its wheels.
		Transform trailer = TestHost.Find("Trailer").transform;
		Assert.NotNull(trailer.GetComponent<PlayerTrailerMode>());
		Assert.Equal(new Vector3(2, 0, -8), trailer.position);
		Assert.Equal(65f, trailer.GetComponent<PlayerTrailerMode>().wheels[0].eulerAngles.y, 1);

		// Rewinding takes the trailer back to its earlier pose; resuming puts a live trailer there.
		TestHost.Do("press GameGUI/GameRePlayLayer/ButtonPre", "wait 1", "release GameGUI/GameRePlayLayer/ButtonPre");
		Assert.Equal(new Vector3(0, 0, -9), trailer.position);
		Assert.Equal(0f, trailer.GetComponent<PlayerTrailerMode>().wheels[0].localEulerAngles.y, 1);
		TestHost.Do("click GameGUI/GameRePlayLayer/ButtonResume", "wait 0.04");
		Transform live = TestHost.Find("Trailer").transform;
		Assert.NotNull(live.GetComponent<Axles>());
		Assert.Equal(new Vector3(0, 0, -9), live.position);
		Assert.Equal(GameStateManager.GameState.Playing, GameStateManager.instance.gameState);
		NoExceptions();
	}

	[Fact]
	public void Night_LightsTheSceneForNightAndTurnsOnTheFrontLights_DayTurnsThemOff()
	{
		foreach (bool night in new[] { true, false })
		{
			TestHost.Fresh();
			GameConfig.Level = 0;
			Engine.LoadScene("level1");
			// Player.Awake has read the clock; the night flag is set here before the first frame's Start reads it.
			GameConfig.NNight = night;
			Engine.Run(0.1f);
			Assert.Equal(night ? 0.25f : 1f, TestHost.Get<Light>("Directional light").intensity);
			Assert.Equal(night, TestHost.Find("PlayerCar(Clone)/FrontLights").activeSelf);
			NoExceptions();
		}
	}
}
