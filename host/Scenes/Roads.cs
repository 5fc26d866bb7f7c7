// The road of the RandomMap scene: road unit prefabs for RoadUnitConfig, straights, transitions, T1 pieces,
// corners and T-junctions for MapUpdate and the ScenceCfgs, the tutorial roads of Beginner, coin, magnet, chest.
// Geometry: floor tops at y = 0; roads 5 wide (2.5 each side of their centre line), side barriers at 2;
// floor pieces 5 long; straights 45 long (T1 pieces 25); corners and T-junctions 5 x 5.
// The first straight lies along +z at x = 0 from z = 47.5 to 92.5, its corner centred at z = 95.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

static class Roads
{
	const float Slot = 5f;
	const float Half = 2.5f;
	const int Width = 5;
	static RoadUnitConfig units;

	public static void Build(GameObject systemControl, Beginner beginner)
	{
		units = systemControl.GetComponent<RoadUnitConfig>();
		MapUpdate map = systemControl.GetComponent<MapUpdate>();
		SystemControl sys = systemControl.GetComponent<SystemControl>();

		// Floor pieces, gaps (jump), low blocks (jump), beams (slide), stump (stumble), decorations.
		units.ShiQiao_Normal = Floor("ShiQiao_Normal", Half);
		units.MuQiao_Normal = Floor("MuQiao_Normal", Half);
		units.ShiTai_Normal = Floor("ShiTai_Normal", Half);
		units.ShiQiao_DuanCen = Gap("ShiQiao_DuanCen", "GF_SHIQIAODUANCEN", -1, 1);
		units.MuQiao_DuanCen = Gap("MuQiao_DuanCen", "GF_MUQIAODUANCEN", -1, 1);
		units.ShiTai_DuanCen = Gap("ShiTai_DuanCen", "GF_SHITAIDUANCEN", -1, 1);
		units.ShiQiao_PinJieDuanCenStart = Gap("ShiQiao_PinJieDuanCenStart", "GF_SHIQIAOSLIDEROAD", 1, Half);
		units.ShiQiao_PinJieDuanCenMiddle = Floor("ShiQiao_PinJieDuanCenMiddle", 1.8f);
		units.ShiQiao_PinJieDuanCenEnd = Gap("ShiQiao_PinJieDuanCenEnd", "GF_SHIQIAOSLIDEROAD", -Half, -1);
		units.ShiQiao_ShiZhuTiao = Block("ShiQiao_ShiZhuTiao", "GF_SHIQIAOTIAO", 0, 0.7f);
		units.MuQiao_BanChe = Block("MuQiao_BanChe", "GF_MUQIAOBANCHE", 0, 0.7f);
		units.ShiQiao_ShuZhuang = Block("ShiQiao_ShuZhuang", "SMALLBARRIER", 0, 0.5f);
		units.ShiQiao_ShiZhuHua = Block("ShiQiao_ShiZhuHua", "GF_SHIQIAOHUA", 1, 3.5f);
		units.MuQiao_ShuiChe = Block("MuQiao_ShuiChe", "GF_MUQIAOSHUICHE", 1, 3.5f);
		units.ShiTai_ZhuZi = Block("ShiTai_ZhuZi", "GF_SHITAIZHUZI", 1, 3.5f);
		units.ZhuangShi_DengTa = Deco("ZhuangShi_DengTa");
		units.ZhuangShi_ShuiSong = Deco("ZhuangShi_ShuiSong");
		units.ZhuangShi_ZhuZi = Deco("ZhuangShi_ZhuZi");
		units.ZhuangShi_ShuZhuang = Deco("ZhuangShi_ShuZhuang");
		units.ZhuangShi_DengLong = Deco("ZhuangShi_DengLong");

		// Coin with its eating animation, magnet and chest.
		GameObject eat = Quad("CoinEat", null, Vector3.zero);
		global::Build.Clips(eat, "Gold0", 0.5f, "Gold1", 0.5f);
		eat.AddComponent<CoinAnim>();
		global::Build.Prefab(eat);
		GameObject coin = Box("Coin", null, Vector3.zero, new Vector3(0.8f, 0.8f, 0.8f), true, "COIN");
		Coin c = coin.AddComponent<Coin>();
		c.Model = Quad("CoinModel", coin, Vector3.zero);
		c.GameObjectGoldAnim = eat;
		units.Coin = global::Build.Prefab(coin);

		GameObject citie = Box("CiTie", null, Vector3.zero, Vector3.one, true, "CITIE");
		citie.AddComponent<CiTie>();
		Quad("CiTieModel", citie, Vector3.zero);
		GameObject chest = Box("BaoXiang", null, Vector3.zero, new Vector3(1.2f, 1, 1.2f), true, "BAOXIANG");
		chest.AddComponent<BaoXiang>();
		Quad("BaoXiangModel", chest, Vector3.zero);
		GameObject glow = Obj("BaoXiangGlow", chest, new Vector3(0, 0.5f, 0));
		glow.AddComponent<BaoXiangAnim>().Emitter = glow.AddComponent<ParticleEmitter>();
		global::Build.Prefab(citie);
		global::Build.Prefab(chest);
		sys.CiTie = citie;
		sys.BaoXiang = chest;

		// Straights: one letter a 5 m slot (see Road), q/m/t the road type of each slot.
		GameObject[] shiQiao = {
			Road("ShiQiao_Fog", "q", "_.f.j..._", StraightUsage.None),
			Road("ShiQiao_GapSlide", "q", "_..g..s._", StraightUsage.None),
			Road("ShiQiao_O", "q", "_......._", StraightUsage.O),
			Road("ShiQiao_Z", "q", "_..b...._", StraightUsage.Z) };
		GameObject shiQiaoHard = Road("ShiQiao_PinJie", "q", "_.<==>.b_", StraightUsage.None);
		GameObject[] muQiao = {
			Road("MuQiao_Cart", "m", "_..j...._", StraightUsage.None),
			Road("MuQiao_GapWheel", "m", "_.g...s._", StraightUsage.None) };
		GameObject[] shiTai = {
			Road("ShiTai_Pillar", "t", "_..s..x._", StraightUsage.None),
			Road("ShiTai_Gap", "t", "_...g..._", StraightUsage.None) };

		ScenceCfg easy = systemControl.GetComponent<ScenceCfg>();
		ScenceCfg hard = Obj("ScenceCfg_Hard", systemControl, Vector3.zero).AddComponent<ScenceCfg>();
		easy.Transition_ShiQiaoToMuQiao = Road("Transition_ShiQiaoToMuQiao", "qqqqmmmmm", "_..f...._", StraightUsage.None);
		easy.Transition_ShiQiaoToShiTai = Road("Transition_ShiQiaoToShiTai", "qqqqttttt", "_......._", StraightUsage.None);
		easy.Transition_MuQiaoToShiQiao = Road("Transition_MuQiaoToShiQiao", "mmmmqqqqq", "_......._", StraightUsage.None);
		easy.Transition_ShiTaiToMuQiao = Road("Transition_ShiTaiToMuQiao", "ttttmmmmm", "_......._", StraightUsage.None);
		easy.Transition_ShiTaiToShiQiao = Road("Transition_ShiTaiToShiQiao", "ttttqqqqq", "_......._", StraightUsage.None);
		easy.ShiQiao_T1 = Road("ShiQiao_T1", "q", "_.j._", StraightUsage.None);
		easy.MuQiao_T1 = Road("MuQiao_T1", "m", "_..._", StraightUsage.None);
		easy.ShiTai_T1 = Road("ShiTai_T1", "t", "_.s._", StraightUsage.None);
		easy.ShiQiaoRoads = shiQiao;
		easy.MuQiaoRoads = muQiao;
		easy.ShiTaiRoads = shiTai;
		foreach (FieldInfo f in typeof(ScenceCfg).GetFields())
			f.SetValue(hard, f.GetValue(easy));
		hard.ShiQiaoRoads = new GameObject[] { shiQiao[0], shiQiao[1], shiQiao[2], shiQiao[3], shiQiaoHard };
		easy.EnableShiQiao = easy.EnableMuQiao = easy.EnableShiTai = true;
		hard.EnableShiQiao = hard.EnableMuQiao = hard.EnableShiTai = true;

		map.ScenceDiffcultyMeters = new int[] { 0, 1000 };
		map.ScenceDiffcultyCfgs = new ScenceCfg[] { easy, hard };
		map.ScenceChangeCount = 1;
		map.CleanExpired = true;
		map.defaultY = 0;
		map.RoadUnitLength = (int)Slot;
		map.ShiQiaoWidth = map.MuQiaoWidth = map.ShiTaiWidth = Width;
		map.go_RightDirction_ShiQiao = Turn("Corner_ShiQiao", true);
		map.go_RightDirction_MuQiao = Turn("Corner_MuQiao", true);
		map.go_RightDirction_ShiTai = Turn("Corner_ShiTai", true);
		map.go_DoubleDirection_ShiQiao = Turn("San_ShiQiao", false);
		map.go_DoubleDirection_MuQiao = Turn("San_MuQiao", false);
		map.go_DoubleDirection_ShiTai = Turn("San_ShiTai", false);
		map.BeginnerCtrl = beginner;

		// Tutorial: jump, slide and tilt, gap, each road ending in the corner its turn hint names.
		beginner.BeginnerRoads = new List<GameObject> {
			Road("Beginner_Jump", "q", "_U.j..R._", StraightUsage.None),
			Road("Beginner_Slide", "q", "_D.s.G.L_", StraightUsage.None),
			Road("Beginner_Gap", "q", "_U.g.E.R_", StraightUsage.None) };
		beginner.TurnList = new List<RoadTurn> { RoadTurn.Right, RoadTurn.Left, RoadTurn.Right };
		beginner.MobileObj = Quad("BeginnerMobile", beginner.gameObject, Vector3.zero);
		global::Build.Clips(beginner.MobileObj, "mobile", 1.5f);
		beginner.GestureObj = Quad("BeginnerGesture", beginner.gameObject, Vector3.zero);
		global::Build.Clips(beginner.GestureObj, "left", 1f, "right", 1f, "up", 1f, "down", 1f);
	}

