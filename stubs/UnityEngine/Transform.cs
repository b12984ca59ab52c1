// Stand-in for Unity's UnityEngine.Transform (the engine is not available here): the hierarchy and the pose,
// local and world (the world pose composes the parent chain).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self,
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal readonly List<Transform> kids = new List<Transform>();
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;

		internal Transform() { }
		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		public Vector3 position { get { return mParent is null ? lp : mParent.TransformPoint(lp); } set { lp = mParent is null ? value : mParent.InverseTransformPoint(value); } }
		public Quaternion rotation { get { return mParent is null ? lr : mParent.rotation * lr; } set { lr = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Multiplies the scales down the parent chain axis by axis and ignores every rotation,
		/// unlike Unity, which derives lossyScale from the world matrix, so a child of a rotated,
		/// non-uniformly scaled parent gets a different value here.
		/// </summary>
		public Vector3 lossyScale => mParent is null ? ls : Vector3.Scale(mParent.lossyScale, ls);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		public Vector3 TransformPoint(Vector3 p)
		{
			p = lp + lr * Vector3.Scale(ls, p);
			return mParent is null ? p : mParent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (!(mParent is null)) p = mParent.InverseTransformPoint(p);
			p = Quaternion.Inverse(lr) * (p - lp);
			return new Vector3(Div(p.x, ls.x), Div(p.y, ls.y), Div(p.z, ls.z));
		}

		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Transform parent { get { return mParent; } set { SetParent(value); } }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (ReferenceEquals(p, mParent) || !(p is null) && p.IsChildOf(this)) return;
			Vector3 wp = position, sc = lossyScale;
			Quaternion wr = rotation;
			bool was = go.activeInHierarchy;
			if (!(mParent is null)) mParent.kids.Remove(this);
			mParent = p;
			if (!(p is null))
			{
				p.kids.Add(this);
				if (p.go.asset) Runtime.MakeAsset(go);
			}
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p is null ? Vector3.one : p.lossyScale;
				ls = new Vector3(Div(sc.x, ps.x), Div(sc.y, ps.y), Div(sc.z, ps.z));
			}
			if (was != go.activeInHierarchy) Runtime.Walk(go);
		}

		public Transform root { get { Transform t = this; while (!(t.mParent is null)) t = t.mParent; return t; } }
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; !(t is null); t = t.mParent) if (ReferenceEquals(t, p)) return true;
			return false;
		}

		/// <summary>The descendant at a "a/b" path of names, inactive ones included.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.kids.Find(k => k.name == part);
				if (t is null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) lr = lr * q;
			else rotation = q * rotation;
		}

		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
	}
}
