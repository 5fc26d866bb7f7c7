/*
 * Shows the player's total gold in the store. The count is read once in Start, kept current
 * through DataManager's Event_GoldChanged, and redrawn through NumberShowIns every frame while the
 * game is in the Store state.
 */
using UnityEngine;

public class Store : MonoBehaviour {
	/// <summary>
	/// 钱
	/// </summary>
	public NumberShow NumberShowIns;
	
	public StoreItem[] Items;
	
	StoreManager StoreMgr;
	DataManager DataMgr;
	int coinCount;
	// Use this for initialization
	void Start () {
		StoreMgr=StoreManager.GetInstance();
		DataMgr=DataManager.GetInstance();
		
		this.DataMgr.Event_GoldChanged+=new delegate_TotalGoldCountChange(HandleDataMgrEvent_GoldChanged);
		coinCount=DataMgr.GetTotalGoldCount();
		NumberShowIns.DrawNumbers_DefaultPos(coinCount);
	}
	
	// Update is called once per frame
	void Update () {
		if(SystemControl.Instance.CurrentState==GameState.Store){
			NumberShowIns.DrawNumbers_DefaultPos(coinCount);
		}
	}
	
	void HandleDataMgrEvent_GoldChanged (int newGoldCount)
	{
		coinCount=newGoldCount;
	}
}
