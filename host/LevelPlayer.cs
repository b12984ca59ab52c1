// The player's side of every level scene, as the editor's scene and prefabs hold it: the flare setup, the Player with
// its prefabs (follow camera, car or truck, baby car, replay models, touch controller, skidmarks), the car's start
// point, and the intro flight (WalkPath with its iTweenPath "Path").
// Screen 1920x1080 at 160 dpi is a big screen (MathTools.IsBigScreen), so a control unit is 320 pixels. With the
// controls on the left (the default side) the touch points are (pixels, y up):
//   steer buttons left (192, 192), right (448, 192); steering wheel centre (320, 320), radius 240;
//   brake pedal (1152, 256); gear (1408, 320): below the middle for reverse, above for forward;
//   throttle lever (1664, 512) at rest, pulled down to (1664, 256) for full throttle.
using EngineHost;
using UnityEngine;

public static partial class Scenes
{
	static partial void BuildPlayer(CarMode carMode)
	{
		GameObject flare = Build.Node("ProFlareSetup(Clone)", null);
		GameObject flareCamera = Build.Node("ProFlareCamera", flare.transform);
		flareCamera.AddComponent<Camera>().depth = 2;
		Build.Add<ProFlareBatch>("ProFlareBatch (MegaAtlas)", flareCamera.transform);

		Player player = Build.Add<Player>("Player", null);
		player.carMode = carMode;
		player.isHaveCarInMode = true;
		player.PlayerCarPosition = Build.Node("PlayerCarPosition", player.transform).transform;
		player.PlayerCameraPerfab = FollowCameraPrefab();
		if (carMode == CarMode.Truck)
		{
			player.PlayerCarPerfab = TruckPrefab("PlayerTruck", 1f);
			player.PlayerCarBabyPerfab = TruckPrefab("PlayerTruckBaby", 0.8f);
			player.PlayerCarModePerfab = TruckModePrefab("PlayerTruckMode", 1f);
			player.PlayerCarBabyModePerfab = TruckModePrefab("PlayerTruckBabyMode", 0.8f);
		}
		else
		{
			float length = carMode == CarMode.Limousine ? 6.5f : 4.5f;
			player.PlayerCarPerfab = CarPrefab("PlayerCar", null, length, 1f);
			player.PlayerCarBabyPerfab = CarPrefab("PlayerCarBaby", null, length, 0.8f);
			player.PlayerCarModePerfab = CarModePrefab("PlayerCarMode", null, length, 1f);
			player.PlayerCarBabyModePerfab = CarModePrefab("PlayerCarBabyMode", null, length, 0.8f);
		}
		player.PlayerControllerPerfab = ControllerPrefab();
		player.PlayerSkidmarksPerfab = Engine.NewPrefab("Skidmarks").AddComponent<Skidmarks>().transform;

		// The intro flight: from high over the course round to behind the car, looking at the car's start.
		WalkPath walk = Build.Add<WalkPath>("WalkPath", null);
		walk.m_lookAt = Vector3.zero;
		iTweenPath path = walk.gameObject.AddComponent<iTweenPath>();
		path.pathName = "Path";
		path.nodes = new System.Collections.Generic.List<Vector3>
		{
			new Vector3(-40, 30, 60), new Vector3(30, 22, 40), new Vector3(25, 14, -10), new Vector3(0, 8, -14),
		};
	}

	/// <summary>The follow camera: it sees everything but the car's inside (the in-car view swaps the two).</summary>
	static Transform FollowCameraPrefab()
	{
		GameObject g = Engine.NewPrefab("FollowCamera");
		g.tag = "MainCamera";
		g.AddComponent<Camera>().cullingMask = ~(1 << LayerMask.NameToLayer("CarIn"));
		g.AddComponent<FollowCamera>();
		return g.transform;
	}

	static GameObject Part(string name, Transform parent, string layer, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = Build.Node(name, parent, x, y, z);
		g.layer = LayerMask.NameToLayer(layer);
		return g;
	}

