using UnityEngine;

public class GameFailLayer : MonoBehaviour
{
	public UILabel m_LabelTargetTime;
	public UILabel m_LabelMission;
	public UILabel m_LabelBestTime;

	public void initLayer()
	{
		// The table value times 100 is the base target; the mode multiplier scales it, e.g. 30
		// gives 3000, so Kids shows 3750.
		float sec = GameLayerCountDown.TIMES[(int)GameConfig.CarMode,GameConfig.Level] * 100;
		int i = (int)sec;
		switch (GameConfig.GameMode)
		{
			case GameMode.Normal: i = (int)(1.0f  * sec); break;
			case GameMode.Kids:   i = (int)(1.25f * sec); break;
			case GameMode.Fun:    i = (int)(2.0f  * sec); break;
			case GameMode.Baby:   i = (int)(3.0f  * sec); break;
		}
		m_LabelTargetTime.text = GameTools.timeToString(i);
		
		// Levels are stored from zero but shown from one.
		m_LabelMission.text = "" + (GameConfig.Level + 1);
		
		GameSave.LevelData l = GameSave.instance.getLevelData(GameConfig.GameMode, GameConfig.CarMode,GameConfig.Level);
		// Used times under 400 display as no best time.
		if (l.nUsedTime < 400)
		{
			m_LabelBestTime.text = "---";
		}
		else
		{
			m_LabelBestTime.text = GameTools.timeToString(l.nUsedTime);
		}
	}
}
