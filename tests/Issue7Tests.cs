using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// J12, J13, J19 played from the start; then the billing answers, given in the game by the test itself.
public class Issue7Tests
{
	[Fact]
	public void StoreBuysALevelAndAsksBillingForGold()
	{
		string prefs = HostRun.NewPrefs();
		File.WriteAllText(prefs, "Key_GoldCount=1200\n");
		string o = HostRun.Play("wait 13\ntap btnStore\nshow\ntap storeMagnet\nshow\ndump storeMagnetPrice\ntap storeMagnet\nshow\ntap btnGetMoney\nshow\ntap btnCloseStore\nshow\n", prefs);
		Assert.Matches("event: UserAction_ClickShop .*\nt=.* state=Store .*total=1200 ", o);
		Assert.Contains("event: UserAction_UpdateShopItemSucess CiTie1", o);
		Assert.Matches("storeMagnetPriceStart.*\n *digit5.*active=False.*\n *digit1.*active=True.*\n *digit0.*\n *digit0.*\n *digit0", o);
		Assert.Matches("total=700 .*StorePanel,MoneyTipForm", o);
		Assert.Contains("billing: 2 BuyGold 2 unpaid", o);
		Assert.Matches("state=Menu .*total=700 .*ui=MainMenu\n", o);
		Assert.Matches("Key_GoldCount=700\n(.*\n)*Key_Store_CiTie=1", File.ReadAllText(prefs));
	}

	[Fact]
	public void EveryLoggedEventIsPrinted()
	{
		string o = HostRun.Play("wait 13\ntap btnBuyGold\ntap btnGetMoneyDirect\ntap btnCloseBuyGold\ntap btnStart\nwait 10\ntap btnRevive\nwait 9\ntap btnGiveUp\ntap btnFailNewGame\n");
		Assert.Contains("event: JiFei_ShowBuyGold ShowBuyGoldForm\nbilling: 2 BuyGold 2 unpaid\nevent: JiFei_BuyGoldSucess DirectBuyGoldSucess\nevent: StartGame StartGameFormMainMenu\n", o);
		Assert.Contains("event: ReviveDistance 50\nevent: DieDistance ShiQiaoTiao100\nevent: ReStartGame RestartGame\n", o);
	}

	// A long run on seed 7 with the tutorial done, found beforehand: the 0.1 s step of each swipe (l r u d).
	const string Moves = "73u101r113u147l155u172l219r231d265l277d310l316d332l374l380u396l438r449u479l490u520r531u543d559l565u581l623r634u664l675u687d703l709u724l733u744d759l772u796l834l872l881d909r922u946l955d983r1021l1059l1097r1102u1117d1132l1141u1169l1178u1206r1244l1249u1256u1276r1311l1315u1329d1343r1351u1376l1380u1394d1408r1443l1448u1455u1475r1510l1518u1543l1563l1571u";
	static readonly string[] Swipes = { "left", "right", "up", "down" };

	[Fact]
	public void ARunNotActivatedStopsAt2000MetersWithTheActivationForm()
	{
		string prefs = HostRun.NewPrefs();
		File.WriteAllText(prefs, "Key_Begin=1\n");
		StringBuilder s = new StringBuilder("seed 7\nwait 13\ntap btnStart\n");
		int step = 0;
		foreach (Match m in Regex.Matches(Moves, "([0-9]+)([lrud])"))
		{
			int k = int.Parse(m.Groups[1].Value);
			s.Append("wait " + (k - step) / 10 + "." + (k - step) % 10 + "\nswipe " + Swipes["lrud".IndexOf(m.Groups[2].Value)] + "\n");
			step = k;
		}
		string o = HostRun.Play(s.Append("wait 2\nshow\ntap btnActivate\nshow\ntap btnCancelActivate\nshow\n").ToString(), prefs);
		Assert.Contains("event: JiFei_ShowActiveGame 2000\n", o);
		Assert.Matches("state=ActivateGame .*ActivateForm\nbilling: 2 ActiveGame 3 unpaid\n.*state=ActivateGame .*ActivateForm\n.*state=Menu ", o);
	}

	static SystemControl Game()
	{
		if (Environment.GetEnvironmentVariable("PLAYERPREFS") == null)
			Environment.SetEnvironmentVariable("PLAYERPREFS", HostRun.NewPrefs());
		Engine.AddScene("RandomMap", () => Type.GetType("RandomMapScene, host").GetMethod("Build").Invoke(null, null));
		Engine.LoadScene("RandomMap");
		Engine.Frame();
		return SystemControl.Instance;
	}

	[Fact]
	public void PaidGoldIsAddedAndClosesTheForms()
	{
		SystemControl sc = Game();
		DataManager dm = DataManager.GetInstance();
		sc.ShowShop();
		sc.ShowMoneyTipForm();
		sc.ShowBuyGoldDirectForm();
		int gold = dm.GetTotalGoldCount();
		sc.AndroidPlugin.billingPointCB("21");
		Assert.Equal(gold, dm.GetTotalGoldCount());
		Assert.True(sc.MoneyTipForm.active && sc.MoneyTipForm_DirectBuy.active);
		sc.AndroidPlugin.billingPointCB("22");
		Assert.Equal(gold + 10000, dm.GetTotalGoldCount());
		Assert.False(sc.MoneyTipForm.active || sc.MoneyTipForm_DirectBuy.active);
	}

	[Fact]
	public void PaidPotionsAreFiveAndTheReviveQueryShows()
	{
		SystemControl sc = Game();
		DataManager dm = DataManager.GetInstance();
		dm.SaveCurrentDragCount(0);
		sc.AndroidPlugin.billingPointCB("41");
		Assert.Equal(0, dm.GetCurrentDragCount());
		Assert.Equal(GameState.Menu, sc.CurrentState);
		sc.AndroidPlugin.billingPointCB("42");
		Assert.Equal(5, dm.GetCurrentDragCount());
		Assert.Equal(GameState.QueryRevive, sc.CurrentState);
		Assert.True(sc.QueryRevive.active);
	}

	[Fact]
	public void At2000MetersTheActivationFormStopsTheRunUntilPaid()
	{
		SystemControl sc = Game();
		DataManager dm = DataManager.GetInstance();
		sc.DoStartGame();
		for (int i = 0; i < 150; i++)
			Engine.Frame();
		Assert.Equal(GameState.Normal, sc.CurrentState);
		sc.MapManager.MeterCurrentRun = 2000;
		Engine.Frame();
		Assert.Equal(GameState.ActivateGame, sc.CurrentState);
		Assert.True(sc.ActiveGameForm.active);
		for (int i = 0; i < 30; i++)
			Engine.Frame();
		float z = sc.Trans_Player.position.z;
		Engine.Frame();
		Assert.Equal(z, sc.Trans_Player.position.z);
		int gold = dm.GetTotalGoldCount();
		sc.AndroidPlugin.billingPointCB("31");
		Assert.False(dm.IsActived());
		Assert.True(sc.ActiveGameForm.active);
		sc.AndroidPlugin.billingPointCB("32");
		Assert.True(dm.IsActived());
		Assert.Equal(gold + 20000, dm.GetTotalGoldCount());
		Assert.False(sc.ActiveGameForm.active);
		for (int i = 0; i < 30; i++)
			Engine.Frame();
		Assert.Equal(GameState.Normal, sc.CurrentState);
		Assert.True(sc.Trans_Player.position.z > z);
	}
}
