/*
 * Drives one store upgrade row. A press selects the row and tries to buy the next level through
 * StoreManager. Success logs an event and refreshes the row; failure animates the required price
 * and opens the money tip form. SetCurrentLevelInfo lights the first currentLevel markers and
 * shows the next level's price.
 */
using UnityEngine;

public class StoreItem : MonoBehaviour {
	public AndroidPlugins AndroidPlugin;
	public StoreItemType CurrentItemType;
	public StoreManager StoreMgr;
	public UIScrollList ListContainer;
	public UIListItem CurrentItem;
	public UIStateToggleBtn Tip;
	public UIStateToggleBtn[] Levels;
	public GameObject NumberStartPosition;
	public NumberShow NumberShowIns;
	
	UIStateToggleBtn ActionObj;
	// Use this for initialization
	void Start () {
		StoreMgr=StoreManager.GetInstance();
		ActionObj=this.GetComponent<UIStateToggleBtn>();
		ActionObj.AddInputDelegate(new EZInputDelegate(itemselect));
		SetCurrentLevelInfo();
	}
	
	private void itemselect (ref POINTER_INFO info)
	{
		if(info.evt.Equals(POINTER_INFO.INPUT_EVENT.PRESS)){
			ListContainer.SelectedItem=CurrentItem;
			int currentLevel = this.StoreMgr.GetLevel(CurrentItemType);
			// BuyLevel also refuses level 6 and above, and it needs strictly more gold than the
			// price, so having exactly the price fails.
			if(currentLevel<5){
				bool sucess = this.StoreMgr.BuyLevel(CurrentItemType, currentLevel+1);
				if(sucess){
					AndroidPlugin.logEventData("UserAction_UpdateShopItemSucess",CurrentItemType.ToString()+(currentLevel+1));
					SetCurrentLevelInfo();
				}else{
					int needCoinCount = StoreMgr.GetLevelPay(CurrentItemType,currentLevel+1);
					NumberShowIns.DoZoomAnim(needCoinCount);
					SystemControl systemControl=SystemControl.Instance;
					
					systemControl.ShowMoneyTipForm();
				}
			}
		}
	}
	
	/// <summary>
	/// 设置当前等级信息
	/// </summary>
	void SetCurrentLevelInfo(){
		int currentLevel = this.StoreMgr.GetLevel(CurrentItemType);
		Tip.SetToggleState(currentLevel);
		
		//设置到达的等级
		for(int i=0;i<currentLevel;i++){
			if(i<Levels.Length){
				UIStateToggleBtn cacheLevel=Levels[i];
				cacheLevel.SetToggleState(1);
			}
		}
		
		//获取下一个级别所需要的金币
		int pay = StoreMgr.GetLevelPay(CurrentItemType,currentLevel+1);
		//绘制数字
		NumberShowIns.DrawNumbers_DefaultPos(pay);
	}
	
}
