// Builds the scene "RandomMap": the game world (SystemControl and its managers, player, cameras,
// catchers, start area, water, fog, scenery); the roads come from Roads.Build, the UI from RandomMapUI.Build.
using UnityEngine;

static class RandomMapScene
{
	// The start floor's top; the player's pivot is at its feet (controller center 1, height 2).
	const float FloorTop = 0;
	// MapUpdate places the first road from z = 95 / 2 on; the start floor ends there.
	const float RoadStartZ = 47.5f;
	static readonly Vector3 PlayerStart = new Vector3(0, FloorTop + 1, 6);

	public static void Build()
	{
		RenderSettings.fog = false;
		RenderSettings.fogDensity = 0.02f;

		// SystemControl first: its Start sets Instance and hides the player before the others run.
		GameObject sysGo = global::Build.Obj("SystemControl", null, Vector3.zero);
		SystemControl sc = sysGo.AddComponent<SystemControl>();
		AndroidPlugins plugin = sysGo.AddComponent<AndroidPlugins>();
		MusicManager music = sysGo.AddComponent<MusicManager>();
		sysGo.AddComponent<RoadUnitConfig>();
		sysGo.AddComponent<ScenceCfg>();
		MapUpdate map = sysGo.AddComponent<MapUpdate>();

		Sounds(music, sc);

		// Cameras: the main one starts at the menu view (SmartCamera's MenuAimPos and MenuEuler),
		// the UI one is far away from the world, looking down +z.
		GameObject camGo = global::Build.Obj("Main Camera", null, new Vector3(0, 6.87f, 17.6f));
		camGo.tag = "MainCamera";
		camGo.transform.eulerAngles = new Vector3(8.3f, 180, 0);
		Camera mainCam = camGo.AddComponent<Camera>();

		GameObject foreGo = global::Build.Obj("ForeCamera", null, new Vector3(0, 1000, 0));
		Camera foreCam = foreGo.AddComponent<Camera>();

		// The start area: the floor up to where the first road begins, the mark that starts
		// the meters (and the camera follow), and the mark on the first road that hides it all.
		GameObject start = global::Build.Obj("StartScence", null, Vector3.zero);
		float floorBack = -10;
		global::Build.Box("StartFloor", start, new Vector3(0, FloorTop - 0.5f, (floorBack + RoadStartZ) / 2), new Vector3(6, 1, RoadStartZ - floorBack), false, null);
		global::Build.Quad("StartFloorTop", start, new Vector3(0, FloorTop, (floorBack + RoadStartZ) / 2)).transform.localScale = new Vector3(6, 1, RoadStartZ - floorBack);
		global::Build.Quad("StartGateLeft", start, new Vector3(-3.5f, FloorTop + 2, 30)).transform.localScale = new Vector3(0.6f, 4, 0.6f);
		global::Build.Quad("StartGateRight", start, new Vector3(3.5f, FloorTop + 2, 30)).transform.localScale = new Vector3(0.6f, 4, 0.6f);
		global::Build.Box("BeginCalculate", start, new Vector3(0, FloorTop + 1.5f, RoadStartZ), new Vector3(12, 5, 1), true, "BEGINCALCULATE");
		global::Build.Box("HideStart", start, new Vector3(0, FloorTop + 1.5f, RoadStartZ + 12.5f), new Vector3(12, 5, 1), true, "HIDESTART");

		// The player.
		GameObject playerGo = global::Build.Obj("Player", null, PlayerStart);
		playerGo.tag = "PLAYER";
		playerGo.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
		playerGo.AddComponent<CharacterMotor>();
		Player player = playerGo.AddComponent<Player>();
		PlayerControl pc = playerGo.AddComponent<PlayerControl>();

		// jump lasts 0.7 s at speed 0.86, within the motor's time in the air, so it jumps once.
		GameObject model = global::Build.Quad("PlayerModel", playerGo, Vector3.zero);
		model.transform.localScale = new Vector3(1, 2, 1);
		global::Build.Clips(model, "run", 0.8f, "jump", 0.6f, "tang", 0.8f, "fall", 1.0f);

		// The landing dust follows the player while its sprite plays, then hides itself.
		GameObject dustGo = global::Build.Quad("PlayerFloorLight", null, new Vector3(PlayerStart.x, FloorTop, PlayerStart.z));
		dustGo.AddComponent<PackedSprite>();
		PlayerFloorLight dust = dustGo.AddComponent<PlayerFloorLight>();
		dust.Player = playerGo;
		dustGo.active = false;

		// The camera's aim: follows the player, its height smoothed (AimFollowPlayer's CameraAimY 2.5).
		GameObject aimGo = global::Build.Obj("AimFollowPlayer", null, new Vector3(PlayerStart.x, 2.5f, PlayerStart.z));
		AimFollowPlayer aim = aimGo.AddComponent<AimFollowPlayer>();
		aim.PositionFollow = true;
		aim.RotationFollow = true;
		aim.Smooth = true;
		aim.Player = playerGo.transform;

		SmartCamera smart = camGo.AddComponent<SmartCamera>();
		smart.Target = aimGo.transform;
		smart.Player = playerGo.transform;
		smart.SystemControlIns = sc;

		// Shadows: the player's (PlayerShadow sets its own height), one under each catcher.
		GameObject shadowGo = global::Build.Quad("PlayerShadow", null, new Vector3(PlayerStart.x, -0.84f, PlayerStart.z));
		shadowGo.transform.localScale = new Vector3(1, 0.05f, 1);
		PlayerShadow shadow = shadowGo.AddComponent<PlayerShadow>();
		shadow.PlayerGo = playerGo;

		GameObject catcherLeft = Catcher("CatcherLeft", PlayerLocationAlign.Left, sc, playerGo, shadow);
		GameObject catcherRight = Catcher("CatcherRight", PlayerLocationAlign.Right, sc, playerGo, shadow);

		// The tutorial; its roads, turns and hints are set by Roads.Build.
		GameObject beginnerGo = global::Build.Obj("Beginner", null, Vector3.zero);
		Beginner beginner = beginnerGo.AddComponent<Beginner>();

		// Water tiles (WATER triggers) below the floor, kept around the player by WaterManager.
		GameObject waterGo = global::Build.Obj("WaterManager", null, Vector3.zero);
		WaterManager water = waterGo.AddComponent<WaterManager>();
		GameObject tile = global::Build.Quad("Water", null, Vector3.zero);
		BoxCollider tileBox = tile.AddComponent<BoxCollider>();
		tileBox.size = new Vector3(20, 1, 20);
		tileBox.isTrigger = true;
		tile.tag = "WATER";
		water.WaterPrefab = global::Build.Prefab(tile);
		water.WaterWidth_X = 20;
		water.WaterWidth_Z = 20;
		water.WaterY = -2;
		water.LineCount = 5;
		water.ColumnCount = 5;
		water.Offset = 1;
		water.Center = playerGo.transform;
		water.UV_ScollSpeedX = 0.02f;
		water.UV_ScollSpeedY = 0.05f;
		water.WaterFloor = global::Build.Quad("WaterFloor", waterGo, new Vector3(0, -3, 0));
		water.WaterFloor.transform.localScale = new Vector3(200, 1, 200);

		// Fog walls rise from the water ahead and the far background stands behind them; both
		// go along with the aim, which keeps the player's place and heading.
		Fog("Fog", aimGo, new Vector3(0, -4.5f, 70), false);
		Fog("FogTransition", aimGo, new Vector3(0, -4.5f, 45), true);

		GameObject far = global::Build.Quad("FarScence", aimGo, new Vector3(0, 0, 140));
		far.transform.localScale = new Vector3(400, 60, 1);
		FarScence farScence = far.AddComponent<FarScence>();
		farScence.PlayerControlIns = pc;
		farScence.transfarscence = far.transform;
		farScence.AimY = 6;
		farScence.AimZ = 150;

		// The foreground strip sits behind the UI plane in front of ForeCamera.
		GameObject foreLayer = global::Build.Quad("Fore", foreGo, new Vector3(0, -2.6f, 8));
		foreLayer.transform.localScale = new Vector3(14, 1.2f, 1);
		Fore fore = foreLayer.AddComponent<Fore>();
		fore.MainCamera = mainCam;
		fore.PlayerControlIns = pc;
		fore.transfarscence = foreLayer.transform;
		fore.SystemControlIns = sc;

		GameObject lightGo = global::Build.Obj("LightEffect", null, new Vector3(0, 20, 30));
		Light light = lightGo.AddComponent<Light>();
		LightEffect lightEffect = lightGo.AddComponent<LightEffect>();
		lightEffect.light = light;
		lightEffect.interval = 5;
		lightEffect.maxIntensity = 2;

		FireAt("FireLeft", new Vector3(-4, FloorTop + 1, 30), player);
		FireAt("FireRight", new Vector3(4, FloorTop + 1, 30), player);

		global::Build.Obj("GestureTriger", null, Vector3.zero).AddComponent<GestureTriger>();

		ScenceChange change = global::Build.Obj("ScenceChange", null, Vector3.zero).AddComponent<ScenceChange>();
		change.CurrentScenceIndex = ScenceChange.GamingIndex;
		change.GameObjects = new GameObject[0];

		// Wiring.
		sc.WaterMgrIns = water;
		sc.NormalCamera = smart;
		sc.Trans_Player = playerGo.transform;
		sc.GO_AimFollowPlayer = aimGo;
		sc.MusicManagerIns = music;
		sc.MapManager = map;
		sc.AndroidPlugin = plugin;
		sc.CatcherLeft = catcherLeft;
		sc.CatcherRight = catcherRight;
		sc.StartScence = start;
		sc.CoinMaterial_Yellow = CoinMaterial("coin_yellow");
		sc.CoinMaterial_Red = CoinMaterial("coin_red");
		sc.CoinMaterial_Blue = CoinMaterial("coin_blue");

		map.SystemControlIns = sc;
		map.PlayerControl = pc;

		player.BeginnerIns = beginner;
		player.SystemControlCmp = sc;
		player.MusicManagerIns = music;
		player.MainCamera = mainCam;
		player.ForeCamera = foreCam;
		player.MapManager = map;
		player.DifficultySpeeds = new float[] { 10, 11, 12, 13, 14, 15 };
		player.DifficultyMeters = new int[] { 0, 300, 800, 1500, 2500, 4000 };

		pc.LookAtPlayerCamera = mainCam;
		pc.Model = model;
		pc.Dust = dust;
		pc.SystemControlCmp = sc;
		pc.Player = player;
		pc.MusicMangerIns = music;

		Roads.Build(sysGo, beginner);
		RandomMapUI.Build();
	}

