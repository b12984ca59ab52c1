// The level scene's UI root "GameGUI" as the editor holds it: GameUIManager with its layers (in the order its Start
// expects: the game layer first), every widget their scripts read, and the level-button prefab of the level list.
using EngineHost;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the whole tree under one UI root first, then puts every object in it on layer 5.
	/// </summary>
	static partial void BuildGameGui(CarMode carMode)
	{
		GameObject root = Build.UIRoot("GameGUI");
		GameUIManager manager = root.AddComponent<GameUIManager>();
		Transform r = root.transform;
		manager.m_TextureShade = Build.Add<UITexture>("Shade", r);
		// The array holds the layers' GameObjects, not their scripts. Each Gui… method builds its
		// layer with all the fields set before the array stores it.
		manager.m_AllLayers = new GameObject[]
		{
			GuiGameLayer(r).gameObject,
			GuiPauseLayer(r).gameObject,
			GuiCrashLayer(r).gameObject,
			GuiRePlayLayer(r).gameObject,
			GuiFinishLayer(r).gameObject,
			GuiHelpLayer(r).gameObject,
			GuiLevelLayer(r).gameObject,
			GuiUnLockLayer(r).gameObject,
			GuiUpgateLayer(r).gameObject,
		};
		// Objects made by Build.Node stay on the default layer, so this pass, run after everything
		// is built, moves the whole tree to the UI layer. Anything added under the root later is
		// not covered.
		GuiSetLayer(r, 5);
	}

	/// <summary>
	/// A depth-first pass that starts with t itself.
	/// </summary>
	static void GuiSetLayer(Transform t, int layer)
	{
		t.gameObject.layer = layer;
		for (int i = 0; i < t.childCount; i++)
			GuiSetLayer(t.GetChild(i), layer);
	}

	/// <summary>
	/// Every sprite gets the same sprite name and sits 60 apart: for three names the x values are
	/// −60, 0 and 60. More names extend to the right (120, 180, …).
	/// </summary>
	static UISprite[] GuiSprites(Transform parent, string sprite, params string[] names)
	{
		UISprite[] s = new UISprite[names.Length];
		for (int i = 0; i < names.Length; i++)
			s[i] = Build.Sprite(names[i], parent, sprite, 60 * i - 60, 0);
		return s;
	}

	static GameLayer GuiGameLayer(Transform r)
	{
		GameLayer g = Build.Add<GameLayer>("GameLayer", r);
		Transform t = g.transform;
		// Build.Button gives each button a collider, so a typed click can reach it.
		g.m_ButtonPause = Build.Button("ButtonPause", t, -880, 460, "Pause");
		g.m_CameraTop = Build.Button("ViewTop", t, 880, 460, "View_Top");
		g.m_CameraF = Build.Button("ViewForward", t, 880, 340, "View_Forward");
		g.m_CameraL = Build.Button("ViewLeft", t, 880, 220, "View_Left");
		g.m_CameraB = Build.Button("ViewRear", t, 880, 100, "View_Rear");
		g.m_CameraR = Build.Button("ViewRight", t, 880, -20, "View_Right");
		g.m_CameraIn = Build.Button("ViewCarIn", t, 880, -140, "View_CarIn");

		g.m_LayerProtection = Build.Add<GameLayerProtection>("Protection", t, 0, 300);
		g.m_LayerProtection.m_SpriteRound = Build.Sprite("Round", g.m_LayerProtection.transform, "Protection_Round");

		g.m_GameLayerParking = Build.Add<GameLayerParking>("Parking", t, 0, -420);
		g.m_GameLayerParking.m_SliderParking = Build.Add<UISlider>("Slider", g.m_GameLayerParking.transform);
		// The parking bar starts empty.
		g.m_GameLayerParking.m_SliderParking.value = 0f;
		g.m_GameLayerParking.m_SliderParkingPre = Build.Sprite("Foreground", g.m_GameLayerParking.m_SliderParking.transform, "Parking_Bar");

		g.m_GameLayerCountDown = Build.Add<GameLayerCountDown>("CountDown", t, 0, 470);
		g.m_GameLayerCountDown.m_LabelCountDown = Build.Label("Time", g.m_GameLayerCountDown.transform);
		g.m_GameLayerCountDown.m_SpriteStars = GuiSprites(g.m_GameLayerCountDown.transform, "Star", "Star1", "Star2", "Star3");

		GameLayerMirror m = Build.Add<GameLayerMirror>("Mirror", t);
		g.m_GameLayerMirror = m;
		m.m_ButtonLeft = Build.Button("ButtonLeft", m.transform, -700, 200, "Mirror_Left");
		m.m_ButtonRight = Build.Button("ButtonRight", m.transform, 700, 200, "Mirror_Right");
		// The mirror frames sit exactly on the left and right mirror buttons.
		m.m_ButtonLeftMirror = Build.Button("ButtonLeftMirror", m.transform, -700, 200, "Mirror_Frame");
		m.m_ButtonRightMirror = Build.Button("ButtonRightMirror", m.transform, 700, 200, "Mirror_Frame");

		// Both language labels share one spot.
		g.m_LabelLevel_CN = Build.Label("LevelCN", t, "", -700, 460);
		g.m_LabelLevel_EN = Build.Label("LevelEN", t, "", -700, 460);
		// The three car sprites have an empty sprite name. The "Car" node is at x −760, so they
		// land at −820, −760 and −700 within the game layer.
		g.mSpriteLevel = GuiSprites(Build.Node("Car", t, -760, 460).transform, "", "SmallCar", "Limousine", "Truck");
		g.m_SpriteCountDown_Resume = Build.Sprite("ResumeCountDown", t, "3");
		return g;
	}

	static PauseLayer GuiPauseLayer(Transform r)
	{
		PauseLayer p = Build.Add<PauseLayer>("PauseLayer", r);
		Transform t = p.transform;
		Build.Sprite("Background", t, "Pause_BG");
		p.m_ButtonClose = Build.Button("ButtonClose", t, 600, 400, "Close");
		p.m_ButtonContinue = Build.Button("ButtonContinue", t, 0, -350, "Continue");
		p.m_ButtonRetry = Build.Button("ButtonRetry", t, -300, -350, "Retry");
		p.m_ButtonMenu = Build.Button("ButtonMenu", t, -500, -350, "Menu");
		p.m_ButtonLevels = Build.Button("ButtonLevels", t, 300, -350, "Levels");
		p.m_ButtonHelp = Build.Button("ButtonHelp", t, 500, -350, "Help");
		p.m_ButtonRemoveAds = Build.Button("ButtonRemoveAds", t, 0, -480, "RemoveAds");
		p.m_ButtonSound = Build.Button("ButtonSound", t, -200, 250, "SoundOn");
		p.m_ButtonQuality = Build.Button("ButtonQuality", t, 200, 250, "Quality_Max_CN");
		// Option uses the button's own name as its sprite, and the child's sprite gets "_On"
		// added, so "ButtonLeft" gets "ButtonLeft_On". The direction buttons and the mode buttons
		// each use their own child name, copied exactly, two spaces included.
		p.m_ButtonLeft = Build.Option<ButtonControlDirection>("ButtonLeft", t, -200, 100, "Sprite On");
		p.m_ButtonRight = Build.Option<ButtonControlDirection>("ButtonRight", t, 200, 100, "Sprite On");
		p.m_ButtonButtons = Build.Option<ButtonControlMode>("ButtonButtons", t, -300, -100, "Sprite  -On");
		p.m_ButtonTilt = Build.Option<ButtonControlMode>("ButtonTilt", t, 0, -100, "Sprite  -On");
		p.m_ButtonWheel = Build.Option<ButtonControlMode>("ButtonWheel", t, 300, -100, "Sprite  -On");
		return p;
	}

	static GameCrashLayer GuiCrashLayer(Transform r)
	{
		GameCrashLayer c = Build.Add<GameCrashLayer>("GameCrashLayer", r);
		Transform t = c.transform;
		Build.Sprite("Background", t, "Crash_BG");
		c.m_ButtonClose = Build.Button("ButtonClose", t, 450, 300, "Close");
		c.m_ButtonResume = Build.Button("ButtonResume", t, -200, -200, "Crash_Relive");
		// The video image and the price flank the resume button at x −200, one at −260 and one at
		// −140.
		c.m_SpriteResumeImg = Build.Sprite("ResumeImg", t, "Video", -260, -200);
		c.m_SpriteResumePrice = Build.Sprite("ResumePrice", t, "Free", -140, -200);
		c.m_ButtonUnLock = Build.Button("ButtonUnLock", t, 200, -200, "Crash_Rewind");
		c.m_SpriteUnLockPrice = Build.Sprite("UnLockPrice", t, "Price", 260, -200);
		return c;
	}

	static GameRePlayLayer GuiRePlayLayer(Transform r)
	{
		GameRePlayLayer p = Build.Add<GameRePlayLayer>("GameRePlayLayer", r);
		Transform t = p.transform;
		p.m_ButtonPre = Build.Button("ButtonPre", t, -400, -420, "Replay_Pre");
		// The Pre and Next buttons each carry a second script beside their UIButton.
		p.m_ButtonPre.gameObject.AddComponent<GameRePlayButtonPre>();
		p.m_ButtonNext = Build.Button("ButtonNext", t, 400, -420, "Replay_Next");
		p.m_ButtonNext.gameObject.AddComponent<GameRePlayButtonNex>();
		p.m_ButtonResume = Build.Button("ButtonResume", t, 0, -300, "Replay_Resume");
		p.m_Slider = Build.Add<UISlider>("Slider", t, 0, -420);
		Build.Sprite("Background", p.m_Slider.transform, "Replay_Bar");
		p.m_SliderFull = Build.Sprite("Full", p.m_Slider.transform, "Replay_BarFull");
		// The full bar is 480 wide, and the thumb starts at x 240, half that width. The thumb has
		// its own collider, so it can be touched.
		p.m_SliderFull.width = 480;
		p.m_SliderThumb = Build.Sprite("Thumb", p.m_Slider.transform, "Replay_Thumb", 240, 0);
		p.m_SliderThumb.gameObject.AddComponent<BoxCollider>();
		// The delegate names its method by a string on the replay layer, kept exactly as spelled.
		p.m_Slider.onChange.Add(new EventDelegate(p, "OnSlidercChange"));
		return p;
	}

	static GameFinishLayer GuiFinishLayer(Transform r)
	{
		GameFinishLayer f = Build.Add<GameFinishLayer>("GameFinishLayer", r);
		Transform t = f.transform;
		f.m_ButtonHome = Build.Button("ButtonHome", t, -300, -380, "Home");
		f.m_ButtonRetry = Build.Button("ButtonRetry", t, -100, -380, "Retry");
		f.m_ButtonLevels = Build.Button("ButtonLevels", t, 100, -380, "Levels");
		f.m_ButtonNext = Build.Button("ButtonNext", t, 300, -380, "Next");
		f.m_ButtonLeaderboard = Build.Button("ButtonLeaderboard", t, -500, -380, "Leaderboard");
		f.m_ButtonUpgrade = Build.Button("ButtonUpgrade", t, 500, -380, "Upgrade");

		// The fail and well-done views are children of the finish layer, reached through its
		// fields rather than the manager's list.
		GameFailLayer fail = Build.Add<GameFailLayer>("FailLayer", t);
		Build.Sprite("Title", fail.transform, "Fail_Title", 0, 300);
		fail.m_LabelMission = Build.Label("Mission", fail.transform, "", 0, 200);
		fail.m_LabelTargetTime = Build.Label("TargetTime", fail.transform, "", 0, 100);
		fail.m_LabelBestTime = Build.Label("BestTime", fail.transform, "", 0, 0);
		f._GameFailLayer = fail;

		GameWellDoneLayer done = Build.Add<GameWellDoneLayer>("WellDoneLayer", t);
		Build.Sprite("Title", done.transform, "Finish_Title", 0, 300);
		// The three star slots start with the off sprite and sit at −60, 0 and 60 under a node at
		// y 220.
		done.m_SpriteStars = GuiSprites(Build.Node("Stars", done.transform, 0, 220).transform, "Finish_StarOff", "Star1", "Star2", "Star3");
		done.m_LabelMission = Build.Label("Mission", done.transform, "", 0, 140);
		done.m_LabelYourTime = Build.Label("YourTime", done.transform, "", 0, 80);
		done.m_LabelTargetTime = Build.Label("TargetTime", done.transform, "", 0, 20);
		done.m_LabelBestTime = Build.Label("BestTime", done.transform, "", 0, -40);
		done.m_LabelScore = Build.Label("Score", done.transform, "", 0, -100);
		f._GameWellDoneLayer = done;
		return f;
	}

	/// <summary>A clipped scroll view (UIPanel + UIScrollView) of the given page width.</summary>
	static UIScrollView GuiScrollView(Transform parent, float width, float height)
	{
		UIScrollView v = Build.Add<UIScrollView>("ScrollView", parent);
		// The panel sits on the scroll view's own object, so its clip region is measured in that
		// object's space.
		UIPanel panel = v.gameObject.AddComponent<UIPanel>();
		panel.clipping = UIDrawCall.Clipping.SoftClip;
		// The region is centred on the view. Children beyond half its width or height count as
		// clipped for typed clicks.
		panel.baseClipRegion = new Vector4(0, 0, width, height);
		return v;
	}

	static GameHelpLayer GuiHelpLayer(Transform r)
	{
		GameHelpLayer h = Build.Add<GameHelpLayer>("GameHelpLayer", r);
		Transform t = h.transform;
		h.m_ButtonClose = Build.Button("ButtonClose", t, 700, 400, "Close");
		h.m_ButtonPre = Build.Button("ButtonPre", t, -760, 0, "Arrow_Left");
		h.m_ButtonNext = Build.Button("ButtonNext", t, 760, 0, "Arrow_Right");
		h.m_UIScrollView = GuiScrollView(t, 1320, 800);
		for (int i = 0; i < 3; i++)
			Build.Sprite("Page" + (i + 1), h.m_UIScrollView.transform, "Help_" + (i + 1), 1320 * i, 0);
		return h;
	}

	static GameLevelLayer GuiLevelLayer(Transform r)
	{
		GameLevelLayer l = Build.Add<GameLevelLayer>("GameLevelLayer", r);
		Transform t = l.transform;
		l.m_ButtonClose = Build.Button("ButtonClose", t, 700, 400, "Close");
		l.m_ButtonPre = Build.Button("ButtonPre", t, -760, 0, "Arrow_Left");
		l.m_ButtonNext = Build.Button("ButtonNext", t, 760, 0, "Arrow_Right");
		l.m_UIScrollView = GuiScrollView(t, 1000, 400);
		// The grid sits under the level view's clipping panel, so its buttons are clipped with it.
		l.m_GridObj = Build.Add<UIGrid>("Grid", l.m_UIScrollView.transform).gameObject;
		l.m_PrefabOfLevel = GuiLevelButtonPrefab();
		return l;
	}

	/// <summary>The prefab "GameLevelButton": the button (it hears OnClick itself) with number, lock, free mark, stars, score and time.</summary>
	static GameObject GuiLevelButtonPrefab()
	{
		// The prefab is not under the GUI root, so the root's layer pass never reaches it. It sets
		// its own layer at the end.
		GameObject g = Engine.NewPrefab("GameLevelButton");
		g.AddComponent<BoxCollider>();
		g.AddComponent<UISprite>().spriteName = "UnLockBG";
		GameLevelButton b = g.AddComponent<GameLevelButton>();
		// GameLevelButton and the UIButton share one object, and m_Button points at that UIButton.
		b.m_Button = g.AddComponent<UIButton>();
		Transform t = g.transform;
		b.m_SpriteNum = Build.Sprite("Num", t, "1", 0, 20);
		// The lock overlays the number at (0, 20).
		b.m_SpriteLock = Build.Sprite("Lock", t, "Lock", 0, 20);
		b.m_SpriteFree = Build.Sprite("Free", t, "Free", 0, -60);
		b.m_Stars = GuiSprites(Build.Node("Stars", t, 0, -40).transform, "Star", "Star1", "Star2", "Star3");
		b.m_LabelScore = Build.Label("Score", t, "", 0, -80);
		b.m_LabelTime = Build.Label("Time", t, "", 0, -110);
		GuiSetLayer(t, 5);
		return g;
	}

	static GameUnLockLayer GuiUnLockLayer(Transform r)
	{
		GameUnLockLayer u = Build.Add<GameUnLockLayer>("GameUnLockLayer", r);
		Transform t = u.transform;
		Build.Sprite("Background", t, "UnLock_BG");
		u.m_ButtonClose = Build.Button("ButtonClose", t, 450, 300, "Close");
		u.m_ButtonFree = Build.Button("ButtonFree", t, -250, -35, "UnLock_Video");
		// The free mark sits beside the video button, the button at x −250 and the mark at −140.
		// The buy button and its price mirror them.
		u.m_SpriteFree = Build.Sprite("SpriteFree", t, "Free", -140, -35);
		u.m_ButtonBuy = Build.Button("ButtonBuy", t, 250, -35, "UnLock_Buy");
		u.m_SpriteBuy = Build.Sprite("SpriteBuy", t, "Price", 140, -35);
		return u;
	}

	static GameUpgateLayer GuiUpgateLayer(Transform r)
	{
		GameUpgateLayer u = Build.Add<GameUpgateLayer>("GameUpgateLayer", r);
		Transform t = u.transform;
		u.m_ButtonClose = Build.Button("ButtonClose", t, 700, 400, "Close");
		// Kids, Fun, Baby, everything (GameMode 1..4), then rewind time and no ads (OtherMode 1, 2): the order Awake gives.
		string[] items = { "ItemKids", "ItemFun", "ItemBaby", "ItemAll", "ItemRewind", "ItemNoAds" };
		// The array length follows the item names, so adding a name adds a slot.
		u.m_UpgateItems = new UpgateItem[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			// Items sit 200 apart starting at −500, so the six run from −500 to 500.
			UpgateItem item = Build.Add<UpgateItem>(items[i], t, -500 + 200 * i, 0);
			Build.Sprite("Icon", item.transform, items[i]);
			item.m_SpriteLock = Build.Sprite("Lock", item.transform, "Lock");
			item.m_SpriteBought = Build.Sprite("Bought", item.transform, "Bought");
			u.m_UpgateItems[i] = item;
		}
		return u;
	}
}
