// The game's own enums that its scripts name, with the values they use.

public enum GameMode
{
	Normal,
	Kids,
	Fun,
	Baby,
	ModeNUM
}

/// <summary>
/// In the order of the car buttons of MainLayer and of the level scenes (level1.., level11.., level21..).
/// </summary>
public enum CarMode
{
	SmallCar,
	Limousine,
	Truck
}

public enum PlayerState
{
	Play,
	Pause,
	Replay
}

public enum AutoMaticState
{
	NULL,
	Forword,
	Back
}

public enum ViewState
{
	CARIN,
	FREE,
	FORWARD,
	REAR,
	LEFT,
	RIGHT,
	TOP
}

public enum PathPointState
{
	Hidden,
	ShowAndDisabled,
	ShowAndEnabled
}

public enum CarInMirrorCameraState
{
	In,
	Out,
	Wait
}

/// <summary>
/// Saved as its int value (GameSave), so the order is kept.
/// </summary>
public enum PlayerControlMode
{
	BUTTONS,
	TILT,
	WHEEL
}

public enum PlayerControlDirection
{
	LEFT,
	RIGHT
}

public enum EffectLevel
{
	Good
}

/// <summary>
/// Each value names its clip under Resources.
/// </summary>
public enum SoundEnum
{
	Crash,
	Engine,
	GameOver,
	LevelUp,
	ReLive,
	Score,
	Star,
	TeachOut
}

public enum MusicEnum
{
	Menu
}
