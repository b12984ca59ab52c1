/*
 * Level-select screen that builds two pages of five LevelButton tiles under a grid object and lays
 * the pages side by side, one panel width apart. Paging is done by a SpringPanel on the scroll
 * view. The previous and next buttons move the page index, and Update also re-derives it each
 * frame from the spring's target, keeping the arrow buttons hidden at the first and last page.
 * initLayer resets to the first page and repaints every tile. layerEnabled repaints again and
 * makes the arrows visible once the layer has slid on screen.
 */
using UnityEngine;
using System;
using System.Collections;

public class LevelLayer : MainLayerBase 
{
	public UIButton m_ButtonPre;
	public UIButton m_ButtonNext;
	int m_PageNum;
	int m_PageIndex;
	int m_PageWidth;
	public UIScrollView m_UIScrollView;
	public GameObject m_GridObj;
	public GameObject m_PrefabOfLevel;
	private SpringPanel m_SpringPanel;
	public GameObject m_Obj_EN;
	public GameObject m_Obj_CN;

	/// <summary>
	/// One ArrayList of LevelButton per page, in page order; it is filled in Start and walked by
	/// initLayer and updateAllLevels.
	/// </summary>
	ArrayList m_PageArray = new ArrayList();
	private const int LevelInPage = 5;

    public GameObject m_GameRecommend;
	private static LevelLayer _instance;
	public static LevelLayer  instance
	{
		get { return _instance; }
	}
	private void Awake()
	{
		_instance = this;
		m_Obj_EN.SetActive(false);
		m_Obj_CN.SetActive(true);
		UIEventListener.Get(m_ButtonPre.gameObject).onClick = OnPrePage;
		UIEventListener.Get(m_ButtonNext.gameObject).onClick = OnNextPage;
		// Page width is the scroll panel's clip width; page offsets, tile spacing and the grid
		// cell width are all derived from it.
		m_PageWidth = (int)m_UIScrollView.GetComponent<UIPanel>().finalClipRegion.z;
		Debug.Log("m_PageWidth = " + m_PageWidth);
	}

	// Use this for initialization
	void Start () 
	{
		UIGrid grid = m_GridObj.gameObject.GetComponent<UIGrid>();
		// Any grid already on the object is removed before the pages are added, and a new one is
		// added afterwards with cellWidth set to the page width.
		if (grid)
		{
			DestroyObject(grid);
		}
		m_PageIndex = 0;
		m_PageNum = 2;

		for (int i = 0; i < m_PageNum; i++)
		{
			GameObject page = new GameObject();
			page.transform.parent = m_GridObj.transform;
			page.name = i + "-page";
			ArrayList levels = new ArrayList();
			
			page.transform.localScale = Vector3.one;
			page.transform.localPosition = Vector3.zero;
			for (int j = 0; j < LevelInPage; j++)
			{
				// Level index runs on across pages: page 1, slot 3 gives 5*1+3 = 8.
				int index = LevelInPage*i+j;
				GameObject obj = Instantiate(m_PrefabOfLevel) as GameObject;
				obj.SetActive(true);
				obj.name = index.ToString("d2") + "-AButton";
				obj.transform.parent = page.transform;
				obj.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
				// Five slots centred on the page: with a page width of 1000, j from 0 to 4 gives x
				// of -400, -200, 0, 200 and 400.
				obj.transform.localPosition = new Vector3((j - 2)*(m_PageWidth/5f), 0, 0);
				LevelButton lb = obj.GetComponent<LevelButton>();
				lb.init(index);
				levels.Add(lb);
			}
			
			m_PageArray.Add(levels);
		}
		grid = m_GridObj.gameObject.AddComponent<UIGrid>();
		grid.cellWidth = m_PageWidth;

	}
	
	// Update is called once per frame
	void Update () 
	{
		// Does nothing while the layer sits off to the right, where MainUIManager parks layers
		// that are not shown.
		if (transform.localPosition.x > 500)
		{
			return;
		}
		
		if (m_SpringPanel == null)
		{
			m_SpringPanel = m_UIScrollView.GetComponent<SpringPanel>();
		}
		if (m_SpringPanel != null && m_SpringPanel.enabled)
		{
			// The spring target for page n is -pageWidth*n, so a target x of -1000 with width 1000
			// gives page 1; integer division truncates a target that lies between pages.
			m_PageIndex = -(int)m_SpringPanel.target.x / m_PageWidth;
			if (m_PageIndex == 0)
			{
				if (m_ButtonPre.gameObject.activeSelf)
				{
					m_ButtonPre.gameObject.SetActive(false);
				}
			}
			else
			{
				if (! m_ButtonPre.gameObject.activeSelf)
				{
					m_ButtonPre.gameObject.SetActive(false);
					m_ButtonPre.gameObject.SetActive(true);
				}
			}
			
			if (m_PageIndex == (m_PageNum - 1))
			{
				if (m_ButtonNext.gameObject.activeSelf)
				{
					m_ButtonNext.gameObject.SetActive(false);
				}
			}
			else
			{
				if (! m_ButtonNext.gameObject.activeSelf)
				{
					m_ButtonNext.gameObject.SetActive(false);
					m_ButtonNext.gameObject.SetActive(true);
				}
			}
		}
		
	}

