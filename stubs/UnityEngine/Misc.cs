// Stand-in for the rest of Unity's engine that the game calls (the engine is not available here): Time, Application
// (scene loads by the build order), PlayerPrefs kept in a file, Debug to standard output, Resources read from a
// Resources folder (missing art and sound come back as blank placeholders), audio that logs what plays, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver,
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	public static class Time
	{
		internal static double t, ut;
		internal static float dt, udt;
		internal static bool inFixed;
		static float scale = 1f;

		public static float time => (float)t;
		public static float unscaledTime => (float)ut;
		public static float realtimeSinceStartup => (float)ut;

		/// <summary>The frame's time scaled by timeScale; the fixed step inside FixedUpdate.</summary>
		public static float deltaTime => inFixed ? fixedDeltaTime : dt;
		public static float unscaledDeltaTime => udt;

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }

		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			t = ut = 0;
			dt = udt = 0f;
			inFixed = false;
			scale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}

	public static class Application
	{
		public static bool isPlaying => true;
		public static bool isEditor => false;
		public static int loadedLevel => Array.IndexOf(Runtime.buildOrder, Runtime.scene);
		public static string loadedLevelName => Runtime.scene;

		/// <summary>Loads at the end of this frame.</summary>
		public static void LoadLevel(string name) => Runtime.RequestLoad(name, 0, null);
		public static void LoadLevel(int index) => Runtime.RequestLoad(Runtime.SceneAt(index), 0, null);

		/// <summary>Loads at the end of the next frame; the operation is done from then on.</summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			Runtime.RequestLoad(name, 1, op);
			return op;
		}

		public static AsyncOperation LoadLevelAsync(int index) => LoadLevelAsync(Runtime.SceneAt(index));
		public static void OpenURL(string url) => Console.WriteLine("[url] " + url);

		public static void Quit()
		{
			Console.WriteLine("[app] quit");
			Runtime.quit = true;
		}
	}

	public static class Debug
	{
		static string Text(object message) => message == null ? "Null" : message.ToString();
		public static void Log(object message) => Console.WriteLine(Text(message));
		public static void LogWarning(object message) => Console.WriteLine("[warning] " + Text(message));
		public static void LogError(object message) => Console.WriteLine("[error] " + Text(message));
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
	}

	/// <summary>Saved values, kept as JSON ({"key": "i:7", "f:0.5" or "s:text"}) in the file PLAYER_PREFS names (default
	/// prefs.txt), written on every change and read on first use (and on EngineHost.Engine.Reset).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> data;

		static Dictionary<string, string> D => data ?? (data = Read());
		static string FilePath { get { string p = Environment.GetEnvironmentVariable("PLAYER_PREFS"); return string.IsNullOrEmpty(p) ? "prefs.txt" : p; } }

		static Dictionary<string, string> Read()
		{
			try
			{
				return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath));
			}
			catch (Exception)
			{
				return new Dictionary<string, string>();
			}
		}

		internal static void Reload() => data = Read();

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(D, new JsonSerializerOptions { WriteIndented = true }));
		}

		static void Set(string key, char kind, IFormattable value)
		{
			D[key] = kind + ":" + value.ToString(null, CultureInfo.InvariantCulture);
			Save();
		}

		static string Get(string key, char kind) => D.TryGetValue(key, out string v) && v.Length > 1 && v[0] == kind ? v.Substring(2) : null;
		public static void SetInt(string key, int value) => Set(key, 'i', value);
		public static void SetFloat(string key, float value) => Set(key, 'f', value);
		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static bool HasKey(string key) => D.ContainsKey(key);

		public static void SetString(string key, string value)
		{
			D[key] = "s:" + value;
			Save();
		}

		public static void DeleteKey(string key)
		{
			if (D.Remove(key)) Save();
		}

		public static void DeleteAll()
		{
			D.Clear();
			Save();
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		internal TextAsset(byte[] data)
		{
			this.data = data;
		}

		public byte[] bytes => data;
		public string text => Encoding.UTF8.GetString(data);
	}

	/// <summary>Files under a Resources folder: RESOURCES_DIR, else ./Resources, else the nearest one above the program.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textKinds = { ".txt", ".bytes", ".json", ".xml", ".csv" };

		internal static void Clear() => cache.Clear();

		static string Folder()
		{
			string d = Environment.GetEnvironmentVariable("RESOURCES_DIR");
			if (!string.IsNullOrEmpty(d) && Directory.Exists(d)) return d;
			if (Directory.Exists("Resources")) return "Resources";
			for (var up = new DirectoryInfo(AppContext.BaseDirectory); up != null; up = up.Parent)
				if (Directory.Exists(Path.Combine(up.FullName, "Resources"))) return Path.Combine(up.FullName, "Resources");
			return null;
		}

		static string FileOf(string path)
		{
			string dir = Folder(), folder = dir == null ? null : Path.GetDirectoryName(Path.Combine(dir, path));
			if (folder == null || !Directory.Exists(folder)) return null;
			string leaf = Path.GetFileName(path);
			string hit = Array.Find(Directory.GetFiles(folder, leaf + ".*"), f => !f.EndsWith(".meta"));
			return hit ?? (File.Exists(Path.Combine(folder, leaf)) ? Path.Combine(folder, leaf) : null);
		}

		public static Object Load(string path) => Load(path, typeof(Object));

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		/// <summary>A TextAsset holds the file (null when there is none); anything else is a blank asset named after the path.</summary>
		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			if (cache.TryGetValue(key, out Object o) && o) return o;
			string file = FileOf(path), leaf = Path.GetFileName(path);
			if (type == typeof(Texture)) type = typeof(Texture2D);
			bool text = file != null && Array.IndexOf(textKinds, Path.GetExtension(file).ToLowerInvariant()) >= 0;
			if (type == typeof(TextAsset) || type == typeof(Object) && text)
			{
				if (file == null) return null;
				o = new TextAsset(File.ReadAllBytes(file));
			}
			else if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var g = new GameObject(leaf);
				Runtime.MakeAsset(g);
				o = type == typeof(Object) || type == typeof(GameObject) ? g : g.GetComponent(type) ?? (type.IsAbstract ? null : g.AddComponent(type));
			}
			else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
			{
				o = (Object)Activator.CreateInstance(type, true);
				if (o is Texture2D t && file != null) t.LoadImage(File.ReadAllBytes(file));
			}
			else return null;
			if (o is null) return null;
			o.name = leaf;
			return cache[key] = o;
		}

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };
	}

	public sealed class AudioClip : Object
	{
		/// <summary>Seconds; a blank placeholder clip is 0 long.</summary>
		public float length { get; internal set; }

		internal AudioClip() { }
	}

	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear,
		Custom,
	}

	/// <summary>Remembers its settings and play state, and logs "[audio] play NAME" when a clip starts.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, spatialBlend, maxDistance = 500f;
		public bool loop, mute, playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		bool playing;
		double since;

		/// <summary>A looping source plays until stopped, another one for its clip's length.</summary>
		public bool isPlaying => playing && (loop || clip != null && Time.ut - since < clip.length);

		public void Play()
		{
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			playing = true;
			since = Time.ut;
			Console.WriteLine("[audio] play " + (clip != null ? clip.name : "(no clip)"));
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
		{
			if (isActiveAndEnabled) Console.WriteLine("[audio] play " + (oneShot != null ? oneShot.name : "(no clip)"));
		}

		public void Stop() => playing = false;
		public void Pause() => playing = false;
	}
}
