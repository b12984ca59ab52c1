// Stand-in for the NGUI asset: UIEventListener, UIButton, UIImageButton, UISlider and EventDelegate.
// A click is the message OnClick (a press OnPress(bool)) that the host sends to the object.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>Turns the OnClick / OnPress messages that reach its object into delegate calls.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	bool isColliderEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
	}

	void OnClick()
	{
		if (isColliderEnabled && onClick != null) onClick(gameObject);
	}

	void OnPress(bool isPressed)
	{
		if (isColliderEnabled && onPress != null) onPress(gameObject, isPressed);
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

/// <summary>
/// A button: isEnabled is its collider's enabled flag; the look (colour, normal sprite) goes to
/// the widget on tweenTarget (default: its own object).
/// </summary>
public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	Color mDefaultColor = Color.white;
	string mNormalSprite;
	bool mInit;

	UIWidget widget
	{
		get { return (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>(); }
	}

	void Init()
	{
		if (mInit) return;
		mInit = true;
		UIWidget w = widget;
		if (w != null) mDefaultColor = w.color;
		UISprite s = w as UISprite;
		if (mNormalSprite == null && s != null) mNormalSprite = s.spriteName;
	}

	public bool isEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			return c != null && c.enabled;
		}
		set
		{
			Init();
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			UIWidget w = widget;
			if (w != null) w.color = value ? mDefaultColor : disabledColor;
		}
	}

	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set
		{
			Init();
			mDefaultColor = value;
			UIWidget w = widget;
			if (w != null && isEnabled) w.color = value;
		}
	}

	public string normalSprite
	{
		get { Init(); return mNormalSprite ?? ""; }
		set
		{
			Init();
			mNormalSprite = value;
			UISprite s = widget as UISprite;
			if (s != null) s.spriteName = value;
		}
	}
}

/// <summary>A button that swaps the sprite of target by state (normal, pressed, disabled).</summary>
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite = "";
	public string hoverSprite = "";
	public string pressedSprite = "";
	public string disabledSprite = "";

	void Awake()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
	}

	public bool isEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			return c != null && c.enabled;
		}
		set
		{
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			SetSprite(value ? normalSprite : disabledSprite);
		}
	}

	void OnPress(bool pressed)
	{
		if (isEnabled) SetSprite(pressed ? pressedSprite : normalSprite);
	}

	void SetSprite(string sprite)
	{
		if (target == null) Awake();
		if (target != null && !string.IsNullOrEmpty(sprite)) target.spriteName = sprite;
	}
}

/// <summary>A call registered on a widget event: a delegate, or a method of a script by name.</summary>
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return;
		}
		if (target == null || string.IsNullOrEmpty(methodName)) return;
		MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (m != null) m.Invoke(target, null);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}

	public static void Add(List<EventDelegate> list, Callback call)
	{
		list.Add(new EventDelegate(call));
	}
}

/// <summary>A slider: setting value (0..1) to a new value calls everything in onChange.</summary>
public class UISlider : MonoBehaviour
{
	public static UISlider current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			UISlider before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}
}
