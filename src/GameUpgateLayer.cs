/*
 * Popup listing upgrade items. Awake tags each item with the mode it belongs to, and initLayer
 * refreshes every item.
 */
using UnityEngine;

public class GameUpgateLayer : GamePopUpBase {

	public UpgateItem[] m_UpgateItems;

	private static GameUpgateLayer _instance;
	public static GameUpgateLayer instance {
		get {
			return _instance;
		}
	}

	public UIButton m_ButtonClose;
	
	void Awake()
	{
		_instance = this;

		for(int i = 0; i < m_UpgateItems.Length;i++)
		{
			// The first four items get GameMode 1 to 4 and OtherMode 0. Later items keep their
			// GameMode and get OtherMode counting up from 1, so item 5 gets 2.
			if(i < 4)
			{
				m_UpgateItems[i].GameMode = (GameMode)(i + 1);
				m_UpgateItems[i].OtherMode = 0;
			}
			else{
				m_UpgateItems[i].OtherMode = i - 4 + 1;
			}
		}

		UIEventListener.Get(m_ButtonClose.gameObject).onClick = OnClose;
	}

	private void OnClose(GameObject obj)
	{
		GameUIManager.instance.popLayer();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void initLayer ()
	{
		updateItems();
	}

	public void updateItems()
	{
		for(int i = 0; i < m_UpgateItems.Length;i++)
		{
			m_UpgateItems[i].updateItem();
		}
	}

	public override void LayerToCenterFinish ()
	{
	}

	public override void LayerToUpperFinish ()
	{
	}
}
