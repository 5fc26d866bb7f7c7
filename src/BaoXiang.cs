using UnityEngine;

public class BaoXiang: MonoBehaviour {
	StoreManager StoreMgrIns;
	
	/// <summary>
	/// 获取宝箱中金币个数
	/// </summary>
	/// <returns>
	/// The gold count.
	/// </returns>
	public int GetGoldCount(){
		if(StoreMgrIns==null){
			StoreMgrIns=StoreManager.GetInstance();
		}
		int ojinbicount;
		int probibility;
		StoreMgrIns.GetBaoXiangInfo(out probibility,out ojinbicount);
		return ojinbicount;
	}
}
