/*
 * Runs a three-page help popup built on a scroll view whose SpringPanel slides to page k at x =
 * -1320 * k. Pages change in two ways: the Pre and Next buttons set m_PageIndex and retarget the
 * spring through updatePage, and Update reads the index back from the spring target while the
 * spring is active. Both paths keep the arrows in step, with Pre hidden on page 0 and Next hidden
 * on page 2.
 */
using UnityEngine;

public class GameHelpLayer : GamePopUpBase
{
	private void Awake()
	{
		GameHelpLayer._instance = this;
		UIEventListener.Get(this.m_ButtonClose.gameObject).onClick = this.OnClose;
		UIEventListener.Get(this.m_ButtonPre.gameObject).onClick = this.OnPrePage;
		UIEventListener.Get(this.m_ButtonNext.gameObject).onClick = this.OnNextPage;
		this.m_ButtonNext.gameObject.SetActive(false);
		this.m_ButtonPre.gameObject.SetActive(false);
	}

	private void OnClose(GameObject obj)
	{
		GameUIManager.instance.popLayer();
	}

	private void Update()
	{
		// Nothing is tracked while the layer sits more than 500 units to the right of its parent.
		if (base.transform.localPosition.x > 500f)
		{
			return;
		}
		if (this.m_SpringPanel == null)
		{
			this.m_SpringPanel = this.m_UIScrollView.GetComponent<SpringPanel>();
		}
		if (this.m_SpringPanel != null && this.m_SpringPanel.enabled)
		{
			// The cast binds before the division, so a target of -2640 gives 2640 / 1320 = 2.
			this.m_PageIndex = -(int)this.m_SpringPanel.target.x / m_PageWidth;
			if (this.m_PageIndex == 0)
			{
				if (this.m_ButtonPre.gameObject.activeSelf)
				{
					this.m_ButtonPre.gameObject.SetActive(false);
				}
			}
			else if (!this.m_ButtonPre.gameObject.activeSelf)
			{
				this.m_ButtonPre.gameObject.SetActive(true);
			}
			if (this.m_PageIndex == 2)
			{
				if (this.m_ButtonNext.gameObject.activeSelf)
				{
					this.m_ButtonNext.gameObject.SetActive(false);
				}
			}
			else if (!this.m_ButtonNext.gameObject.activeSelf)
			{
				this.m_ButtonNext.gameObject.SetActive(true);
			}
		}
	}

	public override void initLayer()
	{
		this.m_PageIndex = 0;
		this.m_ButtonPre.gameObject.SetActive(false);
		this.m_ButtonNext.gameObject.SetActive(true);
		// Each showing starts at page 0. The SpringPanel is added when missing so that Update and
		// updatePage can find it.
		this.m_UIScrollView.ResetPosition();
		SpringPanel springPanel = this.m_UIScrollView.GetComponent<SpringPanel>();
		if (!springPanel)
		{
			springPanel = this.m_UIScrollView.gameObject.AddComponent<SpringPanel>();
		}
		springPanel.target = new Vector3(-m_PageWidth * this.m_PageIndex, 0f, 0f);
		springPanel.enabled = true;
	}

	private void OnPrePage(GameObject obj)
	{
		// Page bounds are 0 to 2, and presses beyond them are ignored.
		if (this.m_PageIndex == 0)
		{
			return;
		}
		this.m_PageIndex--;
		this.m_ButtonPre.gameObject.SetActive(this.m_PageIndex != 0);
		this.m_ButtonNext.gameObject.SetActive(this.m_PageIndex != 2);
		this.updatePage();
	}

	private void OnNextPage(GameObject obj)
	{
		if (this.m_PageIndex == 2)
		{
			return;
		}
		this.m_PageIndex++;
		this.m_ButtonPre.gameObject.SetActive(this.m_PageIndex != 0);
		this.m_ButtonNext.gameObject.SetActive(this.m_PageIndex != 2);
		this.updatePage();
	}

	private void updatePage()
	{
		if (this.m_SpringPanel == null)
		{
			this.m_SpringPanel = this.m_UIScrollView.GetComponent<SpringPanel>();
		}
		if (this.m_SpringPanel == null)
		{
			this.m_SpringPanel = this.m_UIScrollView.gameObject.AddComponent<SpringPanel>();
		}
		if (this.m_SpringPanel != null)
		{
			this.m_SpringPanel.target = new Vector3(-m_PageWidth * this.m_PageIndex, 0f, 0f);
			this.m_SpringPanel.enabled = true;
		}
	}

	public override void LayerToCenterFinish()
	{
	}

	public override void LayerToUpperFinish()
	{
		// Both arrows are hidden here; initLayer shows Next again.
		this.m_ButtonNext.gameObject.SetActive(false);
		this.m_ButtonPre.gameObject.SetActive(false);
	}

	public UIButton m_ButtonClose;

	public UIButton m_ButtonPre;

	public UIButton m_ButtonNext;

	private const int m_PageWidth = 1320;

	private const int m_PageNum = 3;

	private int m_PageIndex;

	public UIScrollView m_UIScrollView;

	/// <summary>
	/// Cached lazily by Update and updatePage, and null until one of them finds or adds the
	/// component.
	/// </summary>
	private SpringPanel m_SpringPanel;

	private static GameHelpLayer _instance;

	public static GameHelpLayer instance
	{
		get
		{
			return GameHelpLayer._instance;
		}
	}
}
