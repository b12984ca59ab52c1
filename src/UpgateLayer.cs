using UnityEngine;

/// <summary>
/// The main menu's shop, as GameUpgateLayer: Kids, Fun, Baby, all, then rewind time and no ads.
/// </summary>
public class UpgateLayer : MainLayerBase
{
	public UpgateItem[] m_UpgateItems;

	private static UpgateLayer _instance;
	public static UpgateLayer instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		_instance = this;

		// The first four items are GameMode 1 to 4 (Kids, Fun, Baby, ModeNUM); the next ones
		// OtherMode 1, 2.
		for (int i = 0; i < m_UpgateItems.Length; i++)
		{
			if (i < 4)
			{
				m_UpgateItems[i].GameMode = (GameMode)(i + 1);
				m_UpgateItems[i].OtherMode = 0;
			}
			else
			{
				m_UpgateItems[i].OtherMode = i - 4 + 1;
			}
		}
	}

	public override void initLayer()
	{
		updateItems();
	}

	public void updateItems()
	{
		for (int i = 0; i < m_UpgateItems.Length; i++)
		{
			m_UpgateItems[i].updateItem();
		}
	}

	public override void layerEnabled(bool enable)
	{
	}
}
