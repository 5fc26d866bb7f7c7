// The UI of the RandomMap scene: menu, HUD, panels, forms, store, countdown, effects, all under ForeCamera.
using UnityEngine;

/// <summary>
/// The helpers share the static fields, so Build must fill them in order: sc and foreCam first,
/// digits before the statistics, ez before any Ez call, and menu (set in MainMenu) before any
/// Button3D outside the main menu.
/// </summary>
static class RandomMapUI
{
	static SystemControl sc;
	static Camera foreCam;
	static Menu menu;
	static ez_btnEvents ez;
	static GameObject[] digits;

	public static void Build()
	{
		// The game world must already exist. The objects are looked up by name, and a missing one
		// throws a NullReferenceException here.
		GameObject sysGo = global::Build.Find("SystemControl");
		sc = sysGo.GetComponent<SystemControl>();
		AndroidPlugins plugin = sysGo.GetComponent<AndroidPlugins>();
		MusicManager music = sysGo.GetComponent<MusicManager>();
		GameObject playerGo = global::Build.Find("Player");
		Player player = playerGo.GetComponent<Player>();
		Camera mainCam = global::Build.Find("Main Camera").GetComponent<Camera>();
		foreCam = global::Build.Find("ForeCamera").GetComponent<Camera>();

		// Ten digit templates in which the index is the digit. Prefab places each on the UI plane
		// through PlanePoint, so foreCam must already be set.
		digits = new GameObject[10];
		for (int i = 0; i < 10; i++)
			digits[i] = Prefab(global::Build.Quad("digit" + i, null, Vector3.zero));

		// Everything sits on one plane 5 units in front of the UI camera (9.6 x 5.8 units on screen).
		GameObject ui = global::Build.Obj("UI", foreCam.gameObject, new Vector3(0, 0, 5));

		// Statistics come first because the HUD and both score panels take its Statistics3d.
		GameObject statsGo = StatisticsObject(ui, player);

		ez = global::Build.Obj("ez_btnEvents", ui, Vector3.zero).AddComponent<ez_btnEvents>();
		ez.SystemControlIns = sc;
		ez.AndroidPlugin = plugin;

		// Parked at x -20, outside the plane's visible 9.6 width. Unity reports trigger contacts
		// only when one collider has a rigidbody, and kinematic with no gravity keeps physics from
		// moving it.
		MenuEvent me = global::Build.Box("MenuEvent", ui, new Vector3(-20, 0, 0), new Vector3(0.2f, 0.2f, 0.2f), true, "CLICK").AddComponent<MenuEvent>();
		Rigidbody body = me.gameObject.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		me.ForeCamera = foreCam;
		me.SystemControlIns = sc;
		// This static field serves every 3D button and is set before any is built.
		Button.MusicManagerIns = music;

		// MainMenu runs before the panels because it sets menu, which Button3D hands to each
		// button.
		GameObject mainMenu = MainMenu(ui);
		GameObject gameUI = GameUI(ui, statsGo.GetComponent<Statistics3d>());
		GameObject pause = ScorePanel("PausePanel", ui, statsGo.GetComponent<Statistics3d>());
		// Each pause action has a tagged 3D button and an EZ button for the same action 0.7 lower:
		// resume at -0.3 and -1.0, the others at -1.5 and -2.2.
		Button3D("Btn3DResume", pause, new Vector3(0, -0.3f, 0), "BTNRETURNGAME");
		Button3D("Btn3DMainMenu", pause, new Vector3(-2.5f, -1.5f, 0), "BTNMAINMENU");
		Button3D("Btn3DNewGame", pause, new Vector3(2.5f, -1.5f, 0), "BTNNEWGAME");
		Ez("btnResume", pause, new Vector3(0, -1.0f, 0), "PauseResume");
		Ez("btnMainMenu", pause, new Vector3(-2.5f, -2.2f, 0), "PauseReturnMainmenu");
		Ez("btnNewGame", pause, new Vector3(2.5f, -2.2f, 0), "PauseNewGame");

		// The fail panel has the pause panel's layout without resume.
		GameObject fail = ScorePanel("FailPanel", ui, statsGo.GetComponent<Statistics3d>());
		Button3D("Btn3DFailMainMenu", fail, new Vector3(-2.5f, -1.5f, 0), "BTNMAINMENU");
		Button3D("Btn3DFailNewGame", fail, new Vector3(2.5f, -1.5f, 0), "BTNNEWGAME");
		Ez("btnFailMainMenu", fail, new Vector3(-2.5f, -2.2f, 0), "PauseReturnMainmenu");
		Ez("btnFailNewGame", fail, new Vector3(2.5f, -2.2f, 0), "PauseNewGame");

		GameObject revive = Panel("ReviveQuery", ui);
		Ez("btnRevive", revive, new Vector3(-1.2f, -1, 0), "Revive");
		// Giving up from either query calls GameFail.
		Ez("btnGiveUp", revive, new Vector3(1.2f, -1, 0), "GameFail");

		GameObject buyDrag = Panel("BuyDragQuery", ui);
		Ez("btnBuyDrag", buyDrag, new Vector3(-1.2f, -1, 0), "BuyDrag");
		Ez("btnBuyDragGiveUp", buyDrag, new Vector3(1.2f, -1, 0), "GameFail");

		GameObject store = StorePanel(ui, plugin);

		GameObject moneyTip = Panel("MoneyTipForm", ui);
		Ez("btnGetMoney", moneyTip, new Vector3(-1.2f, -1, 0), "GetMoney");
		Ez("btnCloseMoneyTip", moneyTip, new Vector3(1.2f, -1, 0), "CloseMoneyTipForm");

		GameObject buyGold = Panel("BuyGoldForm", ui);
		Ez("btnGetMoneyDirect", buyGold, new Vector3(-1.2f, -1, 0), "GetMoneyDirect");
		Ez("btnCloseBuyGold", buyGold, new Vector3(1.2f, -1, 0), "CloseBuyGoldDirectForm");

		GameObject help = Panel("HelpPanel", ui);
		global::Build.Quad("HelpPage", help, new Vector3(0, 0.3f, 0)).transform.localScale = new Vector3(7, 4, 1);
		Ez("btnCloseHelp", help, new Vector3(4, 2.4f, 0), "CloseHelp");

		GameObject activate = Panel("ActivateForm", ui);
		Ez("btnActivate", activate, new Vector3(-1.2f, -1, 0), "DoActiveGame");
		Ez("btnCancelActivate", activate, new Vector3(1.2f, -1, 0), "DoCancelActiveGame");

		GameObject countDown = global::Build.Obj("CountDown", ui, Vector3.zero);
		GameObject[] daoShu = new GameObject[3];
		// Index i shows digit i + 1: DaoShu[0] shows 1 and DaoShu[2] shows 3, using digits[i +
		// 1]'s texture.
		for (int i = 0; i < 3; i++)
		{
			daoShu[i] = Digit("CountDown" + (i + 1), countDown, new Vector3(0, 0.5f, 0), i + 1);
			daoShu[i].transform.localScale = new Vector3(1, 1.4f, 1);
		}

		CiTieAnim ciTie = global::Build.Quad("CiTieEffect", ui, Vector3.zero).AddComponent<CiTieAnim>();
		ciTie.ForeCamera = foreCam;
		ciTie.MainCamera = mainCam;
		ciTie.GO_Player = playerGo;

		// The gold animation template is made on the UI plane and taken out of the scene for
		// cloning.
		GameObject goldAnim = Prefab(global::Build.Quad("BaoXiangGoldAnim", null, PlanePoint()));
		global::Build.Clips(goldAnim, "goldanim", 1f);

		// Only the game logic uses these, so the names must match the objects built above.
		sc.Menu = menu;
		sc.GameUI = gameUI;
		sc.GamePauseUI = pause;
		sc.GameFailUI = fail;
		sc.QueryRevive = revive;
		sc.QueryBuyDragUI = buyDrag;
		sc.StoreUI = store;
		sc.MoneyTipForm = moneyTip;
		sc.MoneyTipForm_DirectBuy = buyGold;
		sc.HelpUI = help;
		sc.ActiveGameForm = activate;
		sc.DaoShu = daoShu;
		sc.CiTieEffectAnim = ciTie.gameObject;
		sc.Statics3dIns = statsGo.GetComponent<Statistics3d>();

		player.CiTieAnim = ciTie.gameObject;
		player.StatisticsGameObject = statsGo;
		player.BaoXiangGoldAnim = goldAnim;

		// Only the main menu starts shown; SystemControl shows the rest by state.
		foreach (GameObject go in new GameObject[] { gameUI, pause, fail, store, help, revive, buyDrag, moneyTip, buyGold, activate, ciTie.gameObject })
			go.SetActiveRecursively(false);
		// Only the three digits are hidden. Each is a lone quad, so a plain active flag is enough.
		foreach (GameObject go in daoShu)
			go.active = false;
	}

