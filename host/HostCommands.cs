// The typed commands of the start (see README): each plays a device's, the player's or the physics' part.
using System;
using System.Globalization;
using System.Text;
using EngineHost;
using UnityEngine;

/// <summary>
/// Command lines arrive as words, and each command is chosen by the first word. Any object or
/// component that cannot be found is reported on the console and the command does nothing, so a
/// script keeps running after a wrong path.
/// </summary>
public static class HostCommands
{
	/// <summary>Runs one command line; false once the program should end.</summary>
	public static bool Execute(string line)
	{
		// A null separator array splits on any whitespace, and RemoveEmptyEntries drops the gaps,
		// so "click   a" still gives two words.
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines whose first word starts with "#" are skipped, and the program
		// keeps running.
		if (w.Length == 0 || w[0].StartsWith("#"))
			return true;
		// A bad number or too few words only prints a message. The line still counts as handled,
		// so the program goes on.
		try
		{
			return Run(w[0], w);
		}
		catch (FormatException)
		{
			Console.WriteLine(w[0] + ": bad number in '" + line.Trim() + "'");
		}
		catch (IndexOutOfRangeException)
		{
			// A command that reads a word past the end raises this, as "touch 0 5" does when it
			// reads w[3].
			Console.WriteLine(w[0] + ": missing words in '" + line.Trim() + "'");
		}
		return true;
	}

