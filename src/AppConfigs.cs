/*
 * Holds global tuning values as mutable static fields: payment rewards, store upgrade costs,
 * per-level magnet and treasure-box effects, and coin layout settings.
 */
using UnityEngine;

public class AppConfigs
{
	//for Pay
	public static int Money2_Gold = 10000;
	public static int Money_ReviveBonus = 5000;
	public static int Money_ActiveGameBonus = 20000;
	public static int Money_2BuyDragCount = 5;
	public static int ActivateGameDistance = 2000;
	
	//for Store
	public static int[] Store_Pays_BaiBaoXiang = {500, 1000, 2500, 7000, 15000};		//所需消耗   百宝箱
	public static int[] Store_Pays_CiTie = {500, 1000, 2500, 7000, 15000};				//所需消耗	  磁铁
	public static int[] Store_Pays_HongJinBi = {500, 1000, 2500, 7000, 15000};			//所需消耗   红金币
	
	public static int[] Store_CiTieTime = {10, 15, 20, 25, 30, 35}; 					//磁铁效果时间   最后一个为永久
	public static int[] Store_CiTieProbability = {5, 10, 15, 20, 25, 30}; 				//磁铁吸引金币概率
	public static int[] Store_CiTieGoldMultiple = {1, 1, 1, 1, 1, 3}; 					//磁铁吸引金币倍数   最后一个是3倍
	public static int   Store_CiTieValidDistance = 10; 									//磁铁吸引金币距离
	public static int[] Store_BaoXiangProbability = {5, 10, 15, 20, 25, 30}; 			//百宝箱概率	四级添加一个礼品，五级添加两个
	public static int[] Store_BaoXiangCount = {50, 100, 150, 200, 250, 300}; 			//百宝箱金币个数 礼品为倍数
	
	//for InitConfigs
	public static int[] JinBiConfigs0 = {1, 1, 1, 1, 1, 1};
	public static int[] JinBiConfigs1 = {1, 1, 3, 3, 1, 1};
	public static int[] JinBiConfigs2 = {1, 3, 3, 3, 1, 1};
	public static int[] JinBiConfigs3 = {1, 3, 3, 3, 3, 1};
	public static int[] JinBiConfigs4 = {1, 3, 5, 5, 3, 1};
	public static int[] JinBiConfigs5 = {1, 3, 5, 5, 5, 1};
	public static int[] JinBiConfiMeters = {500, 800, 1400, 2200, 3000, 4000};
}
