// Stand-in for Unity's UnityEngine.Behaviour and MonoBehaviour (the engine is not available here): enabled,
// Invoke on scaled time and coroutines, driven by the frame loop in Runtime.cs.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (this is MonoBehaviour mb) Runtime.Sync(mb);
			}
		}

		public bool isActiveAndEnabled => mEnabled && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		// Awake called; OnEnable called and no OnDisable since; Start called.
		internal bool awoken, live, started;

		public void Invoke(string methodName, float time) => Runtime.AddInvoke(this, methodName, time, 0f);

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			// For a tiny nonzero rate Unity throws a UnityException; this stub only logs the error
			// and schedules nothing, and a rate of 0 is refused the same way.
			if (repeatRate <= 1e-5f) Debug.LogError("Invoke repeat rate has to be larger than 0.00001F");
			else Runtime.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke() => Runtime.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => Runtime.CancelInvoke(this, methodName);
		public bool IsInvoking() => Runtime.IsInvoking(this, null);
		public bool IsInvoking(string methodName) => Runtime.IsInvoking(this, methodName);
		public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine, null);

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = Runtime.Method(GetType(), methodName, value != null);
			object r = m == null ? null : m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return Runtime.StartCoroutine(this, r as IEnumerator, methodName);
		}

		public void StopCoroutine(IEnumerator routine) => Runtime.StopCoroutines(this, c => c.root == routine);
		public void StopCoroutine(Coroutine routine) => Runtime.StopCoroutines(this, c => c == routine);
		public void StopCoroutine(string methodName) => Runtime.StopCoroutines(this, c => c.method == methodName);
		public void StopAllCoroutines() => Runtime.StopCoroutines(this, null);
		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>A running coroutine: a stack of IEnumerators (a yielded IEnumerator runs nested) and what it waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;

		internal Coroutine() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
