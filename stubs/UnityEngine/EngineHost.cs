// Host-side handle on the engine stand-in (what Unity's player and the device do; not part of UnityEngine): scenes
// built in code, prefabs, frames, device input and the physics events that the host reports.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EngineHost
{
	public static class Engine
	{
		/// <summary>For tests: destroys everything (DontDestroyOnLoad roots and prefabs too), clears invokes, coroutines,
		/// input and pending loads, time back to 0 and timeScale 1, PlayerPrefs read again from its file; scenes stay registered.</summary>
		public static void Reset() => Runtime.Reset();
		public static void RegisterScene(string name, Action build) => Runtime.scenes[name] = build;

		/// <summary>Loads now: destroys the roots not kept, runs the builder (Awake/OnEnable wait until it returns), then wakes the scene.</summary>
		public static void LoadScene(string name) => Runtime.LoadScene(name);
		public static string SceneName => Runtime.scene;

		/// <summary>An asset object outside the scene (no life cycle, not found, not updated, kept across loads);
		/// objects parented under it are assets too. Instantiate makes live copies.</summary>
		public static GameObject NewPrefab(string name, Transform parent = null)
		{
			var g = new GameObject(name);
			Runtime.MakeAsset(g);
			if (parent != null) g.transform.SetParent(parent, false);
			return g;
		}

		public static bool IsPrefab(GameObject g) => g.asset;

		/// <summary>One frame: input, Start, FixedUpdate per 0.02 of scaled time, Update, Invoke, coroutines, LateUpdate,
		/// OnGUI, then the end of the frame (destroys, pending scene load).</summary>
		public static void Step(float dt = 0.02f) => Runtime.Step(dt);

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Ceiling(seconds / 0.02 - 1e-6); i > 0; i--) Runtime.Step(0.02f);
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) Input.held.Add(key);
			else Input.held.Remove(key);
		}

		/// <summary>A finger down or moving at a screen point (pixels, y up from the bottom): Began on the first frame, then Moved or Stationary.</summary>
		public static void SetTouch(int fingerId, Vector2 screenPos) => Input.Press(fingerId, screenPos);

		/// <summary>The finger is Ended for one frame, then gone.</summary>
		public static void ReleaseTouch(int fingerId) => Input.Release(fingerId);

		/// <summary>Device tilt: Input.acceleration.x and Input.gyro.gravity.x.</summary>
		public static void SetTilt(float x) => Input.Tilt(x);


		/// <summary>OnTriggerEnter/OnTriggerExit(Collider) to both objects (and their Rigidbody's objects), each with the other's
		/// collider; an object without one is given a collider that only points at it.</summary>
		public static void Trigger(GameObject a, GameObject b, bool enter)
		{
			string m = enter ? "OnTriggerEnter" : "OnTriggerExit";
			Collider ca = Runtime.ColliderOf(a), cb = Runtime.ColliderOf(b);
			Runtime.Deliver(a, m, cb);
			Runtime.Deliver(b, m, ca);
		}

		/// <summary>OnCollisionEnter (or the message named) with a Collision of one contact, to both objects.</summary>
		public static void Collide(GameObject a, GameObject b, string message = "OnCollisionEnter")
		{
			Collider ca = Runtime.ColliderOf(a), cb = Runtime.ColliderOf(b);
			Vector3 p = (a.transform.position + b.transform.position) * 0.5f;
			Runtime.Deliver(a, message, Hit(ca, cb, p));
			Runtime.Deliver(b, message, Hit(cb, ca, p));
		}

		static Collision Hit(Collider self, Collider other, Vector3 p)
		{
			var c = new ContactPoint { point = p, thisCollider = self, otherCollider = other };
			return new Collision { collider = other, rigidbody = other.gameObject.GetComponentInParent<Rigidbody>(), contacts = new[] { c } };
		}

		public static bool QuitRequested => Runtime.quit;


		/// <summary>The scene object at "Root/Child/...", inactive ones included.</summary>
		public static GameObject FindPath(string path) => Runtime.Find(path, true, true);

		/// <summary>Exceptions thrown by scripts in messages, Invoke and coroutines (logged and survived, as Unity does).</summary>
		public static IReadOnlyList<Exception> Exceptions => Runtime.errors;
	}
}