	// A straight prefab. Layout letters, one a slot: '_' floor, '.' floor and coins, 'j' jump block,
	// 's' slide beam, 'g' gap, 'b' stump, 'x' BARRIER pillar on the right, '<' '=' '>' spliced gap,
	// 'f' SHOWFOG mark, U D L R G E tutorial marks (Up, Down, Left, Right, Gravity with coins off centre, End).
	static GameObject Road(string name, string types, string layout, StraightUsage usage)
	{
		GameObject go = new GameObject(name);
		Straight st = go.AddComponent<Straight>();
		foreach (FieldInfo f in typeof(Straight).GetFields())
			if (f.FieldType == typeof(List<GameObject>))
				f.SetValue(st, new List<GameObject>());
		st.Coins = new List<Coin>();
		int n = layout.Length;
		st.StraightLength = (int)(n * Slot);
		st.Usage = usage;
		float len = n * Slot;
		Bar(st, "SHIQIAOBARRIER_LEFT", new Vector3(-2, 1, 0), new Vector3(0.4f, 4, len - 3));
		Bar(st, "SHIQIAOBARRIER_RIGHT", new Vector3(2, 1, 0), new Vector3(0.4f, 4, len - 3));
		st.PlayerRevivePosition.Add(Obj("Revive", go, new Vector3(0, 0.2f, -len / 2 + 1)));
		for (int i = 0; i < n; i++)
		{
			char k = layout[i];
			char t = types[types.Length == 1 ? 0 : i];
			float z = -len / 2 + Slot * (i + 0.5f);
			Vector3 at = new Vector3(0, 0, z);
			if (k == 'g')
				Pick(t, st.ShiQiao_DuanCen, st.MuQiao_DuanCen, st.ShiTai_DuanCen).Add(Obj("Gap", go, at));
			else if (k == '<')
				st.ShiQiao_PinJieDuanCenStart.Add(Obj("PinJieStart", go, at));
			else if (k == '=')
				st.ShiQiao_PinJieDuanCenMiddle.Add(Obj("PinJieMiddle", go, at));
			else if (k == '>')
				st.ShiQiao_PinJieDuanCenEnd.Add(Obj("PinJieEnd", go, at));
			else
				Pick(t, st.ShiQiao_Normals, st.MuQiao_Normals, st.ShiTai_Normal).Add(Obj("Floor", go, at));
			if (k == 'j')
				Pick(t, st.ShiQiao_ShiZhuTiao, st.MuQiao_BanChe, st.ShiQiao_ShiZhuTiao).Add(Obj("Jump", go, at));
			else if (k == 's')
				Pick(t, st.ShiQiao_ShiZhuHua, st.MuQiao_ShuiChe, st.ShiTai_ZhuZi).Add(Obj("Slide", go, at));
			else if (k == 'b')
				st.ShiQiao_ShuZhuang.Add(Obj("Stump", go, at));
			else if (k == 'x')
				Bar(st, "BARRIER", new Vector3(1.4f, 1.5f, z), new Vector3(1, 3, 1));
			else if ("fUDLRGE".IndexOf(k) >= 0)
				Bar(st, Mark(k), new Vector3(0, 1.5f, z - 2), new Vector3(2 * Half, 3, 0.5f));
			if ("jsgbx>".IndexOf(k) >= 0 && i + 1 < n)
				st.PlayerRevivePosition.Add(Obj("Revive", go, new Vector3(0, 0.2f, z + Half + 0.5f)));
			if (".fUDLRGE".IndexOf(k) >= 0)
			{
				float x = k == 'G' ? 1 : 0;
				for (int j = -1; j <= 1; j += 2)
				{
					GameObject m = Obj("Coin", go, new Vector3(x, 1, z + j * 1.25f));
					m.tag = "COIN";
					st.Coins.Add(m.AddComponent<Coin>());
				}
				if (k == '.' && i >= 2 && st.Item_CiTiePosition == null)
					st.Item_CiTiePosition = Obj("Item_CiTiePosition", go, new Vector3(0, 1, z));
				else if (k == '.' && i >= 2)
					st.Item_BaoXiangPosition = Obj("Item_BaoXiangPosition", go, new Vector3(0, 1, z));
			}
			if (i == 2 || i == n - 3)
			{
				Pick(t, st.ZhuangShi_ShuiSong, st.ZhuangShi_ShuZhuang, st.ZhuangShi_ZhuZi).Add(Obj("DecoLeft", go, new Vector3(-4, 0, z)));
				Pick(t, st.ZhuangShi_DengTa, st.ZhuangShi_ZhuZi, st.ZhuangShi_DengLong).Add(Obj("DecoRight", go, new Vector3(4, 0, z)));
			}
		}
		return global::Build.Prefab(go);
	}

