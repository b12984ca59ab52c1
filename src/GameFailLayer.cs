/*
 * Fills the fail popup's labels with the target time for the current car mode and level, the level
 * number, and the stored best time.
 */
using UnityEngine;

public class GameFailLayer : MonoBehaviour
{
	public UILabel m_LabelTargetTime;
	public UILabel m_LabelMission;
	public UILabel m_LabelBestTime;

	public void initLayer()
	{
		float baseTime = GameLayerCountDown.TIMES[(int)GameConfig.CarMode,GameConfig.Level] * 100;
		int targetTime = (int)baseTime;
		// Easier modes get a longer target. A base of 1000 becomes 1250 in Kids, 2000 in Fun and
		// 3000 in Baby. Any unlisted mode keeps the unscaled base.
		switch (GameConfig.GameMode)
		{
			case GameMode.Normal: targetTime = (int)(1.0f  * baseTime); break;
			case GameMode.Kids:   targetTime = (int)(1.25f * baseTime); break;
			case GameMode.Fun:    targetTime = (int)(2.0f  * baseTime); break;
			case GameMode.Baby:   targetTime = (int)(3.0f  * baseTime); break;
		}
		m_LabelTargetTime.text = GameTools.timeToString(targetTime);
		
		// Level is zero-based, so level 0 is shown as "1".
		m_LabelMission.text = "" + (GameConfig.Level + 1);
		
		GameSave.LevelData levelData = GameSave.instance.getLevelData(GameConfig.GameMode, GameConfig.CarMode,GameConfig.Level);
		// Stored times below 400 are shown as the "---" placeholder instead of a formatted time.
		if (levelData.nUsedTime < 400)
		{
			m_LabelBestTime.text = "---";
		}
		else
		{
			m_LabelBestTime.text = GameTools.timeToString(levelData.nUsedTime);
		}
	}
}
