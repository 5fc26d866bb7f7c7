/*
 * Picks the scene type for the next road at random from the types enabled in the inspector,
 * collected at Start in the order ShiQiao, MuQiao, ShiTai.
 */
using UnityEngine;
using System.Collections;

public class ScenceCfg : MonoBehaviour {
	public bool EnableShiQiao = false;
	public bool EnableShiTai = false;
	public bool EnableMuQiao = false;
	
	public GameObject Transition_ShiQiaoToMuQiao;
	public GameObject Transition_ShiQiaoToShiTai;
	public GameObject Transition_MuQiaoToShiQiao;
	public GameObject Transition_ShiTaiToMuQiao;
	public GameObject Transition_ShiTaiToShiQiao;
	
	public GameObject[] ShiQiaoRoads;
	public GameObject[] ShiTaiRoads;
	public GameObject[] MuQiaoRoads;
	
	public GameObject ShiQiao_T1;
	public GameObject MuQiao_T1;
	public GameObject ShiTai_T1;
	
	private ArrayList EnableTypes;
	private int previousindex = -1;
	// Use this for initialization
	void Start () {
		EnableTypes = new ArrayList();
		if(EnableShiQiao)
		{
			EnableTypes.Add(ScenceType.ShiQiao);
		}
		
		if(EnableMuQiao)
		{
			EnableTypes.Add(ScenceType.MuQiao);
		}
		
		if(EnableShiTai)
		{
			EnableTypes.Add(ScenceType.ShiTai);
		}
	}
	
	public ScenceType GetNextScenceType()
	{
		int ecount = EnableTypes.Count;
		int index = Random.Range(0, ecount);
		// Redraws once on a repeat; with two types enabled, a repeat happens with chance 1/2 times
		// 1/2, which is 1/4.
		if(previousindex == index)
		{
			index = Random.Range(0, ecount);
		}
		previousindex = index;
		return (ScenceType) EnableTypes[index];
	}
	
}
