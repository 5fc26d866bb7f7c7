using UnityEngine;
using System.Collections.Generic;

public class Statistics : MonoBehaviour {
	/// <summary>
	/// 金币总数
	/// </summary>
	public int CurrentGoldCount;
	/// <summary>
	/// 分数总数
	/// </summary>
	public int CurrentScore;
	/// <summary>
	/// 米数
	/// </summary>
	public int CurrentMeter;
	
	
	// Use this for initialization
	void Start () {
		CurrentGoldCount=0;
		CurrentScore=0;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// 获取数字的长度
	/// </summary>
	/// <returns>
	/// The number length.
	/// </returns>
	/// <param name='number'>
	/// Number.
	/// </param>
	public int GetNumberLength(int number){
		string numberString=number.ToString();
		return numberString.Length;
	}
	
	/// <summary>
	/// 取得num 各个位的数值
	/// </summary>
	/// <param name='number'>
	/// Number.
	/// </param>
	public List<int> GetNumbers(int number){
		string numberString=number.ToString();
		char[] caches=numberString.ToCharArray();
		List<int> cachelist=new List<int>();
		foreach(char c in caches){
			cachelist.Add(int.Parse(c.ToString()));
		}
		return cachelist;
	}
}
