/*
 * Builds and tears down one road segment from its RoadInfos. Start runs ActiveRoad, which creates
 * each piece through RoadUnitConfig while pausing every few pieces to spread the work over frames,
 * then calls ResetAll to reset coin values and roll for a magnet and a chest taken from Pool.
 * UnloadRoad hands the collected children back to Pool in small batches and then destroys the
 * segment. Update spins the coins each frame, offsetting each coin's angle from the one before.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Straight : MonoBehaviour {
	private StoreManager StoreMgrIns;
	public StraightUsage Usage;
	//玩家复活点
	public List<GameObject> PlayerRevivePosition;
	//金币列表
	public List<Coin> Coins;
	//宝箱位置 (有个不合理的数据BaoXiang，记录了当前道路上的初始化后的宝箱物体)
	public GameObject Item_BaoXiangPosition;
	//磁铁位置 (有个不合理的数据CiTie，记录了当前道路上的初始化后的磁铁物体)
	public GameObject Item_CiTiePosition;
	
	//石桥部件
	public List<GameObject> ShiQiao_Normals;
	public List<GameObject> ShiQiao_DuanCen;
	public List<GameObject> ShiQiao_ShiZhuTiao;
	public List<GameObject> ShiQiao_ShiZhuHua;
	public List<GameObject> ShiQiao_ShuZhuang;
	public List<GameObject> ShiQiao_PinJieDuanCenStart;
	public List<GameObject> ShiQiao_PinJieDuanCenMiddle;
	public List<GameObject> ShiQiao_PinJieDuanCenEnd;

	//木桥
	public List<GameObject> MuQiao_Normals;
	public List<GameObject> MuQiao_DuanCen;
	public List<GameObject> MuQiao_ShuiChe;
	public List<GameObject> MuQiao_BanChe;
	
	//石台
	public List<GameObject> ShiTai_Normal;
	public List<GameObject> ShiTai_DuanCen;
	public List<GameObject> ShiTai_ZhuZi;
	
	//装饰
	public List<GameObject> ZhuangShi_HeHua;
	public List<GameObject> ZhuangShi_DengTa;
	public List<GameObject> ZhuangShi_ShuiSong;
	public List<GameObject> ZhuangShi_ZhuZi;
	public List<GameObject> ZhuangShi_ShuZhuang;
	public List<GameObject> ZhuangShi_DengLong;

	//阻挡层 hole为空洞  	障得物，隔离层
	public List<GameObject> FloorBarriers;
	
	
	//上一个道路实例
	public Straight PrefabStraight;
	public int CurrentLoadIndex;
	public int StraightLength = 95;
	
	public List<RoadUnitInfo> RoadInfos;

	/// <summary>
	/// Number of batches DoActive splits RoadInfos into; ResetAll derives ActivePerFrame from it.
	/// </summary>
	public int ActiveTimes = 8;
	public bool Actived = true;//初始化时候应该为false 已完成直道构建
	
	public GameObject BaoXiang;
	public GameObject CiTie;
	
	private SystemControl SystemControlIns;
	float currentangle;
	/// <summary>
	/// Objects made by ActiveRoad plus the items placed by ResetBaoXiangCitie; DeActiveRoad returns
	/// these to the pool.
	/// </summary>
	public List<GameObject> ChildrensComponent;

	// Use this for initialization
	void Start () {
		ChildrensComponent = new List<GameObject>();
		StartCoroutine(ActiveRoad());
	}
	
	// Update is called once per frame
	void Update () {
		if(gameObject.transform.position.y < -100) return;
		
		if(Coins != null)
		{
			currentangle += Time.deltaTime * 200f;
			// Keeps the angle within 0 to 360; each coin is 20 degrees ahead of the one before, so
			// the row turns in a staggered wave.
			if(currentangle > 360f) currentangle = currentangle%360f;
			for(int i=0; i<Coins.Count; ++i)
			{
				Coins[i].SetAngle(currentangle + i*20);
			}
		}
		
		
	}


	public IEnumerator ActiveRoad()
	{
		RoadUnitConfig config = RoadUnitConfig.Instance;
		for(int i=0; i<RoadInfos.Count; ++i)
		{
			GameObject go = config.InitGameObject(this, RoadInfos[i]);
			ChildrensComponent.Add(go);
			// Waits after pieces 0, 7, 14 and so on, so 30 pieces take 5 waits of 0.02 seconds.
			if((i%7)==0)
			{
				yield return new WaitForSeconds(0.02f);	
			}
		}
		// Runs only once every piece exists, which arms DoActive and places the items.
		ResetAll();
	}
	
	public void UnloadRoad()
	{
		StartCoroutine(DeActiveRoad());
	}
	public IEnumerator DeActiveRoad()
	{
		Pool pool = Pool.GetInstance();
		for(int i=0; i<ChildrensComponent.Count; ++i)
		{
			pool.FreeGameObject(ChildrensComponent[i]);
			// Waits after each even index, freeing about two objects per 0.03 seconds; the segment
			// is destroyed only after all are freed.
			if((i%2)==0)
			{
				yield return new WaitForSeconds(0.03f);	
			}
		}
		Destroy(this.gameObject);
	}
	
	public int CurrentActiveIndex;
	public int ActivePerFrame;
	public void DoActive()
	{
		if(!Actived)
		{
			RoadUnitConfig config = RoadUnitConfig.Instance;
			if(config == null)
			{
				Debug.Log("config == null");
				return;
			}

			// Example: 50 RoadInfos with ActiveTimes 8 gives ActivePerFrame 6; the first seven
			// calls handle pieces 0 to 41, and the eighth handles 42 to 49 and sets Actived.
			if(CurrentActiveIndex < ActiveTimes - 1)
			{
				int start = CurrentActiveIndex * ActivePerFrame;
				for(int i=start; i<start+ActivePerFrame; ++i)
				{
					config.InitGameObject(this, RoadInfos[i]);
				}
				CurrentActiveIndex++;
			}
			else
			{
				int start = CurrentActiveIndex * ActivePerFrame;
				for(int i=start; i<RoadInfos.Count; ++i)
				{
					config.InitGameObject(this, RoadInfos[i]);
				}
				Actived = true;
			}
			

		}
	}
	
	public void ResetAll()
	{
		CurrentActiveIndex = 0;
		Actived = false;
		// Integer division; the remainder falls to the final batch in DoActive.
		ActivePerFrame = RoadInfos.Count/ActiveTimes;
		if(StoreMgrIns == null)
		{
			StoreMgrIns = StoreManager.GetInstance();
			if(StoreMgrIns == null) return;
		}
		if(Coins != null)
		{
			// Coins take config values in turn from the first six entries, so the seventh coin
			// reuses entry 0.
			int[] goldconfig = StoreMgrIns.GetRedGoldConfig();
			int goldindex = 0;
			for(int i=0; i<Coins.Count; ++i)
			{
				Coin ch = Coins[i];
				ch.Reset(goldconfig[goldindex]);
				goldindex++;
				if(goldindex >= 6)
				{
					goldindex = 0;
				}
			}
		}
		ResetBaoXiangCitie();
		

	}
	
	private void ResetBaoXiangCitie()
	{
		if(SystemControlIns == null)
		{
			SystemControlIns = SystemControl.Instance;
			if(SystemControlIns == null)
				return;
		}
		
		Pool pool = Pool.GetInstance();
		bool hascitie = false;
		if(Item_CiTiePosition != null)
		{
			int time = 0;
			int multiple = 0;
			int probability = 0;
			StoreMgrIns.GetCiTieInfo(out time, out probability, out multiple);
			// probability is a percent: Random.Range gives 0 to 99, so 30 succeeds for 30 of 100
			// values, 0 never, and 100 or more always.
			if(GetProbability(probability))
			{
				hascitie = true;
				GameObject go = pool.GetGameObject("STOREITEM_CITIE", SystemControlIns.CiTie, Vector3.zero, Vector3.zero);
				if(go.active == false)
				{
					go.SetActiveRecursively(true);
				}
				go.transform.parent = this.gameObject.transform;
				go.transform.localPosition = Item_CiTiePosition.transform.localPosition;
				go.transform.localEulerAngles = Item_CiTiePosition.transform.localEulerAngles;
				this.CiTie = go;
				
				ChildrensComponent.Add(go);
			}

		}
		else if(this.CiTie != null)
		{
			this.CiTie.active = false;
			this.CiTie = null;
		}
		
		if(Item_BaoXiangPosition != null)
		{
			int count = 0;
			int probability = 0;
			StoreMgrIns.GetBaoXiangInfo(out probability, out count);
			if(GetProbability(probability))
			{
				GameObject go = pool.GetGameObject("STOREITEM_BaoXiang", SystemControlIns.BaoXiang, Vector3.zero, Vector3.zero);
				
				if(go.active == false)
				{
					go.SetActiveRecursively(true);
				}
				go.transform.parent = this.gameObject.transform;
				go.transform.localPosition = Item_BaoXiangPosition.transform.localPosition;
				go.transform.localEulerAngles = Item_BaoXiangPosition.transform.localEulerAngles;
				
				ChildrensComponent.Add(go);
				
				this.BaoXiang = go;
			}

		}
		else if(this.BaoXiang != null)
		{
			this.BaoXiang.active = false;
			this.BaoXiang = null;
		}
		
	}
	
	private bool GetProbability(int probability)
	{
		int randomvalue = Random.Range(0, 100);
		if(randomvalue < probability) return true;
		return false;
	}
}
