using UnityEngine;

public class CiTie : MonoBehaviour {
	StoreManager StoreMgrIns;
	/// <summary>
	/// 获取磁铁信息
	/// </summary>
	/// <param name='otime'>
	/// Time.
	/// </param>
	/// <param name='omultiple'>
	/// Omultiple.
	/// </param>
	public void GetCiTieInfo(out int otime,out int omultiple){
		if(StoreMgrIns==null){
			StoreMgrIns=StoreManager.GetInstance();
		}
		int time=0;
		int probility=0;
		int multiple=0;
		StoreMgrIns.GetCiTieInfo(out time,out probility,out multiple);
		otime=time;
		omultiple=multiple;
	}
}
