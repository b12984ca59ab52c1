// Helpers that make the scene objects as the editor would hold them: nodes, NGUI widgets and buttons.
using EngineHost;
using UnityEngine;

public static class Build
{
	public static GameObject Node(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = parent != null && Engine.IsPrefab(parent.gameObject) ? Engine.NewPrefab(name, parent) : new GameObject(name);
		if (parent != null && !Engine.IsPrefab(parent.gameObject))
			g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	public static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
	{
		return Node(name, parent, x, y).AddComponent<T>();
	}

	public static UISprite Sprite(string name, Transform parent, string sprite = "", float x = 0, float y = 0)
	{
		UISprite s = Add<UISprite>(name, parent, x, y);
		s.spriteName = sprite;
		return s;
	}

	public static UILabel Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
	{
		UILabel l = Add<UILabel>(name, parent, x, y);
		l.text = text;
		return l;
	}

	/// <summary>A clickable NGUI button: collider, background sprite and UIButton.</summary>
	public static UIButton Button(string name, Transform parent, float x = 0, float y = 0, string sprite = "")
	{
		return Button<UIButton>(name, parent, x, y, sprite);
	}

	/// <summary>A button of the game's own kind, or a script that hears clicks: collider, sprite and the component.</summary>
	public static T Button<T>(string name, Transform parent, float x, float y, string sprite) where T : Component
	{
		GameObject g = Node(name, parent, x, y);
		g.AddComponent<BoxCollider>();
		g.AddComponent<UISprite>().spriteName = sprite;
		return g.AddComponent<T>();
	}

	/// <summary>A choice button (ButtonControlMode, ButtonControlDirection) with the child that its Awake finds by name
	/// and lights when chosen.</summary>
	public static T Option<T>(string name, Transform parent, float x, float y, string onChild) where T : UIButton
	{
		T b = Button<T>(name, parent, x, y, name);
		Sprite(onChild, b.transform, name + "_On");
		return b;
	}

	public static UIImageButton ImageButton(string name, Transform parent, float x = 0, float y = 0, string sprite = "")
	{
		GameObject g = Node(name, parent, x, y);
		g.AddComponent<BoxCollider>();
		UIImageButton b = g.AddComponent<UIImageButton>();
		b.target = g.AddComponent<UISprite>();
		b.target.spriteName = b.normalSprite = b.hoverSprite = b.pressedSprite = b.disabledSprite = sprite;
		return b;
	}

	/// <summary>An NGUI root: UIRoot and UIPanel, with its camera as the child "Camera".</summary>
	public static GameObject UIRoot(string name)
	{
		GameObject root = Node(name, null);
		root.layer = 5;
		root.AddComponent<UIRoot>();
		root.AddComponent<UIPanel>();
		Node("Camera", root.transform).AddComponent<Camera>();
		return root;
	}
}
