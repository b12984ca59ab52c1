// Stand-in for the EasyTouch asset: EasyTouch and Gesture. Add one EasyTouch to a scene; each
// Update it reads UnityEngine.Input.touches and raises the static events. Reserved areas are GUI
// rects (y from the top): a finger that starts in one never swipes or pinches.
using System.Collections.Generic;
using UnityEngine;

public class Gesture
{
	public int fingerIndex;
	public int touchCount;
	public Vector2 startPosition;
	public Vector2 position;
	public Vector2 deltaPosition;
	/// <summary>How far the two fingers of a pinch moved together or apart this frame (pixels, positive).</summary>
	public float deltaPinch;

	/// <summary>Is the finger inside rect; with guiRect, rect.y is measured from the top of the screen.</summary>
	public bool IsInRect(Rect rect, bool guiRect = false)
	{
		if (guiRect) rect = new Rect(rect.x, Screen.height - rect.y - rect.height, rect.width, rect.height);
		return rect.Contains(position);
	}
}

public class EasyTouch : MonoBehaviour
{
	public delegate void GestureHandler(Gesture gesture);

	public static event GestureHandler On_TouchStart;
	public static event GestureHandler On_TouchDown;
	public static event GestureHandler On_TouchUp;
	public static event GestureHandler On_SwipeStart;
	public static event GestureHandler On_Swipe;
	public static event GestureHandler On_SwipeEnd;
	public static event GestureHandler On_PinchIn;
	public static event GestureHandler On_PinchOut;

	/// <summary>Pixels a finger must move from its start before a swipe begins.</summary>
	public float swipeTolerance = 5f;
	public bool enabledNGuiMode;
	public List<Camera> nGUICameras = new List<Camera>();
	public int nGUILayers;

	static EasyTouch sInstance;
	static readonly List<Rect> sReservedAreas = new List<Rect>();

	class Finger
	{
		public Vector2 start;
		public bool reserved;
		public Vector2 last;
		public bool swiping;
	}

	readonly Dictionary<int, Finger> mFingers = new Dictionary<int, Finger>();
	float mPinchDistance = -1f;

	/// <summary>The scene's EasyTouch (one is made if the scene has none).</summary>
	public static EasyTouch instance
	{
		get
		{
			if (!sInstance) sInstance = new GameObject("EasyTouch").AddComponent<EasyTouch>();
			return sInstance;
		}
	}

	void OnEnable()
	{
		sInstance = this;
	}

	public static void AddReservedArea(Rect rect)
	{
		sReservedAreas.Add(rect);
	}

	public static void RemoveReservedArea(Rect rect)
	{
		sReservedAreas.Remove(rect);
	}

	static bool IsInReservedArea(Vector2 position)
	{
		Vector2 gui = new Vector2(position.x, Screen.height - position.y);
		foreach (Rect r in sReservedAreas)
		{
			if (r.Contains(gui)) return true;
		}
		return false;
	}

	static void Raise(GestureHandler handler, Gesture g)
	{
		if (handler != null) handler(g);
	}

	void End(int id, Gesture g)
	{
		if (mFingers[id].swiping) Raise(On_SwipeEnd, g);
		mFingers.Remove(id);
		Raise(On_TouchUp, g);
	}

	void Update()
	{
		Touch[] touches = Input.touches;
		int count = touches.Length;
		bool twoFingers = count == 2;
		List<int> started = new List<int>();
		foreach (Touch t in touches)
		{
			bool known = mFingers.ContainsKey(t.fingerId);
			if (!known && (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)) continue;
			if (t.phase == TouchPhase.Began || !known)
			{
				mFingers[t.fingerId] = new Finger { start = t.position, reserved = IsInReservedArea(t.position) };
				started.Add(t.fingerId);
			}
			if (mFingers[t.fingerId].reserved) twoFingers = false;
		}

		List<int> seen = new List<int>();
		foreach (Touch t in touches)
		{
			if (!mFingers.ContainsKey(t.fingerId)) continue;
			seen.Add(t.fingerId);
			Finger f = mFingers[t.fingerId];
			f.last = t.position;
			Gesture g = new Gesture { fingerIndex = t.fingerId, touchCount = count, startPosition = f.start, position = t.position, deltaPosition = t.deltaPosition };
			bool ended = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
			if (started.Contains(t.fingerId)) Raise(On_TouchStart, g);
			else if (!ended) Raise(On_TouchDown, g);

			if (!f.swiping && !ended && !f.reserved && !twoFingers && (t.position - f.start).magnitude > swipeTolerance)
			{
				f.swiping = true;
				Raise(On_SwipeStart, g);
			}
			if (f.swiping && !ended) Raise(On_Swipe, g);
			if (ended) End(t.fingerId, g);
		}
		// A finger that left the touch list without an Ended phase is lifted too.
		foreach (int id in new List<int>(mFingers.Keys))
		{
			if (!seen.Contains(id)) End(id, new Gesture { fingerIndex = id, touchCount = count, startPosition = mFingers[id].start, position = mFingers[id].last });
		}

		if (!twoFingers)
		{
			mPinchDistance = -1f;
			return;
		}
		float distance = (touches[0].position - touches[1].position).magnitude;
		float delta = mPinchDistance < 0f ? 0f : distance - mPinchDistance;
		mPinchDistance = distance;
		if (delta == 0f) return;
		Gesture pinch = new Gesture { fingerIndex = -1, touchCount = 2, position = (touches[0].position + touches[1].position) * 0.5f, deltaPinch = Mathf.Abs(delta) };
		Raise(delta < 0f ? On_PinchIn : On_PinchOut, pinch);
	}
}
