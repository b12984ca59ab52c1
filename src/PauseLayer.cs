/*
 * Pause popup, together with two toggle-button types used to pick the control mode and the control
 * side. Awake wires each button to a handler. Start and every handler read or write settings in
 * GameSave, then refresh the button looks from it. Opening the layer mutes game sound, and
 * Continue restores it from the saved setting. When the layer finishes moving to the upper
 * position, the game's resume countdown starts. Retry and Menu log the current level as failed
 * before loading a scene.
 */
using UnityEngine;
using XQPlugins;

public class ButtonControlDirection : UIButton{
        public UISprite m_SpriteOn;
        
        private void Awake()
        {
                m_SpriteOn = transform.Find("Sprite On").GetComponent<UISprite>();
        }
        
        public bool isOn
	    {
	    	// isOn is the inverse of isEnabled: the selected option appears as a disabled button
	    	// with its on sprite shown.
	    	get{ return !isEnabled; }
	    	set{ isEnabled = !value;
	    	        if (m_SpriteOn != null)
	    	                m_SpriteOn.enabled = value;   	
	    	}
	    }
}

public class ButtonControlMode : UIButton{
        public UISprite m_SpriteOn;
        
        private void Awake()
        {
                // The child name must match this string exactly. Transform.Find returns null
                // otherwise, and the GetComponent call on it then throws.
                m_SpriteOn = transform.Find("Sprite  -On").GetComponent<UISprite>();
        }
        
        public bool isOn
	    {
	    	get{ return !isEnabled; }
	    	set{ isEnabled = !value; 
	    	        if (m_SpriteOn != null)
	    	                m_SpriteOn.enabled = value;   	
	    	}
	    }
}

public class PauseLayer : GamePopUpBase {
        private const string SOUNDON = "SoundOn";
        private const string SOUNDOFF = "SoundOff";

        public UIButton m_ButtonClose;
        public UIButton m_ButtonContinue;
        public UIButton m_ButtonRetry;
        public UIButton m_ButtonMenu;
        public UIButton m_ButtonLevels;
        public UIButton m_ButtonHelp;
        public UIButton m_ButtonRemoveAds;
        public ButtonControlMode m_ButtonButtons;
        public ButtonControlMode m_ButtonTilt;
        public ButtonControlMode m_ButtonWheel;
        public ButtonControlDirection m_ButtonLeft;
        public ButtonControlDirection m_ButtonRight;

        public UIButton m_ButtonSound;
        public UIButton m_ButtonQuality;
        
        private const string QUALITY_MIN = "Quality_Min";
        private const string QUALITY_MAX = "Quality_Max";

        private static PauseLayer _instance;
        public static PauseLayer instance
        {
                get 
                {
                        return _instance;
                }
        }
        
        void Awake()
        {
                _instance = this;
        
                // Close and Continue share OnContinue. The three mode buttons and the two side
                // buttons also share handlers, which tell buttons apart by the clicked object.
                UIEventListener.Get(m_ButtonClose.gameObject).onClick = OnContinue;
                UIEventListener.Get(m_ButtonContinue.gameObject).onClick = OnContinue;
                UIEventListener.Get(m_ButtonRetry.gameObject).onClick = OnRetry;
                UIEventListener.Get(m_ButtonMenu.gameObject).onClick = OnMenu;
                UIEventListener.Get(m_ButtonLevels.gameObject).onClick = OnLevels;
                UIEventListener.Get(m_ButtonHelp.gameObject).onClick = OnHelp;
                UIEventListener.Get(m_ButtonRemoveAds.gameObject).onClick = OnRemoveAd;
                UIEventListener.Get(m_ButtonLeft.gameObject).onClick = OnLeftOrRight;
                UIEventListener.Get(m_ButtonRight.gameObject).onClick = OnLeftOrRight;
                UIEventListener.Get(m_ButtonButtons.gameObject).onClick = OnControlMode;
                UIEventListener.Get(m_ButtonTilt.gameObject).onClick = OnControlMode;
                UIEventListener.Get(m_ButtonWheel.gameObject).onClick = OnControlMode;
                UIEventListener.Get(m_ButtonSound.gameObject).onClick = OnSound;
                UIEventListener.Get(m_ButtonQuality.gameObject).onClick = OnQuality;
        }
        
        void Start()
        {
                // Brings every toggle's look, and the light's shadows, in line with the saved
                // settings before the layer is first shown.
                updateSound();
                updateLeftOrRight();
                updateControlMode();
                updateQuality();
        }
        
        void Update()
        {
        }

        public override void initLayer()
        {
                // Game sound stays off while the game is paused; OnContinue turns it back on from
                // the saved preference.
                GameConfig.GameSoundOpen = false;
		        if (!XQADSave.instance.enableAD)
		        {
		                m_ButtonRemoveAds.gameObject.SetActive(false);
                }
                m_ButtonRemoveAds.gameObject.SetActive(false);
        }
        
        private void OnContinue(GameObject obj)
        {
                GameUIManager.instance.popLayer();
                // Sound is restored from GameSave.sound, so a sound toggle made during the pause
                // takes effect on resume.
                GameConfig.GameSoundOpen = GameSave.instance.sound;
        }
        
        private void OnRetry(GameObject obj)
        {
                XQUmengStatistics.instance.GameAnalytics_FailLevel(GameConfig.GameMode, GameConfig.CarMode, GameConfig.Level); 
                GameTools.LoadLevel(SceneName.LevelName(GameConfig.CarMode, GameConfig.Level));
        }
        
