/*
 * Keeps the stack of popup layers shown over the game, the shade behind them, and static callbacks
 * for game events such as start, crash, defeat and level up. pushLayer and popLayer move layers
 * between the center, bottom, upper and right positions. popLayer re-enables the game layer's
 * buttons when the last popup leaves. Most callbacks check the singleton and the Playing state,
 * pause the player, push the matching popup and launch the replay. Awake and Start place the
 * layers off screen, using a display size derived from the camera's aspect ratio.
 */
using UnityEngine;
using System.Collections;
using XQPlugins;

public class GameUIManager : MonoBehaviour {

	public GameObject[] m_AllLayers;
	public UITexture m_TextureShade;

	/// <summary>
	/// Stack of GamePopUpBase layers with the top at the end; GameRePlayLayer clears it directly on
	/// resume.
	/// </summary>
	ArrayList m_ArrayList = new ArrayList();

	public ArrayList ArrayList {
		get {
			return m_ArrayList;
		}
		set {
			m_ArrayList = value;
		}
	}

	private static GameUIManager _instance;
	
	public static GameUIManager instance {
		get {
			return _instance;
		}
	}

	protected Vector2 getDisplayPixel()
	{
		Camera cam = transform.root.GetComponentInChildren<Camera>();
		
		UIRoot root = transform.root.GetComponent<UIRoot>();
		// Height is fixed at 1080 and width follows the camera's aspect ratio: activeHeight 1080
		// on a 1920 by 1080 camera gives 1920.
		float width = root.activeHeight * ((float)cam.pixelWidth/(float)cam.pixelHeight);
		return new Vector2(width, 1080);
	}
	
	private void Awake()
	{
		_instance = this;

		XQVedio.instance.haveADOfRelive();

		GameObject[] gameobjects = GameObject.FindGameObjectsWithTag("static");
		for(int i = 0; i < gameobjects.Length; i++)
		{
			StaticBatchingUtility.Combine(gameobjects[i]);
		}
		
		UIPanel panel = transform.root.GetComponent<UIPanel>();
		panel.clipping = UIDrawCall.Clipping.SoftClip;
		panel.clipSoftness = new Vector2(1f, 1f);
		panel.clipRange = new Vector4(0, 0, getDisplayPixel().x, getDisplayPixel().y);
		
		for(int i = 0; i < m_AllLayers.Length; i++)
		{
			m_AllLayers[i].SetActive(true);
		}

		m_TextureShade.alpha = 0f;
		
		Transform rootTrans = transform.root;
		
		rootTrans.localPosition = new Vector3(0, 30000, 0);
		XQUmengStatistics.instance.GameAnalytics_StartLevel(GameConfig.GameMode,GameConfig.CarMode,GameConfig.Level);
	}

	private void Start()
	{
		for(int i = 0; i < m_AllLayers.Length; i++)
		{
			// Every layer after the first waits one display width to the right. After that, the
			// pause and crash layers wait one height above and the replay layer one height below.
			if(i >= 1)
			{
				m_AllLayers[i].transform.localPosition = new Vector3(getDisplayPixel().x, 0, 0);
			}
		}

		GameLayer.instance.gameObject.SetActive(true);
		PauseLayer.instance.transform.localPosition = new Vector3(0, getDisplayPixel().y, 0);
		GameCrashLayer.instance.transform.localPosition = new Vector3(0, getDisplayPixel().y, 0);
		GameRePlayLayer.instance.transform.localPosition = new Vector3(0, -getDisplayPixel().y, 0);
	}

	public void setShadeEnable(bool enabled)
	{
		// Nothing happens when the shade already sits at the requested alpha. Fading in takes 0.6
		// seconds after a 0.3 second delay; fading out takes 0.3 seconds.
		if(enabled && m_TextureShade.alpha == 1f)return;
		if(!enabled && m_TextureShade.alpha == 0f)return;

		if(enabled)
		{
			TweenAlpha tween = TweenAlpha.Begin(m_TextureShade.gameObject, 0.6f, 1f);
			tween.delay = 0.3f;
		}
		else
		{
			TweenAlpha.Begin(m_TextureShade.gameObject, 0.3f, 0f);
		}
	}

	public void pushLayer(GamePopUpBase toLayer)
	{
		// The game layer's buttons stay disabled while a popup is on the stack.
		if(GameLayer.instance)GameTools.setButtonsEnable(GameLayer.instance.gameObject, false, false);
		
		if(m_ArrayList.Count == 0)
		{
			toLayer.moveLayerToCenter();
		}
		else
		{
			GamePopUpBase currentLayer = (GamePopUpBase)m_ArrayList[m_ArrayList.Count - 1];
			currentLayer.moveLayerToBottom();
			toLayer.moveLayerToCenter();
		}

		m_ArrayList.Add(toLayer);
		setShadeEnable(true);
	}

	public void popLayer()
	{
		if(m_ArrayList.Count == 0)return;

		// The last popup moves up and out, revealing the game. Otherwise, the top popup moves
		// right and the one below it returns to center.
		if(m_ArrayList.Count == 1)
		{
			GamePopUpBase currentLayer = (GamePopUpBase)m_ArrayList[m_ArrayList.Count - 1];
			currentLayer.moveLayerToUpper();
			
			GameTools.setButtonsEnable(GameLayer.instance.gameObject, true, false);
		}
		else
		{
			GamePopUpBase currentLayer = (GamePopUpBase)m_ArrayList[m_ArrayList.Count - 1];
			currentLayer.moveLayerToRight();

			GamePopUpBase previousLayer = (GamePopUpBase)m_ArrayList[m_ArrayList.Count - 2];
			previousLayer.moveLayerToCenter();
		}

		m_ArrayList.RemoveAt(m_ArrayList.Count - 1);

		// The shade fades out once no layer is left in the stack.
		setShadeEnable(m_ArrayList.Count > 0);
	}

