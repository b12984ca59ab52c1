/*
 * Builds and runs the player's vehicle for a level. In Awake it creates the car (or a truck and
 * trailer split out of one prefab), the follow camera, the touch controls and the skidmarks, and
 * Start wires them together and leaves the game paused. While the state is Play, FixedUpdate
 * records frames into a Replay. For a replay or a level-up, the live physics car is swapped for a
 * display model at the same pose and posed through LoadReplayInformation. EndReplay then rebuilds
 * a live car at the model's pose. ChangeView switches camera angles and the in-car view, and a
 * static instance gives other code access.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public Transform PlayerCameraPerfab;
	public Transform PlayerCarPerfab;
	public Transform PlayerCarModePerfab;
	public Transform PlayerCarBabyPerfab;
	public Transform PlayerCarBabyModePerfab;
	public Transform PlayerCarPosition;
	public Transform PlayerControllerPerfab;
	public Transform PlayerSkidmarksPerfab;
	
	public Transform ProFlareSetup;
	
	private Transform ProFlareSetupTransform;
	public ProFlareBatch proFlareBatch;
	
	public float cameraMinDis = 10.0f;
	public float cameraMaxDis = 40.0f;
	public float cameraDis = 15.0f;
	public float CameraX;
	public float CameraY = 30.0f;
	
		
	public CarMode carMode = CarMode.Truck;
	
	//是否在该关卡使用眼镜镜头
	public bool isHaveCarInMode;
	
	private Skidmarks skidmarks;
	
	private Transform PlayerCamera;
	
	private Transform PlayerCar;
	private Transform PlayerCarMode;
	private PlayerCarMode _playerCarMode;
	private Axles PlayerCarAxles;
	
	private Transform PlayerTrailer;
	private Transform PlayerTrailerMode;
	private PlayerTrailerMode _playerTrailerMode;
	private Axles PlayerTrailerAxles;
	
	private Transform PlayerCarParent;
	private Transform PlayerCarModeParent;
	
	private Transform PlayerController;
	private Transform PlayerSkidmarks;
	
	private FollowCamera followCamera;
	
	private TouchUIManager controlManager;
	
	private Transform CarIn;
	private CarIn _carIn_Script;
	
	
	//玩家操作数据
	private Replay _replay;

	private float tempDpi = 96f;

	/// <summary>
	/// Set in Awake and handed out by Instance().
	/// </summary>
	private static Player _instance = null;


	public CarIn CarIn_Script
	{
		get
		{
			return _carIn_Script;
		}
	}

	public Replay Replay
	{
		get
		{
			return _replay;
		}
		set
		{
			_replay = value;
		}
	}



	private DayNightManager dayNightManager;
	/// <summary>
	/// Order matters here: the car is created before the camera, controller and skidmarks, and the
	/// flare setup needs followCamera to exist.
	/// </summary>
	void Awake()
	{
		_instance = this;

		GameConfig.ComputNightLevel();

		_replay  = new Replay();

		// No camera exists yet, so the SetPlayerCarFollowCamera call inside CreatePlayerCar finds
		// followCamera null and does nothing. Start makes that binding instead.
		CreatePlayerCar(PlayerCarPosition.position, PlayerCarPosition.rotation);
		
		if (PlayerCameraPerfab)
		{
			PlayerCamera = Instantiate(PlayerCameraPerfab) as Transform;
			followCamera = PlayerCamera.GetComponent<FollowCamera>();
		}
		if (PlayerControllerPerfab)
		{
			PlayerController = Instantiate(PlayerControllerPerfab) as Transform;
			controlManager = PlayerController.GetComponent<TouchUIManager>();
		}
		// Skidmarks are given to the car's CarDynamics here because CreatePlayerCar(position,
		// rotation) does not do it. The parameterless overload used after a replay reuses this
		// same instance.
		if(PlayerSkidmarksPerfab){
			PlayerSkidmarks = Instantiate(PlayerSkidmarksPerfab, Vector3.zero, Quaternion.identity) as Transform;
			skidmarks = PlayerSkidmarks.GetComponent<Skidmarks>();
			
			if(skidmarks){
				PlayerCar.GetComponent<CarDynamics>().skidmarks = skidmarks;
			}
		}

		dayNightManager = new DayNightManager();

		// A ProFlareSetup clone must already be in the scene at Awake. The batch first takes its
		// parent's camera as FlareCamera and is then switched to the follow camera created above.
		ProFlareSetupTransform = GameObject.Find("ProFlareSetup(Clone)").transform;
		ProFlareBatch proFlareBatchTemp = ProFlareSetupTransform.GetComponentInChildren<ProFlareBatch>();
		if(proFlareBatchTemp!=null){
			proFlareBatchTemp.FlareCamera = proFlareBatchTemp.transform.parent.GetComponent<Camera>();
			proFlareBatchTemp.SwitchCamera(followCamera.transform.GetComponent<Camera>());
			proFlareBatchTemp.ForceRefresh();
		}


		tempDpi = MathTools.dpi;
	}
	
	
	// Use this for initialization
	void Start()
	{
		// By the time Start runs, the camera, controller and CarIn found during Awake are all
		// assigned, so the camera can be bound to the car here.
		if (followCamera)
		{
			followCamera.SetCurrentTarget(PlayerCar);
			followCamera.SetControllers(PlayerController);
			followCamera.SetCarInPoint(CarIn.Find("CarInPoint"));
			followCamera.distMinLimit = cameraMinDis;
			followCamera.distMaxLimit = cameraMaxDis;
			// CarIn stays inactive until ChangeView selects CARIN.
			CarIn.gameObject.SetActive(false);
		}
		
		// When an NGUI camera exists, it is registered with EasyTouch together with a UI layer
		// mask. The mask is a single bit at the layer's index; for example, layer 5 gives 32.
		if (GameObject.Find("GameGUI/Camera"))
		{
			EasyTouch.instance.enabledNGuiMode = true;
			EasyTouch.instance.nGUICameras.Add(GameObject.Find("GameGUI/Camera").GetComponent<Camera>());
			EasyTouch.instance.nGUILayers = (1 << LayerMask.NameToLayer("UI"));
		}
		
		// The batch is looked up again by path, replacing any inspector value, and then refreshed.
		proFlareBatch = ProFlareSetupTransform.Find("ProFlareCamera/ProFlareBatch (MegaAtlas)").GetComponent<ProFlareBatch>();
		proFlareBatch.ForceRefresh();

		dayNightManager.SetIsNight(GameConfig.NNight, EffectLevel.Good);

		// The level opens paused with input cleared. Recording in FixedUpdate starts only once the
		// state becomes Play, which this class never sets itself.
		GameConfig.PlayerState = PlayerState.Pause;
		PlayerControlConfig.playerInput.Reset();
		
		GameUIManager.callback_LoadFinish();
	}
	
	void FixedUpdate () {
		if (GameConfig.PlayerState == PlayerState.Play)
		{
			// One replay frame is recorded for each physics step, but only while the state is
			// Play.
			SaveCurrentFrameReplayInformation();
		}
	}



	/// <summary>
	/// Unity's overloaded bool test makes this return null once the instance has been destroyed, as
	/// well as before Awake.
	/// </summary>
	public static Player Instance()
	{
		if (_instance)
		{
			return _instance;
		}
		
		return null;
		
	}
	
	public void GameStart()
	{
		PlayerControlConfig.playerInput.TargetGear = AutoMaticState.Forword;
	}
	
	public void GamePause()
	{
		controlManager.SetControlsActivated(false);
	}
	
	public void GameContinue()
	{
		controlManager.SetControlsActivated(true);
	}
	
	/// <summary>
	/// Drops all recorded frames, so a restarted attempt records from empty.
	/// </summary>
	public void GameReStart()
	{
		_replay.Clear();
	}

	/// <summary>
	/// A neutral gear plus full brake (1) stops the car without removing it.
	/// </summary>
	public void GameOver()
	{
		PlayerControlConfig.playerInput.TargetGear = AutoMaticState.NULL;
		PlayerControlConfig.playerInput.BrakeInput = 1f;
	}
	
	/// <summary>
	/// Turns the finished run into a static scene. The in-car view is left first, because CarIn is
	/// a child of the live car that is about to be destroyed. The display model is then placed at
	/// the car's pose, and the camera aims at it in FREE view and snaps there instead of gliding.
	/// </summary>
	public void GameLevelUp()
	{
		if (followCamera.ViewState == ViewState.CARIN)
		{
			ChangeView(ViewState.REAR);
		}
		
		CreatePlayerCarMode();
		SetPlayerCarModeFollowCamera();
		followCamera.HardSetPositionRotation();

		DestroyPlayerCar();

		// Pause also stops frame recording in FixedUpdate.
		GameConfig.PlayerState = PlayerState.Pause;
		controlManager.SetControlsActivated(false);
	}
	
	public void SaveCurrentFrameReplayInformation()
	{
		Vector3 playerCarPosition = PlayerCar.position;
		Quaternion playerCarRotation = PlayerCar.rotation;
		
		Vector3 playerTrailerPosition;
		Quaternion playerTrailerRotation;
		
		// With no trailer, a zero position and identity rotation are stored, so every frame has
		// the same fields.
		if (PlayerTrailer)
		{
			playerTrailerPosition = PlayerTrailer.position;
			playerTrailerRotation = PlayerTrailer.rotation;
		}
		else
		{
			playerTrailerPosition = Vector3.zero;
			playerTrailerRotation = Quaternion.Euler(0, 0, 0);
		}
		
		
		
		Quaternion[] playerCarWheelsRotation = this.GetWheelsRotation();
		Quaternion[] playerTrailerWheelsRotation = this.GetTrailerWheelsRotation();

		// The states are copied into a new array, so later changes to the path points cannot alter
		// this stored frame.
		PathPointState[] pathPointStates = new PathPointState[PathManagerNew.Instance().PathPointStates.Length];
		for (int i = 0; i < pathPointStates.Length; i++) {
			pathPointStates[i] = PathManagerNew.Instance().PathPointStates[i];
		}

		// Stays null when no BalusterManager exists; LoadReplayInformation skips balusters in the
		// same case.
		BalusterInfo[] balusterInfo = null;
		if (BalusterManager.Instance() != null) {
			balusterInfo = BalusterManager.Instance().GetInfo();
		}
		

		ReplayInformation replayInformation = new ReplayInformation(playerCarPosition, playerCarRotation,
		                                                            playerTrailerPosition, playerTrailerRotation,
		                                                          playerCarWheelsRotation, playerTrailerWheelsRotation,
		                                                          
		                                                            pathPointStates,

                                                                    PathManagerNew.Instance().uvScaleValue,
                                                                    ParkingBorder.offsetShiftY,
                                                                    GameLayer.instance.m_GameLayerCountDown.Time,
                                                                    balusterInfo);
		_replay.AddReplayInformation(replayInformation);
	}
	
	/// <summary>
	/// Applies one recorded frame. Only the display models that exist are moved, so this is meant
	/// to run after CreatePlayerCarMode. Path point states, the UV scroll value, the parking border
	/// shift, the countdown time and the balusters are also restored, so the whole scene matches
	/// the recorded moment.
	/// </summary>
	public void LoadReplayInformation(ReplayInformation replayInformation)
	{
		if (_playerCarMode)
		{
			_playerCarMode.SetReplayInfo(replayInformation);
		}
		if (_playerTrailerMode)
		{
			_playerTrailerMode.SetReplayInfo(replayInformation);
		}

		PathManagerNew.Instance().ResetPathPointsState(replayInformation.pathPointStates);

		PathManagerNew.Instance().uvScaleValue = replayInformation.pathPointUV;
		ParkingBorder.offsetShiftY = replayInformation.parkingPlaceUV;
		
		GameLayer.instance.m_GameLayerCountDown.Time = replayInformation.gameTime;
		if (BalusterManager.Instance() != null) {
			BalusterManager.Instance().SetInfo(replayInformation.balusterInfos);
		}

	}

	
	/// <summary>
	/// Reads the local rotation of each wheel's first child, in allWheels order.
	/// PlayerCarMode.SetReplayInfo applies these by the same index, and PlayerCarAxles must already
	/// be set by CreatePlayerCar.
	/// </summary>
	public Quaternion[] GetWheelsRotation()
	{
		Quaternion[] wheelsRotation = null;
		
		int i = 0;
		wheelsRotation = new Quaternion[this.PlayerCarAxles.allWheels.Length];
		for (i = 0; i < wheelsRotation.Length; i++)
		{
			if (i < PlayerCarAxles.allWheels.Length)
			{
				wheelsRotation[i] = PlayerCarAxles.allWheels[i].transform.GetChild(0).localRotation;
			}
		}
		
		return wheelsRotation;
	}
	
	/// <summary>
	/// Returns null when there are no trailer axles, for example when the vehicle is not a truck.
	/// </summary>
	public Quaternion[] GetTrailerWheelsRotation()
	{
		Quaternion[] wheelsRotation = null;
		
		int i = 0;
		if (PlayerTrailerAxles)
		{
			wheelsRotation = new Quaternion[PlayerTrailerAxles.allWheels.Length];
			for (i = 0; i < wheelsRotation.Length; i++)
			{
				wheelsRotation[i] = PlayerTrailerAxles.allWheels[i].transform.GetChild(0).localRotation;
			}
		}
		return wheelsRotation;
	}
	
	
	
	/// <summary>
	/// Builds the display model at the live car's pose, using the baby prefab in Kids and Baby
	/// modes. In Truck mode the prefab holds Truck and Trailer children; these are detached and
	/// posed separately, and the parent is kept in PlayerCarModeParent for DestroyPlayerCarMode.
	/// Otherwise the prefab itself is the model.
	/// </summary>
	public void CreatePlayerCarMode()
	{
		if (carMode == CarMode.Truck)
		{
			if (GameConfig.GameMode == GameMode.Kids || GameConfig.GameMode == GameMode.Baby)
			{
				PlayerCarModeParent = Instantiate(PlayerCarBabyModePerfab) as Transform;
			}
			else
			{
				PlayerCarModeParent = Instantiate(PlayerCarModePerfab) as Transform;
			}
			
			if (PlayerCarModeParent.Find("Truck"))
			{
				PlayerCarMode = PlayerCarModeParent.Find("Truck");
				PlayerCarMode.parent = null;
				_playerCarMode = PlayerCarMode.GetComponent<PlayerCarMode>();
				PlayerCarMode.position = PlayerCar.position;
				PlayerCarMode.rotation = PlayerCar.rotation;
			}
			
			if (PlayerCarModeParent.Find("Trailer"))
			{
				PlayerTrailerMode = PlayerCarModeParent.Find("Trailer");
				PlayerTrailerMode.parent = null;
				_playerTrailerMode = PlayerTrailerMode.GetComponent<PlayerTrailerMode>();
				// This reads the live PlayerTrailer, so it must run before DestroyPlayerCar.
				PlayerTrailerMode.position = PlayerTrailer.position;
				PlayerTrailerMode.rotation = PlayerTrailer.rotation;
			}
		}
		else
		{
			if (GameConfig.GameMode == GameMode.Kids || GameConfig.GameMode == GameMode.Baby)
			{
				PlayerCarMode = Instantiate(PlayerCarBabyModePerfab, PlayerCar.position, PlayerCar.rotation) as Transform;
			}
			else
			{
				PlayerCarMode = Instantiate(PlayerCarModePerfab, PlayerCar.position, PlayerCar.rotation) as Transform;
			}

			_playerCarMode = PlayerCarMode.GetComponent<PlayerCarMode>();
		}
	}
	
	public void DestroyPlayerCar()
	{
		// In Truck mode both the truck and the trailer are destroyed, so both must exist.
		if (carMode == CarMode.Truck)
		{
			Destroy(PlayerCar.gameObject);
			Destroy(PlayerTrailer.gameObject);
		}
		else
		{
			Destroy(PlayerCar.gameObject);
		}
	}
	
	public void DestroyPlayerCarMode()
	{
		// In Truck mode the detached truck and trailer models and their leftover parent are each
		// destroyed.
		if (carMode == CarMode.Truck)
		{
			Destroy(PlayerCarMode.gameObject);
			Destroy(_playerTrailerMode.gameObject);
			Destroy(PlayerCarModeParent.gameObject);
		}
		else
		{
			Destroy(PlayerCarMode.gameObject);
		}
	}
	
	/// <summary>
	/// Instantiates the live car at the given pose. In Truck mode the prefab is only a container:
	/// its Truck and Trailer children become PlayerCar and PlayerTrailer and the container is
	/// removed. Nothing is created when PlayerCarPosition is unset.
	/// </summary>
	public void CreatePlayerCar (Vector3 position, Quaternion rotation)
	{		
		if (carMode != CarMode.Truck)
		{
			if (PlayerCarPosition)
			{
				if (GameConfig.GameMode == GameMode.Baby || GameConfig.GameMode == GameMode.Kids)
				{
					if (PlayerCarBabyPerfab)
					{
						PlayerCar = Instantiate(PlayerCarBabyPerfab, position, rotation) as Transform;
					}
				}
				else
				{
					if (PlayerCarPerfab)
					{
						PlayerCar = Instantiate(PlayerCarPerfab, position, rotation) as Transform;
					}
				}
				
			}
		}
		else
		{
			if (PlayerCarPosition)
			{
				if (GameConfig.GameMode == GameMode.Baby || GameConfig.GameMode == GameMode.Kids)
				{
					if (PlayerCarBabyPerfab)
					{
						PlayerCarParent = Instantiate(PlayerCarBabyPerfab, position, rotation) as Transform;
					}
				}
				else
				{
					if (PlayerCarPerfab)
					{
						PlayerCarParent = Instantiate(PlayerCarPerfab, position, rotation) as Transform;
					}
				}
				
				if (PlayerCarParent.Find("Truck"))
				{
					PlayerCar = PlayerCarParent.Find("Truck");
					PlayerCar.parent = null;
				}
				
				if (PlayerCarParent.Find("Trailer"))
				{
					PlayerTrailer = PlayerCarParent.Find("Trailer");
					PlayerTrailer.parent = null;
				}
				
				// The children were unparented first, so destroying the container leaves them
				// alive.
				Destroy(PlayerCarParent.gameObject);
			}
		}
		
		if (PlayerCar)
		{
			// CarIn is looked up only while no reference is held; later calls keep the existing
			// one.
			if (!this.CarIn)
				this.CarIn = PlayerCar.Find("CarIn");
			
			// New CarIn and PlayerCarCollision components are added on every creation. Axles
			// supplies the wheels that GetWheelsRotation records.
			_carIn_Script = CarIn.gameObject.AddComponent<CarIn>();
			PlayerCar.gameObject.AddComponent<PlayerCarCollision>();
			
			PlayerCarAxles = PlayerCar.GetComponent<Axles>();
		}
		
		if (PlayerTrailer)
		{
			PlayerTrailer.gameObject.AddComponent<PlayerCarCollision>();
			PlayerTrailerAxles = PlayerTrailer.GetComponent<Axles>();
		}
		
		SetPlayerCarFollowCamera();
	}
	
	/// <summary>
	/// Rebuilds a live car after a replay. Its pose comes from the display models instead of a
	/// spawn point, and it gets the skidmarks created in Awake.
	/// </summary>
	public void CreatePlayerCar ()
	{
		
		if (carMode != CarMode.Truck)
		{
			if (GameConfig.GameMode == GameMode.Baby || GameConfig.GameMode == GameMode.Kids)
			{
				if (PlayerCarBabyPerfab)
				{
					PlayerCar = GameObject.Instantiate(PlayerCarBabyPerfab) as Transform;
				}
			}
			else
			{
				if (PlayerCarPerfab)
				{
					PlayerCar = GameObject.Instantiate(PlayerCarPerfab) as Transform;
				}
			}

			// Without a display model, the car keeps the prefab's own pose.
			if(PlayerCarMode){
				PlayerCar.position = PlayerCarMode.position;
				PlayerCar.rotation = PlayerCarMode.rotation;
			}
		}
		else
		{
			if (PlayerCarPosition)
			{
				if (GameConfig.GameMode == GameMode.Baby || GameConfig.GameMode == GameMode.Kids)
				{
					if (PlayerCarBabyPerfab)
					{
						PlayerCarParent = GameObject.Instantiate(PlayerCarBabyPerfab) as Transform;
					}
				}
				else
				{
					if (PlayerCarPerfab)
					{
						PlayerCarParent = GameObject.Instantiate(PlayerCarPerfab) as Transform;
					}
				}
				
				if (PlayerCarParent.Find("Truck"))
				{
					PlayerCar = PlayerCarParent.Find("Truck");
					PlayerCar.parent = null;
				}
				
				if (PlayerCarParent.Find("Trailer"))
				{
					PlayerTrailer = PlayerCarParent.Find("Trailer");
					PlayerTrailer.parent = null;
				}
				
				Destroy(PlayerCarParent.gameObject);

				if(PlayerCarMode){
					PlayerCar.position = PlayerCarMode.position;
					PlayerCar.rotation = PlayerCarMode.rotation;
				}
				
				if(PlayerTrailerMode){
					PlayerTrailer.position = PlayerTrailerMode.position;
					PlayerTrailer.rotation = PlayerTrailerMode.rotation;
				}
				
			}
		}
		
		
		
		if (PlayerCar)
		{
			if (!this.CarIn)
				this.CarIn = PlayerCar.Find("CarIn");
			
			_carIn_Script = CarIn.gameObject.AddComponent<CarIn>();
			
			PlayerCar.gameObject.AddComponent<PlayerCarCollision>();
			PlayerCarAxles = PlayerCar.GetComponent<Axles>();
			if (skidmarks)
				PlayerCar.GetComponent<CarDynamics>().skidmarks = skidmarks;
		}
		
		if (PlayerTrailer)
		{
			PlayerTrailer.gameObject.AddComponent<PlayerCarCollision>();
			PlayerTrailerAxles = PlayerTrailer.GetComponent<Axles>();
		}
		
		SetPlayerCarFollowCamera();
	}
	

	
	/// <summary>
	/// Aims the camera at the live car and its controller. This step is skipped while followCamera
	/// is null, as it is during Awake.
	/// </summary>
	public void SetPlayerCarFollowCamera()
	{
		if (followCamera)
		{
			followCamera.SetCurrentTarget(PlayerCar);
			followCamera.SetControllers(PlayerController);
			followCamera.SetCarInPoint(CarIn.Find("CarInPoint"));
			followCamera.distMinLimit = cameraMinDis;
			followCamera.distMaxLimit = cameraMaxDis;
			CarIn.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Targets the display model and forces FREE view.
	/// </summary>
	public void SetPlayerCarModeFollowCamera()
	{
		followCamera.SetCurrentTarget(PlayerCarMode);
		followCamera.distMinLimit = cameraMinDis;
		followCamera.distMaxLimit = cameraMaxDis;
		ChangeView(ViewState.FREE);
	}
	
	/// <summary>
	/// Each preset sets a yaw and a 30-degree pitch and unparents the camera: 90 for left, -90 for
	/// right, 180 for forward and 0 for back.
	/// </summary>
	private void CameraToLeft()
	{
		followCamera.rotationX = 90.0f;
		followCamera.rotationY = 30.0f;
		followCamera.transform.parent = null;
	}
	
	private void CameraToRight()
	{
		followCamera.rotationX = -90.0f;
		followCamera.rotationY = 30.0f;
		followCamera.transform.parent = null;
	}
	
	private void CameraToForward()
	{
		followCamera.rotationX = 180.0f;
		followCamera.rotationY = 30.0f;
		followCamera.transform.parent = null;
	}
	private void CameraToBack()
	{
		followCamera.rotationX = 0.0f;
		followCamera.rotationY = 30.0f;
		followCamera.transform.parent = null;
	}
	
	
	/// <summary>
	/// The top view uses the camera's own maximum vertical limit as its pitch.
	/// </summary>
	private void CameraToTop()
	{
		followCamera.rotationX = 0.0f;
		followCamera.rotationY = followCamera.yMaxLimit;
		followCamera.transform.parent = null;
	}
	
	/// <summary>
	/// Only logs; the CARIN case in ChangeView does the actual work by activating CarIn.
	/// </summary>
	private void CameraToCarIn()
	{
		Debug.Log("调用车内镜头~~~~~！！！");
	}
	
	/// <summary>
	/// Switches from live play to replay. SetReplay must run while PlayerCar still exists, because
	/// it disables that car's scripts. The in-car view is left before the car carrying CarIn is
	/// destroyed, and the model is then posed at the last recorded frame.
	/// </summary>
	public void LaunchReplay()
	{
		SetReplay(true);
		//beginPlay replay
		
		if (followCamera.ViewState == ViewState.CARIN)
		{
			ChangeView(ViewState.REAR);
		}
		
		CreatePlayerCarMode();
		SetPlayerCarModeFollowCamera();
		
		DestroyPlayerCar();
		
		proFlareBatch.ForceRefresh();

		ResetControllers();
		
		LoadReplayInformation(_replay.GetTheLastFrameInformation());

		GameConfig.PlayerState = PlayerState.Replay;
		// Input is cleared twice: first brake and throttle on the shared input, then the touch
		// controls' own values.
		controlManager.ResetControlValue();
	}

	public void ResetControllers()
	{
		PlayerControlConfig.playerInput.BrakeInput = 0;
		PlayerControlConfig.playerInput.ThrottleInput = 0;
	}
	
	/// <summary>
	/// Reverses LaunchReplay. The live car is built first, while the display models still exist to
	/// supply its pose, and only then are the models destroyed. SetReplay(false) then acts on the
	/// new car.
	/// </summary>
	public void EndReplay()
	{
		PlayerCarTriggers.ProgressNum = 0f;
		
		CreatePlayerCar();
		DestroyPlayerCarMode();
		
		proFlareBatch.ForceRefresh();
		
		SetPlayerCarFollowCamera();
		
		SetReplay(false);
		
		//endPlay replay
	}
	
	/// <summary>
	/// Opening a replay disables every MonoBehaviour on PlayerCar and sets each wheel's brake to 1;
	/// closing it enables them and sets the brakes to 0. Both paths require a Wheels child under
	/// the car.
	/// </summary>
	public void SetReplay(bool isOpen)
	{
		
		MonoBehaviour[] monoBehaviours = PlayerCar.GetComponents<MonoBehaviour>();
		
		for (int i = 0; i < monoBehaviours.Length; i++)
		{
			monoBehaviours[i].enabled = !isOpen;
		}
		
		if (isOpen)
		{
			Wheel[] wheels = PlayerCar.Find("Wheels").GetComponentsInChildren<Wheel>();
			
			for (int i = 0; i < wheels.Length; i++)
			{
				wheels[i].brake = 1f;
			}
			
			_replay.StartReplay();
		}
		else
		{
			Wheel[] wheels = PlayerCar.Find("Wheels").GetComponentsInChildren<Wheel>();
			
			for (int i = 0; i < wheels.Length; i++)
			{
				wheels[i].brake = 0f;
			}
			
			_replay.EndReplay();
		}
	}

	public void OnPlayerCarCrash()
	{
		GameUIManager.callback_Crash();
	}

	public void OnPlayerDefeat()
	{
		// Raises the camera's lowest pitch to 20 on defeat.
		followCamera.yMinLimit = 20;
		GameUIManager.callback_Defeat();
	}
	
	public void OnPlayerCarCollisionExit()
	{
	}
	
	public void OnPlayerCarCollisionStay()
	{
	}
	
	/// <summary>
	/// Applies the inspector's starting angles and distance (defaults: pitch 30, distance 15) and
	/// snaps the camera there.
	/// </summary>
	public void LoadCameraRotation()
	{
		followCamera.rotationX = CameraX;
		followCamera.rotationY = CameraY;

		followCamera.Distance = cameraDis;
		followCamera.HardSetPositionRotation();
	}
	
	
	private int getReplayMaxIndex()
	{
		// Gives the last frame index, for example 119 for 120 frames, and -1 when nothing is
		// recorded.
		return _replay.CurrentTotalFrame() - 1;
	}
	
	public ReplayInformation previousFrameInfo()
	{
		return _replay.PreviousFrame();
	}
	
	public ReplayInformation nextFrameInfo()
	{
		return _replay.NextFrame();
	}

	/// <summary>
	/// Does nothing if viewState is already active. Every view except CARIN deactivates CarIn and
	/// hides the mirror UI. FREE only resets the distance, while LEFT, RIGHT, FORWARD, REAR and TOP
	/// also set the angles. TOP uses 1.5 times cameraDis, so 15 becomes 22.5.
	/// </summary>
	public void ChangeView(ViewState viewState)
	{
		if (followCamera.ViewState != viewState)
		{
			followCamera.ViewState = viewState;
			switch (viewState)
			{
			case ViewState.CARIN:
				CarIn.gameObject.SetActive(true);
				GameLayer.instance.m_GameLayerMirror.showMirrorUI();
				break;
			case ViewState.FREE:
				followCamera.Distance = cameraDis;
				CarIn.gameObject.SetActive(false);
				GameLayer.instance.m_GameLayerMirror.hideMirrorUI();
				break;
			case ViewState.FORWARD:
				followCamera.Distance = cameraDis;
				CameraToForward();
				CarIn.gameObject.SetActive(false);
				GameLayer.instance.m_GameLayerMirror.hideMirrorUI();
				break;
			case ViewState.LEFT:
				followCamera.Distance = cameraDis;
				CameraToLeft();
				CarIn.gameObject.SetActive(false);
				GameLayer.instance.m_GameLayerMirror.hideMirrorUI();
				break;
			case ViewState.REAR:
				followCamera.Distance = cameraDis;
				CameraToBack();
				CarIn.gameObject.SetActive(false);
				GameLayer.instance.m_GameLayerMirror.hideMirrorUI();
				break;
			case ViewState.RIGHT:
				followCamera.Distance = cameraDis;
				CameraToRight();
				CarIn.gameObject.SetActive(false);
				GameLayer.instance.m_GameLayerMirror.hideMirrorUI();
				break;
			case ViewState.TOP:
				followCamera.Distance = cameraDis * 1.5f;
				CameraToTop();
				CarIn.gameObject.SetActive(false);
				GameLayer.instance.m_GameLayerMirror.hideMirrorUI();
				break;
			}
			
			// In levels with an in-car mode, the culling mask shows the CarIn layer and hides
			// CarOut only in CARIN view, and does the reverse otherwise.
			if(isHaveCarInMode){
				if (viewState == ViewState.CARIN) {
					followCamera.SubMaskLayer(1<<LayerMask.NameToLayer("CarOut"));
					followCamera.AddMaskLayer(1<<LayerMask.NameToLayer("CarIn"));
				} else {
					followCamera.AddMaskLayer(1<<LayerMask.NameToLayer("CarOut"));
					followCamera.SubMaskLayer(1<<LayerMask.NameToLayer("CarIn"));
				}
			}
		}
		
	}

	public void LeftMirrorIn()
	{
		// Mirror calls are ignored until a CarIn script exists.
		if(_carIn_Script){
			_carIn_Script.ChangeLeftState(CarInMirrorCameraState.In);
		}
	}

	public void LeftMirrorOut()
	{
		if(_carIn_Script){
			_carIn_Script.ChangeLeftState(CarInMirrorCameraState.Out);
		}
	}

	public void RightMirrorIn()
	{
		if(_carIn_Script){
			_carIn_Script.ChangeRightState(CarInMirrorCameraState.In);
		}
	}

	public void RightMirrorOut()
	{
		if(_carIn_Script){
			_carIn_Script.ChangeRightState(CarInMirrorCameraState.Out);
		}
	}

	public ViewState getFollowCameraViewState()
	{
		return followCamera.ViewState;
	}
}