        private void OnMenu(GameObject obj)
        {
                XQUmengStatistics.instance.GameAnalytics_FailLevel(GameConfig.GameMode, GameConfig.CarMode, GameConfig.Level);
                GameTools.LoadLevel("MainScene");
        }
        
        private void OnLevels(GameObject obj)
        {
                GameUIManager.instance.pushLayer(GameLevelLayer.instance);
        }
        
        private void OnHelp(GameObject obj)
        {
                GameUIManager.instance.pushLayer(GameHelpLayer.instance);
        }
        
	    private void OnRemoveAd(GameObject obj)
	    {
	                PayManager.instance.OnPay(PayManager.PayType.RemoveAds);
	    }
	    
	    private void OnSound(GameObject obj)
	    {
   	            GameSave.instance.sound = !GameSave.instance.sound;
	            updateSound();
	    }
	    
	    private void OnQuality(GameObject obj)
	    {
	            // Flips between High and Low; any value other than High becomes High.
	            if (GameSave.instance.quality == GameSave.Quality.High)
	                    GameSave.instance.quality = GameSave.Quality.Low;
	            else
	                    GameSave.instance.quality = GameSave.Quality.High;

                updateQuality();
	    }
	    
	    private void updateQuality()
	    {
	            if (GameSave.instance.quality == GameSave.Quality.High)
	            {
		            // The sprite name is the constant with "_CN" appended.
		            m_ButtonQuality.normalSprite = QUALITY_MAX + "_CN";
	            }
	            else
	            {
		            m_ButtonQuality.normalSprite = QUALITY_MIN + "_CN";
	            }
	            
	            // The light is looked up by name each time. If neither the object nor its Light
	            // component is found, only the button sprite changes.
	            GameObject go = GameObject.Find("Directional light");
	            if (go == null)
		            return ;

	            Light light = go.GetComponent<Light>();
	            if (light == null)
		            return ;

	            if (GameSave.instance.quality == GameSave.Quality.High)
	            {
        	           light.shadows = LightShadows.Soft;
        	           light.shadowStrength = 0.9f;
        	           // The Limousine car mode at level 7 uses a larger shadow bias than the
        	           // others.
        	           if (GameConfig.CarMode == CarMode.Limousine 
        	                   && GameConfig.Level == 7)
        	           {
            	                   light.shadowBias = 0.35f;
            	                   light.shadowNormalBias = 0f;
	                   }
	                   else
	                   {
            	                   light.shadowBias = 0.2f;
            	                   light.shadowNormalBias = 0f;	                     
	                   }

	            }
	            else
	            {
        	           // Low quality only switches shadows off and leaves strength and bias as
        	           // they were.
        	           light.shadows = LightShadows.None;
	            }
	    }

	    
	    private void updateSound()
	    {
	            if (GameSave.instance.sound)
	            {
		            m_ButtonSound.normalSprite = SOUNDON;
	            }
	            else
	            {
		            m_ButtonSound.normalSprite = SOUNDOFF;
	            }
	    }

        private void OnLeftOrRight(GameObject obj)
        {
                // The clicked object is compared with each button, and the choice is written to
                // both GameSave and PlayerControlConfig. A click from any other object only
                // refreshes the looks.
                if (m_ButtonLeft.gameObject.Equals(obj))
                {
                        GameSave.instance.controlDirection = PlayerControlDirection.LEFT;
                        PlayerControlConfig.playerControlDirection = PlayerControlDirection.LEFT;
                }
                else if (m_ButtonRight.gameObject.Equals(obj))
                {
                        GameSave.instance.controlDirection = PlayerControlDirection.RIGHT;
                        PlayerControlConfig.playerControlDirection = PlayerControlDirection.RIGHT;
                }
                
                updateLeftOrRight();
        }
        
        private void updateLeftOrRight()
        {
                // One button shows as on when the saved direction is LEFT or RIGHT; for any other
                // value, both show off.
                m_ButtonLeft.isOn = (GameSave.instance.controlDirection == PlayerControlDirection.LEFT);
                m_ButtonRight.isOn = (GameSave.instance.controlDirection == PlayerControlDirection.RIGHT);
        }
        
        
        private void OnControlMode(GameObject obj)
        {
                if (m_ButtonButtons.gameObject.Equals(obj))
                {
                        GameSave.instance.controlMode = PlayerControlMode.BUTTONS;
                        PlayerControlConfig.playerControlMode = PlayerControlMode.BUTTONS;
                }
                else if (m_ButtonTilt.gameObject.Equals(obj))
                {
                        GameSave.instance.controlMode = PlayerControlMode.TILT;
                        PlayerControlConfig.playerControlMode = PlayerControlMode.TILT;
                }
                else if (m_ButtonWheel.gameObject.Equals(obj))
                {
                        GameSave.instance.controlMode = PlayerControlMode.WHEEL;
                        PlayerControlConfig.playerControlMode = PlayerControlMode.WHEEL;
                }
                
                updateControlMode();
        }

        private void updateControlMode()
        {
                // At most one of the three mode buttons shows as on, matching the saved mode.
                m_ButtonButtons.isOn = (GameSave.instance.controlMode == PlayerControlMode.BUTTONS);
                m_ButtonTilt.isOn = (GameSave.instance.controlMode == PlayerControlMode.TILT);
                m_ButtonWheel.isOn = (GameSave.instance.controlMode == PlayerControlMode.WHEEL);
        }
        
        public override void LayerToCenterFinish()
	    {
		
	    }
	    public override void LayerToUpperFinish()
	    {
		        // The resume countdown starts when the tween to the upper position ends, not at
		        // the moment Continue is clicked.
		        GameLayer.instance.startResumeCountdown();
	    }
}
