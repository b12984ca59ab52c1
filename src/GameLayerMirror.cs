/*
 * Manages the side-mirror controls. A show button on each side opens a mirror button and asks the
 * player to bring that mirror in; tapping the mirror asks for it to go out, and the player's
 * callbacks swap the buttons back when the move finishes. While the in-car view is active, the
 * update callbacks resize and move each visible mirror button and its collider to match that
 * mirror camera's rectangle. Awake fixes the UI space at 1080 units high, with a width taken from
 * the screen's aspect ratio, and those callbacks use it to turn screen fractions into UI units.
 */
using UnityEngine;

public class GameLayerMirror : MonoBehaviour
{
	private void Awake()
	{
		GameLayerMirror._instance = this;
		UIEventListener.Get(this.m_ButtonLeft.gameObject).onClick = this.OnShowLeftMirror;
		UIEventListener.Get(this.m_ButtonRight.gameObject).onClick = this.OnShowRightMirror;
		UIEventListener.Get(this.m_ButtonLeftMirror.gameObject).onClick = this.OnHideLeftMirror;
		UIEventListener.Get(this.m_ButtonRightMirror.gameObject).onClick = this.OnHideRightMirror;
		this.m_SpriteLeft = this.m_ButtonLeftMirror.GetComponentInChildren<UISprite>();
		this.m_ColliderLeft = this.m_ButtonLeftMirror.GetComponent<BoxCollider>();
		this.m_SpriteRight = this.m_ButtonRightMirror.GetComponentInChildren<UISprite>();
		this.m_ColliderRight = this.m_ButtonRightMirror.GetComponent<BoxCollider>();
		this.m_ButtonLeft.gameObject.SetActive(false);
		this.m_ButtonRight.gameObject.SetActive(false);
		this.m_ButtonLeftMirror.gameObject.SetActive(false);
		this.m_ButtonRightMirror.gameObject.SetActive(false);
		// The longer side of the camera is taken as the width in either orientation.
		Camera camera = base.transform.root.GetComponentInChildren<Camera>();
		Vector2 screenSize = Vector2.one;
		if (camera.pixelWidth > camera.pixelHeight)
		{
			screenSize.x = camera.pixelWidth;
			screenSize.y = camera.pixelHeight;
		}
		else
		{
			screenSize.x = camera.pixelHeight;
			screenSize.y = camera.pixelWidth;
		}
		// Height stays 1080 and width scales with the aspect ratio: a 1280 by 720 camera gives
		// 1080 / 720 * 1280 = 1920.
		this.m_ScreenPixel.x = this.m_ScreenPixel.y / screenSize.y * screenSize.x;
		Debug.Log("m_ScreenPixel.x = " + this.m_ScreenPixel.x);
		Debug.Log("m_ScreenPixel.y = " + this.m_ScreenPixel.y);
	}

	private void OnShowLeftMirror(GameObject obj)
	{
		Debug.Log("OnShowLeftMirror");
		this.m_ButtonLeft.gameObject.SetActive(false);
		this.m_ButtonLeftMirror.gameObject.SetActive(true);
		Player.Instance().LeftMirrorIn();
	}

	private void OnShowRightMirror(GameObject obj)
	{
		this.m_ButtonRight.gameObject.SetActive(false);
		this.m_ButtonRightMirror.gameObject.SetActive(true);
		Debug.Log("OnShowRightMirror");
		Player.Instance().RightMirrorIn();
	}

	private void OnHideLeftMirror(GameObject obj)
	{
		Debug.Log("OnHideLeftMirror");
		// The mirror button stays visible here; callback_LeftOutFinish later hides it and brings
		// back the show button.
		Player.Instance().LeftMirrorOut();
	}

	private void OnHideRightMirror(GameObject obj)
	{
		Debug.Log("OnHideRightMirror");
		Player.Instance().RightMirrorOut();
	}

	public void showMirrorUI()
	{
		this.m_ButtonLeft.gameObject.SetActive(true);
		this.m_ButtonRight.gameObject.SetActive(true);
		this.m_ButtonLeft.isEnabled = true;
		this.m_ButtonRight.isEnabled = true;
		this.m_ButtonLeftMirror.isEnabled = true;
		this.m_ButtonRightMirror.isEnabled = true;
	}

