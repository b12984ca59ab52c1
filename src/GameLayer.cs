/*
 * Runs the in-game HUD. Awake wires the pause button and six camera-view buttons and shows the
 * level badge for the current car mode and level. OnPause freezes play and opens the pause layer,
 * and startResumeCountdown brings play back after a 3, 2, 1 countdown. Pausing and resuming share
 * GameStateManager's state, Time.timeScale, the player's pause calls and GameConfig.PlayerState,
 * and the countdown restores all of them. The child layers for protection, parking, timing and
 * mirrors are exposed as fields for other code to reach.
 */
using System;
using UnityEngine;

public class GameLayer : MonoBehaviour
{
	private void Awake()
	{
		GameLayer._instance = this;
		this.m_SpriteCountDown_Resume.gameObject.SetActive(false);
		UIEventListener.Get(this.m_ButtonPause.gameObject).onClick = this.OnPause;
		UIEventListener.Get(this.m_CameraTop.gameObject).onClick = this.OnCamera;
		UIEventListener.Get(this.m_CameraF.gameObject).onClick = this.OnCamera;
		UIEventListener.Get(this.m_CameraL.gameObject).onClick = this.OnCamera;
		UIEventListener.Get(this.m_CameraB.gameObject).onClick = this.OnCamera;
		UIEventListener.Get(this.m_CameraR.gameObject).onClick = this.OnCamera;
		UIEventListener.Get(this.m_CameraIn.gameObject).onClick = this.OnCamera;
		for (int i = 0; i < this.mSpriteLevel.Length; i++)
		{
			this.mSpriteLevel[i].gameObject.SetActive(false);
		}
		// Only the sprite at the car mode's index stays visible, so mSpriteLevel needs one entry
		// per CarMode value used.
		this.mSpriteLevel[(int)GameConfig.CarMode].gameObject.SetActive(true);
		this.m_LabelLevel_CN.gameObject.SetActive(true);
		this.m_LabelLevel_EN.gameObject.SetActive(false);
		// Levels are zero-based internally, so level 0 shows as 1.
		this.m_LabelLevel_CN.text = string.Empty + (GameConfig.Level + 1);
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnPause(GameObject obj)
	{
		// Pausing is only allowed in these four states. In Crash the pause layer still opens, but
		// time, the player and PlayerState are left as they are.
		if (GameStateManager.instance.gameState != GameStateManager.GameState.Crash && GameStateManager.instance.gameState != GameStateManager.GameState.Playing && GameStateManager.instance.gameState != GameStateManager.GameState.WaitToStart && GameStateManager.instance.gameState != GameStateManager.GameState.WaitToResume)
		{
			return;
		}
		GameUIManager.instance.pushLayer(PauseLayer.instance);
		if (GameStateManager.instance.gameState != GameStateManager.GameState.Crash)
		{
			Time.timeScale = 0f;
			Player.Instance().GamePause();
			GameLayer.instance.cancelResumeCountdown();
			GameConfig.PlayerState = PlayerState.Pause;
		}
	}

	private void OnCamera(GameObject obj)
	{
		if (obj.Equals(this.m_CameraTop.gameObject))
		{
			Player.Instance().ChangeView(ViewState.TOP);
		}
		else if (obj.Equals(this.m_CameraF.gameObject))
		{
			Player.Instance().ChangeView(ViewState.FORWARD);
		}
		if (obj.Equals(this.m_CameraL.gameObject))
		{
			Player.Instance().ChangeView(ViewState.LEFT);
		}
		if (obj.Equals(this.m_CameraB.gameObject))
		{
			Player.Instance().ChangeView(ViewState.REAR);
		}
		if (obj.Equals(this.m_CameraR.gameObject))
		{
			Player.Instance().ChangeView(ViewState.RIGHT);
		}
		if (obj.Equals(this.m_CameraIn.gameObject))
		{
			Player.Instance().ChangeView(ViewState.CARIN);
		}
	}

	public void startResumeCountdown()
	{
		// WaitCountDown is not among the states OnPause accepts, and the countdown timer only
		// counts in Playing, so both stay idle until the chain ends.
		GameStateManager.instance.gameState = GameStateManager.GameState.WaitCountDown;
		this.m_SpriteCountDown_Resume.gameObject.SetActive(true);
		this.countdown = 3;
		this.updateCountdownAction();
	}

	/// <summary>
	/// Each call shows the current digit and pops it in from double size over 0.2 s. It then runs a
	/// 1 s position tween whose finish calls this method again, so the sprite shows 3, 2 and 1 in
	/// turn. When a call finds countdown at 0, play resumes at normal time scale, and the
	/// protection layer starts if Protection is set.
	/// </summary>
	private void updateCountdownAction()
	{
		Debug.Log("updateCountdownAction countdown = " + this.countdown);
		if (this.countdown == 0)
		{
			GameStateManager.instance.gameState = GameStateManager.GameState.Playing;
			Player.Instance().GameContinue();
			Time.timeScale = 1f;
			this.cancelResumeCountdown();
			GameConfig.PlayerState = PlayerState.Play;
			if (this.Protection)
			{
				this.m_LayerProtection.startProtection();
			}
		}
		this.m_SpriteCountDown_Resume.spriteName = string.Empty + this.countdown;
		TweenScale tweenScale = TweenScale.Begin(this.m_SpriteCountDown_Resume.gameObject, 0.2f, Vector3.one);
		tweenScale.from = new Vector3(2f, 2f, 2f);
		TweenPosition tweenPosition = TweenPosition.Begin(this.m_SpriteCountDown_Resume.gameObject, 1f, Vector3.zero);
		tweenPosition.eventReceiver = base.gameObject;
		tweenPosition.callWhenFinished = "updateCountdownAction";
		this.countdown--;
	}

	public void cancelResumeCountdown()
	{
		Debug.Log("cancelResumeCountdown");
		this.m_SpriteCountDown_Resume.gameObject.SetActive(false);
	}

	public void setPauseButtonEnable(bool enable)
	{
		// Disabling the collider stops taps from reaching the button without hiding it.
		this.m_ButtonPause.GetComponent<Collider>().enabled = enable;
	}

	public UIButton m_ButtonPause;

	public UIButton m_CameraTop;

	public UIButton m_CameraF;

	public UIButton m_CameraL;

	public UIButton m_CameraB;

	public UIButton m_CameraR;

	public UIButton m_CameraIn;

	public GameLayerProtection m_LayerProtection;

	public GameLayerParking m_GameLayerParking;

	public GameLayerCountDown m_GameLayerCountDown;

	public GameLayerMirror m_GameLayerMirror;

	public UILabel m_LabelLevel_EN;

	public UILabel m_LabelLevel_CN;

	public UISprite[] mSpriteLevel;

	public UISprite m_SpriteCountDown_Resume;

	private static GameLayer _instance;

	private TweenScale tweenScale;

	private TweenPosition tweenMoveTo;

	private bool Protection;

	private int countdown = 3;

	public static GameLayer instance
	{
		get
		{
			return GameLayer._instance;
		}
	}
}
