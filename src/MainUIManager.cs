/*
 * Navigation controller for the menu scene. Awake clips the root panel to the display, activates
 * every layer and popup, and hooks the return button. Start parks layers one display width to the
 * right and popups 1080 above, shows MainLayer at the origin and makes it the first entry of
 * m_ArrayList. pushLayer and popLayer slide the top two layers together, update the stack, and
 * show or hide the shade and return button depending on whether MainLayer is involved. showPopUp
 * and hidePopUp slide a popup over the top layer and disable its buttons and the return button
 * meanwhile.
 */
using System;
using UnityEngine;
using System.Collections;

//---manager all the layers navigation---

public class MainUIManager : MonoBehaviour 
{
	public GameObject[] m_AllLayers;
	public GameObject[] m_AllPopUp;
	
	private static MainUIManager _instance;
	public static MainUIManager instance
	{
		get {return _instance;}
	}

	//UI widget
	public UITexture m_TextureShade;
	public UITexture m_TextureShade_PopUp;	//only for popup window
	public UIButton m_ButtonReturn;

	//animation coordinate
	public Vector3 m_ButtonReturnEnable;
	public Vector3 m_ButtonReturnDisable;

	//add layer one by one,  pop layer one by one
	/// <summary>
	/// m_ArrayList is the navigation stack; its last entry is the screen shown, and MainLayer is
	/// always at the bottom.
	/// </summary>
	public ArrayList m_ArrayList = new ArrayList();

    private Vector2 getDisplayPixel()
    {
		Camera camera = transform.root.GetComponentInChildren<Camera>();
        UIRoot root = transform.root.GetComponent<UIRoot>();
        float width = root.activeHeight * ((float)camera.pixelWidth / camera.pixelHeight);
        // Height is fixed at 1080 while width follows the screen aspect, matching the offsets used
        // to park layers and popups in Start.
        return new Vector2(width, 1080);
    }

    //system

    void Awake()
    {
        //init clip the panel of root
        UIPanel uiPanel = transform.root.GetComponent<UIPanel>();
        uiPanel.clipping = UIDrawCall.Clipping.SoftClip;
        uiPanel.clipSoftness = new Vector2(1f, 1f);
        // The clip range is centred on the origin with the display's size, so parked layers and
        // popups outside it are not drawn.
        uiPanel.clipRange = new Vector4(0, 0, getDisplayPixel().x, getDisplayPixel().y);
		
		MusicControl.instance.PlayMusic (MusicEnum.Menu);
        
        _instance = this;
        
        // Activating every layer and popup lets their Awake run and set their static instance
        // before Start and the click handlers use them.
        for(int i = 0; i < m_AllLayers.Length; i++)
            m_AllLayers[i].SetActive(true);
        for(int i = 0; i < m_AllPopUp.Length; i++)
            m_AllPopUp[i].SetActive(true);
        //button lisener
        UIEventListener.Get(m_ButtonReturn.gameObject).onClick = OnReturn;
    }

	// Use this for initialization
	void Start () 
    {
	    //only show the MainLayer
        for (int i = 0; i < m_AllPopUp.Length; i++)
        {
			m_AllPopUp[i].transform.localPosition = new Vector3(0, 1080, 0);
        }

		Camera camera = transform.root.GetComponentInChildren<Camera>();
        UIRoot root = transform.root.GetComponent<UIRoot>();
        float width = root.activeHeight * ((float)camera.pixelWidth/camera.pixelHeight);
		for (int i = 0; i < m_AllLayers.Length; i++)
		{
			m_AllLayers[i].transform.localPosition = new Vector3(width, 0, 0);
		}
		MainLayer.instance.transform.localPosition = new Vector3(0, 0, 0);
		
		//MainLayer 是主界面
		MainLayer.instance.initLayer();
		m_ArrayList.Add (MainLayer.instance);
		
		// The button's scene position becomes its shown spot; the hidden spot is x = -120 at the
		// same y and z, and the button starts there, disabled.
		m_ButtonReturnEnable = m_ButtonReturn.transform.localPosition;
		m_ButtonReturnDisable = new Vector3(-120, m_ButtonReturnEnable.y, m_ButtonReturnEnable.z);
		m_ButtonReturn.transform.localPosition = m_ButtonReturnDisable;
		m_TextureShade.alpha = 0;
		m_TextureShade_PopUp.alpha = 0;
		
		m_ButtonReturn.enabled = false;

        Debug.Log("MainUIManager - Start");
	}

    //animation of disable