	public static void callback_LoadFinish()
	{
		GameConfig.GameSoundOpen = false;
	}

	public static void callback_ReadyForPlay()
	{
		if(instance == null)return;

		GameStateManager.instance.gameState = GameStateManager.GameState.WaitToStart;

		Player.Instance().GameStart();

		GameConfig.GameSoundOpen = GameSave.instance.sound;

		SoundControl.instance.PlaySound(SoundEnum.Engine);
	}

	public static void callback_StartGame()
	{
		if(instance == null)return;

		GameStateManager.instance.gameState = GameStateManager.GameState.Playing;
		GameConfig.PlayerState = PlayerState.Play;
	}

	public static void callback_PauseResume()
	{
		if(instance == null)return;

		GameStateManager.instance.gameState = GameStateManager.GameState.WaitToResume;
	}

	public static void callback_Defeat()
	{
		// A time scale of 0.2 is reset to 1 with the rear view. This runs before the singleton
		// check, so it also happens when the manager is gone.
		if(Time.timeScale == 0.2f)
		{
			Player.Instance().ChangeView(ViewState.REAR);
			Time.timeScale = 1f;
			GameConfig.GameSoundOpen = GameSave.instance.sound;
		}

		if(instance == null)return;
		
		// Defeat is handled only while Playing, and the state then becomes Crash, so a repeat call
		// is ignored. Baby mode never shows it.
		if(GameStateManager.instance.gameState != GameStateManager.GameState.Playing)return;

		if(GameConfig.GameMode == GameMode.Baby)return;

		XQInsert.instance.showAD();

		Debug.Log("游戏失败~~~！！");
		SoundControl.instance.PlaySound(SoundEnum.GameOver);

		Handheld.Vibrate();

		GameConfig.PlayerState = PlayerState.Pause;
		Player.Instance().GamePause();
		GameStateManager.instance.gameState = GameStateManager.GameState.Crash;
		instance.pushLayer(GameFinishLayer.instance);

		Player.Instance().LaunchReplay();
	}

	public static void callback_Crash()
	{
		if(Time.timeScale == 0.2f)
		{
			Player.Instance().ChangeView(ViewState.REAR);
			Time.timeScale = 1f;
			GameConfig.GameSoundOpen = GameSave.instance.sound;
		}

		if(instance == null)return;

		if(GameStateManager.instance.gameState != GameStateManager.GameState.Playing)return;

		// Crashes are ignored while the protection started by GameRePlayLayer on resume is active.
		if(GameLayer.instance.m_LayerProtection.IsInProtection)return;

		if(GameConfig.GameMode == GameMode.Baby)return;

		XQInsert.instance.showAD();

		// This makes GameRePlayLayer reload the frame count and jump to the last frame in its next
		// initLayer.
		GameRePlayLayer.instance.Reset = true;

		// Kids and Fun modes, or the saved rewind setting, get the replay popup; other modes get
		// the crash popup. Both branches pause, vibrate and launch the replay.
		if(GameConfig.GameMode == GameMode.Kids || GameConfig.GameMode == GameMode.Fun || GameSave.instance.rewindTime)
		{
			SoundControl.instance.PlaySound(SoundEnum.Crash);
			
			GameConfig.PlayerState = PlayerState.Pause;

			Handheld.Vibrate();

			Player.Instance().GamePause();
			instance.pushLayer(GameRePlayLayer.instance);

			GameStateManager.instance.gameState = GameStateManager.GameState.Crash;

			Player.Instance().LaunchReplay();
		}
		else{
			SoundControl.instance.PlaySound(SoundEnum.Crash);
			
			GameConfig.PlayerState = PlayerState.Pause;

			Handheld.Vibrate();

			Player.Instance().GamePause();
			Debug.Log("游戏暂停");
			instance.pushLayer(GameCrashLayer.instance);

			GameStateManager.instance.gameState = GameStateManager.GameState.Crash;

			Player.Instance().LaunchReplay();

			Debug.Log("初始化回放功能");
		}
	}

	public static void callback_LevelUp()
	{
		if(instance == null)return;

		if(GameStateManager.instance.gameState != GameStateManager.GameState.Playing)return;

		// Level up also requires Playing and moves the state to LevelUp, so a second call is
		// ignored.
		GameConfig.PlayerState = PlayerState.Pause;
		Player.Instance().GameLevelUp();
		Debug.Log("回调玩家的 过关方法");

		GameLayer.instance.m_LayerProtection.m_SpriteRound.enabled = false;

		GameStateManager.instance.gameState = GameStateManager.GameState.LevelUp;

		// The level is saved as passed with the timer's elapsed time, then the level list is
		// redrawn.
		GameSave.instance.setLevelPass(GameConfig.GameMode, GameConfig.CarMode, GameConfig.Level, GameLayer.instance.m_GameLayerCountDown.Time);
		GameLevelLayer.instance.updateAllLevels();
	}

	public static void setParkingPer(int per)
	{
		if(instance == null)return;

		// Outside Playing, the parking indicator is forced to 0 instead of taking the value.
		if(GameStateManager.instance.gameState != GameStateManager.GameState.Playing)
		{
			if(GameLayer.instance != null)
			{
				GameLayer.instance.m_GameLayerParking.setValue(0);
			}

			return;
		}

		if(GameLayer.instance != null)
		{
			GameLayer.instance.m_GameLayerParking.setValue(per);
		}
	}
}