	/// <summary>
	/// The distance anchors lie 0.3 either side of the centre, and the gold ones 0.2 lower.
	/// Prefab_NumberIns is the digit-0 template.
	/// </summary>
	static GameObject StatisticsObject(GameObject ui, Player player)
	{
		GameObject s = global::Build.Obj("Statistics", ui, Vector3.zero);
		Statistics3d st = s.AddComponent<Statistics3d>();
		st.PlayerIns = player;
		st.Prefab_NumberIns = digits[0];
		st.Go_DistanceRight = global::Build.Obj("DistanceRight", s, new Vector3(0.3f, 0, 0));
		st.GO_DistanceMiddle = global::Build.Obj("DistanceMiddle", s, Vector3.zero);
		st.GO_DistanceLeft = global::Build.Obj("DistanceLeft", s, new Vector3(-0.3f, 0, 0));
		st.Go_ScoreNumberParent = global::Build.Obj("ScoreNumbers", s, Vector3.zero);
		st.GO_GoldMiddle = global::Build.Obj("GoldMiddle", s, new Vector3(0, -0.2f, 0));
		st.GO_GoldLeft = global::Build.Obj("GoldLeft", s, new Vector3(-0.3f, -0.2f, 0));
		return s;
	}

	static GameObject MainMenu(GameObject ui)
	{
		GameObject m = global::Build.Obj("MainMenu", ui, Vector3.zero);
		menu = m.AddComponent<Menu>();

		// AutoFit scales by 800 / 320: the background then covers the screen.
		GameObject back = global::Build.Quad("MenuBack", m, Vector3.zero);
		// Scaling by 800 / 320 turns 3.85 x 2.31 into 9.625 x 5.775, which just covers the 9.6 x
		// 5.8 plane.
		back.transform.localScale = new Vector3(3.85f, 2.31f, 1);
		back.AddComponent<AutoFit>();

		GameObject scroll = global::Build.Quad("JuanZhu", m, new Vector3(0, 0.2f, 0));
		scroll.transform.localScale = new Vector3(3, 4, 1);
		JuanZhu jz = scroll.AddComponent<JuanZhu>();
		// Four textures named juanzhu0 to juanzhu3, with an interval of 0.15 s.
		jz.JuanZhus = Textures("juanzhu", 4);
		jz.JuanZhuInterval = 0.15f;

		GameObject light = global::Build.Quad("JuanZhuBackLight", m, new Vector3(0, 0.5f, 0));
		light.transform.localScale = new Vector3(2.4f, 1.2f, 1);
		global::Build.Clips(light, "JuanZhuBackLight", 0.5f, "JuanZhuBackLightHide", 0.5f);
		menu.JuanZhuBackLight = light;

		GameObject title = global::Build.Quad("MenuTitleShine", m, new Vector3(0, 2.2f, 0));
		title.transform.localScale = new Vector3(3, 0.8f, 1);
		ImageAnim ia = title.AddComponent<ImageAnim>();
		// Five textures named shine0 to shine4, 0.1 s apart, with 2 s between runs and the image
		// hidden after each run.
		ia.Images = Textures("shine", 5);
		ia.FrameInterval = 0.1f;
		ia.AnimInterval = 2f;
		ia.DisplayNoneAfterOneAnim = true;

		Button3D("Btn3DStart", m, new Vector3(0, 0.5f, 0), "BTNSTART");

		GameObject fore = global::Build.Obj("JuanZhuForeAnim", m, new Vector3(0, 0.5f, 0));
		fore.AddComponent<PackedSprite>();
		fore.AddComponent<ez_btnJuanZhuForeAnimCtrl>().AnimInterval = 3f;

		// The bottom row is at y -2.2, with x running from -3.6 to 3.6 in steps of 1.4, which
		// gives six buttons. Start sits above it at -0.6.
		Ez("btnStart", m, new Vector3(0, -0.6f, 0), "StartGame");
		Ez("btnStore", m, new Vector3(-3.6f, -2.2f, 0), "StartStore");
		Ez("btnHelp", m, new Vector3(-2.2f, -2.2f, 0), "ShowHelp");
		Ez("btnBuyGold", m, new Vector3(3.6f, -2.2f, 0), "ShowBuyGoldDirectForm");
		Ez("btnStatics", m, new Vector3(-0.8f, -2.2f, 0), "StartStatics");
		Ez("btnAbout", m, new Vector3(0.8f, -2.2f, 0), "StartAbout");
		Ez("btnStartHelp", m, new Vector3(2.2f, -2.2f, 0), "StartHelp");
		return m;
	}