    private void setShadeEnable(bool enabled)
    {
        // Returns early when already at the target alpha so repeated pushes do not restart the
        // fade; fading in waits MainLayerBase.TIME so the shade appears after the layer slide.
        if (enabled && m_TextureShade.alpha == 1)
            return;
        if (!enabled && m_TextureShade.alpha ==0)
            return;
        if (enabled)
        {
            TweenAlpha alp = TweenAlpha.Begin(m_TextureShade.gameObject, 0.6f, 1f);
            alp.delay = MainLayerBase.TIME;
        }
        else
        {
            TweenAlpha.Begin(m_TextureShade.gameObject, 0.3f, 0);
        }
    }

    //animation for popUp
    private void setShadeEnable_PopUp(bool enabled)
    {
        if (enabled && m_TextureShade_PopUp.alpha == 1)
            return;
        if (!enabled && m_TextureShade_PopUp.alpha == 0)
            return;
        if (enabled)
        {
            TweenAlpha.Begin(m_TextureShade_PopUp.gameObject, 0.6f, 1f);
        }
        else
        {
            TweenAlpha.Begin(m_TextureShade_PopUp.gameObject, 0.3f, 0);
        }
    }

    public void setButtonEnable(bool enabled)
    {
        bool wasEnabled = m_ButtonReturn.enabled;
        m_ButtonReturn.enabled = enabled;
        if (enabled)
        {
            TweenPosition tp = TweenPosition.Begin(m_ButtonReturn.gameObject, 0.3f, m_ButtonReturnEnable);
            // When the button was hidden, the slide-in waits 0.3 s, the length of a layer slide;
            // when it is already shown it tweens at once.
            if (!wasEnabled)
            {//change
                tp.delay = 0.3f;
            }
            else
            {//don't change
                tp.delay = 0;
            }
        }
        else
        {
            GameTools.setButtonsEnable(m_ButtonReturn.gameObject, false, false);
            TweenPosition tp = TweenPosition.Begin(m_ButtonReturn.gameObject, 0.3f, m_ButtonReturnDisable);
            tp.delay = 0;
        }
        
    }

    //to do sth when MainLayerBase's pop/push animation finish
    public void setButtonEnableFinish(bool enable)
    {
        GameTools.setButtonsEnable(m_ButtonReturn.gameObject, enable, false);
    }

    //interaction
    #region INTERACTION

    //button
    private void OnReturn(GameObject obj)
    {
        this.popLayer();
    }

    //layer
    public void pushLayer(MainLayerBase toLayer)
    {
        //The background: Shade / ButtonReturn
        MainLayerBase preFromLayer = (MainLayerBase)m_ArrayList[m_ArrayList.Count - 1];

        preFromLayer.pushLayer();
        toLayer.pushLayer();
        
        m_ArrayList.Add(toLayer);

        toLayer.initLayer();

		// Button -> return
        setButtonEnableFinish(false);
        if (!toLayer.Equals(MainLayer.instance))
        {
            this.setShadeEnable(true);
            this.setButtonEnable(true);
        }
    }
    public void popLayer()
    {
        //两界面的跳转；主界面和设置界面 除外
        MainLayerBase preFromLayer = (MainLayerBase)m_ArrayList[m_ArrayList.Count - 1];
        preFromLayer.popLayer();
        MainLayerBase thisFromLayer = (MainLayerBase)m_ArrayList[m_ArrayList.Count - 2];
        thisFromLayer.popLayer();
        
        m_ArrayList.RemoveAt(m_ArrayList.Count - 1);

        setButtonEnableFinish(false);
        thisFromLayer.initLayer();
        // Returning to MainLayer fades out the shade and slides the return button away.
        if (thisFromLayer.Equals(MainLayer.instance))
        {
            setShadeEnable(false);
            setButtonEnable(false);
        }
    }

    //popup
    public void showPopUp(MainPopUpBase layer)
    {
        MainLayerBase preLayer = (MainLayerBase)m_ArrayList[m_ArrayList.Count - 1];
        // Only the top layer's buttons are disabled, and hidePopUp re-enables the top layer, so
        // the stack must stay unchanged while a popup is shown.
        GameTools.setButtonsEnable(preLayer.gameObject, false, false);

        layer.showPopUpLayer();
        // Only SettingLayer gets the popup shade; other popups slide in without it.
        if (layer.Equals(SettingLayer.instance))
        {
            this.setShadeEnable_PopUp(true);
        }
		m_ButtonReturn.isEnabled = false;
    }

    public void hidePopUp(MainPopUpBase layer)
    {
        layer.hidePopUpLayer();
        
        MainLayerBase preLayer = (MainLayerBase)m_ArrayList[m_ArrayList.Count - 1];
        GameTools.setButtonsEnable(preLayer.gameObject, true, false);
        if (layer.Equals(SettingLayer.instance))
        {
            this.setShadeEnable_PopUp(false);
        }
		m_ButtonReturn.isEnabled = true;
    }

    #endregion
}
