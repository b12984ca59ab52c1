/*
 * Static helpers shared by the UI and save code: scene switching through a loading scene, enabling
 * and disabling NGUI buttons and scroll views under a parent, setting image-button sprites, and
 * the timing maths. getStarNumber and getScoreByTime both take GameLayerCountDown.TIMES for the
 * car mode and level times 100 and scale it by a per-mode factor, so GameSave's stars and scores
 * follow from the best time alone. timeToString and scoreToString format these values for display.
 */
using UnityEngine;
using XQPlugins;

public class GameTools  
{	
	/// <summary>
	/// Always switches to the scene named "LoadingScene", which reads curScene to load the target
	/// asynchronously, so curScene is set before the switch.
	/// </summary>
	public static void LoadLevel(string name)
	{
		Debug.Log ("loading:"+name);
		
		// Music is stopped except when leaving the scenes at build index 0 or 1.
		if (Application.loadedLevel != 0 && Application.loadedLevel != 1) {
			MusicControl.instance.StopMusic();	
		}

		// Restores normal speed so a paused or slowed game does not carry its time scale into the
		// next scene.
		Time.timeScale = 1f;

		LoadingScene.curScene = name;
		Application.LoadLevel("LoadingScene");
	}

	/// <summary>
	/// Children without a Collider are skipped.
	/// </summary>
	public static void setScrollViewEnable(GameObject parentObj, bool enable)
	{
		UIDragScrollView[] dragScrollView = parentObj.GetComponentsInChildren<UIDragScrollView>();
		for(int index=0; index<dragScrollView.Length; index++)
		{
			Collider collider = dragScrollView[index].GetComponent<Collider>();
			if(collider != null)
			{
				collider.enabled = enable;
			}
		}
	}

	/// <summary>
	/// Level containers, recognised by the name fragment, get their colliders switched directly;
	/// other parents use the buttons' isEnabled property. In both branches, textures with a
	/// BoxCollider are toggled too.
	/// </summary>
	public static void setButtonsEnable(GameObject parentObj, bool enable, bool update=false)
	{
		if (parentObj.name.Contains ("3-Container - Level")) 
		{
			UIImageButton[] imagebutton = parentObj.GetComponentsInChildren<UIImageButton>();
			for(int index=0; index<imagebutton.Length; index++)
			{
				imagebutton[index].GetComponent<Collider>().enabled = enable;
			}

			UIButton[] buttons = parentObj.GetComponentsInChildren<UIButton>();
			for(int index=0; index<buttons.Length; index++)
			{
				buttons[index].GetComponent<Collider>().enabled = enable;
			}

			UIDragScrollView[] dragScrollView = parentObj.GetComponentsInChildren<UIDragScrollView>();
			for(int index=0; index<dragScrollView.Length; index++)
			{
				dragScrollView[index].GetComponent<Collider>().enabled = enable;
			}

			UITexture[] texture = parentObj.GetComponentsInChildren<UITexture>();
			for(int i=0; i<texture.Length; i++)
			{
				if(texture[i].GetComponent<BoxCollider>())
					texture[i].GetComponent<BoxCollider>().enabled = enable;
			}
		} 
		else 
		{
			UIImageButton[] imagebutton = parentObj.GetComponentsInChildren<UIImageButton>();
			for(int index=0; index<imagebutton.Length; index++)
			{
				imagebutton[index].isEnabled = enable;
			}

			UIButton[] buttons = parentObj.GetComponentsInChildren<UIButton>();
			for(int index=0; index<buttons.Length; index++)
			{
				buttons[index].isEnabled = enable;
			}

			UITexture[] texture = parentObj.GetComponentsInChildren<UITexture>();
			for(int i=0; i<texture.Length; i++)
			{
				if(texture[i].GetComponent<BoxCollider>())
					texture[i].GetComponent<BoxCollider>().enabled = enable;
			}
		}
	}

	public static void setButtonImages(UIImageButton imagebutton, string normal)
	{
		setButtonImages (imagebutton, normal, normal, normal);
	}

	public static void setButtonImages(UIImageButton imagebutton, string normal, string pressed)
	{
		setButtonImages (imagebutton, normal, pressed, pressed);
	}

