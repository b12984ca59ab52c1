/*
 * Level-select popup that lays out two pages of five GameLevelButton items side by side inside a
 * scroll view and moves between pages with a SpringPanel. Start builds the pages once. initLayer
 * jumps to the page holding GameConfig.Level. The arrow handlers and Update keep m_PageIndex and
 * the arrows' visibility in step with the spring's target. LayerToCenterFinish refreshes every
 * button from save through the per-page lists in m_PageArray.
 */
using UnityEngine;
using System.Collections;

public class GameLevelLayer : GamePopUpBase {
        public UIButton m_ButtonPre;
        public UIButton m_ButtonNext;
        public UIButton m_ButtonClose;

        
        private int m_PageNum;
        private int m_PageIndex;
        private int m_PageWidth;
        
        public UIScrollView m_UIScrollView;
        public GameObject m_GridObj;
        public GameObject m_PrefabOfLevel;

        /// <summary>
        /// Holds one ArrayList per page, each containing that page's GameLevelButton components in
        /// slot order.
        /// </summary>
        private System.Collections.ArrayList m_PageArray = new System.Collections.ArrayList();

        private SpringPanel m_SpringPanel;
        
        /// <summary>
        /// With m_PageNum set to 2 in Start, the layer shows ten levels, indices 0 to 9.
        /// </summary>
        private const int LevelInPage = 5;

        private static GameLevelLayer _instance;
        
        public static GameLevelLayer instance
        {
                get 
                {
                        return _instance;
                }
        }
        
        void Awake()
        {
                _instance = this;
                
                UIEventListener.Get(m_ButtonPre.gameObject).onClick = OnPrePage;
                UIEventListener.Get(m_ButtonNext.gameObject).onClick = OnNextPage;
                
                UIEventListener.Get(m_ButtonClose.gameObject).onClick = OnClose;
                
                // The clip region's width (z of finalClipRegion) sets both the slot spacing and
                // the scroll step for one page.
                m_PageWidth = (int)m_UIScrollView.GetComponent<UIPanel>().finalClipRegion.z;
                Debug.Log("m_PageWidth = " + m_PageWidth);
        }
        
        void Start()
        {
                m_ButtonPre.gameObject.SetActive(false);
                m_ButtonNext.gameObject.SetActive(false);

                // Any existing UIGrid is destroyed before the pages are built. A new one is added
                // afterwards with cellWidth equal to one page width, so pages sit one clip width
                // apart.
                UIGrid ug = m_GridObj.gameObject.GetComponent<UIGrid>();
                if (ug)
                {
                        DestroyObject(ug);
                }

                m_PageIndex = 0;
                m_PageNum = 2;
                for (int i = 0; i < m_PageNum; i++)
                {
                        GameObject obj = new GameObject();
                        obj.transform.parent = m_GridObj.transform;
                        obj.name = i + "-page";

                        System.Collections.ArrayList alist = new System.Collections.ArrayList();
                        
                        obj.transform.localScale = Vector3.one;
                        obj.transform.localPosition = Vector3.zero;

                        for (int j = 0; j < LevelInPage; j++)
                        {
                                // The level index is page times five plus slot; page 1, slot 3
                                // gives level 8.
                                int level = LevelInPage * i + j;
                                GameObject item = Instantiate(m_PrefabOfLevel) as GameObject;
                                item.SetActive(true);
                                item.name = level.ToString("d2") + "-AButton";
                                item.transform.parent = obj.transform;
                                item.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                                // This centres five slots on the page: with a width of 1000, x is
                                // -400, -200, 0, 200 and 400.
                                item.transform.localPosition = new Vector3((j - 2) * (m_PageWidth / 5f), 0, 0);
                                GameLevelButton b = item.GetComponent<GameLevelButton>();
                                b.init(level);
                                alist.Add(b);
                        }

                        m_PageArray.Add(alist);
                }

                ug = m_GridObj.gameObject.AddComponent<UIGrid>();
                ug.cellWidth = m_PageWidth;
        }
        
        void Update()
        {
                // While the layer sits more than 500 units to the right, the arrow upkeep below is
                // skipped.
                if (this.transform.localPosition.x > 500f)
                        return ;
                
                if(m_SpringPanel == null)
                {
                        m_SpringPanel = m_UIScrollView.GetComponent<SpringPanel>();
                }
                
                if (m_SpringPanel != null && m_SpringPanel.enabled)
                {
                        // The page comes from the spring's target rather than the current
                        // position. A target x of -1000 with width 1000 gives page 1, and integer
                        // division truncates, so -1500 also gives page 1.
                        m_PageIndex = -(int)m_SpringPanel.target.x / m_PageWidth;

                        if (m_PageIndex == 0)
                        {
                                if (m_ButtonPre.gameObject.activeSelf)
                                {
                                        m_ButtonPre.gameObject.SetActive(false);
                                        // Hidden arrows are given a clear default colour and shown
                                        // arrows a white one.
                                        m_ButtonPre.defaultColor = Color.clear;
                                }
                        }
                        else
                        {
                                if (!m_ButtonPre.gameObject.activeSelf)
                                {
                                        m_ButtonPre.gameObject.SetActive(true);
                                        m_ButtonPre.defaultColor = Color.white;
                                }
                        }
            
                        if (m_PageIndex == m_PageNum - 1)
                        {
                                if (m_ButtonNext.gameObject.activeSelf)
                                {
                                        m_ButtonNext.gameObject.SetActive(false);
                                        m_ButtonNext.defaultColor = Color.clear;
                                }
                        }
                        else
                        {
                                if (!m_ButtonNext.gameObject.activeSelf)
                                {
                                        m_ButtonNext.gameObject.SetActive(true);
                                        m_ButtonNext.defaultColor = Color.white;
                                }
                        }
                }
        }
        
