/*
 * Drives a progress slider from the integer percentage that callers pass in, smoothing it on each
 * call. When the smoothed value reaches 0.7 during the Playing state, a level-up is scheduled for
 * two seconds later. A later setValue call cancels it if the value drops back or the state leaves
 * Playing. AdjustLevelUp sets isLevelUp, which freezes both setValue and Update, and then starts a
 * chain of blinking tweens. That chain ends by pushing the finish layer and hiding the slider.
 * Update hides the slider in any state other than Playing or LevelUp.
 */
using UnityEngine;
using XQPlugins;

public class GameLayerParking : MonoBehaviour {
        public UISlider m_SliderParking;
        public UISprite m_SliderParkingPre;

        private int m_TargetPer;
        private float m_curPer = 0f;

        private const float m_LevelUpPer = 0.7f;

        private bool isLevelUp = false;
		
		private int showCount = 6;
        
        void Awake()
        {
                m_SliderParking.gameObject.SetActive(false);
                m_curPer = 0f;
        }
        
        public void setValue(int per)
        {                
                if(isLevelUp)
                        return ;

                if (per == 0)
                {
                        if (m_SliderParking.gameObject.activeSelf)
                                m_SliderParking.gameObject.SetActive(false);
                        m_curPer = 0f;
                }
                else
                {
                        if (!m_SliderParking.gameObject.activeSelf)
                                m_SliderParking.gameObject.SetActive(true);

                        float destPer = per / 100f;
                        // Lerp with 0.1 closes a tenth of the remaining gap on each call, so how
                        // fast the bar fills depends on how often setValue is called. For example,
                        // from 0 toward per 80 it gives 0.08, then 0.152, then about 0.217.
                        m_curPer = Mathf.Lerp(m_curPer, destPer,0.1f);
                        m_SliderParking.value = m_curPer;
                }
                
                if (GameStateManager.instance.gameState == GameStateManager.GameState.Playing)
                {
                        if (m_curPer >= m_LevelUpPer)
                        {
                                // The IsInvoking check stops the two-second timer from restarting
                                // on every call while the value stays above the threshold.
                                if (!IsInvoking("AdjustLevelUp"))
                                        Invoke("AdjustLevelUp", 2f);
                        }
                        else
                        {
                                if (IsInvoking("AdjustLevelUp"))
                                        CancelInvoke("AdjustLevelUp");
                        }
                }
                else
                {
                        if (IsInvoking("AdjustLevelUp"))
                                CancelInvoke("AdjustLevelUp");
                }
        }
        
        public void AdjustLevelUp()
        {       
                // The state is checked again because it may have changed during the two-second
                // delay with no setValue call to cancel the Invoke.
                if(GameStateManager.instance.gameState != GameStateManager.GameState.Playing)
                        return;
                
                GameUIManager.callback_LevelUp();
                
                isLevelUp = true;
				
				// Starting at 6 gives six alternating fades, out and in, so three blinks before
				// the finish layer appears.
				showCount = 6;
				
				LevelUpAnimation();

                SoundControl.instance.PlaySound(SoundEnum.LevelUp);
        }
		
		private void LevelUpAnimation(){
			// Each tween's finish callback calls this method again by name, so the sequence steps
			// through itself. For example, 6 fades to 0, 5 fades to 1, 4 fades to 0, and so on
			// until 1 fades to 1; at 0 the finish layer is pushed.
			if(showCount == 0)
			{
				GameUIManager.instance.pushLayer(GameFinishLayer.instance);
                m_SliderParking.gameObject.SetActive(false);
                
				return ;
			}
			if(showCount%2 == 0)
			{
				TweenAlpha ta = TweenAlpha.Begin(m_SliderParkingPre.gameObject,0.2f,0f);
				ta.eventReceiver = gameObject;
				ta.callWhenFinished = "LevelUpAnimation";
			}else
			{
				TweenAlpha ta = TweenAlpha.Begin(m_SliderParkingPre.gameObject,0.2f,1f);
				ta.eventReceiver = gameObject;
				ta.callWhenFinished = "LevelUpAnimation";
			}
			showCount --;
		}
        
        void Update()
        {                       
                if(isLevelUp)
                        return ;
        
                if (GameStateManager.instance.gameState != GameStateManager.GameState.Playing &&
                        GameStateManager.instance.gameState != GameStateManager.GameState.LevelUp)
                {                     
                        if (m_SliderParking.gameObject.activeSelf)
                                m_SliderParking.gameObject.SetActive(false);
                }
        }
}
