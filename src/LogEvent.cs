/*
 * Holds string constants that name logged events: death distance and cause, revive and purchase
 * steps, shop actions and game starts. Only constants are declared, with no state or methods.
 */
using UnityEngine;


public class LogEvent {
	
	public const string DieDistance="DieDistance";
	
	/// <summary>
	/// Each value is the literal event name that gets logged, so changing a string, even its
	/// spelling, changes what is recorded under it.
	/// </summary>
	public const string Die_Catcher="Die_ByCatcher";
	public const string Die_SeaEnd="Die_IntoSea_InRoadEnd";
	public const string Die_SeaMiddle="Die_IntoSea_InRoadMiddle";
	
	public const string BuyDrag="BuyDrag";
	public const string ReviveDistance="ReviveDistance";
	
	public const string JiFei_ShowBuyGold = "JiFei_ShowBuyGold";
	public const string JiFei_BuyGoldSucess = "JiFei_BuyGoldSucess";
	public const string JiFei_ShowActiveGame = "JiFei_ShowActiveGame";
	public const string JiFei_ActiveGameSucess = "JiFei_ActiveGameSucess";
	
	public const string UserAction_ClickShop = "UserAction_ClickShop";
	public const string UserAction_UpdateShopItemSucess = "UserAction_UpdateShopItemSucess";
	public const string NotEnoughGold_BuyGoldSucess = "NotEnoughGold_BuyGoldSucess";
	public const string NotEnoughGold_BuyGoldFail = "NotEnoughGold_BuyGoldFail";	
	
	public const string StartGame = "StartGame";
    public const string ReStartGame = "ReStartGame";
}
