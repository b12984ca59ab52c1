/*
 * Fills the success panel. The player's time, the target time, the mission number and the best
 * time appear at once; then the score counts up from 0 and the earned stars light one by one. Both
 * animations run on Invoke timers and tween callbacks on this component. After the first call, the
 * finish flags make later initLayer calls return early.
 */
using UnityEngine;

public class GameWellDoneLayer : MonoBehaviour
{
	public void initLayer()
	{
		if (this.m_StarsFinish && this.m_ScoreFinish)
		{
			return;
		}
		this.m_LabelYourTime.text = GameTools.timeToString(GameLayer.instance.m_GameLayerCountDown.Time);
		// The target takes the stage's TIMES entry times 100, in countdown ticks, then scales it
		// by game mode. Row 0, level 0 gives 1500, and Kids mode raises that to 1875.
		float baseTime = GameLayerCountDown.TIMES[(int)GameConfig.CarMode, GameConfig.Level] * 100f;
		int targetTime = (int)baseTime;
		switch (GameConfig.GameMode)
		{
		case GameMode.Normal:
			targetTime = (int)(1f * baseTime);
			break;
		case GameMode.Kids:
			targetTime = (int)(1.25f * baseTime);
			break;
		case GameMode.Fun:
			targetTime = (int)(2f * baseTime);
			break;
		case GameMode.Baby:
			targetTime = (int)(3f * baseTime);
			break;
		}
		this.m_LabelTargetTime.text = GameTools.timeToString(targetTime);
		this.m_LabelMission.text = string.Empty + (GameConfig.Level + 1);
		GameSave.LevelData levelData = GameSave.instance.getLevelData(GameConfig.GameMode, GameConfig.CarMode, GameConfig.Level);
		// Saved times below 400 show as "---" instead of a time.
		if (levelData.nUsedTime < 400)
		{
			this.m_LabelBestTime.text = "---";
		}
		else
		{
			this.m_LabelBestTime.text = GameTools.timeToString(levelData.nUsedTime);
		}
		this.m_NumOfStar = GameTools.getStarNumber(GameConfig.GameMode, GameConfig.CarMode, GameConfig.Level, GameLayer.instance.m_GameLayerCountDown.Time);
		this.m_TargetScore = GameTools.getScoreByTime(GameConfig.GameMode, GameConfig.CarMode, GameConfig.Level, GameLayer.instance.m_GameLayerCountDown.Time);
		this.m_CurScore = 0;
		// The step is a sixtieth of the target, with a minimum of 1. A target of 1000 steps by 16
		// and is reached on the 63rd tick, where 1008 is clamped back to 1000.
		this.m_SpeedScore = this.m_TargetScore / 60;
		if (this.m_SpeedScore < 1)
		{
			this.m_SpeedScore = 1;
		}
		this.m_LabelScore.text = string.Empty + this.m_CurScore;
		base.Invoke("startStarAnimation", 1f);
		base.InvokeRepeating("updateScore", 0.5f, 0.01f);
		this.m_ScoreFinish = true;
		this.m_StarsFinish = true;
	}

	private void startStarAnimation()
	{
		// Stops once m_IndexStar reaches the earned count. Each star grows to 1.5 over 0.2 s and
		// shrinks back through starZoomInFinish, and starZoomOutFinish then moves on to the next
		// star.
		if (this.m_NumOfStar <= this.m_IndexStar)
		{
			return;
		}
		this.m_SpriteStars[this.m_IndexStar].spriteName = STARON;
		TweenScale tweenScale = TweenScale.Begin(this.m_SpriteStars[this.m_IndexStar].gameObject, 0.2f, new Vector3(1.5f, 1.5f, 1.5f));
		tweenScale.eventReceiver = base.gameObject;
		tweenScale.callWhenFinished = "starZoomInFinish";
		SoundControl.instance.PlaySound(SoundEnum.Star);
	}

	private void starZoomInFinish()
	{
		TweenScale tweenScale = TweenScale.Begin(this.m_SpriteStars[this.m_IndexStar].gameObject, 0.2f, Vector3.one);
		tweenScale.eventReceiver = base.gameObject;
		tweenScale.callWhenFinished = "starZoomOutFinish";
	}

	private void starZoomOutFinish()
	{
		this.m_IndexStar++;
		this.startStarAnimation();
	}

	private void updateScore()
	{
		this.m_CurScore += this.m_SpeedScore;
		if (this.m_CurScore >= this.m_TargetScore)
		{
			this.m_CurScore = this.m_TargetScore;
			base.CancelInvoke("updateScore");
		}
		else
		{
			SoundControl.instance.PlaySound(SoundEnum.Score);
		}
		this.m_LabelScore.text = string.Empty + this.m_CurScore;
	}

	public UILabel m_LabelYourTime;

	public UILabel m_LabelTargetTime;

	public UILabel m_LabelMission;

	public UILabel m_LabelBestTime;

	public UILabel m_LabelScore;

	private const string STARON = "Finish_StarOn";

	public UISprite[] m_SpriteStars;

	private int m_TargetScore;

	private int m_CurScore;

	private int m_SpeedScore;

	private bool m_ScoreFinish;

	private bool m_StarsFinish;

	private int m_IndexStar;

	private int m_NumOfStar = 1;
}
