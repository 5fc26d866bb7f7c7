/*
 * Plays scripted runs in a child process through HostRun.Play and checks the state lines, dumps
 * and events it prints, then calls the death rules on a SystemControl built in this process. Each
 * played run gets its own prefs file, so what a run saved can be read back. The static constructor
 * gives this process a fresh PLAYERPREFS path for the in-process tests, which use PlayerPrefs and
 * DataManager directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Death, revive, game over and pause, played from the start, then their rules.
public class DeathReviveAndPauseTests
{
	static DeathReviveAndPauseTests()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", HostRun.NewPrefs());
	}

	// Tutorial done: random roads, picked by the seed.
	static string Prefs(int potions)
	{
		string prefs = HostRun.NewPrefs();
		// Key_DragCount is the potion count: 9 allows a revive, 0 leads to the buy query.
		File.WriteAllText(prefs, "Key_Begin=1\nKey_DragBonused=1\nKey_DragCount=" + potions + "\n");
		return prefs;
	}

	/// <summary>
	/// Starts after 13 s, then runs 10 s with no swipe; each test using it expects a query by then.
	/// </summary>
	const string Die = "wait 13\ntap btnStart\nwait 10\n";

	[Fact]
	public void ABlockEndsTheRunAndAStumbleSetsTheCatchersOn()
	{
		string output = HostRun.Play("seed 7\n" + Die + "show\ndump Player\ntap btnRevive\nwait 4.9\nswipe right\nwait 2.3\ndump PlayerModel\ndump CatcherLeft\nshow\n", Prefs(9));
		Assert.Matches("state=QueryRevive .*ui=GameUI,ReviveQuery", output);
		Assert.Contains("Player active=False", output);
		Assert.Matches("PlayerModel active=True .*clip=fall", output);
		Assert.Contains("CatcherLeft active=True", output);
	}

	[Fact]
	public void ReviveTakesAPotionAndCountsDownOnTheRevivePoint()
	{
		string output = HostRun.Play(Die + "tap btnRevive\nshow\ndump CountDown\ndump DragCountPos\nwait 3.5\nshow\n");
		// Revive leaves potions=8 and holds the player Waiting at z 68.1; 3.5 s later it runs
		// Normal past z 70.
		Assert.Matches("state=Waiting pos=\\(0.0,0.2,68.1\\) heading=0 .*potions=8 ui=GameUI\n", output);
		Assert.Contains("CountDown3 active=True", output);
		Assert.Contains("digit8(Clone) active=True", output);
		Assert.Matches("state=Normal pos=\\(0.0,0.0,7[0-9.]+\\)", output);
	}

	[Fact]
	public void GivingUpShowsTheRunAndSavesIt()
	{
		string prefs = Prefs(9);
		string output = HostRun.Play("seed 2\n" + Die + "tap btnGiveUp\ndump FailPanel\nshow\n", prefs);
		Assert.Contains("event: DieDistance CatchByCatcher50", output);
		Assert.Matches("state=GameFail .*gold=6 score=636 total=6 .*ui=GameUI,FailPanel", output);
		// The prefs file is read after the child exits: Key_Fail800Meter=1 counts this run as a
		// short one.
		string saved = File.ReadAllText(prefs);
		Assert.Contains("Key_GoldCount=6", saved);
		Assert.Contains("Key_Fail800Meter=1", saved);
	}

	[Fact]
	public void PauseResumeNewGameMainMenuAndTheBackKey()
	{
		string output = HostRun.Play("wait 13\ntap btnStart\nwait 6.7\nkey Escape\nwait 0.1\nshow\ndump PausePanel\ntap btnResume\nwait 3.5\nshow\n" +
			"tap btnPause\ntap btnNewGame\nshow\nwait 5\ntap btnPause\ntap btnMainMenu\nshow\ndump Main Camera\nkey Escape\nshow\n");
		// -? accepts a y printed as -0.0.
		Assert.Matches("state=Pause pos=\\(0.0,-?0.0,56.9\\) heading=0 meters=10 gold=2 score=220 .*PausePanel", output);
		Assert.Matches("DistanceStart active=True.*\n.*digit1.*\n.*digit0", output);
		Assert.Matches("state=Normal pos=\\(0.0,-?0.0,6[0-3][0-9.]*\\)", output);
		Assert.Matches("state=PrepareRun pos=\\(0.0,[0-9.]+,[67]\\.[0-9]\\) heading=0 meters=0 gold=0", output);
		// $ makes the camera dump end the output, so the Escape pressed at the menu leaves the
		// last show unprinted.
		Assert.Matches("state=Menu .*ui=MainMenu\\nMain Camera active=True pos=\\(0.00,6.87,17.60\\)\\n$", output);
	}

	[Fact]
	public void NoPotionsLeftAsksToBuyAndUnpaidBillingAddsNone()
	{
		string output = HostRun.Play("seed 1\n" + Die + "show\ntap btnBuyDrag\nwait 0.5\nshow\ntap btnBuyDragGiveUp\nshow\n", Prefs(0));
		Assert.Matches("state=QueryBuyDrag .*potions=0 ui=GameUI,BuyDragQuery", output);
		Assert.Contains("billing: 2 BuyDrag 4 unpaid", output);
		Assert.Matches("state=GameFail .*potions=0", output);
	}

	[Fact]
	public void PotionCountIsCappedAtNine()
	{
		DataManager dm = DataManager.GetInstance();
		int was = dm.GetCurrentDragCount();
		dm.SaveCurrentDragCount(12);
		Assert.Equal(9, dm.GetCurrentDragCount());
		// Restores the earlier count, as the DataManager singleton outlives this test.
		dm.SaveCurrentDragCount(was);
	}

	static SystemControl Control(int meters)
	{
		GameObject go = new GameObject("SystemControl");
		SystemControl sc = go.AddComponent<SystemControl>();
		sc.Statics3dIns = go.AddComponent<Statistics3d>();
		sc.Statics3dIns.CurrentMeter = meters;
		// All four panel fields share one GameObject.
		sc.GameFailUI = sc.GamePauseUI = sc.QueryRevive = sc.QueryBuyDragUI = new GameObject("Panel");
		sc.WaterMgrIns = go.AddComponent<WaterManager>();
		sc.AndroidPlugin = go.AddComponent<AndroidPlugins>();
		return sc;
	}

	[Fact]
	public void DieDistanceRoundsUpBy50To500AndBy200Beyond()
	{
		Assert.Equal(50, Control(1).GetCurrentMeterDistanceForStatics());
		Assert.Equal(500, Control(500).GetCurrentMeterDistanceForStatics());
		// 501 rounds up to the next multiple of 200, 600; 1 rounds up to 50.
		Assert.Equal(600, Control(501).GetCurrentMeterDistanceForStatics());
		Assert.Equal(800, Control(800).GetCurrentMeterDistanceForStatics());
	}

	[Fact]
	public void ShortRunCounterCountsRunsUpTo500AndALongerRunClearsIt()
	{
		// 900 m clears the counter first; 120 and 500 count it to 2; 501 clears it again.
		Control(900).GameFail();
		Control(120).GameFail();
		Control(500).GameFail();
		Assert.Equal(2, PlayerPrefs.GetInt("Key_Fail800Meter"));
		Control(501).GameFail();
		Assert.Equal(0, PlayerPrefs.GetInt("Key_Fail800Meter"));
	}
}
