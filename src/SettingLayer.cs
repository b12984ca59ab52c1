/*
 * Runs the main menu's settings pop-up. Awake ties each button's click to a handler through
 * UIEventListener. Each handler writes one GameSave setting and then redraws that group from
 * GameSave, and initLayer redraws all three groups. The sound handler also starts or stops the
 * menu music through MusicControl. Awake reads every button field, so all of them must be set
 * before it runs, as BuildSettingLayer in MainScene does.
 */
using UnityEngine;

/// <summary>
/// The main menu's settings pop-up: sound, control mode and control side, as PauseLayer does them.
/// </summary>
public class SettingLayer : MainPopUpBase
{
	private const string SOUNDON = "SoundOn";
	private const string SOUNDOFF = "SoundOff";

	public UIButton m_ButtonClose;
	public UIButton m_ButtonSound;
	public ButtonControlMode m_ButtonButtons;
	public ButtonControlMode m_ButtonTilt;
	public ButtonControlMode m_ButtonWheel;
	public ButtonControlDirection m_ButtonLeft;
	public ButtonControlDirection m_ButtonRight;

	private static SettingLayer _instance;
	public static SettingLayer instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		_instance = this;

		// Assigning onClick replaces any handler already on that listener. The three mode buttons
		// share OnControlMode and the two side buttons share OnLeftOrRight, so those handlers tell
		// the sender apart by comparing obj.
		UIEventListener.Get(m_ButtonClose.gameObject).onClick = OnClose;
		UIEventListener.Get(m_ButtonSound.gameObject).onClick = OnSound;
		UIEventListener.Get(m_ButtonButtons.gameObject).onClick = OnControlMode;
		UIEventListener.Get(m_ButtonTilt.gameObject).onClick = OnControlMode;
		UIEventListener.Get(m_ButtonWheel.gameObject).onClick = OnControlMode;
		UIEventListener.Get(m_ButtonLeft.gameObject).onClick = OnLeftOrRight;
		UIEventListener.Get(m_ButtonRight.gameObject).onClick = OnLeftOrRight;
	}

	public override void initLayer()
	{
		// The three redraws are independent of one another, so their order here does not matter.
		updateSound();
		updateLeftOrRight();
		updateControlMode();
	}

	private void OnClose(GameObject obj)
	{
		MainUIManager.instance.hidePopUp(this);
	}

	private void OnSound(GameObject obj)
	{
		// The setting flips before the music branch reads it, so the branch acts on the new value.
		GameSave.instance.sound = !GameSave.instance.sound;
		// The menu music follows the switch at once.
		if (GameSave.instance.sound)
			MusicControl.instance.PlayMusic(MusicEnum.Menu);
		else
			MusicControl.instance.StopMusic();
		updateSound();
	}

	private void updateSound()
	{
		// These two names are the button sprites; MainScene builds the button showing SoundOn
		// until this runs.
		m_ButtonSound.normalSprite = GameSave.instance.sound ? SOUNDON : SOUNDOFF;
	}

	private void OnLeftOrRight(GameObject obj)
	{
		// A click from neither button leaves the setting as it was, but the pair is still redrawn.
		if (m_ButtonLeft.gameObject.Equals(obj))
			GameSave.instance.controlDirection = PlayerControlDirection.LEFT;
		else if (m_ButtonRight.gameObject.Equals(obj))
			GameSave.instance.controlDirection = PlayerControlDirection.RIGHT;
		updateLeftOrRight();
	}

	private void updateLeftOrRight()
	{
		// PlayerControlDirection has only LEFT and RIGHT, so exactly one of the two options is on.
		m_ButtonLeft.isOn = (GameSave.instance.controlDirection == PlayerControlDirection.LEFT);
		m_ButtonRight.isOn = (GameSave.instance.controlDirection == PlayerControlDirection.RIGHT);
	}

	private void OnControlMode(GameObject obj)
	{
		// As with the side buttons, an unknown sender changes nothing but still triggers the
		// redraw below.
		if (m_ButtonButtons.gameObject.Equals(obj))
			GameSave.instance.controlMode = PlayerControlMode.BUTTONS;
		else if (m_ButtonTilt.gameObject.Equals(obj))
			GameSave.instance.controlMode = PlayerControlMode.TILT;
		else if (m_ButtonWheel.gameObject.Equals(obj))
			GameSave.instance.controlMode = PlayerControlMode.WHEEL;
		updateControlMode();
	}

	private void updateControlMode()
	{
		// Each of the three PlayerControlMode values matches exactly one button, so exactly one
		// shows on.
		m_ButtonButtons.isOn = (GameSave.instance.controlMode == PlayerControlMode.BUTTONS);
		m_ButtonTilt.isOn = (GameSave.instance.controlMode == PlayerControlMode.TILT);
		m_ButtonWheel.isOn = (GameSave.instance.controlMode == PlayerControlMode.WHEEL);
	}
}
