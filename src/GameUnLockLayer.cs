/*
 * Popup offering to unlock a level by watching a video ad for the index in unLockLevel, with a
 * buy-all option that initLayer hides. The close button and both finish callbacks pop the popup;
 * the callbacks also redraw the level list.
 */
using UnityEngine;

public class GameUnLockLayer : GamePopUpBase
{
	public UIButton m_ButtonClose;

	public UIButton m_ButtonFree;
	public UIButton m_ButtonBuy;
	
	public UISprite m_SpriteFree;
	public UISprite m_SpriteBuy;

	int m_unLockIndex;

	public int unLockLevel {
		get {
			return m_unLockIndex;
		}
		set {
			m_unLockIndex = value;
		}
	}


	private static GameUnLockLayer _instance;
	
	public static GameUnLockLayer instance {
		get {
			return _instance;
		}
	}
	
	private void Awake()
	{
		_instance = this;
		
		UIEventListener.Get(m_ButtonClose.gameObject).onClick = OnClose;
		
		UIEventListener.Get(m_ButtonFree.gameObject).onClick = OnFree;
		UIEventListener.Get(m_ButtonBuy.gameObject).onClick = OnBuy;
	}
	
	private void OnClose(GameObject obj)
	{
		GameUIManager.instance.popLayer();
	}
	
	private void OnFree(GameObject obj)
	{
		//调用看视频
		XQPlugins.XQVedio.instance.playADOfUnLock(m_unLockIndex);
	}
	
	private void OnBuy(GameObject obj)
	{
		XQPlugins.PayManager.instance.OnPay(XQPlugins.PayManager.PayType.UnLockAllLevels);
	}

	public override void initLayer ()
	{
		// Only the free option is shown, with its button and sprite placed side by side.
		m_ButtonBuy.gameObject.SetActive(false);
		m_SpriteBuy.gameObject.SetActive(false);
		
		m_ButtonFree.gameObject.SetActive(true);
		m_SpriteFree.gameObject.SetActive(true);
		
		
		m_ButtonFree.transform.localPosition = new Vector3(250, -35 ,0);
		m_SpriteFree.transform.localPosition = new Vector3(-140, -35 ,0);
	}

	public override void LayerToCenterFinish ()
	{
	}

	public override void LayerToUpperFinish ()
	{
	}
	
	//解锁关卡回调
	public void callback_FinishUnLock()
	{
		// Unlocking is done at this point, so the level list is redrawn to show the unlocked
		// level.
		GameUIManager.instance.popLayer();
		GameLevelLayer.instance.updateAllLevels();
	}
	
	public void callback_FinishMedia()
	{
		// Same steps as callback_FinishUnLock.
		GameUIManager.instance.popLayer();
		GameLevelLayer.instance.updateAllLevels();
	}
}