	public void hideMirrorUI()
	{
		this.m_ButtonLeft.gameObject.SetActive(false);
		this.m_ButtonRight.gameObject.SetActive(false);
		this.m_ButtonLeftMirror.gameObject.SetActive(false);
		this.m_ButtonRightMirror.gameObject.SetActive(false);
	}

	public void callback_LeftOutFinish()
	{
		this.m_ButtonLeftMirror.gameObject.SetActive(false);
		this.m_ButtonLeft.gameObject.SetActive(true);
	}

	public void callback_RightOutFinish()
	{
		this.m_ButtonRightMirror.gameObject.SetActive(false);
		this.m_ButtonRight.gameObject.SetActive(true);
	}

	private void Start()
	{
	}

	public void callback_updateLeftMirror()
	{
		// Resizing only happens in the CARIN view, and only when the player has a car-interior
		// script.
		if (Player.Instance().getFollowCameraViewState() != ViewState.CARIN)
		{
			return;
		}
		if (Player.Instance().CarIn_Script == null)
		{
			return;
		}
		if (this.m_ButtonLeftMirror.gameObject.activeSelf)
		{
			// The rect is read as fractions of the screen: its centre minus 0.5, times
			// m_ScreenPixel, gives a position measured from the UI centre. With x = 0 and width
			// 0.3 in a 1920-wide space, the button sits at (0.15 - 0.5) * 1920 = -672 and is 0.3 *
			// 1920 + 10 = 586 wide.
			Rect rect = Player.Instance().CarIn_Script.LeftCameraRect();
			this.m_SpriteLeft.width = (int)(rect.width * this.m_ScreenPixel.x) + this.mirrorOffset;
			this.m_SpriteLeft.height = (int)(rect.height * this.m_ScreenPixel.y) + this.mirrorOffset;
			this.m_ButtonLeftMirror.transform.localPosition = new Vector3((rect.x + rect.width * 0.5f - 0.5f) * this.m_ScreenPixel.x, (rect.y + rect.height * 0.5f - 0.5f) * this.m_ScreenPixel.y, 0f);
			// The collider follows the sprite so the tap area matches the drawn mirror.
			this.m_ColliderLeft.size = new Vector3(this.m_SpriteLeft.width, this.m_SpriteLeft.height, this.m_ColliderLeft.size.z);
		}
	}

	public void callback_updateRightMirror()
	{
		if (Player.Instance().getFollowCameraViewState() != ViewState.CARIN)
		{
			return;
		}
		if (Player.Instance().CarIn_Script == null)
		{
			return;
		}
		if (this.m_ButtonRightMirror.gameObject.activeSelf)
		{
			Rect rect = Player.Instance().CarIn_Script.RightCameraRect();
			this.m_SpriteRight.width = (int)(rect.width * this.m_ScreenPixel.x) + this.mirrorOffset;
			this.m_SpriteRight.height = (int)(rect.height * this.m_ScreenPixel.y) + this.mirrorOffset;
			this.m_ButtonRightMirror.transform.localPosition = new Vector3((rect.x + rect.width * 0.5f - 0.5f) * this.m_ScreenPixel.x, (rect.y + rect.height * 0.5f - 0.5f) * this.m_ScreenPixel.y, 0f);
			this.m_ColliderRight.size = new Vector3(this.m_SpriteRight.width, this.m_SpriteRight.height, this.m_ColliderRight.size.z);
		}
	}

	public UIButton m_ButtonLeft;

	public UIButton m_ButtonRight;

	public UIButton m_ButtonLeftMirror;

	public UIButton m_ButtonRightMirror;

	private UISprite m_SpriteLeft;

	private UISprite m_SpriteRight;

	private BoxCollider m_ColliderLeft;

	private BoxCollider m_ColliderRight;

	private Vector2 m_ScreenPixel = new Vector2(1920f, 1080f);

	private static GameLayerMirror _instance;

	/// <summary>
	/// Extra UI units added to each mirror sprite's width and height.
	/// </summary>
	private int mirrorOffset = 10;

	public static GameLayerMirror instance
	{
		get
		{
			return GameLayerMirror._instance;
		}
	}
}