	// AudioCount free sources are added by MusicManager itself; clips for each of its sounds.
	static void Sounds(MusicManager music, SystemControl sc)
	{
		music.SystemControlIns = sc;
		music.AudioCount = 8;
		music.Audio_Runs = new AudioClip[4];
		for (int i = 0; i < music.Audio_Runs.Length; i++)
			music.Audio_Runs[i] = global::Build.Sound("run" + i, 0.25f);
		music.Audio_Golds = new AudioClip[5];
		for (int i = 0; i < music.Audio_Golds.Length; i++)
			music.Audio_Golds[i] = global::Build.Sound("gold" + i, 0.3f);
		music.Audio_Jump = global::Build.Sound("jump", 0.4f);
		music.Audio_Slide = global::Build.Sound("slide", 0.5f);
		music.Audio_RenWuJianJiao = global::Build.Sound("scream", 1.0f);
		music.Audio_FallInWater = global::Build.Sound("fallinwater", 1.0f);
		music.Audio_DaoJiShi = global::Build.Sound("countdown", 0.5f);
		music.Audio_ButtonClick = global::Build.Sound("click", 0.2f);
		music.Audio_BeginnerComplete = global::Build.Sound("beginnercomplete", 1.5f);
		music.Audio_BaiBaoXiang = global::Build.Sound("chest", 0.8f);
		music.Audio_BackgroundSound = global::Build.Sound("background", 60f);
	}

