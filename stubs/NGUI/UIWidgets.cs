// Stand-in for the NGUI asset: UIRect, UIWidget, UISprite, UILabel, UITexture, UIFont, UIPanel,
// UIDrawCall.Clipping and UIRoot. Nothing is drawn: each widget holds what it shows.
using UnityEngine;

/// <summary>Common base of widgets and panels (NGUI 3): something with an alpha.</summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	/// <summary>Resizes to the art's pixel size; without art the size stays.</summary>
	public virtual void MakePixelPerfect()
	{
	}
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIFont : MonoBehaviour
{
}

public static class UIDrawCall
{
	public enum Clipping
	{
		None = 0,
		TextureMask = 1,
		SoftClip = 3,
		ConstrainButDontClip = 4,
	}
}

public class UIPanel : UIRect
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	/// <summary>Clip centre (x, y) and size (z, w), before the scroll offset.</summary>
	public Vector4 baseClipRegion = Vector4.zero;
	public Vector2 clipOffset = Vector2.zero;
	public Vector2 clipSoftness = new Vector2(4f, 4f);
	float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	/// <summary>Older name of baseClipRegion.</summary>
	public Vector4 clipRange
	{
		get { return baseClipRegion; }
		set { baseClipRegion = value; }
	}

	/// <summary>The clip region with the scroll offset applied.</summary>
	public Vector4 finalClipRegion
	{
		get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); }
	}
}

/// <summary>The UI root, scaled to a fixed virtual height (the game's UI is laid out 1080 high).</summary>
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 1080;

	public int activeHeight
	{
		get { return manualHeight; }
	}
}
