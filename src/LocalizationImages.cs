/*
 * On start, renames the sprites of the attached NGUI widget to their Chinese variant by dropping a
 * trailing _CN or _EN tag in any of three letter cases and appending "_CN". It checks for a
 * UISprite first, then a UIImageButton, then a UIButton, and handles only the first one found.
 */
using UnityEngine;

public class LocalizationImages : MonoBehaviour {

	public bool _updateSize = true;

	void Start()
	{
		UISprite sprite = this.gameObject.GetComponent<UISprite>();
		if (sprite) 
		{
			updateSprite(sprite, _updateSize);
		} 
		else 
		{
			UIImageButton imagebutton = this.gameObject.GetComponent<UIImageButton>();
			if (imagebutton) 
			{
				updateImageButton( imagebutton );
			} 
			else 
			{
				UIButton button = this.gameObject.GetComponent<UIButton>();
				if (button)
				{
					updateButton(button);
				}
				else
				{
					return ;
				}
			}
		}
	}

	/// <summary>
	/// The local scale is saved and restored around MakePixelPerfect, so only the widget's size
	/// follows the new sprite. Example: "title_EN" becomes "title_CN".
	/// </summary>
	public void updateSprite(UISprite sprite, bool updateSize = false)
	{
		if (!sprite)
			return ;

		string sourceName = sprite.spriteName;
		string adjustedName = adjustName (sourceName);
		sourceName = getFullName(adjustedName);

		sprite.spriteName = sourceName;

		Vector3 scale = sprite.transform.localScale;
		if(updateSize)
			sprite.MakePixelPerfect ();
		sprite.transform.localScale = scale;
	}

	/// <summary>
	/// All four state sprites are renamed, then the target shows the normal or the disabled one to
	/// match the button's current state.
	/// </summary>
	private void updateImageButton(UIImageButton imagebutton)
	{
		if (!imagebutton)
			return ;

		string sourceName = imagebutton.normalSprite;
		string sourceName1 = imagebutton.hoverSprite;
		string sourceName2 = imagebutton.pressedSprite;
		string sourceName3 = imagebutton.disabledSprite;

		string adjustedName  = adjustName(sourceName);
		string adjustedName1 = adjustName(sourceName1);
		string adjustedName2 = adjustName(sourceName2);
		string adjustedName3 = adjustName(sourceName3);

		sourceName  = getFullName(adjustedName);
		sourceName1 = getFullName(adjustedName1);
		sourceName2 = getFullName(adjustedName2);
		sourceName3 = getFullName(adjustedName3);

		imagebutton.normalSprite   = sourceName;
		imagebutton.hoverSprite    = sourceName1;
		imagebutton.pressedSprite  = sourceName2;
		imagebutton.disabledSprite = sourceName3;

		if (imagebutton.isEnabled)
			imagebutton.target.spriteName = imagebutton.normalSprite;
		else
			imagebutton.target.spriteName = imagebutton.disabledSprite;
	}

	/// <summary>
	/// Only the normal sprite is renamed.
	/// </summary>
	private void updateButton(UIButton button)
	{
		if (!button)
			return;

		string sourceName = button.normalSprite;
		string adjustedName = adjustName(sourceName);

		sourceName = getFullName(adjustedName);
		button.normalSprite = sourceName;
	}

	/// <summary>
	/// Removes the three-character tag, e.g. "play_En" gives "play".
	/// </summary>
	private string adjustName(string fullname)
	{
		string name = string.Empty;
		if( fullname.EndsWith("_CN") || fullname.EndsWith("_cn") || fullname.EndsWith("_Cn"))
		{
			name = fullname.Substring(0, fullname.Length-3);
		}
		else if(fullname.EndsWith("_EN") || fullname.EndsWith("_En") || fullname.EndsWith("_en"))
		{
			name = fullname.Substring(0, fullname.Length-3);
		}
		return name;
	}

	private string getFullName(string name)
	{
		name += "_CN";
		return name;
	}
}
