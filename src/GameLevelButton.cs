/*
 * Shows one level-select button for a zero-based level index, reading that level's saved state for
 * the current game mode and car mode. init stores the index and calls updateLevelButton, which
 * switches between the locked, unlocked and passed looks. A click on a locked level opens the
 * unlock layer. Any other click logs analytics for the level just played and loads the chosen
 * level's scene.
 */
using UnityEngine;
using XQPlugins;

public class GameLevelButton : MonoBehaviour {
        private const string LOCK = "LockBG";
        private const string UNLOCK = "UnLockBG";

        public UISprite m_SpriteNum;
        public UISprite m_SpriteLock;
        public UISprite m_SpriteFree;

        public UIButton m_Button;
        public UISprite[] m_Stars;
        
        public UILabel m_LabelScore;
        public UILabel m_LabelTime;
        
        private int m_Index;
        
        public void init(int level)
        {
                m_Index = level;
                
                // Sprite names are one-based, so index 0 shows the sprite named "1".
                m_SpriteNum.spriteName = (m_Index + 1).ToString();
                
                updateLevelButton();
        }
        
        public void updateLevelButton()
        {
                GameSave.LevelData ld = GameSave.instance.getLevelData(GameConfig.GameMode, GameConfig.CarMode, m_Index);
                if (ld.nLevelState == GameSave.LevelState.Lock)
                {
                        // Locked levels stay enabled so that OnClick can still open the unlock
                        // layer for them.
                        m_Button.isEnabled = true;

                        m_SpriteFree.enabled = true;
                        m_SpriteNum.enabled = true;
                        m_SpriteLock.enabled = true;
                        for (int i = 0;i < m_Stars.Length; i++)
                        {
                                m_Stars[i].enabled = false;
                        }

                        m_Button.normalSprite = LOCK;

                        m_LabelScore.enabled = false;
                        m_LabelTime.enabled = false;
                }
                else
                {
                        m_Button.normalSprite = UNLOCK;

                        m_Button.isEnabled = true;
                        m_SpriteNum.enabled = true;
                        m_SpriteLock.enabled = false;
                        m_SpriteFree.enabled = false;

                        // Only passed levels show score, time and stars. The first nStar star
                        // sprites are enabled: nStar 2 with three sprites shows two, and any value
                        // at or above the array length shows all of them.
                        if (ld.nLevelState == GameSave.LevelState.Pass)
                        {
                                m_LabelScore.enabled = true;
                                m_LabelTime.enabled = true;
                                m_LabelTime.text = GameTools.timeToString(ld.nUsedTime);
                                m_LabelScore.text = GameTools.scoreToString(ld.nScore);

                                for (int i = 0;i < m_Stars.Length; i++)
                                {
                                        if (i < ld.nStar)
                                        {
                                                m_Stars[i].enabled = true;
                                        }
                                        else
                                        {
                                                m_Stars[i].enabled = false;
                                        }
                                }
                        }
                        else
                        {
                                m_LabelScore.enabled = false;
                                m_LabelTime.enabled = false;

                                for (int i = 0;i < m_Stars.Length; i++)
                                {
                                        m_Stars[i].enabled = false;
                                }
                        }
                }
        }
        
        private void OnClick()
        {
                // The lock state is read from save again at click time rather than taken from the
                // current look, so a level unlocked after the last refresh loads directly.
                if(GameSave.instance.getLevelData(GameConfig.GameMode, GameConfig.CarMode, m_Index).nLevelState == GameSave.LevelState.Lock)
                {
                        GameUnLockLayer.instance.unLockLevel = m_Index;
                        GameUIManager.instance.pushLayer(GameUnLockLayer.instance);
                        
                        return ;
                }
                
                // GameConfig.Level still holds the level just played at this point. A LevelUp
                // state logs it as finished and any other state logs it as failed, before the line
                // below overwrites Level.
                if (GameStateManager.instance.gameState == GameStateManager.GameState.LevelUp)
                {
                        XQUmengStatistics.instance.GameAnalytics_FinishLevel(GameConfig.GameMode, GameConfig.CarMode, GameConfig.Level);
                }
                else
                {
                        XQUmengStatistics.instance.GameAnalytics_FailLevel(GameConfig.GameMode, GameConfig.CarMode, GameConfig.Level);
                }
                GameConfig.Level = m_Index;

                // The scene name depends on both the current car mode and the new index.
                string str = SceneName.LevelName(GameConfig.CarMode, m_Index);
                Debug.Log("str = " + str);
                GameTools.LoadLevel(str);
        }
        
        private void OnFree(GameObject obj)
        {
                
        }
}