	// A catcher: a CATCHER trigger that PlayerCatcher keeps 2.5 x disX behind the player, 0.5 to one side.
	// Its first Init computes the place before setting the distance, so for one frame it stands
	// level with the player: the box sits behind its pivot to keep clear of the player there.
	static GameObject Catcher(string name, PlayerLocationAlign align, SystemControl sc, GameObject playerGo, PlayerShadow shadow)
	{
		GameObject go = global::Build.Obj(name, null, new Vector3(0, -1000, -1000));
		go.tag = "CATCHER";
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(0.6f, 1.8f, 0.8f);
		box.center = new Vector3(0, 0.9f, -1);
		box.isTrigger = true;
		GameObject model = global::Build.Quad(name + "Model", go, Vector3.zero);
		model.transform.localScale = new Vector3(1, 2, 1);
		global::Build.Clips(model, "run", 0.8f, "tang", 0.8f, "jump", 0.6f);
		PlayerCatcher catcher = go.AddComponent<PlayerCatcher>();
		catcher.SystemControlIns = sc;
		catcher.CurrentAlign = align;
		catcher.GO_Model = model;
		catcher.GO_Player = playerGo;
		catcher.disX = 1;

		GameObject s = global::Build.Quad(name + "Shadow", go, Vector3.zero);
		s.transform.localScale = new Vector3(1, 0.05f, 1);
		PlayerCatcherShadow cs = s.AddComponent<PlayerCatcherShadow>();
		cs.Catcher = go;
		cs.PlayerShadow = shadow;
		return go;
	}

	// FogMesh adds its own MeshFilter and MeshRenderer.
	static void Fog(string name, GameObject parent, Vector3 pos, bool transition)
	{
		GameObject go = global::Build.Obj(name, parent, pos);
		FogMesh fog = go.AddComponent<FogMesh>();
		Material m = new Material(Shader.Find("Particles/Alpha Blended"));
		m.mainTexture = global::Build.Tex(name);
		fog.FogMaterial = m;
		fog.FogColor = new Color(0.75f, 0.8f, 0.85f, 1);
		fog.IsTransition = transition;
		fog.xLength = 21;
		fog.xSize = 10;
		fog.yLength = 3;
		fog.ySize = 5;
		fog.Alpha_yLength = 4;
		fog.Alpha_ySize = 2;
	}

	static void FireAt(string name, Vector3 pos, Player player)
	{
		GameObject go = global::Build.Obj(name, null, pos);
		go.AddComponent<ParticleEmitter>();
		go.AddComponent<Fire>().Player = player;
	}

	static Material CoinMaterial(string name)
	{
		Material m = new Material(Shader.Find("Diffuse"));
		m.name = name;
		m.mainTexture = global::Build.Tex(name);
		return m;
	}
}
