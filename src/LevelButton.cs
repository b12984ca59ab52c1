/*
 * One level tile on the level-select screen. init stores a zero-based level index, shows it as a
 * 1-based number sprite and draws the tile from the save data for the current game mode and car
 * mode. updateLevelButton repaints the tile in one of three looks: locked, unlocked but not
 * passed, or passed with score, time and stars. It can be called again whenever save data changes.
 * OnClick reads the same save entry and either opens the unlock popup for a locked level or loads
 * the level's scene.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour 
{
	private const string LOCK = "LockBG";
	private const string UNLOCK = "UnLockBG";

	public UISprite m_SpriteNum;
	public UISprite m_SpriteLock;
	public UISprite m_SpriteFree;

	public UIButton m_Button;
	public UILabel m_LabelScore;
	public UILabel m_LabelTime;
	public UISprite[] m_Stars;

	private int m_Index;
	/// <summary>
	/// Inits the level.
	/// </summary>
	/// <param name="level">Level.</param>
	public void init(int level)
	{
		m_Index = level;
		// Sprite names are the 1-based level number, so index 0 uses the sprite named "1".
		m_SpriteNum.spriteName = (m_Index+1)+"";	
		updateLevelButton();
	}

	/// <summary>
	/// Updates the level button.
	/// </summary>
	public void updateLevelButton()
	{
		GameSave.LevelData ld = GameSave.instance.getLevelData (GameConfig.GameMode, GameConfig.CarMode, m_Index);
		
		if (ld.nLevelState == GameSave.LevelState.Lock)
		{
			// A locked tile stays clickable so that OnClick can offer the unlock popup instead of
			// loading the level.
			m_Button.isEnabled = true;
			
			m_SpriteFree.enabled = true;
			m_SpriteNum.enabled = true;
			m_SpriteLock.enabled = true;
			for (int i = 0; i < m_Stars.Length; i++)
			{
				m_Stars[i].enabled = false;
			}
			m_Button.normalSprite = LOCK;
			
			m_LabelScore.enabled = false;
			m_LabelTime.enabled = false;
		}
		else
		{
			m_Button.isEnabled = true;
			m_Button.normalSprite = UNLOCK;
			m_SpriteNum.enabled = true;
			m_SpriteLock.enabled = false;
			m_SpriteFree.enabled = false;
			
			if (ld.nLevelState == GameSave.LevelState.Pass)
			{
				m_LabelScore.enabled = true;
				m_LabelTime.enabled = true;

				m_LabelTime.text = GameTools.timeToString(ld.nUsedTime);
				m_LabelScore.text = GameTools.scoreToString(ld.nScore);

				for (int i = 0; i < m_Stars.Length; i++)
				{
					// nStar counts lit stars from the left; with three star sprites and nStar 2,
					// stars 0 and 1 show and star 2 is hidden.
					if (i < ld.nStar)
					{
						m_Stars[i].enabled = true;
					}
					else
					{
						m_Stars[i].enabled = false;
					}
				}
			}
			else
			{
				m_LabelScore.enabled = false;
				m_LabelTime.enabled = false;
				for (int i = 0; i < m_Stars.Length; i++)
				{
					m_Stars[i].enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Raises the level button click event.
	/// </summary>
	private void OnClick ()
	{
		GameSave.LevelData ld = GameSave.instance.getLevelData (GameConfig.GameMode, GameConfig.CarMode, m_Index);
		if (ld.nLevelState == GameSave.LevelState.Lock)
		{
			UnLockLayer.instance.unLockLevel = m_Index;
			MainUIManager.instance.showPopUp(UnLockLayer.instance);
		}
		else
		{
			string str = SceneName.LevelName(GameConfig.CarMode, m_Index);
			Debug.Log("str = " + str);
			// The chosen index is stored in GameConfig.Level before the scene load is started.
			GameConfig.Level = m_Index;
			GameTools.LoadLevel(str);
		}
	}
	
	/// <summary>
	/// Marks this level unlocked in the save for the current game and car mode, then repaints the
	/// tile from the new state.
	/// </summary>
	private void OnFree(GameObject obj)
	{
		XQWarnning.instance.Warn ("看视频解锁：" + m_Index + "成功");
		GameSave.instance.setLevelUnLock(GameConfig.GameMode, GameConfig.CarMode, m_Index);
		updateLevelButton();
	}
}
