// Stand-in for the NGUI asset: UIScrollView, SpringPanel, UIGrid and UIDragScrollView. Scrolling
// moves the panel object's localPosition and shifts the panel's clipOffset the other way.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	Vector3 mStart;
	bool mInit;

	void Awake()
	{
		Init();
	}

	void Init()
	{
		if (mInit) return;
		mInit = true;
		mStart = transform.localPosition;
	}

	/// <summary>Moves the content by relative, keeping the clip region where it is on screen.</summary>
	public void MoveRelative(Vector3 relative)
	{
		Init();
		transform.localPosition += relative;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - relative.x, panel.clipOffset.y - relative.y);
	}

	/// <summary>Back to the start of the content (where the view was at first); stops a spring.</summary>
	public void ResetPosition()
	{
		Init();
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
		MoveRelative(mStart - transform.localPosition);
	}
}

/// <summary>Springs its object's localPosition toward target on unscaled time, then turns itself off.</summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		float dt = Mathf.Min(Time.unscaledDeltaTime, 1f);
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - (float)System.Math.Exp(-strength * dt));
		bool arrived = (after - target).sqrMagnitude < 0.01f;
		if (arrived) after = target;
		transform.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - (after.x - before.x), panel.clipOffset.y - (after.y - before.y));
		if (!arrived) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

/// <summary>Lays its active children out in a row (cellWidth apart) or a column (cellHeight apart, downward).</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		int index = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * index, 0f, z) : new Vector3(0f, -cellHeight * index, z);
			index++;
		}
	}
}

/// <summary>Marks an object whose drags scroll the view (its collider is what the game switches).</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