	static GameObject GameUI(GameObject ui, Statistics3d stats)
	{
		GameObject g = global::Build.Obj("GameUI", ui, Vector3.zero);

		GameObject d = global::Build.Obj("Distance", g, Vector3.zero);
		Distance dist = d.AddComponent<Distance>();
		dist.Statistics = stats;
		dist.NumberPrefabs = digits;
		dist.Dis_NumberWidth = 0.2f;
		dist.Dis_NumberHeight = 0.3f;
		dist.Dis_NumberInterval = 0.22f;

		// Meters: a background pinned to the top left, its end caps follow its edges as it widens.
		GameObject back = global::Build.Quad("MeterBack", d, new Vector3(-3.8f, 2.6f, 0));
		back.transform.localScale = new Vector3(2, 0.5f, 1);
		Anchor anchor = back.AddComponent<Anchor>();
		anchor.MainCamera = foreCam;
		anchor.CurrentAnchor = AnchorState.LeftTop;
		anchor.OffSetScreenX = 20;
		anchor.OffSetScreenY = -10;
		dist.BackGo = back;
		dist.AnchorInstanceForBackground = anchor;
		// These are children at local x ±0.5. At x scale 2 they lie 1 unit either side of the
		// centre, and they move out as the background widens.
		dist.LeftPos = global::Build.Obj("MeterLeftPos", back, new Vector3(-0.5f, 0, 0));
		dist.RightPos = global::Build.Obj("MeterRightPos", back, new Vector3(0.5f, 0, 0));
		dist.LeftGo = Scaled(global::Build.Quad("MeterLeft", d, Vector3.zero), 0.2f, 0.5f);
		dist.RightGo = Scaled(global::Build.Quad("MeterRight", d, Vector3.zero), 0.2f, 0.5f);

		// Gold: a background whose right edge stays at the top right corner.
		GameObject goldRight = global::Build.Obj("GoldRightPos", g, new Vector3(4.5f, 2.6f, 0));
		// Pinned to the top right by TopRight.
		goldRight.transform.localScale = new Vector3(0.5f, 1, 1);
		goldRight.AddComponent<TopRight>().ForeCamera = foreCam;
		GameObject goldBack = global::Build.Quad("GoldBack", d, new Vector3(3.8f, 2.6f, 0));
		goldBack.transform.localScale = new Vector3(1.5f, 0.5f, 1);
		dist.GoldBackgroundGo = goldBack;
		dist.GoldBackgroundRightPos = goldRight;
		// At local -0.5 under a background of x scale 1.5, this lies 0.75 left of the gold
		// background's centre.
		dist.GoldLeftGoPos = global::Build.Obj("GoldLeftPos", goldBack, new Vector3(-0.5f, 0, 0));
		dist.GoldLeftGo = Scaled(global::Build.Quad("GoldIcon", d, Vector3.zero), 0.4f, 0.4f);

		// Pinned bottom left, 10 pixels in on each side. The count digits start 0.45 right of the
		// icon.
		GameObject drag = global::Build.Obj("DragCount", g, new Vector3(-4.3f, -2.4f, 0));
		Anchor da = drag.AddComponent<Anchor>();
		da.MainCamera = foreCam;
		da.CurrentAnchor = AnchorState.LeftBottom;
		da.OffSetScreenX = 10;
		da.OffSetScreenY = 10;
		Scaled(global::Build.Quad("DragIcon", drag, Vector3.zero), 0.4f, 0.4f);
		ShowDragCount sdc = drag.AddComponent<ShowDragCount>();
		sdc.Numbers = digits;
		sdc.GO_Position = global::Build.Obj("DragCountPos", drag, new Vector3(0.45f, 0, 0));

		// Scaled to 0.6 and pinned top right, 10 pixels in and 90 down. Its EZ twin is 0.8 lower.
		GameObject pauseBtn = Button3D("Btn3DPause", g, new Vector3(4.3f, 1.5f, 0), "BTNPAUSE");
		pauseBtn.transform.localScale = new Vector3(0.6f, 0.6f, 1);
		Anchor pa = pauseBtn.AddComponent<Anchor>();
		pa.MainCamera = foreCam;
		pa.CurrentAnchor = AnchorState.RightTop;
		pa.OffSetScreenX = -10;
		pa.OffSetScreenY = -90;
		Ez("btnPause", g, new Vector3(4.3f, 0.7f, 0), "StartPauseGame");

		GameObject fps = global::Build.Obj("FPS", g, new Vector3(-4.3f, -1.8f, 0));
		fps.AddComponent<FPS>().GuiText = fps.AddComponent<GUIText>();
		GameObject count = global::Build.Obj("ObjectsCount", g, new Vector3(-4.3f, -1.5f, 0));
		count.AddComponent<GUIText>();
		count.AddComponent<GameObjectsCount>();
		return g;
	}

