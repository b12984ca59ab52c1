using UnityEngine;
using XQPlugins;

/// <summary>
/// One shop entry: a game mode (Kids, Fun, Baby; ModeNUM for everything unlocked) or, with
/// OtherMode 1, the rewind time and, with OtherMode 2, the removed ads. Shows it locked or bought.
/// </summary>
public class UpgateItem : MonoBehaviour
{
	public UISprite m_SpriteLock;
	public UISprite m_SpriteBought;

	private GameMode m_GameMode;
	public GameMode GameMode
	{
		get { return m_GameMode; }
		set { m_GameMode = value; }
	}

	private int m_OtherMode;
	public int OtherMode
	{
		get { return m_OtherMode; }
		set { m_OtherMode = value; }
	}

	private bool isBought()
	{
		if (m_OtherMode == 1)
			return GameSave.instance.rewindTime;
		if (m_OtherMode == 2)
			return !XQADSave.instance.enableAD;
		if (m_GameMode == GameMode.ModeNUM)
			return GameSave.instance.isUnLockAll();
		return GameSave.instance.isUnLockMode(m_GameMode);
	}

	public void updateItem()
	{
		bool bought = isBought();
		m_SpriteLock.enabled = !bought;
		m_SpriteBought.enabled = bought;
	}
}
