using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GestureTests
{
	static SlideDirction Drag(float dx, float dy)
	{
		Gesture g = Gesture.GetInstance();
		g.TouchBegan(new Vector2(400, 240));
		g.TouchMoved(new Vector2(400 + dx, 240 + dy));
		g.TouchEnded(new Vector2(400 + dx, 240 + dy));
		return g.GetRestult();
	}

	[Fact]
	public void EachSwipeDirectionComesFromItsAngle()
	{
		Assert.Equal(SlideDirction.Left, Drag(-100, 0));
		Assert.Equal(SlideDirction.Right, Drag(100, 0));
		Assert.Equal(SlideDirction.Up, Drag(0, 100));
		Assert.Equal(SlideDirction.Down, Drag(0, -100));
		Assert.Equal(SlideDirction.Right, Drag(100, 60));
	}

	[Fact]
	public void ShortMovesGiveNothingAndAResultIsHandedOutOnce()
	{
		Assert.Equal(SlideDirction.None, Drag(10, 10));
		Gesture g = Gesture.GetInstance();
		g.TouchBegan(new Vector2(0, 0));
		g.TouchMoved(new Vector2(0, 50));
		Assert.Equal(SlideDirction.Up, g.GetRestult());
		g.TouchMoved(new Vector2(0, 90));
		Assert.Equal(SlideDirction.None, g.GetRestult());
	}
}

public class StoreTests
{
	static StoreTests()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "store-tests-" + Guid.NewGuid() + ".txt"));
	}

	static void SetGold(int gold)
	{
		DataManager dm = DataManager.GetInstance();
		dm.AddToTatalGoldCount(gold - dm.GetTotalGoldCount());
		dm.SaveTotalGoldCount();
	}

	[Fact]
	public void PricesFollowTheConfigUpToTheTopLevel()
	{
		StoreManager sm = StoreManager.GetInstance();
		Assert.Equal(500, sm.GetLevelPay(StoreItemType.CiTie, 1));
		Assert.Equal(15000, sm.GetLevelPay(StoreItemType.BaiBaoXiang, 5));
		Assert.Equal(0, sm.GetLevelPay(StoreItemType.HongJinBi, StoreManager.StoreMaxLevel));
	}

	[Fact]
	public void BuyingTakesThePriceOnlyWhenTheGoldCoversIt()
	{
		StoreManager sm = StoreManager.GetInstance();
		DataManager dm = DataManager.GetInstance();
		dm.SaveStoreLevel(StoreItemType.BaiBaoXiang, 0);
		SetGold(400);
		Assert.False(sm.BuyLevel(StoreItemType.BaiBaoXiang, 1));
		Assert.Equal(400, dm.GetTotalGoldCount());
		SetGold(1200);
		Assert.True(sm.BuyLevel(StoreItemType.BaiBaoXiang, 1));
		Assert.Equal(700, dm.GetTotalGoldCount());
		Assert.Equal(1, sm.GetLevel(StoreItemType.BaiBaoXiang));
		int count, probability;
		sm.GetBaoXiangInfo(out probability, out count);
		Assert.Equal(AppConfigs.Store_BaoXiangCount[1], count);
		SetGold(100000);
		Assert.False(sm.BuyLevel(StoreItemType.BaiBaoXiang, StoreManager.StoreMaxLevel));
		Assert.Equal(100000, dm.GetTotalGoldCount());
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
		Assert.Equal(200 + 2 * 100 + 3 * 250, st.CalculateScore());
		st.CurrentMeter = 50;
		Assert.Equal(200 + 2 * 50, st.CalculateScore());
	}
}