	// Pause and fail panels: gold, distance and score drawn as digits by PauseMenu.
	static GameObject ScorePanel(string name, GameObject ui, Statistics3d stats)
	{
		GameObject p = Panel(name, ui);
		PauseMenu pm = p.AddComponent<PauseMenu>();
		pm.Info = stats;
		pm.PauseNumbers = digits;
		pm.NumberWidth = 0.25f;
		pm.NumberHeight = 0.35f;
		pm.NumberInterval = 0.27f;
		pm.GoldStartPosition = global::Build.Obj("GoldStart", p, new Vector3(-0.5f, 2.0f, 0));
		pm.DistanceStartPosition = global::Build.Obj("DistanceStart", p, new Vector3(-0.5f, 1.4f, 0));
		pm.ScoreStartPosition = global::Build.Obj("ScoreStart", p, new Vector3(-0.5f, 0.8f, 0));
		return p;
	}

	static GameObject StorePanel(GameObject ui, AndroidPlugins plugin)
	{
		GameObject s = Panel("StorePanel", ui);
		Store store = s.AddComponent<Store>();
		store.NumberShowIns = Numbers("StoreGold", s, new Vector3(2.5f, 2.3f, 0));
		Ez("btnCloseStore", s, new Vector3(4.2f, -2.4f, 0), "CloseStore");

		UIScrollList list = global::Build.Obj("StoreList", s, new Vector3(0, -0.2f, 0)).AddComponent<UIScrollList>();
		// types and names are parallel, so index i gives one row's item type and object name.
		StoreItemType[] types = { StoreItemType.BaiBaoXiang, StoreItemType.CiTie, StoreItemType.HongJinBi };
		string[] names = { "storeChest", "storeMagnet", "storeRedGold" };
		for (int i = 0; i < 3; i++)
		{
			// Rows at y 1.2, 0 and -1.2.
			UIListItem row = global::Build.Obj("StoreRow" + i, list.gameObject, new Vector3(0, 1.2f - 1.2f * i, 0)).AddComponent<UIListItem>();
			GameObject go = global::Build.Obj(names[i], row.gameObject, Vector3.zero);
			go.AddComponent<UIStateToggleBtn>();
			StoreItem item = go.AddComponent<StoreItem>();
			item.AndroidPlugin = plugin;
			item.CurrentItemType = types[i];
			item.ListContainer = list;
			item.CurrentItem = row;
			item.Tip = global::Build.Obj(names[i] + "Tip", go, new Vector3(-3.2f, 0, 0)).AddComponent<UIStateToggleBtn>();
			item.Levels = new UIStateToggleBtn[5];
			// Five level toggles at x -1.6 to 0.4 in steps of 0.5, named Level1 to Level5.
			for (int j = 0; j < 5; j++)
				item.Levels[j] = global::Build.Obj(names[i] + "Level" + (j + 1), go, new Vector3(-1.6f + 0.5f * j, 0, 0)).AddComponent<UIStateToggleBtn>();
			item.NumberShowIns = Numbers(names[i] + "Price", go, new Vector3(1.8f, 0, 0));
		}
		return s;
	}