        public override void initLayer()
        {
                // Opens on the page holding the current level, so level 7 gives 7 / 5 = page 1.
                m_PageIndex = GameConfig.Level / LevelInPage;
                if (m_PageIndex == 0)
                {
                        if (m_ButtonPre.gameObject.activeSelf)
                        {
                                m_ButtonPre.gameObject.SetActive(false);
                        }
                }
                else
                {
                        if (!m_ButtonPre.gameObject.activeSelf)
                        {
                                m_ButtonPre.gameObject.SetActive(true);                                
                        }
                }
                
                if (m_PageIndex == m_PageNum - 1)
                {
                        if (m_ButtonNext.gameObject.activeSelf)
                        {
                                m_ButtonNext.gameObject.SetActive(false);
                        }
                }
                else
                {
                        if (!m_ButtonNext.gameObject.activeSelf)
                        {
                                m_ButtonNext.gameObject.SetActive(true);
                        }
                }
                
                // Both arrows stay clear while the layer slides in; LayerToCenterFinish turns them
                // white.
                m_ButtonNext.defaultColor = Color.clear;
                m_ButtonPre.defaultColor = Color.clear;
                
                // ResetPosition followed by MoveRelative jumps the view straight to the page. The
                // spring gets the same target, so it has no distance to travel, and Update can
                // read the page from that target.
                m_UIScrollView.ResetPosition();
                m_UIScrollView.MoveRelative(new Vector3(- m_PageWidth * m_PageIndex,0,0));
                SpringPanel sp = m_UIScrollView.GetComponent<SpringPanel>();
                if (!sp)
                {
                        sp = m_UIScrollView.gameObject.AddComponent<SpringPanel>();
                }
                sp.target = new Vector3(-m_PageWidth * m_PageIndex,0,0);
                sp.enabled = true;
        }
        
        private void OnClose(GameObject obj)
        {
                GameUIManager.instance.popLayer();
        }
        
        private void OnPrePage(GameObject obj)
        {
                // This guard keeps the index within 0 to m_PageNum - 1; OnNextPage has the
                // matching guard at the last page.
                if (m_PageIndex == 0)
                {
                        return ;
                }
                
                m_PageIndex --;

                m_ButtonPre.gameObject.SetActive(!(m_PageIndex == 0));
                m_ButtonNext.gameObject.SetActive(!(m_PageIndex == m_PageNum - 1));
                // After leaving the last page the Next arrow is shown again, so it is set to
                // white. OnNextPage does the same for the Pre arrow.
                m_ButtonNext.defaultColor = Color.white;

                updatePage();
        }
        
        private void OnNextPage(GameObject obj)
        {
                if (m_PageIndex == m_PageNum - 1)
                {
                        return ;
                }
                
                m_PageIndex ++;

                m_ButtonPre.gameObject.SetActive(!(m_PageIndex == 0));
                m_ButtonNext.gameObject.SetActive(!(m_PageIndex == m_PageNum - 1));
                m_ButtonPre.defaultColor = Color.white;

                updatePage();
        }
        
        private void updatePage()
        {
                // Gets the SpringPanel, or adds one if missing, then points it at the page. The
                // spring animates the scroll, and Update derives the page from the same target.
                if(m_SpringPanel == null)
                {
                        m_SpringPanel = m_UIScrollView.GetComponent<SpringPanel>();
                }

                if (m_SpringPanel == null)
                {
                        m_SpringPanel = m_UIScrollView.gameObject.AddComponent<SpringPanel>(); 
                }
                
                if (m_SpringPanel != null)
                {
                        m_SpringPanel.target = new Vector3(-m_PageWidth * m_PageIndex,0,0);
                        m_SpringPanel.enabled = true;
                }
        }

        public void updateAllLevels()
        {
                // Walks every page list and rereads each button's saved state. The list holds the
                // buttons in page-then-slot order.
                for (int i = 0;i < m_PageArray.Count; i++)
                {
                        System.Collections.ArrayList alist = (System.Collections.ArrayList)m_PageArray[i];

                        for (int j = 0;j < alist.Count; j++)
                        {
                                ((GameLevelButton)alist[j]).updateLevelButton();
                        }
                }
        }

        public override void LayerToCenterFinish()
        {
        	m_ButtonNext.defaultColor = Color.white;
        	m_ButtonPre.defaultColor = Color.white;
        	
                updateAllLevels();
        }
        public override void LayerToUpperFinish()
        {
        }
}
