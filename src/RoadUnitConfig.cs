/*
 * Builds and recycles road segments for a track from object-pool pieces. Start registers the
 * component as the shared Instance and preloads every piece prefab under a string pool key.
 * GetRoad reads a template's Straight and turns each marker and piece into a pooled RoadUnitInfo
 * descriptor on a new, empty Straight. InitGameObject then creates the real object for one
 * descriptor through GetGO and files it in the matching Straight list. FreeRoad walks those lists,
 * hands each piece back to the pool and destroys the segment root, so the pool key used on
 * creation must match the one preloaded.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the piece prefabs, which are set on the scene instance, and the pool logic that creates
/// and recycles segments. Its public methods read prefab fields and the pool, so they are meant for
/// use after Start has run.
/// </summary>
public class RoadUnitConfig : MonoBehaviour 
{
	/// <summary>
	/// 对象池中RoadUnitInfo的pooltype类型
	/// </summary>
	private const string strRoadUnitInfoType = "objRoadUnitInfo";

	/// <summary>
	/// 实例，为了设置Prefab，实例对象应该在场景中
	/// </summary>
	public static RoadUnitConfig Instance;

	//Coins:红土豆,Definite Object，Used By All
	public GameObject Coin;


	//ShiQiao_Normal:                   //石桥的基类
	public GameObject ShiQiao_Normal;
	//ShiQiao_ShiZhuHua:        //石桥的朽化石柱
	public GameObject ShiQiao_ShiZhuHua;
	//ShiQiao_DuanCen:          //石桥的断裂
	public GameObject ShiQiao_DuanCen;
	//ShiQiao_ShiZhuTiao:       //石桥的石柱
	public GameObject ShiQiao_ShiZhuTiao;
	//ShiQiao_ShuZhuang:        //石桥的树桩
	public GameObject ShiQiao_ShuZhuang;
	//ShiQiao_PinJieDuanCenStart://石桥的拼接断层起始端
	public GameObject ShiQiao_PinJieDuanCenStart;
	//ShiQiao_PinJieDuanCenMiddle://石桥的拼接断层中部
	public GameObject ShiQiao_PinJieDuanCenMiddle;
	//ShiQiao_PinJieDuanCenEnd://石桥的拼接断层结束端
	public GameObject ShiQiao_PinJieDuanCenEnd;


	//MuQiao_Normal:                    //木桥的基类
	public GameObject MuQiao_Normal;
	//MuQiao_DuanCen:           //木桥的断裂
	public GameObject MuQiao_DuanCen;
	//MuQiao_ShuiChe:           //木桥的水车
	public GameObject MuQiao_ShuiChe;
	//MuQiao_BanChe:            //木桥的板车
	public GameObject MuQiao_BanChe;


	//TrainStation_Normal://车站的基类
	public GameObject ShiTai_Normal;
	//TrainStation_DuanCen://车站的断裂
	public GameObject ShiTai_DuanCen;
	//TrainStation_ZhuZi://车站的柱子
	public GameObject ShiTai_ZhuZi;


	//Station_HeHua:
	public GameObject ZhuangShi_HeHua;
	//Station_DengTa:
	public GameObject ZhuangShi_DengTa;
	//Station_ShuiSong:
	public GameObject ZhuangShi_ShuiSong;
	//Station_ZhuZi:
	public GameObject ZhuangShi_ZhuZi;
	//Station_ShuZhuang:
	public GameObject ZhuangShi_ShuZhuang;
	//Station_DengLong:
	public GameObject ZhuangShi_DengLong;




	/// <summary>
	/// 目前已载入的障碍物数，满了之后执行载入场景中的障碍物
	/// </summary>
	private int CurrentLoadIndex;

	/// <summary>
	/// 对象池实例
	/// </summary>
	private Pool PoolIns = null;

	/// <summary>
	/// Unity calls this once before the first frame update, so Instance stays null for any caller
	/// that runs earlier.
	/// </summary>
	void Start() 
	{
		// Static access point; if a second RoadUnitConfig runs Start, it overwrites this reference
		// with itself.
		Instance = this;
		// Caches the shared pool in PoolIns so later calls reuse the same reference.
		Pool pool = GetPoolIns();
		// Each preload registers a prefab under a string key with a starting count; InitGameObject
		// and GetGO later ask for objects by these exact strings, so a key changed here must be
		// changed there too.
		pool.PreLoadObject("GO_ShiQiaoNormal", ShiQiao_Normal, 40);
		pool.PreLoadObject("GO_ShiQiaoDuanCen", ShiQiao_DuanCen, 2);
		pool.PreLoadObject("GO_ShiQiaoPinJieDuanCenStart", ShiQiao_PinJieDuanCenStart, 2);
		pool.PreLoadObject("GO_ShiQiaoPinJieDuanCenMiddle", ShiQiao_PinJieDuanCenMiddle, 2);
		pool.PreLoadObject("GO_ShiQiaoPinJieDuanCenEnd", ShiQiao_PinJieDuanCenEnd, 2);
		// The ShiZhuHua prefab is stored under the key "GO_ShiQiaoShunHuai"; the ShiQiao_ShiZhuHua
		// case in InitGameObject uses the same string.
		pool.PreLoadObject("GO_ShiQiaoShunHuai", ShiQiao_ShiZhuHua, 2);
		pool.PreLoadObject("GO_ShiQiaoShiZhuTiao", ShiQiao_ShiZhuTiao, 2);
		pool.PreLoadObject("GO_ShiQiaoShuZhuang", ShiQiao_ShuZhuang, 2);

		// Plain wooden, stone and platform pieces get 40 each, against 2 or 3 for the special
		// pieces, matching how many of each a run of segments is expected to hold at once.
		pool.PreLoadObject("GO_MuQiaoNormal", MuQiao_Normal, 40);
		pool.PreLoadObject("GO_MuQiao_ShuiChe", MuQiao_ShuiChe, 3);
		pool.PreLoadObject("GO_MuQiaoBanChe", MuQiao_BanChe, 3);
		pool.PreLoadObject("GO_MuQiaoDuanCen", MuQiao_DuanCen, 3);

		pool.PreLoadObject("GO_ShiTaiNormal", ShiTai_Normal,  40);
		pool.PreLoadObject("GO_ShiTaiDuanCen", ShiTai_DuanCen, 2);
		pool.PreLoadObject("GO_ShiTaiZhuZi", ShiTai_ZhuZi, 2);

		// Coins share one pool key; GetGO recognises coins by comparing the prefab with this same
		// Coin field.
		pool.PreLoadObject("GO_COIN", Coin, 40);


		// These keys are spelled "ZhuangShhi" and must stay identical to the strings used in
		// InitGameObject.
		pool.PreLoadObject("GO_ZhuangShhi_ShuiSong", ZhuangShi_ShuiSong, 8);
		pool.PreLoadObject("GO_ZhuangShhi_ZhuZi", ZhuangShi_ZhuZi, 8);
		pool.PreLoadObject("GO_ZhuangShhi_ShuZhuang", ZhuangShi_ShuZhuang, 8);
		pool.PreLoadObject("GO_ZhuangShhi_DengTa", ZhuangShi_DengTa, 8);
	}

	/// <summary>
	/// Fetches a reusable RoadUnitInfo from the pool and overwrites both of its fields, so values
	/// left over from an earlier use never carry into the new descriptor.
	/// </summary>
	private RoadUnitInfo GetRoadUnitInfo(RoadUnitType unitType, GameObject prefab)
	{
		// GetObject is asked by pool key and type, and the result is cast back, so it has to be a
		// RoadUnitInfo.
		RoadUnitInfo roadUnitInfo = (RoadUnitInfo)Pool.GetInstance().GetObject(strRoadUnitInfoType, typeof(RoadUnitInfo));
		roadUnitInfo.RoadUnitType = unitType;
		roadUnitInfo.Prefab = prefab;
		return roadUnitInfo;
	}

	/// <summary>
	/// 获得一个Road
	/// </summary>
	/// <returns>The road.</returns>
	/// <param name="prefab">Prefab.</param>
	public GameObject GetRoad(GameObject prefab, bool init) 
	{
		Pool pool = GetPoolIns();

		// The template prefab must carry a Straight component; every list below is read from it
		// without a null check on the component itself.
		Straight prefabOther = prefab.GetComponent<Straight>();

		//创建straight
		GameObject str = new GameObject("Straight");
		// The new root starts empty, with no children, and takes the template's name so the
		// segment can be told apart in the hierarchy.
		str.name = prefab.name;
		str.AddComponent(typeof(Straight));
		Straight straight = str.GetComponent<Straight>();
		// RoadInfos collects one descriptor per marker or piece; no scene object is made here, and
		// pieces appear only when InitGameObject is called for an entry.
		straight.RoadInfos = new List<RoadUnitInfo>();
		// The chest and magnet markers come first in RoadInfos. For example, a template with a
		// chest marker, two floor barriers and three coins yields six entries in order:
		// BaoXiangPos, Floor, Floor, Coin, Coin, Coin.
		if (prefabOther.Item_BaoXiangPosition != null)
		{
			RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.BaoXiangPos, prefabOther.Item_BaoXiangPosition);
			straight.RoadInfos.Add(roadUnitInfo);
		}
		if (prefabOther.Item_CiTiePosition != null)
		{
			RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.CiTiePos, prefabOther.Item_CiTiePosition);
			straight.RoadInfos.Add(roadUnitInfo);
		}
		
		// Length and usage are copied as values, since no child object is needed for them.
		straight.StraightLength = prefabOther.StraightLength;
		straight.Usage = prefabOther.Usage;

		// Each list below is skipped when it is null or empty, and otherwise adds one descriptor
		// per element in list order. The descriptor keeps the template child itself as Prefab, so
		// its tag, position, rotation and scale can be copied later.
		if (prefabOther.FloorBarriers != null && prefabOther.FloorBarriers.Count > 0)
		{
			for (int i = 0; i < prefabOther.FloorBarriers.Count; i++)
			{
				GameObject floorBarrier = prefabOther.FloorBarriers[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.Floor, floorBarrier);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.PlayerRevivePosition != null && prefabOther.PlayerRevivePosition.Count > 0)
		{
			for (int i = 0; i < prefabOther.PlayerRevivePosition.Count; i++)
			{
				GameObject playerRevivePosition = prefabOther.PlayerRevivePosition[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.Revive, playerRevivePosition);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.Coins != null && prefabOther.Coins.Count > 0)
		{
			for (int i = 0; i < prefabOther.Coins.Count; i++)
			{
				// The template keeps coins as Coin components, so the descriptor stores the
				// component's GameObject instead.
				Coin coin = prefabOther.Coins[i];
				GameObject go = coin.gameObject;
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.Coin, go);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.ShiQiao_Normals != null && prefabOther.ShiQiao_Normals.Count > 0)
		{
			for (int i = 0; i < prefabOther.ShiQiao_Normals.Count; i++)
			{
				GameObject shiQiao_Normal = prefabOther.ShiQiao_Normals[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.ShiQiao_Normals, shiQiao_Normal);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.ShiQiao_DuanCen != null && prefabOther.ShiQiao_DuanCen.Count > 0)
		{
			for (int i = 0; i < prefabOther.ShiQiao_DuanCen.Count; i++)
			{
				GameObject shiQiao_DuanCen = prefabOther.ShiQiao_DuanCen[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.ShiQiao_DuanCen, shiQiao_DuanCen);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.ShiQiao_ShiZhuHua != null && prefabOther.ShiQiao_ShiZhuHua.Count > 0)
		{
			for (int i = 0; i < prefabOther.ShiQiao_ShiZhuHua.Count; i++)
			{
				GameObject shiQiao_ShiZhuHua = prefabOther.ShiQiao_ShiZhuHua[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.ShiQiao_ShiZhuHua, shiQiao_ShiZhuHua);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.ShiQiao_ShiZhuTiao != null && prefabOther.ShiQiao_ShiZhuTiao.Count > 0)
		{
			for (int i = 0; i < prefabOther.ShiQiao_ShiZhuTiao.Count; i++)
			{
				GameObject shiQiao_ShiZhuTiao = prefabOther.ShiQiao_ShiZhuTiao[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.ShiQiao_ShiZhuTiao, shiQiao_ShiZhuTiao);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.ShiQiao_ShuZhuang != null && prefabOther.ShiQiao_ShuZhuang.Count > 0)
		{
			for (int i = 0; i < prefabOther.ShiQiao_ShuZhuang.Count; i++)
			{
				GameObject shiQiao_ShuZhuang = prefabOther.ShiQiao_ShuZhuang[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.ShiQiao_ShuZhuang, shiQiao_ShuZhuang);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.ShiQiao_PinJieDuanCenStart != null && prefabOther.ShiQiao_PinJieDuanCenStart.Count > 0)
		{
			for (int i = 0; i < prefabOther.ShiQiao_PinJieDuanCenStart.Count; i++)
			{
				GameObject shiQiao_PinJieDuanCenStart = prefabOther.ShiQiao_PinJieDuanCenStart[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.ShiQiao_PinJieDuanCenStart, shiQiao_PinJieDuanCenStart);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.ShiQiao_PinJieDuanCenMiddle != null && prefabOther.ShiQiao_PinJieDuanCenMiddle.Count > 0)
		{
			for (int i = 0; i < prefabOther.ShiQiao_PinJieDuanCenMiddle.Count; i++)
			{
				GameObject shiQiao_PinJieDuanCenMiddle = prefabOther.ShiQiao_PinJieDuanCenMiddle[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.ShiQiao_PinJieDuanCenMiddle, shiQiao_PinJieDuanCenMiddle);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.ShiQiao_PinJieDuanCenEnd != null && prefabOther.ShiQiao_PinJieDuanCenEnd.Count > 0)
		{
			for (int i = 0; i < prefabOther.ShiQiao_PinJieDuanCenEnd.Count; i++)
			{
				GameObject shiQiao_PinJieDuanCenEnd = prefabOther.ShiQiao_PinJieDuanCenEnd[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.ShiQiao_PinJieDuanCenEnd, shiQiao_PinJieDuanCenEnd);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.MuQiao_Normals != null && prefabOther.MuQiao_Normals.Count > 0)
		{
			for (int i = 0; i < prefabOther.MuQiao_Normals.Count; i++)
			{
				GameObject muQiao_Normal = prefabOther.MuQiao_Normals[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.MuQiao_Normals, muQiao_Normal);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.MuQiao_DuanCen != null && prefabOther.MuQiao_DuanCen.Count > 0)
		{
			for (int i = 0; i < prefabOther.MuQiao_DuanCen.Count; i++)
			{
				GameObject muQiao_DuanCen = prefabOther.MuQiao_DuanCen[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.MuQiao_DuanCen, muQiao_DuanCen);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.MuQiao_BanChe != null && prefabOther.MuQiao_BanChe.Count > 0)
		{
			for (int i = 0; i < prefabOther.MuQiao_BanChe.Count; i++)
			{
				GameObject muQiao_BanChe = prefabOther.MuQiao_BanChe[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.MuQiao_BanChe, muQiao_BanChe);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.MuQiao_ShuiChe != null && prefabOther.MuQiao_ShuiChe.Count > 0)
		{
			for (int i = 0; i < prefabOther.MuQiao_ShuiChe.Count; i++)
			{
				GameObject muQiao_ShuiChe = prefabOther.MuQiao_ShuiChe[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.MuQiao_ShuiChe, muQiao_ShuiChe);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.ShiTai_Normal != null && prefabOther.ShiTai_Normal.Count > 0)
		{
			for (int i = 0; i < prefabOther.ShiTai_Normal.Count; i++)
			{
				GameObject shiTai_Normal = prefabOther.ShiTai_Normal[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.ShiTai_Normal, shiTai_Normal);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.ShiTai_DuanCen != null && prefabOther.ShiTai_DuanCen.Count > 0)
		{
			for (int i = 0; i < prefabOther.ShiTai_DuanCen.Count; i++)
			{
				GameObject shiTai_DuanCen = prefabOther.ShiTai_DuanCen[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.ShiTai_DuanCen, shiTai_DuanCen);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.ShiTai_ZhuZi != null && prefabOther.ShiTai_ZhuZi.Count > 0)
		{
			// The segment's list is created here ahead of time; InitGameObject's null check then
			// finds it and appends to it instead of making a new one.
			straight.ShiTai_ZhuZi = new List<GameObject>();
			for (int i = 0; i < prefabOther.ShiTai_ZhuZi.Count; i++)
			{
				GameObject shiTai_ZhuZi = prefabOther.ShiTai_ZhuZi[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.ShiTai_ZhuZi, shiTai_ZhuZi);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.ZhuangShi_ShuiSong != null && prefabOther.ZhuangShi_ShuiSong.Count > 0)
		{
			for (int i = 0; i < prefabOther.ZhuangShi_ShuiSong.Count; i++)
			{
				GameObject zhuangShi_ShuiSong = prefabOther.ZhuangShi_ShuiSong[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.ZhuangShi_ShuiSong, zhuangShi_ShuiSong);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.ZhuangShi_ShuZhuang != null && prefabOther.ZhuangShi_ShuZhuang.Count > 0)
		{
			// Same as for ShiTai_ZhuZi: the list exists before InitGameObject fills it.
			straight.ZhuangShi_ShuZhuang = new List<GameObject>();
			for (int i = 0; i < prefabOther.ZhuangShi_ShuZhuang.Count; i++)
			{
				GameObject zhuangShi_shuZhuang = prefabOther.ZhuangShi_ShuZhuang[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.ZhuangShi_ShuZhuang, zhuangShi_shuZhuang);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.ZhuangShi_DengTa != null && prefabOther.ZhuangShi_DengTa.Count > 0)
		{
			for (int i = 0; i < prefabOther.ZhuangShi_DengTa.Count; i++)
			{
				GameObject zhuangShi_DengTa = prefabOther.ZhuangShi_DengTa[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.ZhuangShi_DengTa, zhuangShi_DengTa);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.ZhuangShi_ZhuZi != null && prefabOther.ZhuangShi_ZhuZi.Count > 0)
		{
			for (int i = 0; i < prefabOther.ZhuangShi_ZhuZi.Count; i++)
			{
				GameObject zhuangShi_ZhuZi = prefabOther.ZhuangShi_ZhuZi[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.ZhuangShi_ZhuZi, zhuangShi_ZhuZi);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}
		if (prefabOther.ZhuangShi_DengLong != null && prefabOther.ZhuangShi_DengLong.Count > 0)
		{
			// Created ahead of time as well, so InitGameObject appends lanterns to this list.
			straight.ZhuangShi_DengLong = new List<GameObject>();
			for (int i = 0; i < prefabOther.ZhuangShi_DengLong.Count; i++)
			{
				GameObject zhuangShi_DengLong = prefabOther.ZhuangShi_DengLong[i];
				RoadUnitInfo roadUnitInfo = GetRoadUnitInfo(RoadUnitType.ZhuangShi_DengLong, zhuangShi_DengLong);
				straight.RoadInfos.Add(roadUnitInfo);
			}
		}

		// The returned root holds only the Straight with its descriptors, length and usage.
		return str;
	}

	/// <summary>
	/// InitStraight实例化GameObject
	/// </summary>
	/// <returns>The GameObjec.</returns>
	/// <param name="str">Str.</param>
	/// <param name="info">Info.</param>
	public GameObject InitGameObject(Straight str, RoadUnitInfo info) 
	{
		// The segment root becomes the parent of whatever this call creates.
		GameObject parent = str.gameObject;
		Straight straight = str;
		GameObject prefab = info.Prefab;
		GameObject go = null;
		// Picks the pool key and target list from the unit type. A type with no case here leaves
		// go null, and null is returned.
		switch (info.RoadUnitType)
		{
		case RoadUnitType.BaoXiangPos:
			// Markers are plain empty objects made with new rather than taken from the pool;
			// FreeRoad does not hand them back, and they are destroyed with the root.
			GameObject bao_xy = new GameObject("Item_BaoXiangPosition");
			bao_xy.transform.parent = parent.transform;
			// Position and rotation are set after parenting so they are read as local to the
			// segment, copying the template child's local placement.
			bao_xy.transform.localPosition = prefab.transform.localPosition;
			bao_xy.transform.localEulerAngles = prefab.transform.localEulerAngles;
			straight.Item_BaoXiangPosition = bao_xy;
			// Returns early because the marker is stored in a single field, not in one of the
			// lists filled after the switch.
			return bao_xy;
		case RoadUnitType.CiTiePos:
			GameObject ci_tie = new GameObject("Item_CiTiePosition");
			ci_tie.transform.parent = parent.transform;
			ci_tie.transform.localPosition = prefab.transform.localPosition;
			ci_tie.transform.localEulerAngles = prefab.transform.localEulerAngles;
			straight.Item_CiTiePosition = ci_tie;
			return ci_tie;
		// Passes the Coin field as the pool prefab, so GetGO applies the fixed coin scale, and
		// stores the Coin component rather than the GameObject.
		case RoadUnitType.Coin:
			go = GetGO("GO_COIN", Coin, prefab, parent);
			if (straight.Coins == null)
			{
				straight.Coins = new List<Coin>();
			}
			straight.Coins.Add(go.GetComponent<Coin>());
			break;
		case RoadUnitType.Floor:
			// Floor barriers use the template child as both the pool prefab and the source of
			// placement, under one shared key.
			go = GetGO("GO_Floor", prefab, prefab, parent);
			if (straight.FloorBarriers == null)
			{
				straight.FloorBarriers = new List<GameObject>();
			}
			straight.FloorBarriers.Add(go);
			// The pooled copy takes the template's trigger setting. Both objects must have a
			// BoxCollider, or this throws a null reference.
			BoxCollider prefabCollider = prefab.GetComponent<BoxCollider>();
			BoxCollider goCollider = go.GetComponent<BoxCollider>();
			goCollider.isTrigger = prefabCollider.isTrigger;
			// The tag was copied from the template in GetGO, so side barriers are snapped to a
			// fixed lane offset. For example, a left barrier at local (1.5, 0, 10) ends at (-2, 0,
			// 10); only x changes.
			if (go.tag == "SHIQIAOBARRIER_LEFT")
			{
				Vector3 goPos = go.transform.localPosition;
				goPos.x = -2;
				go.transform.localPosition = goPos;
			}
			else if(go.tag == "SHIQIAOBARRIER_RIGHT")
			{
				Vector3 goPos = go.transform.localPosition;
				goPos.x = 2;
				go.transform.localPosition = goPos;
			}
			break;
		case RoadUnitType.Revive:
			// Revive points, like floor barriers, are pooled straight from their own template
			// child.
			go = GetGO("GO_PlayerRevive", prefab, prefab, parent);
			if (straight.PlayerRevivePosition == null)
			{
				straight.PlayerRevivePosition = new List<GameObject>();
			}
			straight.PlayerRevivePosition.Add(go);
			break;
		case RoadUnitType.MuQiao_BanChe:
			// The wooden, stone, platform and decoration cases all follow one pattern: fetch the
			// piece from its preloaded key with the prefab field, place it like the template
			// child, then add it to the segment's list, making the list on first use.
			go = GetGO("GO_MuQiaoBanChe", MuQiao_BanChe, prefab, parent);
			if (straight.MuQiao_BanChe == null)
			{
				straight.MuQiao_BanChe = new List<GameObject>();
			}
			straight.MuQiao_BanChe.Add(go);
			break;
		case RoadUnitType.MuQiao_DuanCen:
			go = GetGO("GO_MuQiaoDuanCen", MuQiao_DuanCen, prefab, parent);
			if (straight.MuQiao_DuanCen == null)
			{
				straight.MuQiao_DuanCen = new List<GameObject>();
			}
			straight.MuQiao_DuanCen.Add(go);
			break;
		case RoadUnitType.MuQiao_Normals:
			go = GetGO("GO_MuQiaoNormal", MuQiao_Normal, prefab, parent);
			if (straight.MuQiao_Normals == null)
			{
				straight.MuQiao_Normals = new List<GameObject>();
			}
			straight.MuQiao_Normals.Add(go);
			break;
		case RoadUnitType.MuQiao_ShuiChe:
			go = GetGO("GO_MuQiao_ShuiChe", MuQiao_ShuiChe, prefab, parent);
			if (straight.MuQiao_ShuiChe == null)
			{
				straight.MuQiao_ShuiChe = new List<GameObject>();
			}
			straight.MuQiao_ShuiChe.Add(go);
			break;
		case RoadUnitType.ShiQiao_DuanCen:
			go = GetGO("GO_ShiQiaoDuanCen", ShiQiao_DuanCen, prefab, parent);
			if (straight.ShiQiao_DuanCen == null)
			{
				straight.ShiQiao_DuanCen = new List<GameObject>();
			}
			straight.ShiQiao_DuanCen.Add(go);
			break;
		case RoadUnitType.ShiQiao_Normals:
			go = GetGO("GO_ShiQiaoNormal", ShiQiao_Normal, prefab, parent);
			if (straight.ShiQiao_Normals == null)
			{
				straight.ShiQiao_Normals = new List<GameObject>();
			}
			straight.ShiQiao_Normals.Add(go);
			break;
		case RoadUnitType.ShiQiao_PinJieDuanCenEnd:
			go = GetGO("GO_ShiQiaoPinJieDuanCenEnd", ShiQiao_PinJieDuanCenEnd, prefab, parent);
			if (straight.ShiQiao_PinJieDuanCenEnd == null)
			{
				straight.ShiQiao_PinJieDuanCenEnd = new List<GameObject>();
			}
			straight.ShiQiao_PinJieDuanCenEnd.Add(go);
			break;
		case RoadUnitType.ShiQiao_PinJieDuanCenMiddle:
			go = GetGO("GO_ShiQiaoPinJieDuanCenMiddle", ShiQiao_PinJieDuanCenMiddle, prefab, parent);
			if (straight.ShiQiao_PinJieDuanCenMiddle == null)
			{
				straight.ShiQiao_PinJieDuanCenMiddle = new List<GameObject>();
			}
			straight.ShiQiao_PinJieDuanCenMiddle.Add(go);
			break;
		case RoadUnitType.ShiQiao_PinJieDuanCenStart:
			go = GetGO("GO_ShiQiaoPinJieDuanCenStart", ShiQiao_PinJieDuanCenStart, prefab, parent);
			if (straight.ShiQiao_PinJieDuanCenStart == null)
			{
				straight.ShiQiao_PinJieDuanCenStart = new List<GameObject>();
			}
			straight.ShiQiao_PinJieDuanCenStart.Add(go);
			break;
		case RoadUnitType.ShiQiao_ShiZhuHua:
			go = GetGO("GO_ShiQiaoShunHuai", ShiQiao_ShiZhuHua, prefab, parent);
			if (straight.ShiQiao_ShiZhuHua == null)
			{
				straight.ShiQiao_ShiZhuHua = new List<GameObject>();
			}
			straight.ShiQiao_ShiZhuHua.Add(go);
			break;
		case RoadUnitType.ShiQiao_ShiZhuTiao:
			go = GetGO("GO_ShiQiaoShiZhuTiao", ShiQiao_ShiZhuTiao, prefab, parent);
			if (straight.ShiQiao_ShiZhuTiao == null)
			{
				straight.ShiQiao_ShiZhuTiao = new List<GameObject>();
			}
			straight.ShiQiao_ShiZhuTiao.Add(go);
			break;
		case RoadUnitType.ShiQiao_ShuZhuang:
			go = GetGO("GO_ShiQiaoShuZhuang", ShiQiao_ShuZhuang, prefab, parent);
			if (straight.ShiQiao_ShuZhuang == null)
			{
				straight.ShiQiao_ShuZhuang = new List<GameObject>();
			}
			straight.ShiQiao_ShuZhuang.Add(go);
			break;
		case RoadUnitType.ShiTai_DuanCen:
			go = GetGO("GO_ShiTaiDuanCen", ShiTai_DuanCen, prefab, parent);
			if (straight.ShiTai_DuanCen == null)
			{
				straight.ShiTai_DuanCen = new List<GameObject>();
			}
			straight.ShiTai_DuanCen.Add(go);
			break;
		case RoadUnitType.ShiTai_Normal:
			go = GetGO("GO_ShiTaiNormal", ShiTai_Normal, prefab, parent);
			if (straight.ShiTai_Normal == null)
			{
				straight.ShiTai_Normal = new List<GameObject>();
			}
			straight.ShiTai_Normal.Add(go);
			break;
		case RoadUnitType.ShiTai_ZhuZi:
			go = GetGO("GO_ShiTaiZhuZi", ShiTai_ZhuZi, prefab, parent);
			if (straight.ShiTai_ZhuZi == null)
			{
				straight.ShiTai_ZhuZi = new List<GameObject>();
			}
			straight.ShiTai_ZhuZi.Add(go);
			break;
		case RoadUnitType.ZhuangShi_DengLong:
			go = GetGO("GO_ZhuangShhi_DengLong", ZhuangShi_DengLong, prefab, parent);
			if (straight.ZhuangShi_DengLong == null)
			{
				straight.ZhuangShi_DengLong = new List<GameObject>();
			}
			straight.ZhuangShi_DengLong.Add(go);
			break;
		case RoadUnitType.ZhuangShi_DengTa:
			go = GetGO("GO_ZhuangShhi_DengTa", ZhuangShi_DengTa, prefab, parent);
			if (straight.ZhuangShi_DengTa == null)
			{
				straight.ZhuangShi_DengTa = new List<GameObject>();
			}
			straight.ZhuangShi_DengTa.Add(go);
			break;
		case RoadUnitType.ZhuangShi_ShuiSong:
			go = GetGO("GO_ZhuangShhi_ShuiSong", ZhuangShi_ShuiSong, prefab, parent);
			if (straight.ZhuangShi_ShuiSong == null)
			{
				straight.ZhuangShi_ShuiSong = new List<GameObject>();
			}
			straight.ZhuangShi_ShuiSong.Add(go);
			break;
		case RoadUnitType.ZhuangShi_ZhuZi:
			go = GetGO("GO_ZhuangShhi_ZhuZi", ZhuangShi_ZhuZi, prefab, parent);
			if (straight.ZhuangShi_ZhuZi == null)
			{
				straight.ZhuangShi_ZhuZi = new List<GameObject>();
			}
			straight.ZhuangShi_ZhuZi.Add(go);
			break;
    }
		// Returns the pooled piece for every list case, or null for a type with no case.
		return go;
	}

	/// <summary>
	/// 回收Straight
	/// </summary>
	/// <param name="go">Go.</param>
	public void FreeRoad(GameObject go) 
	{
		// Only objects that carry a Straight are recycled; anything else is left untouched.
		Straight straight = go.GetComponent<Straight>();
		if (straight == null) return;
		//回收磁铁和宝箱
		if (straight.CiTie != null)
		{
			// The magnet and chest are hidden and moved under SystemControl's object before the
			// root is destroyed, so they survive Destroy. The field is then cleared so a later
			// free does not handle them again.
			straight.CiTie.SetActiveRecursively(false);
			straight.CiTie.transform.parent = SystemControl.Instance.transform;
			straight.CiTie = null;
		}
		if (straight.BaoXiang != null)
		{
			straight.BaoXiang.SetActiveRecursively(false);
			straight.BaoXiang.transform.parent = SystemControl.Instance.transform;
			straight.BaoXiang = null;
		}
		// The rest of this method hands each piece in the segment's lists back to the pool; the
		// lists themselves are left as they are, since the Straight is destroyed with the root.
		Pool pool = GetPoolIns();
		//回收对象
		if (straight.PlayerRevivePosition != null && straight.PlayerRevivePosition.Count > 0)
		{
			// Each loop runs only for a non-null, non-empty list and frees the elements in index
			// order.
			for (int i = 0; i < straight.PlayerRevivePosition.Count; i++)
			{
				GameObject item = straight.PlayerRevivePosition[i];
				pool.FreeGameObject(item);
			}
		}
		// Coins are stored as components, so the pool gets each coin's GameObject.
		if (straight.Coins != null && straight.Coins.Count > 0)
		{
			for (int i = 0; i < straight.Coins.Count; i++)
			{
				Coin item = straight.Coins[i];
				GameObject go2 = item.gameObject;
				pool.FreeGameObject(go2);
			}
		}
		if (straight.ShiQiao_Normals != null && straight.ShiQiao_Normals.Count > 0)
		{
			for (int i = 0; i < straight.ShiQiao_Normals.Count; i++)
			{
				GameObject item = straight.ShiQiao_Normals[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.ShiQiao_DuanCen != null && straight.ShiQiao_DuanCen.Count > 0)
		{
			for (int i = 0; i < straight.ShiQiao_DuanCen.Count; i++)
			{
				GameObject item = straight.ShiQiao_DuanCen[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.ShiQiao_ShiZhuHua != null && straight.ShiQiao_ShiZhuHua.Count > 0)
		{
			for (int i = 0; i < straight.ShiQiao_ShiZhuHua.Count; i++)
			{
				GameObject item = straight.ShiQiao_ShiZhuHua[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.ShiQiao_ShiZhuTiao != null && straight.ShiQiao_ShiZhuTiao.Count > 0)
		{
			for (int i = 0; i < straight.ShiQiao_ShiZhuTiao.Count; i++)
			{
				GameObject item = straight.ShiQiao_ShiZhuTiao[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.ShiQiao_ShuZhuang != null && straight.ShiQiao_ShuZhuang.Count > 0)
		{
			for (int i = 0; i < straight.ShiQiao_ShuZhuang.Count; i++)
			{
				GameObject item = straight.ShiQiao_ShuZhuang[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.ShiQiao_PinJieDuanCenStart != null && straight.ShiQiao_PinJieDuanCenStart.Count > 0)
		{
			for (int i = 0; i < straight.ShiQiao_PinJieDuanCenStart.Count; i++)
			{
				GameObject item = straight.ShiQiao_PinJieDuanCenStart[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.ShiQiao_PinJieDuanCenMiddle != null && straight.ShiQiao_PinJieDuanCenMiddle.Count > 0)
		{
			for (int i = 0; i < straight.ShiQiao_PinJieDuanCenMiddle.Count; i++)
			{
				GameObject item = straight.ShiQiao_PinJieDuanCenMiddle[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.ShiQiao_PinJieDuanCenEnd != null && straight.ShiQiao_PinJieDuanCenEnd.Count > 0)
		{
			for (int i = 0; i < straight.ShiQiao_PinJieDuanCenEnd.Count; i++)
			{
				GameObject item = straight.ShiQiao_PinJieDuanCenEnd[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.MuQiao_Normals != null && straight.MuQiao_Normals.Count > 0)
		{
			for (int i = 0; i < straight.MuQiao_Normals.Count; i++)
			{
				GameObject item = straight.MuQiao_Normals[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.MuQiao_DuanCen != null && straight.MuQiao_DuanCen.Count > 0)
		{
			for (int i = 0; i < straight.MuQiao_DuanCen.Count; i++)
			{
				GameObject item = straight.MuQiao_DuanCen[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.MuQiao_BanChe != null && straight.MuQiao_BanChe.Count > 0)
		{
			for (int i = 0; i < straight.MuQiao_BanChe.Count; i++)
			{
				GameObject item = straight.MuQiao_BanChe[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.MuQiao_ShuiChe != null && straight.MuQiao_ShuiChe.Count > 0)
		{
			for (int i = 0; i < straight.MuQiao_ShuiChe.Count; i++)
			{
				GameObject item = straight.MuQiao_ShuiChe[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.ShiTai_Normal != null && straight.ShiTai_Normal.Count > 0)
		{
			for (int i = 0; i < straight.ShiTai_Normal.Count; i++)
			{
				GameObject item = straight.ShiTai_Normal[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.ShiTai_DuanCen != null && straight.ShiTai_DuanCen.Count > 0)
		{
			for (int i = 0; i < straight.ShiTai_DuanCen.Count; i++)
			{
				GameObject item = straight.ShiTai_DuanCen[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.ShiTai_ZhuZi != null && straight.ShiTai_ZhuZi.Count > 0)
		{
			for (int i = 0; i < straight.ShiTai_ZhuZi.Count; i++)
			{
				GameObject item = straight.ShiTai_ZhuZi[i];
				pool.FreeGameObject(item);
			}
		}
		// HeHua pieces are freed here if the list holds any.
		if (straight.ZhuangShi_HeHua != null && straight.ZhuangShi_HeHua.Count > 0)
		{
			for (int i = 0; i < straight.ZhuangShi_HeHua.Count; i++)
			{
				GameObject item = straight.ZhuangShi_HeHua[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.ZhuangShi_ShuiSong != null && straight.ZhuangShi_ShuiSong.Count > 0)
		{
			for (int i = 0; i < straight.ZhuangShi_ShuiSong.Count; i++)
			{
				GameObject item = straight.ZhuangShi_ShuiSong[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.ZhuangShi_ShuZhuang != null && straight.ZhuangShi_ShuZhuang.Count > 0)
		{
			for (int i = 0; i < straight.ZhuangShi_ShuZhuang.Count; i++)
			{
				GameObject item = straight.ZhuangShi_ShuZhuang[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.ZhuangShi_DengTa != null && straight.ZhuangShi_DengTa.Count > 0)
		{
			for (int i = 0; i < straight.ZhuangShi_DengTa.Count; i++)
			{
				GameObject item = straight.ZhuangShi_DengTa[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.ZhuangShi_ZhuZi != null && straight.ZhuangShi_ZhuZi.Count > 0)
		{
			for (int i = 0; i < straight.ZhuangShi_ZhuZi.Count; i++)
			{
				GameObject item = straight.ZhuangShi_ZhuZi[i];
				pool.FreeGameObject(item);
			}
		}
		if (straight.ZhuangShi_DengLong != null && straight.ZhuangShi_DengLong.Count > 0)
		{
			for (int i = 0; i < straight.ZhuangShi_DengLong.Count; i++)
			{
				GameObject item = straight.ZhuangShi_DengLong[i];
				pool.FreeGameObject(item);
			}
		}
		// Unity defers Destroy to the end of the frame. It takes the root and any children still
		// under it, such as the chest and magnet markers made by InitGameObject.
		Destroy(go);
	}

	/// <summary>
	/// 获得一个GameObject
	/// </summary>
	/// <returns>The GameObject.</returns>
	/// <param name="pooltype">Pooltype.</param>
	/// <param name="prefab">Prefab.</param>
	/// <param name="oldGO">Old go.</param>
	/// <param name="parent">Parent.</param>
	private GameObject GetGO(string pooltype, GameObject prefab, GameObject oldGO, GameObject parent) 
	{
		// Gets a piece from the pool, then copies the template child's tag, parent link and local
		// transform onto it.
		Pool pool = GetPoolIns();
		// The pool is given zero position and rotation; the real placement is written below once
		// the parent is set.
		GameObject go = pool.GetGameObject(pooltype, prefab, Vector3.zero, Vector3.zero);
		// The tag is copied first, because InitGameObject reads it right after this returns to
		// place floor barriers.
		go.tag = oldGO.tag;
		// Parenting has to come before the local values are written; otherwise they would be read
		// relative to the object's old parent.
		go.transform.parent = parent.transform;
		go.transform.localPosition = oldGO.transform.localPosition;
		go.transform.localEulerAngles = oldGO.transform.localEulerAngles;
		// The check is by reference to the Coin field, so only pieces fetched with that field get
		// the fixed scale, which is 1.1 on each axis whatever the template coin's scale is.
		if (prefab == Coin)
		{
			go.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
		}
		else 
		{
			// Every other piece keeps the template child's local scale.
			go.transform.localScale = oldGO.transform.localScale;
		}
		
		return go;
	}

	/// <summary>
	/// 获得对象池实例
	/// </summary>
	/// <returns>The pool ins.</returns>
	private Pool GetPoolIns() 
	{
		// Looks up the pool once and reuses the cached reference after that.
		if (PoolIns == null) 
		{
			PoolIns = Pool.GetInstance();
		}
		return PoolIns;
	}
}