	static NumberShow Numbers(string name, GameObject parent, Vector3 pos)
	{
		GameObject go = global::Build.Obj(name, parent, pos);
		NumberShow ns = go.AddComponent<NumberShow>();
		// Every number display shares the same ten digit templates.
		ns.GoldNumbers = digits;
		ns.NumberParent = go;
		ns.NumberPosition = global::Build.Obj(name + "Start", go, Vector3.zero);
		ns.NumberWidth = 0.2f;
		ns.NumberHeight = 0.3f;
		ns.NumberInterval = 0.22f;
		return ns;
	}

	static GameObject Panel(string name, GameObject ui)
	{
		GameObject p = global::Build.Obj(name, ui, Vector3.zero);
		// An 8 x 5 backing inside the 9.6 x 5.8 visible plane.
		global::Build.Quad(name + "Back", p, Vector3.zero).transform.localScale = new Vector3(8, 5, 1);
		return p;
	}

	// A 3D menu button: a quad with a trigger box that MenuEvent's pointer meets.
	static GameObject Button3D(string name, GameObject parent, Vector3 pos, string tag)
	{
		GameObject go = global::Build.Quad(name, parent, pos);
		go.transform.localScale = new Vector3(1.6f, 0.7f, 1);
		go.tag = tag;
		go.AddComponent<BoxCollider>().isTrigger = true;
		Button b = go.AddComponent<Button>();
		b.Menu = menu;
		b.SystemControlIns = sc;
		// The normal image is the quad's own texture. Build.Quad gives it a Texture2D, so the cast
		// holds.
		b.Image_Normal = go.renderer.material.mainTexture as Texture2D;
		b.Image_Down = global::Build.Tex(name + "_down");
		return go;
	}