	/// <summary>
	/// Returns false for "quit", or when the engine has asked to quit after the command ran.
	/// </summary>
	static bool Run(string command, string[] w)
	{
		// A lone PATH may hold spaces ("show UIRoot/MainLayer/ButtonCar0/Label Stars").
		string path = w.Length > 1 ? string.Join(" ", w, 1, w.Length - 1) : null;
		switch (command)
		{
			// These send NGUI's messages: OnClick with no argument, and OnPress with true for
			// press and false for release.
			case "click": Send(path, "OnClick", null); break;
			case "press": Send(path, "OnPress", true); break;
			case "release": Send(path, "OnPress", false); break;
			case "slide":
				// Only w[1] is read as the path here, so a slider path cannot hold spaces, unlike
				// the paths of click or show.
				UISlider slider = Component<UISlider>(w[1]);
				if (slider != null) slider.value = F(w[2]);
				break;
			case "touch": Engine.SetTouch(int.Parse(w[1]), new Vector2(F(w[2]), F(w[3]))); break;
			case "untouch": Engine.ReleaseTouch(int.Parse(w[1])); break;
			case "key":
			case "unkey":
				KeyCode key;
				// Enum.TryParse matches KeyCode names case-sensitively. "key" sets the key down
				// and "unkey" lets it go.
				if (Enum.TryParse(w[1], out key)) Engine.SetKey(key, command == "key");
				else Console.WriteLine(command + ": no key " + w[1]);
				break;
			case "tilt": Engine.SetTilt(F(w[1])); break;
			case "move":
				GameObject moved = Find(w[1]);
				if (moved == null) break;
				moved.transform.position = new Vector3(F(w[2]), F(w[3]), F(w[4]));
				// The optional fifth number sets only the heading about y, and the x and z
				// rotations go to 0.
				if (w.Length > 5) moved.transform.eulerAngles = new Vector3(0, F(w[5]), 0);
				break;
			case "trigger":
			case "untrigger":
			case "collide":
				GameObject a = Find(w[1]), b = Find(w[2]);
				if (a == null || b == null) break;
				// collide stands for a collision. The other two stand for a trigger entering
				// (true) or leaving (false).
				if (command == "collide") Engine.Collide(a, b);
				else Engine.Trigger(a, b, command == "trigger");
				break;
			case "wait": Engine.Run(F(w[1])); break;
			case "show":
				GameObject shown = Find(path);
				if (shown != null) Console.Write(Show(shown.transform, ""));
				break;
			case "state": Console.Write(State()); break;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + command); break;
		}
		// Every command except quit ends here, so the program also stops when the game itself
		// requests quitting.
		return !Engine.QuitRequested;
	}

	static float F(string s)
	{
		// Invariant culture makes "0.5" parse the same in every locale. "0,5" throws
		// FormatException, which Execute catches.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static GameObject Find(string path)
	{
		GameObject g = Engine.FindPath(path);
		if (g == null)
			Console.WriteLine("no object at " + path);
		return g;
	}

	static T Component<T>(string path) where T : Component
	{
		GameObject g = Find(path);
		if (g == null)
			return null;
		T c = g.GetComponent<T>();
		if (c == null)
			Console.WriteLine(path + " has no " + typeof(T).Name);
		return c;
	}

	/// <summary>An NGUI event: it reaches only an object that is shown and whose collider is on.</summary>
	static void Send(string path, string message, object arg)
	{
		GameObject g = Find(path);
		if (g == null)
			return;
		Collider c = g.GetComponent<Collider>();
		// Hidden objects and missing or disabled colliders are ruled out before clipping is
		// tested. Either case stops the event.
		if (!g.activeInHierarchy || c == null || !c.enabled)
		{
			Console.WriteLine(path + " is hidden or switched off: nothing happens");
			return;
		}
		if (Clipped(g))
		{
			Console.WriteLine(path + " is off the screen or clipped: nothing happens");
			return;
		}
		// The null case picks the overload with no argument, which OnClick needs.
		// DontRequireReceiver keeps an object without a handler silent.
		if (arg == null)
			g.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else
			g.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>As NGUI's touch test: an object outside the clip region of a clipping UIPanel above it (a menu root clips
	/// to the screen, a scroll view to its page) cannot be touched.</summary>
	static bool Clipped(GameObject g)
	{
		// The walk starts at the object itself and goes to the root. Every clipping panel on the
		// way is tested, not only the nearest one.
		for (Transform t = g.transform; t != null; t = t.parent)
		{
			UIPanel p = t.GetComponent<UIPanel>();
			// A panel without clipping, or whose region has no width or height, does not limit
			// touches.
			if (p == null || p.clipping == UIDrawCall.Clipping.None || p.finalClipRegion.z <= 0 || p.finalClipRegion.w <= 0)
				continue;
			// The object's pivot is put into the panel's local space, where finalClipRegion holds
			// the centre (x, y) and the size (z, w). For example, with region (0, 0, 1320, 800), a
			// page at local x 1320 gives |1320 − 0| > 660, so it is clipped.
			Vector3 l = t.InverseTransformPoint(g.transform.position);
			Vector4 r = p.finalClipRegion;
			if (Mathf.Abs(l.x - r.x) > r.z / 2 || Mathf.Abs(l.y - r.y) > r.w / 2)
				return true;
		}
		return false;
	}

	public static string Show(Transform t, string indent)
	{
		StringBuilder s = new StringBuilder();
		Vector3 p = t.localPosition;
		// The hidden mark uses activeSelf, so a child under a hidden parent shows no mark of its
		// own. Positions round to one decimal, so 12.34 prints as 12.3.
		s.Append(indent + t.name + (t.gameObject.activeSelf ? "" : " (hidden)") + string.Format(CultureInfo.InvariantCulture, " at ({0:0.#}, {1:0.#}, {2:0.#})", p.x, p.y, p.z));
		foreach (Component c in t.GetComponents<Component>())
		{
			string shows = Widget(c);
			if (shows != null)
				s.Append(" " + shows);
		}
		s.Append("\n");
		for (int i = 0; i < t.childCount; i++)
			s.Append(Show(t.GetChild(i), indent + "  "));
		return s.ToString();
	}

	static string Widget(Component c)
	{
		// Only Behaviours can be switched off. Renderers get their own mark in Material.
		string off = c is Behaviour && !((Behaviour)c).enabled ? "off " : "";
		if (c is UILabel) return "label[" + off + "\"" + ((UILabel)c).text + "\"]";
		if (c is UISprite) return "sprite[" + off + ((UISprite)c).spriteName + Alpha(((UISprite)c).alpha) + Fill(((UISprite)c).fillAmount) + "]";
		if (c is UITexture) return "texture[" + off + Alpha(((UITexture)c).alpha).Trim() + "]";
		if (c is UIButton) return ((UIButton)c).isEnabled ? "button" : "button[off]";
		if (c is UIImageButton) return ((UIImageButton)c).isEnabled ? "button" : "button[off]";
		if (c is UISlider) return "slider[" + ((UISlider)c).value.ToString("0.00", CultureInfo.InvariantCulture) + "]";
		if (c is UIPanel) return "panel[" + Alpha(((UIPanel)c).alpha).Trim() + "]";
		if (c is Camera) return "camera[" + off.Trim() + "]";
		if (c is Renderer) return Material((Renderer)c);
		if (c is Light) return "light[" + off + ((Light)c).intensity.ToString("0.##", CultureInfo.InvariantCulture) + "]";
		// The game's own scripts are those in Player's assembly that are not widgets and whose
		// full name does not start with "UI". Everything else gives null and is left out.
		if (c is MonoBehaviour && !(c is UIWidget) && c.GetType().Assembly == typeof(Player).Assembly && !c.GetType().FullName.StartsWith("UI"))
			return c.GetType().Name + (off == "" ? "" : "[off]");
		return null;
	}

	/// <summary>A renderer: on or off, and its material's name and colour (a gate turning green, a stop turning yellow).</summary>
	static string Material(Renderer r)
	{
		Material m = r.sharedMaterial;
		if (m == null)
			return r.enabled ? "renderer" : "renderer[off]";
		Color c = m.color;
		// The colour is printed only when it differs from pure white.
		string colour = c == Color.white ? "" : string.Format(CultureInfo.InvariantCulture, " rgb({0:0.##}, {1:0.##}, {2:0.##})", c.r, c.g, c.b);
		return "renderer[" + (r.enabled ? "" : "off ") + m.name + colour + "]";
	}

	static string Alpha(float a)
	{
		// Full alpha prints nothing. Otherwise a leading space is added, which texture and panel
		// trim off inside their brackets.
		return a == 1f ? "" : " alpha " + a.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static string Fill(float f)
	{
		return f == 1f ? "" : " fill " + f.ToString("0.##", CultureInfo.InvariantCulture);
	}

	public static string State()
	{
		StringBuilder s = new StringBuilder();
		// A Unity object tests false when it is null or destroyed, so the game state is printed
		// only while a manager exists.
		s.AppendLine("scene: " + Engine.SceneName + (GameStateManager.instance ? "  game state: " + GameStateManager.instance.gameState : ""));
		s.AppendLine("config: mode " + GameConfig.GameMode + ", car " + GameConfig.CarMode + ", level " + GameConfig.Level + ", player " + GameConfig.PlayerState
			+ ", sound " + GameConfig.GameSoundOpen + ", path over " + GameConfig.IsPathOver + ", night " + GameConfig.NNight + ", time scale " + Time.timeScale);
		PlayerInput i = PlayerControlConfig.playerInput;
		s.AppendLine(string.Format(CultureInfo.InvariantCulture, "input: throttle {0:0.##}, brake {1:0.##}, steer {2:0.##}, gear {3}, hand brake {4:0.##}, control {5} {6}",
			i.ThrottleInput, i.BrakeInput, i.SteerInput, i.TargetGear, i.HandBrakeInput, PlayerControlConfig.playerControlMode, PlayerControlConfig.playerControlDirection));
		GameSave save = GameSave.instance;
		s.AppendLine("saved: sound " + save.sound + ", control " + save.controlMode + " " + save.controlDirection + ", quality " + save.quality + ", rewind " + save.rewindTime);
		// The table covers three car modes and ten levels each, for the current game mode only.
		for (int car = 0; car < 3; car++)
		{
			s.Append("  " + GameConfig.GameMode + " " + (CarMode)car + ":");
			for (int level = 0; level < 10; level++)
			{
				GameSave.LevelData d = save.getLevelData(GameConfig.GameMode, (CarMode)car, level);
				// Level numbers print 1-based, and passed levels add their time and stars, as in
				// "3=Pass(…,2*)".
				s.Append(" " + (level + 1) + "=" + d.nLevelState + (d.nLevelState == GameSave.LevelState.Pass ? "(" + GameTools.timeToString(d.nUsedTime) + "," + d.nStar + "*)" : ""));
			}
			s.AppendLine();
		}
		return s.ToString();
	}
}
