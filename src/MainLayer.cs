/*
 * Title screen at the bottom of the navigation stack. It wires the share, setting, quit and
 * car-mode buttons, hides the rate and shop buttons, and moves share and setting into their spots.
 * Choosing a car mode stores it in GameConfig.CarMode and pushes the level-select layer. initLayer
 * sums the stars earned per car mode over the saved levels and writes the total on each car-mode
 * button.
 */
using System;
using UnityEngine;
using XQPlugins;

public class MainLayer : MainLayerBase 
{
	public GameObject[] m_ObjCarModes;
	public UILabel[] m_CarModes_Label;
	public UISprite[] m_CarModes_Sprite;

	public GameObject m_ObjShare;
	public GameObject m_ObjRate;
	public GameObject m_ObjSetting;
	public GameObject m_ObjShop;

	public GameObject m_Title_EN;
	public GameObject m_Title_CN;

	public GameObject m_Button_Quit;

    public GameObject m_GameRecommend;
	
	private static MainLayer _instance;
	public static MainLayer  instance
	{
		get { return _instance; }
	}
	
	private void Awake()
	{
		_instance = this;

		Camera camera = transform.root.GetComponentInChildren<Camera>();
		// Screens wider than 1200:768 (1.5625) keep the share button where it is; narrower ones
		// move it to (20, -160).
		if ((float)camera.pixelWidth/camera.pixelHeight > 1200/768f)
		{
		}
		else
		{
			Vector3 pos = m_ObjShare.transform.localPosition;
			pos.x = 20;
			pos.y = -160;
			m_ObjShare.transform.localPosition = pos;
		}

		m_Title_EN.SetActive (false);
		m_Title_CN.SetActive (true);
		// UI init

		for (int i = 0; i < m_CarModes_Label.Length; i++)
		{
			m_CarModes_Label[i].gameObject.SetActive(false);
		}
		
		for (int i = 0; i < m_CarModes_Sprite.Length; i++)
		{
			m_CarModes_Sprite[i].gameObject.SetActive(true);
		}
		
		UIEventListener.Get(m_ObjShare.gameObject).onClick = OnShare;
		UIEventListener.Get(m_ObjRate.gameObject).onClick = OnRate;
		UIEventListener.Get(m_ObjSetting.gameObject).onClick = OnSetting;
		UIEventListener.Get(m_ObjShop.gameObject).onClick = OnShop;
		UIEventListener.Get(m_Button_Quit.gameObject).onClick = OnQuit;
		for (int i = 0; i < m_ObjCarModes.Length; i++)
		{
			UIEventListener.Get(m_ObjCarModes[i].gameObject).onClick = OnCarMode;
		}

        // Share and setting take the positions of rate and shop, which are hidden next.
        m_ObjShare.transform.localPosition = m_ObjRate.transform.localPosition;
        m_ObjSetting.transform.localPosition = m_ObjShop.transform.localPosition;

        m_ObjShop.SetActive(false);
        m_ObjRate.gameObject.SetActive(false);
	}
	
	// Use this for initialization
	private void Start () 
	{
		// MainUIManager places this layer at the origin without a tween, so pushFinish does not
		// set the flag for the first showing; it is set here instead.
		isEnabled = true;
	}
	
	// Update is called once per frame
	private void Update () 
	{
	}
	
	public override void initLayer () 
	{
		for (int i = 0; i < m_ObjCarModes.Length; i++)
		{
			// Each car-mode button needs a child named "Label Stars" carrying a UILabel.
			Transform label = m_ObjCarModes[i].transform.Find("Label Stars");
			UILabel uiLabel = label.GetComponent<UILabel> ();
			int starNum = 0;
			// Sums over game modes 0 to 3 and levels 0 to 9 for car mode i, and only passed levels
			// add their nStar; three passed levels with 3, 2 and 1 stars show "x6".
			for(int j = 0; j < 4; j++)
			{
				for (int k = 0; k < 10; k++)
				{
					GameSave.LevelData ld = GameSave.instance.getLevelData ((GameMode)j, (CarMode)i, k);
					if (ld.nLevelState == GameSave.LevelState.Pass)
					{
						starNum += ld.nStar;
					}
				}

			}
			uiLabel.text = "x"+starNum;
		}
		updateGameRecommend ();
	}

	public void updateGameRecommend()
	{        
	}
	
	public override void layerEnabled (bool enable) 
	{
	}
	
	
	private void OnShare(GameObject obj)
	{
		XQUMengSocial.instance.openShare ("Parking3D");
	}
	
	private void OnRate(GameObject obj)
	{        
		XQPopUpRate.instance.openRateLink ();
	}
	
	private void OnSetting(GameObject obj)
	{
		MainUIManager.instance.showPopUp(SettingLayer.instance);

	}
	
	private void OnShop(GameObject obj)
	{
		MainUIManager.instance.pushLayer(UpgateLayer.instance);
	}
	
	private void OnCarMode(GameObject obj)
	{
		for (int i = 0; i < m_ObjCarModes.Length; i++)
		{
			// A button's position in m_ObjCarModes becomes the CarMode value, so the array order
			// must match the enum.
			if (m_ObjCarModes[i].gameObject.Equals(obj))
			{
				GameConfig.CarMode = (CarMode)i;
				MainUIManager.instance.pushLayer(LevelLayer.instance);
			}
		}
	}
	
	private void OnQuit(GameObject obj)
	{
        AndroidHandle.Call("GameQuit");
	}
}