	static List<GameObject> Pick(char t, List<GameObject> q, List<GameObject> m, List<GameObject> s)
	{
		return t == 'm' ? m : t == 't' ? s : q;
	}

	static string Mark(char k)
	{
		switch (k)
		{
			case 'f': return "SHOWFOG";
			case 'U': return "ShowBeginnerTurnUp";
			case 'D': return "ShowBeginnerTurnDown";
			case 'L': return "ShowBeginnerTurnLeft";
			case 'R': return "ShowBeginnerTurnRight";
			case 'G': return "ShowBeginnerTurnGravity";
		}
		return "ShowBeginnerEnd";
	}

	// A trigger in FloorBarriers: unit box shaped by its scale, as the pool reuses them across markers.
	static void Bar(Straight st, string tag, Vector3 pos, Vector3 scale)
	{
		GameObject go = Box(tag, st.gameObject, pos, Vector3.one, true, tag);
		go.transform.localScale = scale;
		st.FloorBarriers.Add(go);
	}

	// Corner (WANDAO: in from local -z, out to local +x) or T-junction (SAN: out to both sides).
	static GameObject Turn(string name, bool corner)
	{
		GameObject go = Quad(name, null, Vector3.zero);
		go.tag = corner ? "WANDAO" : "SAN";
		go.AddComponent<RoadTurnNode>();
		Ground(go, -Half, Half, Half);
		Box("Direction", go, new Vector3(0, 1.5f, 0), new Vector3(Width, 3, Width), true, "DIRECTION");
		Box("WallFar", go, new Vector3(0, 0, Half + 1.25f), new Vector3(Width + 3, 6, 0.5f), true, "BARRIER");
		if (corner)
			Box("WallSide", go, new Vector3(-Half - 1.25f, 0, 0), new Vector3(0.5f, 6, Width + 3), true, "BARRIER");
		return global::Build.Prefab(go);
	}

