using UnityEngine;

/// <summary>
/// The main menu's pop-up for a locked level, as GameUnLockLayer: free unlock by ad or buy all
/// levels (unlike its in-game twin, both buttons are shown).
/// </summary>
public class UnLockLayer : MainPopUpBase
{
	public UIButton m_ButtonClose;

	public UIButton m_ButtonFree;
	public UIButton m_ButtonBuy;

	public UISprite m_SpriteFree;
	public UISprite m_SpriteBuy;

	/// <summary>
	/// The level the ad unlocks; LevelButton sets it before the pop-up is shown.
	/// </summary>
	int m_unLockIndex;
	public int unLockLevel
	{
		get { return m_unLockIndex; }
		set { m_unLockIndex = value; }
	}

	private static UnLockLayer _instance;
	public static UnLockLayer instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		_instance = this;

		UIEventListener.Get(m_ButtonClose.gameObject).onClick = OnClose;
		UIEventListener.Get(m_ButtonFree.gameObject).onClick = OnFree;
		UIEventListener.Get(m_ButtonBuy.gameObject).onClick = OnBuy;
	}

	private void OnClose(GameObject obj)
	{
		MainUIManager.instance.hidePopUp(this);
	}

	private void OnFree(GameObject obj)
	{
		XQPlugins.XQVedio.instance.playADOfUnLock(m_unLockIndex);
	}

	private void OnBuy(GameObject obj)
	{
		XQPlugins.PayManager.instance.OnPay(XQPlugins.PayManager.PayType.UnLockAllLevels);
	}

	/// <summary>
	/// Both ways are offered here: the free unlock by ad and the purchase of all levels.
	/// </summary>
	public override void initLayer()
	{
		m_ButtonFree.gameObject.SetActive(true);
		m_SpriteFree.gameObject.SetActive(true);
		m_ButtonBuy.gameObject.SetActive(true);
		m_SpriteBuy.gameObject.SetActive(true);
	}

	public void callback_FinishMedia()
	{
		MainUIManager.instance.hidePopUp(this);
		LevelLayer.instance.updateAllLevels();
	}
}
