using UnityEngine;

/// <summary>
/// Shows each game mode locked or open; m_SpriteLocks is indexed by GameMode.
/// </summary>
public class ModeLayer : MainLayerBase
{
	public UISprite[] m_SpriteLocks;

	private static ModeLayer _instance;
	public static ModeLayer instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		_instance = this;
	}

	public override void initLayer()
	{
		updateItems();
	}

	public void updateItems()
	{
		for (int i = 0; i < m_SpriteLocks.Length; i++)
		{
			m_SpriteLocks[i].enabled = !GameSave.instance.isUnLockMode((GameMode)i);
		}
	}

	/// <summary>
	/// After everything is bought: every mode shows open.
	/// </summary>
	public void LockToUnLock()
	{
		updateItems();
	}

	public override void layerEnabled(bool enable)
	{
	}
}
