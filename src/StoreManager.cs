using UnityEngine;

public class StoreManager  {
	public const int StoreMaxLevel=6;
	private static StoreManager Instance;
	DataManager DataMgrIns;
	
	
	private StoreManager(){
		DataMgrIns=DataManager.GetInstance();
	}
	/// <summary>
	/// 取得实例
	/// </summary>
	/// <returns>
	/// The instance.
	/// </returns>
	public static StoreManager GetInstance(){
		lock(typeof(StoreManager)){
			if(Instance==null){
				Instance=new StoreManager();
			}
			return Instance;
		}
	}
	
	/// <summary>
	/// 取得指定要素目前的等级
	/// </summary>
	/// <returns>
	/// The level.
	/// </returns>
	/// <param name='itemtype'>
	/// Itemtype.
	/// </param>
	public int GetLevel(StoreItemType itemtype){
		return DataMgrIns.GetStoreLevel(itemtype);
	}
	
	/// <summary>
	/// 获取磁铁信息
	/// </summary>
	/// <param name='time'>
	/// Time.
	/// </param>
	/// <param name='probability'>
	/// Probability.
	/// </param>
	/// <param name='multiple'>
	/// Multiple.
	/// </param>
	public void GetCiTieInfo(out int time,out int probability,out int multiple){
		int cachelevel=GetLevel(StoreItemType.CiTie);
		
		time=AppConfigs.Store_CiTieTime[cachelevel];
		probability=AppConfigs.Store_CiTieProbability[cachelevel];;
		multiple=AppConfigs.Store_CiTieGoldMultiple[cachelevel];
	}
	
	/// <summary>
	/// 获取宝箱信息
	/// </summary>
	/// <param name='probability'>
	/// Probability.
	/// </param>
	/// <param name='count'>
	/// Count.
	/// </param>
	public void GetBaoXiangInfo(out int probability,out int count){
		int cachelevel=GetLevel(StoreItemType.BaiBaoXiang);
		probability=AppConfigs.Store_BaoXiangProbability[cachelevel];
		count=AppConfigs.Store_BaoXiangCount[cachelevel];
	}
	/// <summary>
	/// 购买指定要素的等级
	/// </summary>
	/// <returns>
	/// The level.
	/// </returns>
	/// <param name='itemtype'>
	/// Itemtype.
	/// </param>
	/// <param name='newlevel'>
	/// Newlevel.
	/// </param>
	public bool BuyLevel(StoreItemType itemtype,int newlevel){
		int totalgoldcount=DataMgrIns.GetTotalGoldCount();
		
		if(newlevel<StoreManager.StoreMaxLevel){
			int pay=GetLevelPay(itemtype,newlevel);
			if(totalgoldcount>pay){
				DataMgrIns.AddToTatalGoldCount(-pay);
				DataMgrIns.SaveTotalGoldCount();
				DataMgrIns.SaveStoreLevel(itemtype,newlevel);
				return true;
			}	
		}
		return false;
	}
	
	
	/// <summary>
	/// 购买指定等级时所需要的费用
	/// </summary>
	/// <returns>
	/// The level pay.
	/// </returns>
	/// <param name='itemtype'>
	/// Itemtype.
	/// </param>
	public int GetLevelPay(StoreItemType itemtype,int level){
		int required=0;
		if(level<StoreMaxLevel){
			if(itemtype==StoreItemType.BaiBaoXiang){
				required=AppConfigs.Store_Pays_BaiBaoXiang[level-1];
			}else if(itemtype==StoreItemType.CiTie){
				required=AppConfigs.Store_Pays_CiTie[level-1];
			}else if(itemtype==StoreItemType.HongJinBi){
				required=AppConfigs.Store_Pays_HongJinBi[level-1];
			}	
		}
		return required;
	}
	
	/// <summary>
	/// 获取相应的红金币数据
	/// </summary>
	/// <returns>
	/// The red gold config.
	/// </returns>
	public int[] GetRedGoldConfig(){
		int level=GetLevel(StoreItemType.HongJinBi);
		
		Statistics3d statis=Statistics3d.Instance;
		if(statis==null){
			return AppConfigs.JinBiConfigs0;
		}
		int currentMeter=statis.CurrentMeter;
		
		int index=0;
		for(int i=0;i<AppConfigs.JinBiConfiMeters.Length;i++){
			if(level>=i){
				if(currentMeter>AppConfigs.JinBiConfiMeters[i]){
					index=i;
				}
			}
		}
		switch(index){
			case 1:return AppConfigs.JinBiConfigs1;
			case 2:return AppConfigs.JinBiConfigs2;
			case 3:return AppConfigs.JinBiConfigs3;
			case 4:return AppConfigs.JinBiConfigs4;
			case 5:return AppConfigs.JinBiConfigs5;
			default: return AppConfigs.JinBiConfigs0;
		}
	}
}
