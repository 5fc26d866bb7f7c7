/*
 * Exercises paid features in two ways. The first three tests play scripted sessions through
 * HostRun and match the printed states, events, billing requests and saved prefs. The others load
 * the map directly and drive SystemControl, DataManager and StoreManager by hand. They answer
 * billing by calling billingPointCB with a code, then check gold, potions, forms and state.
 * StoreRules gives itself a new prefs file in its static constructor.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The store, the activation at 2000 m and the analytics events, played from the start; then the billing answers, given in the game by the test itself.
public class StoreAndActivationTests
{
	[Fact]
	public void StoreBuysALevelAndAsksBillingForGold()
	{
		string prefs = HostRun.NewPrefs();
		File.WriteAllText(prefs, "Key_GoldCount=1200\n");
		string o = HostRun.Play("wait 13\ntap btnStore\nshow\ntap storeMagnet\nshow\ndump storeMagnetPrice\ntap storeMagnet\nshow\ntap btnGetMoney\nshow\ntap btnCloseStore\nshow\n", prefs);
		// Opening the store is logged, and the store state shows the 1200 total.
		Assert.Matches("event: UserAction_ClickShop .*\nt=.* state=Store .*total=1200 ", o);
		Assert.Contains("event: UserAction_UpdateShopItemSucess CiTie1", o);
		// After the purchase, the price display shows digit1 followed by three digit0 pieces while
		// digit5 is hidden.
		Assert.Matches("storeMagnetPriceStart.*\n *digit5.*active=False.*\n *digit1.*active=True.*\n *digit0.*\n *digit0.*\n *digit0", o);
		// The purchase left 700 gold, and the second magnet tap at 700 opens MoneyTipForm over
		// StorePanel instead of buying.
		Assert.Matches("total=700 .*StorePanel,MoneyTipForm", o);
		// Asking for money prints a billing request that stays unpaid, since nothing answers it in
		// this run.
		Assert.Contains("billing: 2 BuyGold 2 unpaid", o);
		Assert.Matches("state=Menu .*total=700 .*ui=MainMenu\n", o);
		// Both the 700 gold and the bought CiTie level are written to the prefs file, in that
		// order.
		Assert.Matches("Key_GoldCount=700\n(.*\n)*Key_Store_CiTie=1", File.ReadAllText(prefs));
	}

	[Fact]
	public void EveryLoggedEventIsPrinted()
	{
		string o = HostRun.Play("wait 13\ntap btnBuyGold\ntap btnGetMoneyDirect\ntap btnCloseBuyGold\ntap btnStart\nwait 10\ntap btnRevive\nwait 9\ntap btnGiveUp\ntap btnFailNewGame\n");
		// Events and billing requests are printed in the order they happen, so these blocks must
		// appear unbroken.
		Assert.Contains("event: JiFei_ShowBuyGold ShowBuyGoldForm\nbilling: 2 BuyGold 2 unpaid\nevent: JiFei_BuyGoldSucess DirectBuyGoldSucess\nevent: StartGame StartGameFormMainMenu\n", o);
		Assert.Contains("event: ReviveDistance 50\nevent: DieDistance ShiQiaoTiao100\nevent: ReStartGame RestartGame\n", o);
	}

	// A long run on seed 7 with the tutorial done, found beforehand: the 0.1 s step of each swipe (l r u d).
	const string Moves = "76u103r118u150l160u177l226r242d273l289d320r336d364r374d388l397u414d429r473l486u499d514r558l567u584d599r625l638u668l694r712u737l779r791u818l842l854u881r905l917u944r956u983l995u1022r1062r1086l1098u1125r1149l1189r1205u1228l1236u1250r1262u1289l1296u1311d1323r1334u1358l1395l1432r1443u1453d1466l1480u1501r1509u1517u1524u1533l1544u1554d1567r1581u1602l1639l";
	static readonly string[] Swipes = { "left", "right", "up", "down" };

	[Fact]
	public void ARunNotActivatedStopsAt2000MetersWithTheActivationForm()
	{
		string prefs = HostRun.NewPrefs();
		File.WriteAllText(prefs, "Key_Begin=1\n");
		StringBuilder s = new StringBuilder("seed 7\nwait 13\ntap btnStart\n");
		int step = 0;
		// Each move is a time in tenths of a second since Start followed by a letter; the wait is
		// the gap to the previous move, written as seconds. For 76u then 103r this gives wait 7.6
		// and swipe up, then (103 - 76) = 27, so wait 2.7 and swipe right.
		foreach (Match m in Regex.Matches(Moves, "([0-9]+)([lrud])"))
		{
			int k = int.Parse(m.Groups[1].Value);
			// The letter's place in "lrud" picks its word from Swipes.
			s.Append("wait " + (k - step) / 10 + "." + (k - step) % 10 + "\nswipe " + Swipes["lrud".IndexOf(m.Groups[2].Value)] + "\n");
			step = k;
		}
		string o = HostRun.Play(s.Append("wait 2\nshow\ntap btnActivate\nshow\ntap btnCancelActivate\nshow\n").ToString(), prefs);
		Assert.Contains("event: JiFei_ShowActiveGame 2000\n", o);
		// Tapping activate prints an unpaid billing request and the form stays up; cancelling
		// returns to the menu.
		Assert.Matches("state=ActivateGame .*ActivateForm\nbilling: 2 ActiveGame 3 unpaid\n.*state=ActivateGame .*ActivateForm\n.*state=Menu ", o);
	}

	[Fact]
	public void PaidGoldIsAddedAndClosesTheForms()
	{
		SystemControl sc = HostRun.RandomMap();
		DataManager dm = DataManager.GetInstance();
		// The three money forms are opened first, so the paid answer can be seen closing them.
		sc.ShowShop();
		sc.ShowMoneyTipForm();
		sc.ShowBuyGoldDirectForm();
		int gold = dm.GetTotalGoldCount();
		// Billing answer "22" is expected to add exactly 10000 gold.
		sc.AndroidPlugin.billingPointCB("22");
		Assert.Equal(gold + 10000, dm.GetTotalGoldCount());
		Assert.False(sc.MoneyTipForm.active || sc.MoneyTipForm_DirectBuy.active);
	}

	[Fact]
	public void PaidPotionsAreFiveAndTheReviveQueryShows()
	{
		SystemControl sc = HostRun.RandomMap();
		DataManager dm = DataManager.GetInstance();
		dm.SaveCurrentDragCount(0);
		// With potions at 0, answer "42" sets them to 5 and switches to the revive query.
		sc.AndroidPlugin.billingPointCB("42");
		Assert.Equal(5, dm.GetCurrentDragCount());
		Assert.Equal(GameState.QueryRevive, sc.CurrentState);
		Assert.True(sc.QueryRevive.active);
	}

	/// <summary>
	/// Steps up to 300 frames until the run reaches Normal, then sets the meter to 2000 and gives
	/// the game one frame to react. The bound stops the loop when Normal never comes, and the later
	/// asserts then fail.
	/// </summary>
	static void RunTo2000Meters(SystemControl sc)
	{
		for (int i = 0; i < 300 && sc.CurrentState != GameState.Normal; i++)
			Engine.Frame();
		sc.MapManager.MeterCurrentRun = 2000;
		Engine.Frame();
	}

	[Fact]
	public void TheActivationFormStopsEveryRunAt2000MetersUntilPaid()
	{
		SystemControl sc = HostRun.RandomMap();
		DataManager dm = DataManager.GetInstance();
		sc.DoStartGame();
		RunTo2000Meters(sc);
		Assert.Equal(GameState.ActivateGame, sc.CurrentState);
		// Cancelling returns to the menu, yet the next run is stopped at 2000 again.
		sc.CancelGameActiveForm();
		Assert.Equal(GameState.Menu, sc.CurrentState);
		sc.DoStartGame();
		RunTo2000Meters(sc);
		Assert.Equal(GameState.ActivateGame, sc.CurrentState);
		Assert.True(sc.ActiveGameForm.active);
		for (int i = 0; i < 30; i++)
			Engine.Frame();
		// After 30 frames on the form, one more frame must not move the player: the run is held.
		float z = sc.Trans_Player.position.z;
		Engine.Frame();
		Assert.Equal(z, sc.Trans_Player.position.z);
		int gold = dm.GetTotalGoldCount();
		// Answer "32" marks the game activated, adds 20000 gold and closes the form.
		sc.AndroidPlugin.billingPointCB("32");
		Assert.True(dm.IsActived());
		Assert.Equal(gold + 20000, dm.GetTotalGoldCount());
		Assert.False(sc.ActiveGameForm.active);
		for (int i = 0; i < 30; i++)
			Engine.Frame();
		// Thirty frames later the run is back in Normal and the player has moved past the held z.
		Assert.Equal(GameState.Normal, sc.CurrentState);
		Assert.True(sc.Trans_Player.position.z > z);
	}
}

// The store's refusals: too little gold, and the top level.
public class StoreRules
{
	static StoreRules()
	{
		// Points PLAYERPREFS at a new prefs file before the class's test runs.
		Environment.SetEnvironmentVariable("PLAYERPREFS", HostRun.NewPrefs());
	}

	/// <summary>
	/// Sets the total to an exact amount by adding the difference, which is negative when lowering
	/// it, then saves.
	/// </summary>
	static void SetGold(int gold)
	{
		DataManager dm = DataManager.GetInstance();
		dm.AddToTatalGoldCount(gold - dm.GetTotalGoldCount());
		dm.SaveTotalGoldCount();
	}

	[Fact]
	public void BuyingIsRefusedWithTooLittleGoldOrAtTheTopLevel()
	{
		StoreManager sm = StoreManager.GetInstance();
		DataManager dm = DataManager.GetInstance();
		dm.SaveStoreLevel(StoreItemType.BaiBaoXiang, 0);
		SetGold(400);
		// At level 0 with 400 gold, buying level 1 is refused and no gold is taken.
		Assert.False(sm.BuyLevel(StoreItemType.BaiBaoXiang, 1));
		Assert.Equal(400, dm.GetTotalGoldCount());
		dm.SaveStoreLevel(StoreItemType.BaiBaoXiang, 1);
		int count, probability;
		sm.GetBaoXiangInfo(out probability, out count);
		// At level 1 the chest count read back is entry 1 of AppConfigs.Store_BaoXiangCount.
		Assert.Equal(AppConfigs.Store_BaoXiangCount[1], count);
		SetGold(100000);
		// Even with 100000 gold, buying at StoreManager.StoreMaxLevel is refused and the gold
		// stays.
		Assert.False(sm.BuyLevel(StoreItemType.BaiBaoXiang, StoreManager.StoreMaxLevel));
		Assert.Equal(100000, dm.GetTotalGoldCount());
	}
}
