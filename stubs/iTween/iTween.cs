// Stand-in for the iTween asset: iTween.MoveTo (along "path" or to "position"), Hash, CameraFadeAdd
// and CameraFadeTo. A tween is an iTween component on the moving object; at the end it sends
// "oncomplete" to "oncompletetarget" (default: the moved object) with SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	static GameObject cameraFade;

	Hashtable mArgs = new Hashtable();
	bool mFade;
	bool mStarted;
	float mDelay;
	float mTime = 1f;
	float mRun;
	float mFadeFrom;
	float mFadeTo;
	Vector3[] mPoints;

	/// <summary>Pairs of key, value into a table (keys in lower case).</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			string key = args[i] as string;
			table[key != null ? key.ToLowerInvariant() : args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>
	/// Moves target along "path" (Vector3[] or Transform[], a Catmull-Rom curve through the points)
	/// or to "position" (Vector3 or Transform) in "time" seconds (or at "speed"), after "delay";
	/// "easetype" linear or else ease-out; "looktarget" / "orienttopath" turn it; "islocal" moves
	/// localPosition; "ignoretimescale" runs on unscaled time.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Stop(target, false);
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(args);
	}

	/// <summary>Makes the full-screen fade object "iTween Camera Fade" (transparent at first).</summary>
	public static GameObject CameraFadeAdd(Texture2D texture, int depth = 999999)
	{
		if (cameraFade) return null;
		cameraFade = new GameObject("iTween Camera Fade");
		iTweenCameraFade fade = cameraFade.AddComponent<iTweenCameraFade>();
		fade.texture = texture;
		fade.depth = depth;
		return cameraFade;
	}

	/// <summary>Fades the camera fade object to amount (0 clear .. 1 opaque) over time seconds.</summary>
	public static void CameraFadeTo(float amount, float time)
	{
		if (!cameraFade) return;
		Stop(cameraFade, true);
		iTween tween = cameraFade.AddComponent<iTween>();
		tween.Setup(Hash("time", time));
		tween.mFade = true;
		tween.mFadeTo = amount;
	}

	static void Stop(GameObject go, bool fade)
	{
		foreach (iTween old in go.GetComponents<iTween>())
		{
			if (old.mFade != fade) continue;
			old.enabled = false;
			Destroy(old);
		}
	}

	object Arg(string key)
	{
		return mArgs.ContainsKey(key) ? mArgs[key] : null;
	}

	float Number(string key, float fallback)
	{
		object value = Arg(key);
		return value != null ? Convert.ToSingle(value) : fallback;
	}

	bool Flag(string key)
	{
		object value = Arg(key);
		return value != null && Convert.ToBoolean(value);
	}

	void Setup(Hashtable args)
	{
		mArgs = args ?? new Hashtable();
		mDelay = Number("delay", 0f);
		mTime = Number("time", 1f);
	}

	static Vector3 Where(object value)
	{
		Transform t = value as Transform;
		return t != null ? t.position : (Vector3)value;
	}

	void Begin()
	{
		mStarted = true;
		iTweenCameraFade fade = GetComponent<iTweenCameraFade>();
		if (mFade)
		{
			mFadeFrom = fade != null ? fade.alpha : 0f;
			return;
		}
		Vector3 current = Flag("islocal") ? transform.localPosition : transform.position;
		Vector3[] path;
		if (Arg("path") != null)
		{
			Transform[] transforms = Arg("path") as Transform[];
			path = transforms != null ? Array.ConvertAll(transforms, t => t.position) : (Vector3[])Arg("path");
			if (path[0] != current && (Arg("movetopath") == null || Flag("movetopath")))
			{
				Vector3[] longer = new Vector3[path.Length + 1];
				longer[0] = current;
				path.CopyTo(longer, 1);
				path = longer;
			}
		}
		else
		{
			path = new Vector3[] { current, Arg("position") != null ? Where(Arg("position")) : current };
		}
		// Control points: the path with one extra point beyond each end.
		mPoints = new Vector3[path.Length + 2];
		path.CopyTo(mPoints, 1);
		mPoints[0] = path.Length > 1 ? path[0] + (path[0] - path[1]) : path[0];
		int n = path.Length;
		mPoints[n + 1] = n > 1 ? path[n - 1] + (path[n - 1] - path[n - 2]) : path[n - 1];
		if (Arg("speed") != null)
		{
			float length = 0f;
			Vector3 last = PointAt(0f);
			int steps = 20 * n;
			for (int i = 1; i <= steps; i++)
			{
				Vector3 p = PointAt((float)i / steps);
				length += (p - last).magnitude;
				last = p;
			}
			float speed = Number("speed", 1f);
			mTime = speed > 0f ? length / speed : 0f;
		}
	}

	Vector3 PointAt(float t)
	{
		int sections = mPoints.Length - 3;
		if (sections < 1) return mPoints[1];
		int i = Mathf.Min((int)Mathf.Floor(t * sections), sections - 1);
		float u = t * sections - i;
		Vector3 a = mPoints[i];
		Vector3 b = mPoints[i + 1];
		Vector3 c = mPoints[i + 2];
		Vector3 d = mPoints[i + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	void Update()
	{
		float dt = Flag("ignoretimescale") ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted)
		{
			if (mDelay > 0f)
			{
				mDelay -= dt;
				return;
			}
			Begin();
		}
		mRun += dt;
		float p = mTime > 0f ? Mathf.Clamp01(mRun / mTime) : 1f;
		string ease = Convert.ToString(Arg("easetype") ?? "easeOutExpo");
		float e = p >= 1f || string.Equals(ease, "linear", StringComparison.OrdinalIgnoreCase) ? p : 1f - Mathf.Pow(2f, -10f * p);
		Apply(e);
		if (p < 1f) return;

		enabled = false;
		Destroy(this);
		string message = Arg("oncomplete") as string;
		if (string.IsNullOrEmpty(message)) return;
		GameObject receiver = Arg("oncompletetarget") as GameObject;
		if (receiver == null) receiver = gameObject;
		if (Arg("oncompleteparams") != null) receiver.SendMessage(message, Arg("oncompleteparams"));
		else receiver.SendMessage(message);
	}

	void Apply(float e)
	{
		if (mFade)
		{
			iTweenCameraFade fade = GetComponent<iTweenCameraFade>();
			if (fade != null) fade.alpha = Mathf.Lerp(mFadeFrom, mFadeTo, e);
			return;
		}
		Vector3 position = PointAt(e);
		if (Flag("islocal")) transform.localPosition = position;
		else transform.position = position;

		Vector3? look = null;
		if (Arg("looktarget") != null) look = Where(Arg("looktarget"));
		else if (Flag("orienttopath")) look = PointAt(Mathf.Min(1f, e + Number("lookahead", 0.05f)));
		if (look.HasValue && (look.Value - transform.position).sqrMagnitude > 1e-6f) transform.LookAt(look.Value);
	}
}

/// <summary>What the iTween camera fade shows: a full-screen texture at an alpha, drawn at depth.</summary>
public class iTweenCameraFade : MonoBehaviour
{
	public Texture2D texture;
	public int depth;
	public float alpha;
}