	/// <summary>A car body: collider, UnityCar parts, triggers, lights, sound, the inside with its mirror cameras and
	/// steering wheel, four (or six) wheels with a model each, and the parking pixels over its floor.</summary>
	static Transform CarPrefab(string name, Transform parent, float length, float scale, int axles = 2)
	{
		GameObject car = parent == null ? Engine.NewPrefab(name) : Build.Node(name, parent);
		car.layer = LayerMask.NameToLayer("PlayerCar");
		car.transform.localScale = new Vector3(scale, scale, scale);
		BoxCollider box = car.AddComponent<BoxCollider>();
		box.size = new Vector3(2f, 1.5f, length);
		box.center = new Vector3(0, 0.75f, 0);
		car.AddComponent<Rigidbody>();
		car.AddComponent<CarDynamics>();
		car.AddComponent<Axles>();
		car.AddComponent<PlayerCarTriggers>();
		Part("Body", car.transform, "CarOut").AddComponent<MeshRenderer>();

		GameObject inside = Part("CarIn", car.transform, "CarIn");
		Part("CarInPoint", inside.transform, "CarIn", -0.4f, 1.2f, 0.2f);
		Part("Camera_Left", inside.transform, "CarIn", -1f, 1.1f, 0.6f).AddComponent<Camera>().depth = 1;
		inside.transform.Find("Camera_Left").gameObject.AddComponent<MirrorFlipCamera>();
		Part("Camera_Right", inside.transform, "CarIn", 1f, 1.1f, 0.6f).AddComponent<Camera>().depth = 1;
		inside.transform.Find("Camera_Right").gameObject.AddComponent<MirrorFlipCamera>();
		GameObject steering = Part("SteeringWheel", inside.transform, "CarIn", -0.4f, 1f, 0.7f);
		steering.AddComponent<DirectWheelRotation>().wheel = Part("Model", steering.transform, "CarIn").transform;

		Wheels(car.transform, length, axles);

		CarLightManager lights = car.AddComponent<CarLightManager>();
		lights.frontLights = Lamps("FrontLights", car.transform, length * 0.5f);
		lights.brakeLights = Lamps("BrakeLights", car.transform, -length * 0.5f);
		lights.rearLights = Lamps("RearLights", car.transform, -length * 0.5f);
		car.AddComponent<GroundAudio>().groundAudio = Resources.Load("Ground", typeof(AudioClip)) as AudioClip;

		// Sample points over the floor: the parking meter counts those inside the parking place.
		GameObject pixels = Build.Node("ParkingPixels", car.transform);
		for (int i = 0; i < 8; i++)
		{
			GameObject p = Part("Pixel" + (i + 1), pixels.transform, "PlayerCar", i % 2 == 0 ? -0.6f : 0.6f, 0.1f, (i / 2 - 1.5f) * length / 4f);
			p.AddComponent<MeshRenderer>();
			p.AddComponent<BoxCollider>().isTrigger = true;
			p.AddComponent<ParkingPixel>();
		}
		return car.transform;
	}

	static void Wheels(Transform car, float length, int axles, bool live = true)
	{
		GameObject wheels = Build.Node("Wheels", car);
		for (int i = 0; i < axles * 2; i++)
		{
			float z = length * 0.35f - i / 2 * length * 0.7f / (axles - 1);
			GameObject w = Part("Wheel" + (i + 1), wheels.transform, "Wheel", i % 2 == 0 ? -0.9f : 0.9f, 0.4f, z);
			if (live)
				w.AddComponent<Wheel>();
			Part("Model", w.transform, "Wheel");
		}
	}

	static GameObject Lamps(string name, Transform car, float z)
	{
		GameObject g = Build.Node(name, car, 0, 0.7f, z);
		Build.Add<Light>("Left", g.transform, -0.7f).intensity = 0.8f;
		Build.Add<Light>("Right", g.transform, 0.7f).intensity = 0.8f;
		return g;
	}

	/// <summary>The truck for car mode 2: a container of "Truck" (a car with three axles) and "Trailer".</summary>
	static Transform TruckPrefab(string name, float scale)
	{
		GameObject root = Engine.NewPrefab(name);
		CarPrefab("Truck", root.transform, 7f, scale, 3);
		GameObject trailer = Part("Trailer", root.transform, "PlayerCar", 0, 0, -9f * scale);
		trailer.transform.localScale = new Vector3(scale, scale, scale);
		BoxCollider box = trailer.AddComponent<BoxCollider>();
		box.size = new Vector3(2.4f, 3f, 10f);
		box.center = new Vector3(0, 1.5f, 0);
		trailer.AddComponent<Rigidbody>();
		trailer.AddComponent<Axles>();
		Wheels(trailer.transform, 10f, 2);
		return root.transform;
	}

