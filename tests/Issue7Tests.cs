using System;
using System.IO;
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
		Assert.Contains("event: UserAction_ClickShop", o);
		Assert.Contains("state=Store pos=(0.0,1.0,6.0) heading=0 meters=0 gold=0 score=0 total=1200 ", o);
		Assert.Contains("event: UserAction_UpdateShopItemSucess CiTie1", o);
		Assert.Matches("storeMagnetPriceStart.*\n *digit5.*active=False.*\n *digit1.*active=True.*\n *digit0.*\n *digit0.*\n *digit0", o);
		Assert.Matches("total=700 .*StorePanel,MoneyTipForm", o);
		Assert.Contains("billing: 2 BuyGold 2 unpaid", o);
		Assert.Matches("state=Menu .*total=700 .*ui=MainMenu\n", o);
		Assert.Contains("Key_GoldCount=700", File.ReadAllText(prefs));
		Assert.Contains("Key_Store_CiTie=1", File.ReadAllText(prefs));
	}

	[Fact]
	public void EveryLoggedEventIsPrinted()
	{
		string o = HostRun.Play("wait 13\ntap btnBuyGold\ntap btnGetMoneyDirect\ntap btnCloseBuyGold\ntap btnStart\nwait 10\ntap btnRevive\nwait 9\ntap btnGiveUp\ntap btnFailNewGame\n");
		Assert.Contains("event: JiFei_ShowBuyGold ShowBuyGoldForm\nbilling: 2 BuyGold 2 unpaid\nevent: JiFei_BuyGoldSucess DirectBuyGoldSucess\nevent: StartGame StartGameFormMainMenu\n", o);
		Assert.Contains("event: ReviveDistance 50\nevent: DieDistance ShiQiaoTiao100\nevent: ReStartGame RestartGame\n", o);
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
