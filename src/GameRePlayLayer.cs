/*
 * Popup that lets the player scrub back and forth through a recorded replay and then resume play.
 * Holding the previous or next button, or dragging the slider thumb, sets a target frame. Each
 * Update then steps the current frame toward that target, loading one replay frame per step
 * through Player, and redraws the slider fill. Resuming ends the replay and returns the game to
 * the playing state.
 */
using UnityEngine;

public class GameRePlayLayer : GamePopUpBase
{
	public UIButton m_ButtonPre;
	public UIButton m_ButtonNext;
	public UIButton m_ButtonResume;
	public UISlider m_Slider;
	public UISprite m_SliderThumb;
	public UISprite m_SliderFull;

	/// <summary>
	/// Pixel width of the fill sprite at 100%, where updateFrame clamps the fill.
	/// </summary>
	const float SLIDERFULL = 480f;

	/// <summary>
	/// These are the recording's frame count, the frame now shown and the frame being stepped
	/// toward; initLayer sets all three to the count.
	/// </summary>
	private int m_CountFrame;
	private int m_CurFrame;
	private int m_TargetFrame;

	/// <summary>
	/// When true, initLayer rereads the frame count and jumps to the last frame. initLayer then
	/// clears it, so reopening the popup keeps the scrub position.
	/// </summary>
	private bool m_bReset = true;

	public bool Reset {
		get {
			return m_bReset;
		}
		set {
			m_bReset = value;
		}
	}

	private static GameRePlayLayer _instance;
	
	public static GameRePlayLayer instance {
		get {
			return _instance;
		}
	}

	private void Awake()
	{
		_instance = this;
		UIEventListener.Get(m_ButtonPre.gameObject).onPress = OnPre;
		UIEventListener.Get(m_ButtonNext.gameObject).onPress = OnNext;
		UIEventListener.Get(m_ButtonResume.gameObject).onClick = OnResume;
		UIEventListener.Get(m_SliderThumb.gameObject).onPress = OnThumb;
	}

	/// <summary>
	/// This is -1 while the previous button is held, 1 while next is held, and 0 otherwise.
	/// </summary>
	int m_Move;

	int stepMax = 10;

	private void Update()
	{
		// While a button is held, the target is one frame past the current one on each Update,
		// kept within 1 to m_CountFrame.
		if(m_Move == -1)
		{
			m_TargetFrame = m_CurFrame;
			m_TargetFrame -= 1;
			if(m_TargetFrame <= 1)
			{
				m_TargetFrame = 1;
			}
		}
		else if(m_Move == 1)
		{
			m_TargetFrame = m_CurFrame;
			m_TargetFrame += 1;
			if(m_TargetFrame >= m_CountFrame)
			{
				m_TargetFrame = m_CountFrame;
			}
		}

		updateFrame();
	}

	void updateFrame()
	{
		// The step size is a tenth of the remaining distance, kept within 1 to 15, so long jumps
		// go faster: 80 frames away gives 8 steps, 300 gives 15 and 5 gives 1. It never exceeds
		// the distance, so the current frame stops exactly on the target.
		stepMax = (int)(Mathf.Abs(m_TargetFrame - m_CurFrame)/10f);
		if(stepMax >= 15)
		{
			stepMax = 15;
		}else if(stepMax <= 1)
		{
			stepMax = 1;
		}

		if(m_CurFrame > m_TargetFrame)
		{
			for(int i = stepMax; i >= 1; --i)
			{
				m_CurFrame--;
				Player.Instance().LoadReplayInformation( Player.Instance().previousFrameInfo() );
			}
		}
		else if(m_CurFrame < m_TargetFrame)
		{
			for(int i = stepMax; i >= 1; --i)
			{
				m_CurFrame++;
				Player.Instance().LoadReplayInformation( Player.Instance().nextFrameInfo() );
			}
		}

		// The slider moves only while a button is held, so it does not fight a thumb drag.
		if(m_Move != 0)
		{
			m_Slider.value = (float)m_CurFrame/(float)m_CountFrame;
		}

		// For example, frame 150 of 300 gives a fill of 240 pixels.
		int fillWidth = (int)((float)m_CurFrame/(float)m_CountFrame*SLIDERFULL);
		fillWidth = Mathf.Max(0, fillWidth);
		fillWidth = Mathf.Min((int)SLIDERFULL, fillWidth);
		m_SliderFull.width = fillWidth;
	}

	public void OnPre(GameObject obj, bool pressed)
	{
		Debug.Log("OnPre");
		if(pressed)
		{
			m_Move = -1;
		}
		else
		{
			m_Move = 0;
		}
	}

	public void OnNext(GameObject obj, bool pressed)
	{
		if(pressed)
		{
			m_Move = 1;
		}
		else
		{
			m_Move = 0;
		}

		Debug.Log("OnNext");
	}

	/// <summary>
	/// Resuming clears the whole popup stack directly instead of popping, so the stack is not
	/// animated back layer by layer; the shade fades out at once.
	/// </summary>
	void OnResume(GameObject obj)
	{
		SoundControl.instance.PlaySound(SoundEnum.ReLive);
		// Setting the target to the current frame stops any further stepping in updateFrame.
		m_TargetFrame = m_CurFrame;
		Player.Instance().EndReplay();
		
		GameUIManager.instance.ArrayList.Clear();
		GameUIManager.instance.setShadeEnable(false);
		moveLayerToBottom();

		GameStateManager.instance.gameState = GameStateManager.GameState.Playing;
		Player.Instance().GameContinue();
		Time.timeScale = 1f;
		GameConfig.PlayerState = PlayerState.Play;
		GameLayer.instance.m_LayerProtection.startProtection();
		GameTools.setButtonsEnable(GameLayer.instance.gameObject, true, false);
	}

	bool m_isThumbPressed;

	public void OnThumb(GameObject obj, bool pressed)
	{
		Debug.Log("OnThumb pressed = " + pressed);
		m_isThumbPressed = pressed;
	}
	
	public void OnSlidercChange()
	{
		if(m_isThumbPressed)
		{
			// The result is truncated: 300 frames at slider value 0.5 gives target frame 150.
			m_TargetFrame = (int)(m_CountFrame*m_Slider.value);
		}
	}

	public override void initLayer ()
	{
		if(m_bReset)
		{
			m_Slider.value = 1f;
			m_CountFrame = Player.Instance().Replay.CurrentTotalFrame();
			if(m_CountFrame <= 0)
			{
				Debug.LogError("m_CountFrame <= 0");
			}

			m_CurFrame = m_CountFrame;
			m_TargetFrame = m_CountFrame;
		}

		GameLayer.instance.setPauseButtonEnable(true);

		instance.Reset = false;
	}

	public override void LayerToCenterFinish ()
	{
	}

	public override void LayerToUpperFinish ()
	{
	}
}