	static UIButton Ez(string name, GameObject parent, Vector3 pos, string method)
	{
		// Every EZ button calls its method on the one ez_btnEvents, which must exist first.
		return global::Build.Button(name, parent, pos, ez, method);
	}

	static GameObject Digit(string name, GameObject parent, Vector3 pos, int n)
	{
		GameObject go = global::Build.Quad(name, parent, pos);
		// Copies digit n's texture, so digits must already be built.
		go.renderer.material.mainTexture = digits[n].renderer.material.mainTexture;
		return go;
	}

	static GameObject Scaled(GameObject go, float x, float y)
	{
		go.transform.localScale = new Vector3(x, y, 1);
		return go;
	}

	static Texture2D[] Textures(string prefix, int n)
	{
		Texture2D[] t = new Texture2D[n];
		for (int i = 0; i < n; i++)
			t[i] = global::Build.Tex(prefix + i);
		return t;
	}

	// A prefab template sits on the UI plane, so clones placed through ForeCamera keep its depth.
	static GameObject Prefab(GameObject go)
	{
		// The template is moved before Build.Prefab takes it out of the scene.
		go.transform.position = PlanePoint();
		return global::Build.Prefab(go);
	}

	static Vector3 PlanePoint()
	{
		// TransformDirection ignores position, so this is 5 units along the camera's forward axis.
		// That matches the UI object's local z 5 while the camera keeps unit scale.
		return foreCam.transform.position + foreCam.transform.TransformDirection(new Vector3(0, 0, 5));
	}
}
