/*
 * Plays runs in a child process and checks the stats lines and HUD dumps it prints, comparing them
 * with each other rather than with fixed numbers; then checks coin, store, HUD and score rules on
 * components built in this process. Rule tests set shared singletons and store levels and reset
 * them at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Pickups and score, and the HUD: played from the start, then their rules.
public class PickupAndHudTests
{
	static PickupAndHudTests()
	{
		// Reuses a PLAYERPREFS path another test class already set, so this process keeps one
		// path.
		Environment.SetEnvironmentVariable("PLAYERPREFS", Environment.GetEnvironmentVariable("PLAYERPREFS") ?? HostRun.NewPrefs());
	}

	// The digits shown in a dump, read left to right.
	static string Digits(string dump)
	{
		// Lines at x 0.5 with digit2 and x 0.2 with digit1 give "12": digits ordered by x.
		return string.Concat(Regex.Matches(dump, @"active=True pos=\((-?[0-9.]+),.*tex=digit(\d)")
			.OrderBy(m => float.Parse(m.Groups[1].Value)).Select(m => m.Groups[2].Value));
	}

	[Fact]
	public void CoinsMagnetAndChestAddGoldAndScore()
	{
		// Tutorial run, seed 27: a magnet (level 0: 10 s) at z 60, a chest (level 5: 300 gold) at x 35.
		string prefs = HostRun.NewPrefs();
		File.WriteAllText(prefs, "Key_DragCount=9\nKey_DragBonused=1\nKey_Store_Baibaoxiang=5\n");
		string o = HostRun.Play("seed 27\nwait 13\ntap btnStart\nwait 6.85\nswipe up\nwait 0.5\ndump CiTieEffect\nwait 2.6\nswipe right\nwait 1.1\nswipe down\n" +
			"wait 2\nshow\nwait 0.2\nshow\nwait 1.3\nswipe left\nwait 1.35\nswipe up\nwait 0.3\ndump CiTieEffect\nwait 1.2\ntap btnPause\nwait 0.2\nshow\ndump ScoreStart\ndump Pool\n", prefs);
		Assert.Contains("CiTieEffect active=True", o);
		Assert.Contains("CiTieEffect active=False", o);
		// One meters, gold, score, total row per show: s[0] and s[1] straddle the chest, s[2] is
		// the pause show.
		int[][] s = Regex.Matches(o, @"meters=(\d+) gold=(\d+) score=(\d+) total=(\d+)").Select(m => m.Groups.Values.Skip(1).Select(g => int.Parse(g.Value)).ToArray()).ToArray();
		Assert.Equal(new[] { s[0][1] + 300, s[0][2] + 1000 }, new[] { s[1][1], s[1][2] });
		Assert.Equal(s[2][1], s[2][3]);
		// The score readout, the ScoreStart dump up to the next P, must equal gold times 100 plus
		// twice the meters.
		Assert.Equal((s[2][1] * 100 + 2 * s[2][0]).ToString(), Digits(Regex.Match(o, "ScoreStart[^P]*").Value));
		Assert.Matches(@"\n  CoinEat\(Clone\) active=False", o);
	}

	[Fact]
	public void HudDigitsFollowMetersAndGold()
	{
		string o = HostRun.Play("wait 13\ntap btnStart\nwait 7\nshow\ndump Distance\ndump FPS\ndump ObjectsCount\n");
		Match s = Regex.Match(o, @"meters=(\d+) gold=(\d+)");
		// Takes the Distance line and each following line starting with a space, so its digits
		// read meters then gold.
		Assert.Equal(s.Groups[1].Value + s.Groups[2].Value, Digits(Regex.Match(o, @"Distance active.*(\n .*)*").Value));
		Assert.Matches(@"FPS active=True .* text=3\d\.\d\d", o);
		Assert.Matches(@"ObjectsCount active=True .* text=\d{3,}", o);
	}

	[Fact]
	public void RedGoldFollowsTheLowerOfItsStoreLevelAndTheMetersRun()
	{
		Statistics3d st = Statistics3d.Instance = new GameObject("Stats").AddComponent<Statistics3d>();
		DataManager dm = DataManager.GetInstance();
		StoreManager sm = StoreManager.GetInstance();
		for (int k = 0; k < 3; k++)
		{
			foreach (StoreItemType t in Enum.GetValues<StoreItemType>())
				dm.SaveStoreLevel(t, new[] { 0, 1, 5 }[k]);
			st.CurrentMeter = 800;
			// At 800 m every level gives JinBiConfigs0; at 4001 m levels 0, 1 and 5 give configs
			// 0, 1 and 5.
			Assert.Same(AppConfigs.JinBiConfigs0, sm.GetRedGoldConfig());
			st.CurrentMeter = 4001;
			Assert.Same(new[] { AppConfigs.JinBiConfigs0, AppConfigs.JinBiConfigs1, AppConfigs.JinBiConfigs5 }[k], sm.GetRedGoldConfig());
		}
		foreach (StoreItemType t in Enum.GetValues<StoreItemType>())
			dm.SaveStoreLevel(t, 0);
		Statistics3d.Instance = null;
	}

	[Fact]
	public void CoinMultipleSetsItsMaterial()
	{
		SystemControl sc = SystemControl.Instance = new GameObject("Sys").AddComponent<SystemControl>();
		Material[] m = Enumerable.Range(0, 3).Select(i => new Material((Shader)null)).ToArray();
		(sc.CoinMaterial_Yellow, sc.CoinMaterial_Red, sc.CoinMaterial_Blue) = (m[0], m[1], m[2]);
		Coin coin = new GameObject("Coin").AddComponent<Coin>();
		(coin.Model = new GameObject("Model")).AddComponent<MeshRenderer>();
		for (int i = 0; i < 3; i++)
		{
			// Counts 1, 3 and 5 pick the yellow, red and blue material and set CoinCount to the
			// count.
			coin.Reset(2 * i + 1);
			Assert.Same(m[i], coin.Model.renderer.sharedMaterial);
			Assert.Equal(2 * i + 1, coin.CoinCount);
		}
		SystemControl.Instance = null;
	}

	[Fact]
	public void HudBackgroundsWidenPastFiveAndThreeDigits()
	{
		Func<GameObject> O = () => new GameObject("o");
		Distance d = O().AddComponent<Distance>();
		d.Statistics = O().AddComponent<Statistics3d>();
		d.NumberPrefabs = Enumerable.Range(0, 10).Select(i => O()).ToArray();
		d.LeftPos = O(); d.RightPos = O(); d.LeftGo = O(); d.RightGo = O(); d.GoldLeftGo = O(); d.GoldLeftGoPos = O();
		(d.BackGo = O()).transform.localScale = new Vector3(2, 1, 1);
		(d.GoldBackgroundGo = O()).transform.localScale = new Vector3(1.5f, 1, 1);
		(d.GoldBackgroundRightPos = O()).transform.position = new Vector3(3, 0, 0);
		d.AnchorInstanceForBackground = d.BackGo.AddComponent<Anchor>();
		d.Dis_NumberInterval = 0.25f;
		(d.Statistics.CurrentMeter, d.Statistics.CurrentGoldCount) = (99999, 999);
		HostRun.Call(d, "Start");
		// 5 meter digits and 3 gold digits keep the 2 and 1.5 widths.
		Assert.Equal((2f, 1.5f), (d.BackGo.transform.localScale.x, d.GoldBackgroundGo.transform.localScale.x));
		(d.Statistics.CurrentMeter, d.Statistics.CurrentGoldCount) = (1234567, 12345);
		HostRun.Call(d, "Update");
		// 7 and 5 digits widen each background by 0.5.
		Assert.Equal((2.5f, 2f), (d.BackGo.transform.localScale.x, d.GoldBackgroundGo.transform.localScale.x));
		float[] xs = d.transform.Cast<Transform>().Where(t => t.gameObject.active).Select(t => t.localPosition.x).OrderBy(x => x).ToArray();
		// 12 active digits, 7 plus 5, leftmost at x -0.87 and spaced by Dis_NumberInterval, 0.25.
		Assert.Equal((12, -0.87f, 0.25f), (xs.Length, xs[0], xs[1] - xs[0]));
	}
}

public class ScoreTests
{
	[Fact]
	public void ScoreIsGoldTimesHundredPlusTieredMeters()
	{
		GameObject go = new GameObject("Statistics");
		Statistics3d st = go.AddComponent<Statistics3d>();
		st.PlayerIns = go.AddComponent<Player>();
		st.PlayerIns.DifficultyMeters = new int[] { 0, 100, 200 };
		st.CurrentGoldCount = 2;
		st.CurrentMeter = 350;
		// 2 gold give 200; 350 m give 2 per meter for the first 100 and 3 for the other 250; at 50
		// m only the first rate applies.
		Assert.Equal(200 + 2 * 100 + 3 * 250, st.CalculateScore());
		st.CurrentMeter = 50;
		Assert.Equal(200 + 2 * 50, st.CalculateScore());
	}
}