	/// <summary>
	/// Hover always shows the normal sprite, and the shorter overloads reuse normal or pressed for
	/// the missing states. The target shows the normal sprite right away.
	/// </summary>
	public static void setButtonImages(UIImageButton imagebutton, string normal, string pressed, string disabled)
	{
		if (imagebutton == null)
			return;

		imagebutton.normalSprite   = normal;
		imagebutton.hoverSprite    = normal;
		imagebutton.pressedSprite  = pressed;
		imagebutton.disabledSprite = disabled;
		
		imagebutton.target.spriteName = normal;
	}

	private static UIFont uiFont_CN = null;

	public static UIFont updateFont()
	{
		return uiFont_CN;
	} 


	private static UIFont uiFont_ENG;

	/// <summary>
	/// Loads a prefab from Resources and returns its UIFont, or null with a log line when nothing
	/// is found at the path.
	/// </summary>
	private static UIFont getFont(string path)
	{
		UIFont font = null;
		GameObject go = null;
		go = Resources.Load(path) as GameObject;
		if (go) {
			font = go.GetComponent<UIFont> ();
		} else {
			Debug.Log ("******************************** no fond :" + path);
		}
		return font;
	}

	/// <summary>
	/// Example: if TIMES gives 30 for this car mode and level, baseTime is 3000; in Normal a time
	/// up to 3000 earns 3 stars, up to 6000 earns 2, anything slower 1. Kids, Fun and Baby stretch
	/// both limits by 1.25, 2 and 3 times; a mode not listed gets 3 stars.
	/// </summary>
	public static int getStarNumber(GameMode gamemode, CarMode carmode, int level, int time)
	{
		float baseTime = GameLayerCountDown.TIMES [(int)carmode, level] * 100;
		int star = 3;

		switch (gamemode) 
		{
			case GameMode.Normal:
			{
				if (time <= 1f * baseTime) {
					star = 3;
				} else if (time <= 2f * baseTime) {
					star = 2;
				} else {
					star =1;
				}

				break;
			}
			case GameMode.Kids:
			{
				if (time <= 1.25f * baseTime) {
					star = 3;
				} else if (time <= 2.5f * baseTime) {
					star = 2;
				} else {
					star =1;
				}

				break;
			}
			case GameMode.Fun:
			{
				if (time <= 2f * baseTime) {
					star = 3;
				} else if (time <= 4f * baseTime) {
					star = 2;
				} else {
					star =1;
				}

				break;
			}
			case GameMode.Baby:
			{
				if (time <= 3f * baseTime) {
					star = 3;
				} else if (time <= 6f * baseTime) {
					star = 2;
				} else {
					star =1;
				}

				break;
			}
		}

		return star;
	}

	/// <summary>
	/// Splits the time by 6000 and by 100: 12345 gives "02:03:45".
	/// </summary>
	public static string timeToString(int time)
	{
		return (time/6000).ToString("d2") + ":" + (time % 6000/100).ToString("d2") + ":" + (time % 100).ToString("d2");
	}

	/// <summary>
	/// Score is 1000 when the time equals the mode's target, higher when faster and lower when
	/// slower. Example: baseTime 3000 in Kids gives a target of 3750, and a time of 5000 scores
	/// (int)(3750/5000*1000) = 750. Modes not listed use baseTime as the target.
	/// </summary>
	public static int getScoreByTime(GameMode gamemode, CarMode carmode, int level, int time)
	{		
		float baseTime= GameLayerCountDown.TIMES [(int)carmode, level]*100;
		float targetTime = baseTime;

		switch (gamemode) 
		{
			case GameMode.Normal:
			{
				targetTime = 1f * baseTime;
				break;
			}
			case GameMode.Kids:
			{
				targetTime = 1.25f * baseTime;
				break;
			}
			case GameMode.Fun:
			{
				targetTime = 2f * baseTime;
				break;
			}
			case GameMode.Baby:
			{
				targetTime = 3f * baseTime;
				break;
			}
		}

		return (int)(targetTime / time *1000);
	}

	/// <summary>
	/// Inserts one comma before the last three digits, padding them: 12345 becomes "12,345" and
	/// 2005 becomes "2,005"; values under 1000 are printed as they are.
	/// </summary>
	public static string scoreToString(int score)
	{
		string scorestr = string.Empty;
		if (score >= 1000) 
		{
			scorestr = score/1000 + "," + (score%1000).ToString("d3");
		} 
		else 
		{
			scorestr = score + string.Empty;
		}
		return scorestr;
	}
}
