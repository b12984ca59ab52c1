/*
 * Shows a circular countdown that lasts five seconds of Playing-state time after startProtection,
 * with IsInProtection true throughout. The fill shrinks from 1 to 0, and then the object hides
 * itself and clears the flag. Time only advances in the Playing state, so pauses stretch the
 * protection.
 */
using UnityEngine;

public class GameLayerProtection : MonoBehaviour {
        public UISprite m_SpriteRound;
        
        private bool m_isInProtection = false;
        
        public bool IsInProtection
        {
                get{ return m_isInProtection;}
                set{ m_isInProtection = value;}
        }
        
        private float m_curTime = 0f;
        
        private const float TIMECOUNT = 5f;

        void Awake()
        {
                gameObject.SetActive(false);
        }
        
        public void startProtection()
        {
                gameObject.SetActive(true);
                
                m_SpriteRound.fillAmount = 1f;
                m_curTime = 0f;
                m_isInProtection = true;
        }
        
        void Update()
        {
                if (GameStateManager.instance.gameState == GameStateManager.GameState.Playing)
                {
                        m_curTime += Time.deltaTime;
                        
                        if (m_curTime >= TIMECOUNT)
                        {
                                // Clamping makes the final fill exactly 0 rather than negative.
                                // That fill is still written in this frame, because the rest of
                                // Update runs after SetActive(false).
                                m_curTime = TIMECOUNT;
                                
                                gameObject.SetActive(false);
                                
                                m_isInProtection = false;
                        }
                        
                        m_SpriteRound.fillAmount = 1f - m_curTime / TIMECOUNT;
                }
        }
}
