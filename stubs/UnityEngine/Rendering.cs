// Stand-in for Unity's rendering (the engine is not available here): textures, shaders, materials, renderers,
// cameras and lights only remember what is set; GL, GUI and static batching draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Textures, materials, renderers, cameras and lights store what they are given and derive a
	/// few values from it, such as the camera's pixel rect, aspect, default perspective matrix and
	/// viewport points. Nothing is drawn.
	/// </summary>
	public class Texture : Object
	{
		public int width { get; set; } = 64;
		public int height { get; set; } = 64;
	}

	public class Texture2D : Texture
	{
		internal Texture2D() { }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Takes the size of a PNG image; other data leaves the texture as it is.</summary>
		public bool LoadImage(byte[] data)
		{
			// Only the width and height in the PNG header are read and no pixels are decoded. JPEG
			// data returns false, unlike Unity, which decodes both PNG and JPEG.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	public sealed class Shader : Object
	{
		Shader() { }
		/// <summary>
		/// Any name gives a new Shader in this stub, unlike Unity, which returns null for a shader
		/// it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		internal bool instance;
		Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;

		internal Material()
		{
			name = "";
		}

		public Material(Shader shader) : this()
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			props = new Dictionary<string, object>(source.props);
		}

		T Get<T>(string key, T fallback)
		{
			return props.TryGetValue(key, out object v) && v is T t ? t : fallback;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string name, Color value) => props[name] = value;
		public Color GetColor(string name) => Get(name, Color.white);
		public void SetTexture(string name, Texture value) => props[name] = value;
		public Texture GetTexture(string name) => Get<Texture>(name, null);
		public void SetTextureOffset(string name, Vector2 value) => props[name + ".offset"] = value;
		public Vector2 GetTextureOffset(string name) => Get(name + ".offset", Vector2.zero);
		public void SetTextureScale(string name, Vector2 value) => props[name + ".scale"] = value;
		public Vector2 GetTextureScale(string name) => Get(name + ".scale", Vector2.one);
	}

	public class Renderer : Component
	{
		internal Material[] mats = new Material[0];
		public bool enabled = true;

		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set
			{
				if (mats.Length == 0) mats = new Material[1];
				mats[0] = value;
			}
		}

		public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }

		/// <summary>This renderer's own copy of the first material (made on first use, as Unity does).</summary>
		public Material material { get { Own(); return mats[0]; } set { sharedMaterial = value; } }
		public Material[] materials { get { Own(); return (Material[])mats.Clone(); } set { sharedMaterials = value; } }

		void Own()
		{
			if (mats.Length == 0) mats = new Material[1];
			for (int i = 0; i < mats.Length; i++)
			{
				Material m = mats[i] ?? new Material { name = "Default-Material" };
				mats[i] = m.instance ? m : new Material(m) { name = m.name + " (Instance)", instance = true };
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public int cullingMask = -1;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		Matrix4x4 proj;
		bool ownProj;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in Runtime.Scene())
				{
					Camera c = g.tag == "MainCamera" && g.activeInHierarchy ? g.GetComponent<Camera>() : null;
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public Rect pixelRect
		{
			get
			{
				float x0 = Mathf.Clamp01(rect.x), y0 = Mathf.Clamp01(rect.y), x1 = Mathf.Clamp01(rect.xMax), y1 = Mathf.Clamp01(rect.yMax);
				return new Rect(x0 * Screen.width, y0 * Screen.height, (x1 - x0) * Screen.width, (y1 - y0) * Screen.height);
			}
		}

		public int pixelWidth => (int)pixelRect.width;
		public int pixelHeight => (int)pixelRect.height;
		public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

		public Matrix4x4 projectionMatrix
		{
			get { return ownProj ? proj : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); }
			set
			{
				proj = value;
				ownProj = true;
			}
		}

		public void ResetProjectionMatrix() => ownProj = false;

		/// <summary>Viewport (0..1, z = distance ahead) to world, by the camera's pose, field of view and aspect.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = v.z * MathF.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
			return transform.position + transform.rotation * new Vector3((2f * v.x - 1f) * h * aspect, (2f * v.y - 1f) * h, v.z);
		}
	}

	public enum LightShadows
	{
		None,
		Hard,
		Soft,
	}

	public class Light : Behaviour
	{
		public float intensity = 1f, shadowStrength = 1f, shadowBias = 0.05f, shadowNormalBias = 0.4f;
		public Color color = Color.white;
		public LightShadows shadows;
	}

	public static class GL
	{
		public static bool invertCulling;

		public static void SetRevertBackfacing(bool revertBackFaces) => invertCulling = revertBackFaces;
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;

		public static void DrawTexture(Rect position, Texture image) { }
		public static void Box(Rect position, string text) { }

		internal static void Reset()
		{
			color = Color.white;
			depth = 0;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}

	public static class StaticBatchingUtility
	{
		public static void Combine(GameObject staticBatchRoot) { }
	}
}
