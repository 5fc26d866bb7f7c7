/*
 * Checks the scenery against a scripted play and against components built by hand. The first test
 * plays a seeded run through HostRun and reads its printed state lines. The others create a
 * WaterManager, FogMesh, background layers or Anchor directly, set their fields, and call their
 * private Start or Update through Call. They then assert the resulting positions, vertex alphas,
 * texture offsets or screen points. Tests drive the clock by setting Time fields directly, and the
 * scroll test puts Time.time back when it is done.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static HostRun;

// Scenery, and the meters counted from the first road's start; then the rules of the water tiles, the fog rows and the anchor corners.
public class SceneryTests
{
	[Fact]
	public void MetersStartAtTheFirstRoadFogComesAtItsMarkAndTheWaterScrollsOnlyOnTheFailScreen()
	{
		// A fresh prefs file holding Key_Begin=1 is passed to the run, so the game starts from
		// that saved state and not a blank one.
		string prefs = HostRun.NewPrefs();
		File.WriteAllText(prefs, "Key_Begin=1\n");
		// Seed 5 sets the map. The first show comes 5.8 s after Start and the second 1.2 s later;
		// then the player gives up and the water is dumped twice, one second apart, on the fail
		// screen.
		string output = HostRun.Play("seed 5\nwait 13\ntap btnStart\nwait 5.8\nshow\ndump Water(Clone)\nwait 1.2\nshow\n"
			+ "wait 4\ntap btnGiveUp\nwait 1\ndump Water(Clone)\nwait 1\ndump Water(Clone)\n", prefs);
		// The player is at z 47.8 yet the meter reads only 1, so the count does not run from the
		// world origin.
		Assert.Matches("state=Normal pos=\\(0.0,-?0.0,47.8\\) heading=0 meters=1 .*ui=GameUI\n", output);
		Assert.Contains("Water(Clone) active=True pos=(-40.00,-2.00,20.00) tex=Water\n", output);
		// Twelve units further on, at z 59.8, the fog value has reached 0.043.
		Assert.Matches("pos=\\(0.0,0.0,59.8\\) .* fog=0.043", output);
		// Only dumps of the tile at z 40 that print a uv match, which are the fail-screen dumps;
		// the captured group is the first uv component.
		MatchCollection uv = Regex.Matches(output, "Water\\(Clone\\) active=True pos=\\(-40.00,-2.00,40.00\\) tex=Water uv=\\(([0-9.]+)");
		// The u offset must grow between the two readings taken one second apart.
		Assert.True(float.Parse(uv[1].Groups[1].Value) > float.Parse(uv[0].Groups[1].Value));
	}

	/// <summary>
	/// Builds a WaterManager around a centre at (30,0,50) turned by heading, with 20-unit tiles in
	/// a count by count grid and Offset 1. It hands the manager its tile transforms through the
	/// private CachedWater field, runs SetWaters and returns where the first tile landed.
	/// </summary>
	static Vector3 FirstTile(float heading, int count)
	{
		Transform center = new GameObject("Center").transform;
		center.position = new Vector3(30, 0, 50);
		center.eulerAngles = new Vector3(0, heading, 0);
		WaterManager w = new GameObject("Waters").AddComponent<WaterManager>();
		w.Center = center;
		w.WaterWidth_X = w.WaterWidth_Z = 20;
		w.LineCount = w.ColumnCount = count;
		w.Offset = 1;
		Transform[] tiles = new Transform[count * count];
		for (int i = 0; i < tiles.Length; i++)
			tiles[i] = new GameObject("Tile").transform;
		Set(w, "CachedWater", tiles);
		Call(w, "SetWaters");
		return tiles[0].position;
	}

	[Fact]
	public void WaterTilesLieAroundThePlayerOneTileAheadOfHisHeading()
	{
		Assert.True(FirstTile(0, 3) == new Vector3(0, 0, 40));
		// Turning the centre by 90, 180 or 270 degrees moves the first tile around it, from
		// (0,0,40) at heading 0.
		Assert.True(FirstTile(90, 3) == new Vector3(20, 0, 20));
		Assert.True(FirstTile(180, 3) == new Vector3(0, 0, 0));
		Assert.True(FirstTile(270, 3) == new Vector3(-20, 0, 20));
		// A 4 by 4 grid starts one tile further out on both axes than the 3 by 3 grid, at
		// (-20,0,20).
		Assert.True(FirstTile(0, 4) == new Vector3(-20, 0, 20));
	}

	/// <summary>
	/// Makes a FogMesh 2 by 2 in size with an alpha ramp 4 long, sets whether it is a transition
	/// fog and its starting global alpha, and runs Start to build the mesh.
	/// </summary>
	static FogMesh Fog(bool transition, float alpha)
	{
		GameObject go = new GameObject("Fog");
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		FogMesh f = go.AddComponent<FogMesh>();
		f.xLength = f.yLength = 2;
		f.Alpha_yLength = 4;
		f.IsTransition = transition;
		f.GlobalAlpha = alpha;
		Call(f, "Start");
		return f;
	}

	/// <summary>
	/// Reads the alpha of every second vertex colour, from vertex 0 to 10, which the asserts treat
	/// as one value per row of the fog.
	/// </summary>
	static float[] Rows(FogMesh f)
	{
		Color[] c = f.GetComponent<MeshFilter>().mesh.colors;
		return new float[] { c[0].a, c[2].a, c[4].a, c[6].a, c[8].a, c[10].a };
	}

	[Fact]
	public void FogRowsFadeInFromTheWaterAndTheWholeFogFadesTowardItsAim()
	{
		FogMesh f = Fog(false, 1);
		// With Alpha_yLength 4 the rows climb 0, 0.25, 0.5, 0.75 and then hold at 1.
		Assert.Equal(new float[] { 0, 0.25f, 0.5f, 0.75f, 1, 1 }, Rows(f));
		f.ReSetAlpha(0.5f);
		Time.deltaTime = 0.2f;
		Call(f, "Update");
		// One Update at deltaTime 0.2 lowers the global alpha from 1 to 0.8 toward the aim of 0.5,
		// and every row becomes its ramp value times 0.8.
		Assert.Equal(new float[] { 0, 0.2f, 0.4f, 0.6f, 0.8f, 0.8f }, Rows(f), new FloatNear());
		Call(f, "Update");
		Call(f, "Update");
		// After two more steps the alpha ends exactly on the aim of 0.5, not past it.
		Assert.Equal(0.5f, f.GlobalAlpha);
		// A transition fog at alpha 0.5 gives another pattern: 0.5 in the first row, the ramp in
		// the middle, and 0 in the last two rows.
		Assert.Equal(new float[] { 0.5f, 0.25f, 0.5f, 0.75f, 0, 0 }, Rows(Fog(true, 0.5f)));
	}

	/// <summary>
	/// Compares floats within 0.001, since the faded alphas come from float products such as 0.75 *
	/// 0.8; the constant hash keeps hashing consistent with this loose equality.
	/// </summary>
	class FloatNear : System.Collections.Generic.IEqualityComparer<float>
	{
		public bool Equals(float a, float b) { return Mathf.Abs(a - b) < 0.001f; }
		public int GetHashCode(float a) { return 0; }
	}

	[Fact]
	public void ATurnLateInARunScrollsEachBackgroundByItsBudgetOnly()
	{
		SystemControl sc = HostRun.RandomMap();
		sc.DoStartGame();
		Engine.Frame();
		// The clock is saved here and restored at the end, since Time.time is shared by every
		// test.
		float time = Time.time;
		Time.time = 300;
		// Each background layer is paired with the total offset one left turn may scroll it: 0.1
		// for FarScence and 0.05 for Fore.
		foreach ((System.Type type, float budget) in new[] { (typeof(FarScence), 0.1f), (typeof(Fore), 0.05f) })
		{
			MonoBehaviour layer = (MonoBehaviour)Object.FindSceneObjectsOfType(type)[0];
			Material m = layer.renderer.material;
			float x = m.GetTextureOffset("_MainTex").x;
			// After a left turn at time 300 and two Updates, the u offset must have moved by
			// exactly the budget, to four decimals.
			Call(layer, "HandlePlayerControlInsEvent_ChangeDirection", SlideDirction.Left, Vector3.zero, true);
			Call(layer, "Update");
			Call(layer, "Update");
			Assert.Equal(x - budget, m.GetTextureOffset("_MainTex").x, 4);
		}
		Time.time = time;
	}

	[Fact]
	public void AnchoredObjectsPutTheirOuterCornerOnTheScreenCornerPlusOffsets()
	{
		// The expected points imply an 800 by 480 screen: LeftTop is x 0 + 20 and y 480 - 10,
		// RightBottom is x 800 + 20 and y 0 - 10.
		Camera cam = new GameObject("Cam").AddComponent<Camera>();
		cam.fieldOfView = 60;
		GameObject go = new GameObject("Anchored");
		go.transform.position = new Vector3(0, 0, 5);
		go.transform.localScale = new Vector3(2, 1, 1);
		Anchor a = go.AddComponent<Anchor>();
		a.MainCamera = cam;
		a.OffSetScreenX = 20;
		a.OffSetScreenY = -10;
		Call(a, "Start");
		AnchorState[] corners = { AnchorState.LeftTop, AnchorState.RightTop, AnchorState.LeftBottom, AnchorState.RightBottom };
		Vector2[] expected = { new Vector2(20, 470), new Vector2(820, 470), new Vector2(20, -10), new Vector2(820, -10) };
		for (int i = 0; i < 4; i++)
		{
			a.CurrentAnchor = corners[i];
			Call(a, "Update");
			// The outer corner is the position plus or minus half the 2 by 1 scale: left for even
			// i, top for the first two anchors.
			Vector3 edge = go.transform.position + new Vector3(i % 2 == 0 ? -1 : 1, i < 2 ? 0.5f : -0.5f, 0);
			Vector3 s = cam.WorldToScreenPoint(edge);
			// The corner must land within half a pixel of the expected point; the message names
			// the anchor and the screen point.
			Assert.True(Mathf.Abs(s.x - expected[i].x) < 0.5f && Mathf.Abs(s.y - expected[i].y) < 0.5f, corners[i] + " " + s);
		}
	}
}
