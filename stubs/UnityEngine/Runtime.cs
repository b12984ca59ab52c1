// Stand-in for Unity's player loop (the engine is not available here): the object registry, the MonoBehaviour life
// cycle, messages by reflection, Invoke, coroutines, Destroy at the end of the frame, Instantiate, scene loading and
// the frame itself. The host drives it through EngineHost.Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Drives every GameObject and MonoBehaviour. GameObjects register in objects, and each script
	/// is kept in line with its object's active state through Awake, OnEnable and OnDisable. Step
	/// runs one frame: it advances Time, then calls Start, FixedUpdate, Update, due Invokes,
	/// coroutines, LateUpdate and OnGUI, and EndOfFrame then carries out due Destroys and any
	/// requested scene load. While defer is above zero, during a scene build or an Instantiate, new
	/// objects wait in pending and are woken in creation order once EndDefer brings it back to
	/// zero. Message methods are found by reflection and cached per type, name and arity.
	/// </summary>
	internal static class Runtime
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		// Slack for times summed from float steps (0.02f five times is a hair under 0.1f).
		const double Eps = 1e-5;
		internal static int lastId, frame;
		internal static bool quit;
		internal static string scene = "";
		internal static readonly List<Exception> errors = new List<Exception>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly string[] buildOrder = BuildOrder();
		// Every GameObject (scene, DontDestroyOnLoad and asset) in creation order.
		internal static readonly List<GameObject> objects = new List<GameObject>();
		// Objects built while the life cycle is deferred (a scene build or an Instantiate): woken when it ends.
		static readonly List<GameObject> pending = new List<GameObject>();
		static int defer;
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly List<Inv> invokes = new List<Inv>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static string loadName;
		static int loadFrames;
		static AsyncOperation loadOp;
		static double fixedAcc;

		sealed class Inv
		{
			public MonoBehaviour b;
			public string name;
			public double due;
			public float rep;
			public bool dead;
		}

		static string[] BuildOrder()
		{
			var l = new List<string> { "SplashScene", "MainScene", "LoadingScene" };
			for (int i = 1; i <= 30; i++) l.Add("level" + i);
			l.Add("level5_smallcar");
			return l.ToArray();
		}

		internal static string SceneAt(int index) => index >= 0 && index < buildOrder.Length ? buildOrder[index] : null;

		// ---- registry and lookup

		internal static void Register(GameObject g)
		{
			objects.Add(g);
			if (defer > 0) MarkPending(g);
		}

		static void MarkPending(GameObject g)
		{
			if (g.pending || g.asset) return;
			g.pending = true;
			pending.Add(g);
		}

		internal static void MakeAsset(GameObject g)
		{
			g.asset = true;
			g.pending = false;
			foreach (Transform k in g.transform.kids) MakeAsset(k.go);
		}

		/// <summary>Live scene objects (DontDestroyOnLoad ones included) in creation order.</summary>
		internal static List<GameObject> Scene() => objects.FindAll(g => !g.destroyed && !g.asset);

		/// <summary>The first scene object whose name and ancestors' names end with the "a/b/c" path.</summary>
		internal static GameObject Find(string path, bool inactive, bool rooted)
		{
			rooted |= path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject g in objects)
			{
				if (g.destroyed || g.asset || g.name != parts[parts.Length - 1] || !inactive && !g.activeInHierarchy) continue;
				Transform t = g.transform;
				int i = parts.Length - 2;
				for (; i >= 0 && !(t.mParent is null) && t.mParent.name == parts[i]; i--) t = t.mParent;
				if (i < 0 && (!rooted || t.mParent is null)) return g;
			}
			return null;
		}

		// ---- life cycle

		internal static void BeginDefer() => defer++;

		internal static void EndDefer()
		{
			if (--defer > 0) return;
			GameObject[] list = pending.ToArray();
			pending.Clear();
			Array.Sort(list, (a, b) => a.id.CompareTo(b.id));
			foreach (GameObject g in list) g.pending = false;
			foreach (GameObject g in list)
				if (!g.destroyed && !g.asset) foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour mb) Sync(mb);
		}

		/// <summary>Brings a script in line with its object: Awake on the first activation, OnEnable/OnDisable on change.</summary>
		internal static void Sync(MonoBehaviour mb)
		{
			GameObject g = mb.go;
			if (g.pending || g.asset || mb.destroyed) return;
			if (g.activeInHierarchy)
			{
				if (!mb.awoken)
				{
					mb.awoken = true;
					Call(mb, "Awake");
				}
				if (mb.mEnabled != mb.live && g.activeInHierarchy && !mb.destroyed)
				{
					mb.live = mb.mEnabled;
					Call(mb, mb.live ? "OnEnable" : "OnDisable");
				}
			}
			else
			{
				Off(mb);
				StopCoroutines(mb, null);
			}
		}

		static void Off(MonoBehaviour mb)
		{
			if (!mb.live) return;
			mb.live = false;
			Call(mb, "OnDisable");
		}

		/// <summary>After activeInHierarchy of g may have changed: syncs the scripts of g and of its active-self children.</summary>
		internal static void Walk(GameObject g)
		{
			if (g.asset || g.destroyed) return;
			foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour mb) Sync(mb);
			foreach (Transform k in g.transform.kids.ToArray()) if (k.go.self) Walk(k.go);
		}

		internal static Component AddComponent(GameObject g, Type type)
		{
			if (type == typeof(Transform)) return g.transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = g;
			g.comps.Add(c);
			if (defer > 0) MarkPending(g);
			if (c is MonoBehaviour mb) Sync(mb);
			return c;
		}

		// ---- messages

		/// <summary>The method a message reaches: most derived first, public or not; with an argument, one taking it is preferred.</summary>
		internal static MethodInfo Method(Type type, string name, bool withArg)
		{
			if (methods.TryGetValue((type, name, withArg), out MethodInfo m)) return m;
			MethodInfo any = null;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo x in t.GetMethods(All))
				{
					int n = x.Name == name && !x.IsAbstract && !x.IsGenericMethodDefinition ? x.GetParameters().Length : 9;
					if (n == (withArg ? 1 : 0)) m = x;
					else if (n <= 1 && any == null) any = x;
					if (m != null) break;
				}
			return methods[(type, name, withArg)] = m ?? any;
		}

		/// <summary>Calls the named method if the script has it (false if not); an exception is logged, as Unity does.</summary>
		internal static bool Call(Component c, string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = Method(c.GetType(), name, withArg);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
				if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, name);
			}
			catch (Exception e)
			{
				Report(e);
			}
			return true;
		}

		internal static void Report(Exception e)
		{
			errors.Add(e);
			Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
		}

		internal static void Send(GameObject g, string name, object arg, SendMessageOptions options)
		{
			bool any = false;
			foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour && !c.destroyed && Call(c, name, arg, arg != null)) any = true;
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		/// <summary>A physics message to g and to the object of the Rigidbody above it, as Unity reports them.</summary>
		internal static void Deliver(GameObject g, string name, object arg)
		{
			if (g.destroyed || !g.activeInHierarchy) return;
			Rigidbody rb = g.GetComponentInParent<Rigidbody>();
			Send(g, name, arg, SendMessageOptions.DontRequireReceiver);
			if (!(rb is null) && !ReferenceEquals(rb.go, g)) Send(rb.go, name, arg, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>The object's collider; one that is not on the object (only pointing at it) when it has none.</summary>
		internal static Collider ColliderOf(GameObject g) => g.GetComponent<Collider>() ?? g.proxy ?? (g.proxy = new Collider { go = g });

		// ---- Invoke

		internal static void AddInvoke(MonoBehaviour b, string name, float time, float rep)
		{
			invokes.Add(new Inv { b = b, name = name, due = Time.t + time, rep = rep });
		}

		internal static void CancelInvoke(MonoBehaviour b, string name)
		{
			foreach (Inv i in invokes) if (ReferenceEquals(i.b, b) && (name == null || i.name == name)) i.dead = true;
			invokes.RemoveAll(i => i.dead);
		}

		internal static bool IsInvoking(MonoBehaviour b, string name) => invokes.Exists(i => !i.dead && ReferenceEquals(i.b, b) && (name == null || i.name == name));

		/// <summary>Fires what is due on scaled time, earliest first; a repeat shorter than the frame fires once per interval.</summary>
		static void RunInvokes()
		{
			Inv[] now = invokes.ToArray();
			while (true)
			{
				Inv next = null;
				foreach (Inv i in now) if (!i.dead && i.due <= Time.t + Eps && (next == null || i.due < next.due)) next = i;
				if (next == null) break;
				if (next.rep > 0f && !next.b.destroyed) next.due += next.rep;
				else next.dead = true;
				if (!next.b.destroyed && !Call(next.b, next.name)) Debug.LogError("Trying to Invoke method: " + next.b.GetType().Name + "." + next.name + " couldn't be called.");
			}
			invokes.RemoveAll(i => i.dead);
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator e, string method)
		{
			if (e == null) return null;
			if (!b.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = b, root = e, method = method };
			c.stack.Push(e);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		/// <summary>Runs the coroutine to its next yield; a yielded IEnumerator runs nested at once.</summary>
		static void Advance(Coroutine c)
		{
			c.frame = frame;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					c.done = true;
					Report(e);
					return;
				}
				if (!more)
				{
					c.stack.Pop();
					c.done = c.stack.Count == 0;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator inner)
				{
					c.stack.Push(inner);
					continue;
				}
				c.wait = y;
				if (y is WaitForSeconds w) c.until = Time.t + w.seconds;
				return;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.frame == frame) continue;
				if (c.owner.destroyed)
				{
					c.done = true;
					continue;
				}
				object w = c.wait;
				if (w is WaitForSeconds && Time.t + Eps < c.until || w is AsyncOperation op && !op.isDone || w is Coroutine o && !o.done) continue;
				Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour b, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines) if (ReferenceEquals(c.owner, b) && (which == null || which(c))) c.done = true;
		}

		// ---- Destroy

		internal static void Destroy(Object o, float t)
		{
			if (o is null || o.destroyed) return;
			GameObject g = o as GameObject ?? (o as Component)?.go;
			if (!(g is null) && g.asset) Debug.LogError("Destroying assets is not permitted to avoid data loss.");
			else doomed.Add(new KeyValuePair<Object, double>(o, Time.t + t));
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			if (o is GameObject g)
			{
				Kill(g);
				return;
			}
			if (o is MonoBehaviour mb)
			{
				Off(mb);
				if (mb.awoken) Call(mb, "OnDestroy");
			}
			if (o is Component c) c.go.comps.Remove(c);
			o.destroyed = true;
		}

		/// <summary>Destroys a GameObject tree: OnDisable for the enabled scripts, then OnDestroy for the awoken ones.</summary>
		static void Kill(GameObject g)
		{
			var tree = new List<GameObject>();
			Gather(g, tree);
			foreach (GameObject x in tree)
				foreach (Component c in x.comps.ToArray()) if (c is MonoBehaviour mb) Off(mb);
			foreach (GameObject x in tree)
				foreach (Component c in x.comps.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
			Transform p = g.transform.mParent;
			if (!(p is null)) p.kids.Remove(g.transform);
			g.transform.mParent = null;
			foreach (GameObject x in tree) MarkDead(x);
		}

		static void Gather(GameObject g, List<GameObject> into)
		{
			into.Add(g);
			foreach (Transform k in g.transform.kids) Gather(k.go, into);
		}

		static void MarkDead(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.comps) c.destroyed = true;
		}

		// ---- Instantiate

		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src is null)
			{
				Object o = original is Material m ? new Material(m) : original.Copy();
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			BeginDefer();
			try
			{
				GameObject root = CopyTree(src, map, null);
				root.name = src.name + "(Clone)";
				root.transform.lp = pos ?? src.transform.position;
				root.transform.lr = rot ?? src.transform.rotation;
				foreach (KeyValuePair<object, object> kv in map)
					if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
				return (Object)map[original];
			}
			finally
			{
				EndDefer();
			}
		}

		static GameObject CopyTree(GameObject s, Dictionary<object, object> map, Transform parent)
		{
			var g = new GameObject(s.name) { layer = s.layer, tag = s.tag, self = s.self };
			Transform st = s.transform, t = g.transform;
			map[s] = g;
			map[st] = t;
			t.lp = st.lp;
			t.lr = st.lr;
			t.ls = st.ls;
			if (!(parent is null))
			{
				t.mParent = parent;
				parent.kids.Add(t);
			}
			foreach (Component c in s.comps)
			{
				if (c is Transform) continue;
				var k = (Component)Activator.CreateInstance(c.GetType(), true);
				k.go = g;
				g.comps.Add(k);
				map[c] = k;
			}
			foreach (Transform k in st.kids) CopyTree(k.go, map, t);
			return g;
		}

		/// <summary>Copies what Unity serializes (every field of the engine's own components) and re-points references into the tree.</summary>
		static void CopyFields(Component s, object d, Dictionary<object, object> map)
		{
			for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All))
					if (Serialized(f, t.Namespace == "UnityEngine")) f.SetValue(d, CopyValue(f.GetValue(s), map, 0));
			if (s is Behaviour b) ((Behaviour)d).mEnabled = b.mEnabled;
		}

		static bool Serialized(FieldInfo f, bool engine)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return engine || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType);
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.IsValueType && t.Namespace == "UnityEngine"
				|| t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v is null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out object n) ? n : o;
			Type t = v.GetType();
			if (depth > 8) return v;
			if (v is Array a)
			{
				a = (Array)a.Clone();
				if (a.Rank == 1 && !t.GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) l.Add(CopyValue(x, map, depth + 1));
				return l;
			}
			if (!Serializable(t)) return v;
			object r = t.GetConstructor(All & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(All)) if (Serialized(f, false)) f.SetValue(r, CopyValue(f.GetValue(v), map, depth + 1));
			return r;
		}

		// ---- scenes

		internal static void RequestLoad(string name, int frames, AsyncOperation op)
		{
			if (name == null)
			{
				Debug.LogError("Level couldn't be loaded: index out of the build order");
				return;
			}
			loadName = name;
			loadFrames = frames;
			loadOp = op;
		}

		/// <summary>Destroys every root not kept with DontDestroyOnLoad, builds the scene with the life cycle deferred, then wakes it.</summary>
		internal static void LoadScene(string name)
		{
			loadName = null;
			loadOp = null;
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && !g.asset && !g.keep && g.transform.mParent is null) Kill(g);
			objects.RemoveAll(g => g.destroyed);
			scene = name;
			scenes.TryGetValue(name, out Action build);
			if (build == null) Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder is registered for it");
			BeginDefer();
			try
			{
				build?.Invoke();
			}
			finally
			{
				EndDefer();
			}
		}

		// ---- the frame

		static List<MonoBehaviour> Live()
		{
			var l = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				if (!g.destroyed && !g.asset && !g.pending && g.activeInHierarchy)
					foreach (Component c in g.comps) if (c is MonoBehaviour mb && mb.live) l.Add(mb);
			return l;
		}

		static void Starts()
		{
			foreach (MonoBehaviour mb in Live())
				if (!mb.started && mb.live && !mb.destroyed)
				{
					mb.started = true;
					Call(mb, "Start");
				}
		}

		static void Phase(string name)
		{
			foreach (MonoBehaviour mb in Live()) if (mb.started && mb.live && !mb.destroyed) Call(mb, name);
		}

		internal static void Step(float dt)
		{
			Time.frameCount = ++frame;
			Time.inFixed = false;
			Time.udt = dt;
			// The scaled delta is never capped here, unlike Unity, which limits Time.deltaTime to
			// Time.maximumDeltaTime after a long frame.
			Time.dt = dt * Time.timeScale;
			Time.t += Time.dt;
			Time.ut += dt;
			Input.NextFrame();
			Starts();
			// With no maximumDeltaTime cap, a step of 1 second at a fixedDeltaTime of 0.02 runs
			// FixedUpdate 50 times in one frame. Unity stops after the capped amount of time.
			for (fixedAcc += Time.dt; fixedAcc >= Time.fixedDeltaTime - Eps; fixedAcc -= Time.fixedDeltaTime)
			{
				Time.inFixed = true;
				Phase("FixedUpdate");
				Time.inFixed = false;
			}
			Starts();
			Phase("Update");
			RunInvokes();
			RunCoroutines();
			Phase("LateUpdate");
			// OnGUI runs once per frame here. Unity calls it at least twice a frame, for a Layout
			// and a Repaint event, plus once for each input event.
			Phase("OnGUI");
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			var later = new List<KeyValuePair<Object, double>>();
			for (int i = 0; i < doomed.Count; i++)
				if (doomed[i].Value <= Time.t + Eps) DestroyNow(doomed[i].Key);
				else later.Add(doomed[i]);
			doomed.Clear();
			doomed.AddRange(later);
			if (loadName != null)
			{
				if (loadFrames-- > 0)
				{
					if (loadOp != null) loadOp.progress = 0.9f;
				}
				else
				{
					AsyncOperation op = loadOp;
					LoadScene(loadName);
					if (op != null)
					{
						op.progress = 1f;
						op.isDone = true;
					}
				}
			}
			objects.RemoveAll(g => g.destroyed);
		}

		/// <summary>Destroys everything (OnDisable/OnDestroy for the scene's scripts) and clears the engine's state.</summary>
		internal static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && !g.asset && g.transform.mParent is null) Kill(g);
			foreach (GameObject g in objects) MarkDead(g);
			objects.Clear();
			pending.Clear();
			defer = 0;
			invokes.Clear();
			coroutines.Clear();
			doomed.Clear();
			loadName = null;
			loadOp = null;
			fixedAcc = 0;
			frame = 0;
			scene = "";
			quit = false;
			errors.Clear();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			GUI.Reset();
			Resources.Clear();
			PlayerPrefs.Reload();
		}
	}
}