	/// <summary>A replay model: the body and its wheel models, moved by PlayerCarMode from the recorded frames.</summary>
	static Transform CarModePrefab(string name, Transform parent, float length, float scale, int axles = 2)
	{
		GameObject model = parent == null ? Engine.NewPrefab(name) : Build.Node(name, parent);
		model.transform.localScale = new Vector3(scale, scale, scale);
		Part("Body", model.transform, "CarOut").AddComponent<MeshRenderer>();
		Wheels(model.transform, length, axles, false);
		model.AddComponent<PlayerCarMode>().wheels = WheelModels(model.transform);
		return model.transform;
	}

	static Transform TruckModePrefab(string name, float scale)
	{
		GameObject root = Engine.NewPrefab(name);
		CarModePrefab("Truck", root.transform, 7f, scale, 3);
		GameObject trailer = Build.Node("Trailer", root.transform, 0, 0, -9f * scale);
		trailer.transform.localScale = new Vector3(scale, scale, scale);
		Part("Body", trailer.transform, "CarOut").AddComponent<MeshRenderer>();
		Wheels(trailer.transform, 10f, 2, false);
		trailer.AddComponent<PlayerTrailerMode>().wheels = WheelModels(trailer.transform);
		return root.transform;
	}

	static Transform[] WheelModels(Transform body)
	{
		Transform wheels = body.Find("Wheels");
		Transform[] models = new Transform[wheels.childCount];
		for (int i = 0; i < models.Length; i++)
			models[i] = wheels.GetChild(i).GetChild(0);
		return models;
	}

	/// <summary>The touch controls ("CarController"): sizes and places in control units (see the top of the file).</summary>
	static Transform ControllerPrefab()
	{
		GameObject root = Engine.NewPrefab("CarController");
		root.AddComponent<TouchUIManager>();
		Transform t = root.transform;

		MyCarWheel wheel = Build.Add<MyCarWheel>("MyCarWheel", t);
		wheel.currentTexture = Texture("SteeringWheel", 256, 256);
		wheel.pointx = 1f;
		wheel.pointy = 1f;
		wheel.wheelRadius = 0.5f;

		MyCarGear gear = Build.Add<MyCarGear>("MyCarGear", t);
		gear.forwardGearTextureNormal = Texture("GearForward", 64, 128);
		gear.backGearTextureNormal = Texture("GearBack", 64, 128);
		gear.pointx = 4.4f;
		gear.pointy = 1f;
		gear.gearHeight = 0.6f;

		MyCarBrake brake = Build.Add<MyCarBrake>("MyCarBrake", t);
		brake.brakeCurrentTexture = Texture("Brake", 96, 128);
		brake.pointx = 3.6f;
		brake.pointy = 0.8f;
		brake.brakeHeight = 0.6f;

		MyCarPadel lever = Build.Add<MyCarPadel>("MyCarPadel", t);
		lever.bgTexture = Texture("PadelBackground", 64, 256);
		lever.padelCurTexture = Texture("Padel", 128, 64);
		lever.pointx = 5.2f;
		lever.pointy = 1.2f;
		lever.height = 0.8f;

		// The gas pedal of the older layout: TouchUIManager does not drive it and, live, it would set the throttle
		// back to 0 every frame under the lever, so the prefab holds it switched off.
		MyPadelDrag pedal = Build.Add<MyPadelDrag>("MyPadelDrag", t);
		pedal.padelTexture = Texture("Pedal", 96, 128);
		pedal.pointx = 0.6f;
		pedal.pointy = 0.8f;
		pedal.height = 0.6f;
		pedal.gameObject.SetActive(false);

		SteerButtonInput buttons = Build.Add<SteerButtonInput>("MyCarSteerButton", t);
		buttons.LeftButton = Texture("SteerLeft", 128, 128);
		buttons.RightButton = Texture("SteerRight", 128, 128);
		buttons.x = 1f;
		buttons.y = 0.6f;
		buttons.width = buttons.height = 0.4f;

		Build.Add<TiltInput>("MyCarTiltController", t);
		return t;
	}

	static Texture2D Texture(string name, int width, int height)
	{
		Texture2D texture = new Texture2D(width, height);
		texture.name = name;
		return texture;
	}
}
