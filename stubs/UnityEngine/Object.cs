// Stand-in for Unity's UnityEngine.Object, GameObject and Component (the engine is not available here): names,
// Unity's "fake null" for destroyed objects, Destroy/Instantiate, the component list, Find and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's objects. A null or destroyed Object equals null and converts to false, and
	/// a component's name is its GameObject's name. A GameObject's Transform is always the first
	/// entry in its component list, and component lookups walk that list and then the Transform's
	/// children. Destroy, Instantiate, Find and messages are passed to Runtime, which owns the
	/// object registry and the life cycle.
	/// </summary>
	public class Object
	{
		string mName;
		internal bool destroyed;
		internal int id = ++Runtime.lastId;

		public string name
		{
			get { return this is Component c ? c.go.mName : mName; }
			set { if (this is Component c) c.go.mName = value; else mName = value; }
		}

		public override string ToString() => name + " (" + GetType().FullName + ")";
		static bool Dead(Object o) => o is null || o.destroyed;
		public static implicit operator bool(Object o) => !Dead(o);

		public static bool operator ==(Object a, Object b)
		{
			bool da = Dead(a), db = Dead(b);
			return da || db ? da && db : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o) || o is null && destroyed;
		public override int GetHashCode() => id;

		internal Object Copy()
		{
			Object o = (Object)MemberwiseClone();
			o.id = ++Runtime.lastId;
			return o;
		}

		public static void Destroy(Object obj, float t = 0f) => Runtime.Destroy(obj, t);
		public static void DestroyObject(Object obj, float t = 0f) => Runtime.Destroy(obj, t);

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.go;
			if (!(g is null)) g.transform.root.go.keep = true;
		}

		/// <summary>A copy of the whole GameObject tree (of a component's object: then its copy of the component).</summary>
		public static Object Instantiate(Object original) => Runtime.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Runtime.Clone(original, position, rotation);

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Runtime.Clone(original, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Runtime.Clone(original, position, rotation);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true, asset, pending, keep;
		internal Collider proxy;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			comps.Add(new Transform { go = this });
			Runtime.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject => this;
		public Transform transform => (Transform)comps[0];
		public bool activeSelf => self;
		public bool activeInHierarchy { get { Transform p = transform.mParent; return self && (p is null || p.go.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			if (was != activeInHierarchy) Runtime.Walk(this);
		}

		public bool CompareTag(string t) => tag == t;
		public Component AddComponent(Type type) => Runtime.AddComponent(this, type);

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal List<Component> Collect(Type type, bool deep, bool all, bool first, List<Component> into = null)
		{
			into = into ?? new List<Component>();
			if (!all && !activeInHierarchy) return into;
			foreach (Component c in comps)
			{
				if (!type.IsInstanceOfType(c)) continue;
				into.Add(c);
				if (first) return into;
			}
			if (deep) foreach (Transform k in transform.kids)
			{
				k.go.Collect(type, true, all, first, into);
				if (first && into.Count > 0) break;
			}
			return into;
		}

		static T One<T>(List<Component> l) => l.Count > 0 ? (T)(object)l[0] : default(T);
		static T[] All<T>(List<Component> l) => l.ConvertAll(c => (T)(object)c).ToArray();
		public Component GetComponent(Type type) => One<Component>(Collect(type, false, true, true));
		public Component GetComponent(string type) => comps.Find(c => c.GetType().Name == type);
		public T GetComponent<T>() => One<T>(Collect(typeof(T), false, true, true));
		public T[] GetComponents<T>() => All<T>(Collect(typeof(T), false, true, false));
		public T GetComponentInChildren<T>(bool includeInactive = false) => One<T>(Collect(typeof(T), true, includeInactive, true));
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => All<T>(Collect(typeof(T), true, includeInactive, false));

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; !(t is null); t = t.mParent)
			{
				List<Component> l = t.go.Collect(typeof(T), false, false, true);
				if (l.Count > 0) return (T)(object)l[0];
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Runtime.Send(this, methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => Runtime.Send(this, methodName, null, options);
		public static GameObject Find(string name) => Runtime.Find(name, false, false);

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
		/// a UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject g in Runtime.Scene()) if (g.tag == tag && g.activeInHierarchy) list.Add(g);
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) => go.tag == t;
		public Component GetComponent(Type type) => go.GetComponent(type);
		public Component GetComponent(string type) => go.GetComponent(type);
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, null, options);
	}
}