	static GameObject Floor(string name, float halfWidth)
	{
		GameObject go = Quad(name, null, Vector3.zero);
		Ground(go, -Half, Half, halfWidth);
		return global::Build.Prefab(go);
	}

	// Floor on both sides of a hole whose trigger reaches 0.2 above the floor: only a jump passes.
	static GameObject Gap(string name, string tag, float z0, float z1)
	{
		GameObject go = Quad(name, null, Vector3.zero);
		if (z0 > -Half)
			Ground(go, -Half, z0, Half);
		if (z1 < Half)
			Ground(go, z1, Half, Half);
		Box("Hole", go, new Vector3(0, -1.4f, (z0 + z1) / 2), new Vector3(2 * Half, 3.2f, z1 - z0), true, tag);
		return global::Build.Prefab(go);
	}

	// An obstacle across the road from y0 to y1 above the floor: low ones are jumped, high ones slid under.
	static GameObject Block(string name, string tag, float y0, float y1)
	{
		GameObject go = Quad(name, null, Vector3.zero);
		Box("Block", go, new Vector3(0, (y0 + y1) / 2, 0), new Vector3(2 * Half, y1 - y0, 0.6f), true, tag);
		return global::Build.Prefab(go);
	}

	static GameObject Deco(string name)
	{
		return global::Build.Prefab(Quad(name, null, Vector3.zero));
	}

	static void Ground(GameObject parent, float z0, float z1, float halfWidth)
	{
		Box("Ground", parent, new Vector3(0, -0.5f, (z0 + z1) / 2), new Vector3(2 * halfWidth, 1, z1 - z0), false, null);
	}

	static GameObject Obj(string name, GameObject parent, Vector3 pos)
	{
		return global::Build.Obj(name, parent, pos);
	}

	static GameObject Box(string name, GameObject parent, Vector3 pos, Vector3 size, bool trigger, string tag)
	{
		return global::Build.Box(name, parent, pos, size, trigger, tag);
	}

	static GameObject Quad(string name, GameObject parent, Vector3 pos)
	{
		return global::Build.Quad(name, parent, pos);
	}
}