	public override void initLayer ()
	{
		m_ButtonPre.gameObject.GetComponent<BoxCollider>().enabled = true;
		m_ButtonNext.gameObject.GetComponent<BoxCollider>().enabled = true;
		
		m_PageIndex = 0;
		m_ButtonPre.gameObject.SetActive(false);
		m_ButtonNext.gameObject.SetActive(true);
		m_UIScrollView.ResetPosition();
		SpringPanel sp = m_UIScrollView.GetComponent<SpringPanel>();
		if (! sp)
		{
			sp = m_UIScrollView.gameObject.AddComponent<SpringPanel>();
		}
		// Targets page 0, so the scroll view springs back to the first page each time the layer is
		// entered.
		sp.target = new Vector3(-m_PageWidth*m_PageIndex, 0, 0);
		sp.enabled = true;
		
		for (int i = 0; i < m_PageArray.Count; i++)
		{
			ArrayList levels = (ArrayList)m_PageArray[i];
			for (int j = 0; j < levels.Count; j++)
			{
				((LevelButton)levels[j]).updateLevelButton();
			}
		}
		
		// Arrows are drawn clear while the layer slides in; layerEnabled restores white once the
		// layer is in place.
		m_ButtonNext.defaultColor = Color.clear;
		m_ButtonPre.defaultColor = Color.clear;

		updateGameRecommend ();
	}

	public void updateGameRecommend()
	{       
	}
	
	/// <summary>
	/// Raises the page pre event.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnPrePage(GameObject obj)
	{
		// Stops at the first page; otherwise it steps back, shows each arrow only if another page
		// exists in that direction, and springs to the new page.
		if (m_PageIndex == 0)
		{
			return ;
		}
		
		m_PageIndex--;
		m_ButtonPre.gameObject.SetActive(m_PageIndex == 0?false:true);
		m_ButtonNext.gameObject.SetActive(m_PageIndex == m_PageNum - 1?false:true);
		updatePage();
	}
	
	/// <summary>
	/// Raises the page next event.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnNextPage(GameObject obj)
	{
		if (m_PageIndex == m_PageNum - 1)
		{
			return ;
		}
		
		m_PageIndex++;

		m_ButtonPre.gameObject.SetActive(m_PageIndex == 0 ? false : true);
		m_ButtonNext.gameObject.SetActive(m_PageIndex == m_PageNum - 1 ? false : true);
		updatePage();
	}
	
	/// <summary>
	/// Updates the page.
	/// </summary>
	private void updatePage()
	{
		// Reuses the scroll view's SpringPanel or adds one, then aims it at the current page's
		// offset; enabling it starts the motion that Update reads back into the page index.
		if (m_SpringPanel == null)
		{
			m_SpringPanel = m_UIScrollView.GetComponent<SpringPanel>();
		}
		if (m_SpringPanel == null)
		{
			m_SpringPanel = m_UIScrollView.gameObject.AddComponent<SpringPanel>();
		}
		if (m_SpringPanel != null)
		{
			m_SpringPanel.target = new Vector3(-m_PageWidth*m_PageIndex, 0, 0);
			m_SpringPanel.enabled = true;
		}
	}

	public void updateAllLevels()
	{
		for (int i = 0; i < m_PageArray.Count; i++)
		{
			ArrayList levels = (ArrayList)m_PageArray[i];
			for (int j = 0; j < levels.Count; j++)
			{
				((LevelButton)levels[j]).updateLevelButton();
			}
		}
	}

	public override void layerEnabled (bool enable)
	{
		Debug.Log("enabled = " + enabled);
		// Called by MainLayerBase when a slide ends; only when enabling with the layer on screen
		// does it make the arrows visible and repaint all tiles from save data.
		if (enable)
		{
			if(gameObject.transform.localPosition.x < 500)
			{
				m_ButtonNext.defaultColor = Color.white;
				m_ButtonPre.defaultColor = Color.white;
                updateAllLevels ();
			}
		}
	}
}
