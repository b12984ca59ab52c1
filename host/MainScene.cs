// MainScene and LoadingScene as the editor holds them: one NGUI root with the menu's layers and pop-ups,
// every field their scripts read set here, and the level-button prefab that LevelLayer copies. Names have no
// spaces (the host's commands split on them), but for the children that scripts find by name.
using EngineHost;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The NGUI root carries MainUIManager, and every layer and pop-up is made as a child of its
	/// transform r. The four layers go in after the background and before TextureShade. The pop-ups
	/// go in after the return button and TextureShadePopUp.
	/// </summary>
	static void BuildMainScene()
	{
		GameObject root = Build.UIRoot("UIRoot");
		Transform r = root.transform;
		MainUIManager manager = root.AddComponent<MainUIManager>();

		// The background: stretched to the screen's aspect, its texture loaded by name.
		GameObject bg = Build.Node("Background", r, 0, 0, 10);
		bg.AddComponent<UINodeAdaptation>();
		// The texture sits on a child named TextureBG. Its node is then renamed MainBG, which is
		// the name the texture is loaded by.
		UINodeTexture bgTexture = Build.Add<UITexture>("TextureBG", bg.transform).gameObject.AddComponent<UINodeTexture>();
		bgTexture.name = "MainBG";

		GameObject main = BuildMainLayer(r);
		GameObject levels = BuildLevelLayer(r);
		GameObject shop = BuildUpgateLayer(r);
		GameObject modes = BuildModeLayer(r);

		manager.m_TextureShade = Build.Add<UITexture>("TextureShade", r, 0, 0);
		// The return button sits in the top-left anchor; MainUIManager hides it at x = -120, off that edge.
		GameObject anchor = Build.Node("AnchorTopLeft", r, -960, 540);
		manager.m_ButtonReturn = Build.Button("ButtonReturn", anchor.transform, 100, -90, "ButtonReturn");
		manager.m_TextureShade_PopUp = Build.Add<UITexture>("TextureShadePopUp", r, 0, 0);

		GameObject setting = BuildSettingLayer(r);
		GameObject unlock = BuildUnLockLayer(r);
		// Both arrays are filled last, once every layer and pop-up exists: layers in the order
		// main, levels, shop, modes, and pop-ups in the order setting, unlock.
		manager.m_AllLayers = new GameObject[] { main, levels, shop, modes };
		manager.m_AllPopUp = new GameObject[] { setting, unlock };
	}

	/// <summary>A title in both languages: the Chinese one localised by LocalizationImages.</summary>
	static GameObject[] Titles(Transform parent, string sprite, float y)
	{
		// Both sprites stand at the same point (0, y), each named after its own sprite. For
		// example, "Title" gives Title_EN and Title_CN. Only the Chinese one gets
		// LocalizationImages.
		UISprite en = Build.Sprite(sprite + "_EN", parent, sprite + "_EN", 0, y);
		UISprite cn = Build.Sprite(sprite + "_CN", parent, sprite + "_CN", 0, y);
		cn.gameObject.AddComponent<LocalizationImages>();
		return new GameObject[] { en.gameObject, cn.gameObject };
	}

	static GameObject BuildMainLayer(Transform r)
	{
		MainLayer layer = Build.Add<MainLayer>("MainLayer", r);
		Transform t = layer.transform;
		GameObject[] titles = Titles(t, "Title", 380);
		layer.m_Title_EN = titles[0];
		layer.m_Title_CN = titles[1];

		string[] cars = { "SmallCar", "Limousine", "Truck" };
		layer.m_ObjCarModes = new GameObject[3];
		layer.m_CarModes_Label = new UILabel[3];
		layer.m_CarModes_Sprite = new UISprite[3];
		for (int i = 0; i < 3; i++)
		{
			// x = (i - 1) * 560 puts the three cars at -560, 0 and 560. The sprite names Car0 to
			// Car2 and the cars array both follow the CarMode order.
			Transform car = Build.Button("ButtonCar" + i, t, (i - 1) * 560, 0, "Car" + i).transform;
			layer.m_ObjCarModes[i] = car.gameObject;
			// A star sprite and a star count starting at x0 sit 80 apart below each car, while the
			// name appears above it both as a label and as the _CN sprite.
			Build.Sprite("SpriteStar", car, "Star", -40, -160);
			Build.Label("Label Stars", car, "x0", 40, -160);
			layer.m_CarModes_Label[i] = Build.Label("LabelName", car, cars[i], 0, 160);
			layer.m_CarModes_Sprite[i] = Build.Sprite("SpriteName", car, "CarName" + i + "_CN", 0, 160);
		}

		// These four buttons form the bottom row at y = -420: setting -720, shop -560, share 560
		// and rate 720. Quit sits alone in the top-right corner.
		layer.m_ObjShare = Build.Button("ButtonShare", t, 560, -420, "ButtonShare").gameObject;
		layer.m_ObjRate = Build.Button("ButtonRate", t, 720, -420, "ButtonRate").gameObject;
		layer.m_ObjSetting = Build.Button("ButtonSetting", t, -720, -420, "ButtonSetting").gameObject;
		layer.m_ObjShop = Build.Button("ButtonShop", t, -560, -420, "ButtonShop").gameObject;
		layer.m_Button_Quit = Build.Button("ButtonQuit", t, 860, 460, "ButtonQuit").gameObject;

		// The user id label is a child of the UserID node, which sits in the top-left corner.
		MainLayerUserID user = Build.Add<MainLayerUserID>("UserID", t, -700, 460);
		user._LabelUserID = Build.Label("LabelUserID", user.transform);
		Build.Button<MainLayerMoreGame>("ButtonMoreGame", t, 860, -240, "ButtonMoreGame");
		return layer.gameObject;
	}

	static GameObject BuildLevelLayer(Transform r)
	{
		LevelLayer layer = Build.Add<LevelLayer>("LevelLayer", r);
		Transform t = layer.transform;
		GameObject[] titles = Titles(t, "TitleLevels", 380);
		layer.m_Obj_EN = titles[0];
		layer.m_Obj_CN = titles[1];

		// The scroll view clips one page: its width is the page width.
		GameObject view = Build.Node("ScrollView", t);
		UIPanel panel = view.AddComponent<UIPanel>();
		panel.clipping = UIDrawCall.Clipping.SoftClip;
		// NGUI reads baseClipRegion as centre (0, 0) with size 1000 by 400. Soft clipping fades
		// widgets toward those edges.
		panel.baseClipRegion = new Vector4(0, 0, 1000, 400);
		layer.m_UIScrollView = view.AddComponent<UIScrollView>();
		// The Grid is a child of the clipped view, so whatever LevelLayer puts under m_GridObj is
		// clipped by the panel above.
		layer.m_GridObj = Build.Add<UIGrid>("Grid", view.transform).gameObject;

		// The page buttons are children of the layer, not of the view, and at x = ±640 they sit
		// outside the 1000-wide clip region.
		layer.m_ButtonPre = Build.Button("ButtonPrev", t, -640, 0, "ButtonPrev");
		layer.m_ButtonNext = Build.Button("ButtonNext", t, 640, 0, "ButtonNext");
		layer.m_PrefabOfLevel = LevelButtonPrefab();
		Build.Button<LevelMoreGame>("ButtonMoreGame", t, 860, -420, "ButtonMoreGame");
		return layer.gameObject;
	}

	/// <summary>The prefab of one level button: the button itself (its click reaches LevelButton) and its widgets.</summary>
	static GameObject LevelButtonPrefab()
	{
		GameObject prefab = Engine.NewPrefab("LevelButton");
		Transform p = prefab.transform;
		// NGUI delivers clicks through colliders, so without the BoxCollider the copied buttons
		// receive no clicks.
		prefab.AddComponent<BoxCollider>();
		prefab.AddComponent<UISprite>().spriteName = "LockBG";
		LevelButton button = prefab.AddComponent<LevelButton>();
		button.m_Button = prefab.AddComponent<UIButton>();
		// The number and lock sprites share the point (0, 20), and the score and time labels start
		// empty.
		button.m_SpriteNum = Build.Sprite("SpriteNum", p, "1", 0, 20);
		button.m_SpriteLock = Build.Sprite("SpriteLock", p, "Lock", 0, 20);
		button.m_SpriteFree = Build.Sprite("SpriteFree", p, "Free", 50, 70);
		button.m_LabelScore = Build.Label("LabelScore", p, "", 0, -60);
		button.m_LabelTime = Build.Label("LabelTime", p, "", 0, -90);
		button.m_Stars = new UISprite[3];
		for (int i = 0; i < 3; i++)
			button.m_Stars[i] = Build.Sprite("Star" + i, p, "Star", (i - 1) * 40, -20);
		return prefab;
	}

	static GameObject BuildUpgateLayer(Transform r)
	{
		UpgateLayer layer = Build.Add<UpgateLayer>("UpgateLayer", r);
		// Kids, Fun, Baby, everything, then rewind time and no ads: the order UpgateLayer gives them their meaning by.
		string[] items = { "Kids", "Fun", "Baby", "All", "Rewind", "NoAds" };
		layer.m_UpgateItems = new UpgateItem[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			// Items fill two rows of three: x = (i % 3 - 1) * 500 and y = 150 for the first three.
			// For example, Rewind (i = 4) lands at (0, -150).
			UpgateItem item = Build.Add<UpgateItem>("Item" + items[i], layer.transform, (i % 3 - 1) * 500, i < 3 ? 150 : -150);
			item.gameObject.AddComponent<UISprite>().spriteName = "Item" + items[i];
			// The lock and bought sprites overlap at (0, -80).
			item.m_SpriteLock = Build.Sprite("SpriteLock", item.transform, "Lock", 0, -80);
			item.m_SpriteBought = Build.Sprite("SpriteBought", item.transform, "Bought", 0, -80);
			layer.m_UpgateItems[i] = item;
		}
		return layer.gameObject;
	}

	static GameObject BuildModeLayer(Transform r)
	{
		ModeLayer layer = Build.Add<ModeLayer>("ModeLayer", r);
		// There is one lock for each GameMode value before ModeNUM: Normal, Kids, Fun and Baby.
		// The x positions (i - 1.5) * 420 come out at -630, -210, 210 and 630.
		layer.m_SpriteLocks = new UISprite[(int)GameMode.ModeNUM];
		for (int i = 0; i < layer.m_SpriteLocks.Length; i++)
		{
			UISprite mode = Build.Sprite("Mode" + (GameMode)i, layer.transform, "Mode" + (GameMode)i, (i - 1.5f) * 420, 0);
			// ModeLayer casts each index back to GameMode, so this array must stay in enum order.
			layer.m_SpriteLocks[i] = Build.Sprite("SpriteLock", mode.transform, "Lock", 0, -120);
		}
		return layer.gameObject;
	}

	static GameObject BuildSettingLayer(Transform r)
	{
		SettingLayer layer = Build.Add<SettingLayer>("SettingLayer", r);
		// Widgets below this node belong to the pop-up's own panel rather than the root's;
		// UnLockLayer is built the same way.
		layer.gameObject.AddComponent<UIPanel>();
		Transform t = layer.transform;
		Build.Sprite("SpriteBG", t, "PopUpBG");
		layer.m_ButtonClose = Build.Button("ButtonClose", t, 400, 260, "ButtonClose");
		layer.m_ButtonSound = Build.Button("ButtonSound", t, 0, 150, "SoundOn");
		// The three mode options share the row at y = 0, at x = -260, 0 and 260. The two side
		// options sit at ±130 on the row below.
		layer.m_ButtonButtons = Build.Option<ButtonControlMode>("ButtonButtons", t, -260, 0, "Sprite  -On");
		layer.m_ButtonTilt = Build.Option<ButtonControlMode>("ButtonTilt", t, 0, 0, "Sprite  -On");
		layer.m_ButtonWheel = Build.Option<ButtonControlMode>("ButtonWheel", t, 260, 0, "Sprite  -On");
		layer.m_ButtonLeft = Build.Option<ButtonControlDirection>("ButtonLeft", t, -130, -150, "Sprite On");
		layer.m_ButtonRight = Build.Option<ButtonControlDirection>("ButtonRight", t, 130, -150, "Sprite On");
		return layer.gameObject;
	}

	static GameObject BuildUnLockLayer(Transform r)
	{
		UnLockLayer layer = Build.Add<UnLockLayer>("UnLockLayer", r);
		layer.gameObject.AddComponent<UIPanel>();
		Transform t = layer.transform;
		Build.Sprite("SpriteBG", t, "PopUpBG");
		layer.m_ButtonClose = Build.Button("ButtonClose", t, 400, 200, "ButtonClose");
		// The free pair (a sprite and a button) is on the left and the buy pair on the right, all
		// four at y = -35.
		layer.m_SpriteFree = Build.Sprite("SpriteFree", t, "WatchVideo", -300, -35);
		layer.m_ButtonFree = Build.Button("ButtonFree", t, -140, -35, "ButtonFree");
		layer.m_SpriteBuy = Build.Sprite("SpriteBuy", t, "UnLockAll", 140, -35);
		layer.m_ButtonBuy = Build.Button("ButtonBuy", t, 300, -35, "ButtonBuy");
		return layer.gameObject;
	}

	static void BuildLoadingScene()
	{
		GameObject root = Build.UIRoot("UIRoot");
		LoadingScene loading = root.AddComponent<LoadingScene>();
		// Both sprites are built at the default position under the root. As in Titles, only the
		// Chinese one gets LocalizationImages.
		loading.m_Obj_EN = Build.Sprite("Loading_EN", root.transform, "Loading_EN").gameObject;
		loading.m_Obj_CN = Build.Sprite("Loading_CN", root.transform, "Loading_CN").gameObject;
		loading.m_Obj_CN.AddComponent<LocalizationImages>();
	}
}
