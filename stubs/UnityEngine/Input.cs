// Stand-in for Unity's device side (the engine is not available here): Input (keys, touches, accelerometer,
// gyroscope) as the host sets it, Screen, SystemInfo and Handheld.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public int tapCount;
		public TouchPhase phase;
	}

	public sealed class Gyroscope
	{
		public bool enabled;
		public Vector3 gravity = new Vector3(0f, 0f, -1f);

		internal Gyroscope() { }
	}

	public static class Input
	{
		sealed class Finger
		{
			public int id;
			public Vector2 pos, last;
			public bool seen, up;
		}

		// Keys the host holds down, and the ones held this frame and the frame before.
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> now = new HashSet<KeyCode>(), was = new HashSet<KeyCode>();
		static readonly List<Finger> fingers = new List<Finger>();
		static readonly List<Touch> list = new List<Touch>();

		public static Vector3 acceleration { get; internal set; } = new Vector3(0f, 0f, -1f);
		public static Gyroscope gyro { get; } = new Gyroscope();

		public static bool GetKey(KeyCode key) => now.Contains(key);
		public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !was.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && was.Contains(key);
		public static int touchCount => list.Count;
		public static Touch[] touches => list.ToArray();
		public static Touch GetTouch(int index) => list[index];

		internal static void Press(int id, Vector2 pos)
		{
			Finger f = fingers.Find(x => x.id == id);
			if (f == null) fingers.Add(new Finger { id = id, pos = pos });
			else
			{
				f.pos = pos;
				f.up = false;
			}
		}

		internal static void Release(int id)
		{
			Finger f = fingers.Find(x => x.id == id);
			if (f != null) f.up = true;
		}

		internal static void Tilt(float x)
		{
			float z = -MathF.Sqrt(Math.Max(0f, 1f - x * x));
			acceleration = new Vector3(x, 0f, z);
			gyro.gravity = new Vector3(x, 0f, z);
		}

		/// <summary>A new finger is Began for its first frame; a lifted one Ended for one frame, then gone.</summary>
		internal static void NextFrame()
		{
			was = now;
			now = new HashSet<KeyCode>(held);
			list.Clear();
			foreach (Finger f in fingers.ToArray())
			{
				TouchPhase phase = !f.seen ? TouchPhase.Began : f.up ? TouchPhase.Ended : f.pos != f.last ? TouchPhase.Moved : TouchPhase.Stationary;
				if (!f.seen) f.last = f.pos;
				f.seen = true;
				if (phase == TouchPhase.Ended) fingers.Remove(f);
				// Every touch here has tapCount 1, and no touch is ever given the Canceled phase,
				// unlike Unity, which counts quick repeated taps and cancels touches the system
				// stops tracking.
				list.Add(new Touch { fingerId = f.id, position = f.pos, deltaPosition = f.pos - f.last, tapCount = 1, phase = phase });
				f.last = f.pos;
			}
		}

		internal static void Reset()
		{
			held.Clear();
			now.Clear();
			was.Clear();
			fingers.Clear();
			list.Clear();
			Tilt(0f);
			gyro.enabled = false;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size and dpi are fixed values in this stub, unlike Unity, which reports the
		/// device's display.
		/// </summary>
		public static int width { get; internal set; } = 1920;
		public static int height { get; internal set; } = 1080;
		public static float dpi { get; internal set; } = 160f;

		internal static void Reset()
		{
			width = 1920;
			height = 1080;
			dpi = 160f;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { string id = Environment.GetEnvironmentVariable("DEVICE_ID"); return string.IsNullOrEmpty(id) ? "this-device" : id; } }
		/// <summary>
		/// Gyroscope and accelerometer support are always reported here, unlike Unity, which
		/// reports what the device has.
		/// </summary>
		public static bool supportsGyroscope => true;
		public static bool supportsAccelerometer => true;
	}

	public static class Handheld
	{
		public static void Vibrate() => Console.WriteLine("[device] vibrate");
	}
}
