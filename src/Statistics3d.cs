/*
 * Lays out the distance and gold counters as 3D digit meshes. Each counter has a three-part
 * background (right cap, a middle piece that stretches with the digit count, and a left cap), and
 * pooled digit objects made from Prefab_NumberIns are placed under Go_ScoreNumberParent. Digits
 * are handed out by GetNumberGameObject and returned by ClearCurrentNumbers through CurrentNumbers
 * and CachedNumbers. CalculateScore turns collected gold and distance into a score using the
 * player's DifficultyMeters bands. Start publishes the component through the static Instance,
 * which StoreManager reads for CurrentMeter.
 */
using UnityEngine;
using System.Collections.Generic;

public class Statistics3d : Statistics {
	/// <summary>
	/// Stays null until some instance's Start runs; StoreManager.GetRedGoldConfig treats null as
	/// the lowest gold config.
	/// </summary>
	public static Statistics3d Instance;
	public Player PlayerIns;
	
	public Camera ForeCamera;
	/// <summary>
	/// 数字Mesh 预设
	/// </summary>
	public GameObject Prefab_NumberIns;
	public GameObject Go_DistanceRight;
	public GameObject GO_DistanceMiddle;
	public GameObject GO_DistanceLeft;
	
	public GameObject Go_ScoreNumberParent;
	
	public GameObject GO_GoldRight;
	public GameObject GO_GoldMiddle;
	public GameObject GO_GoldLeft;
	public GameObject Go_GoldNumberParent;
	
	/// <summary>
	/// 中间Score 变化的大小
	/// </summary>
	float ScoreMiddleScale=0.035f;
	
	//距离显示
	Vector3 scaleRight;
	Vector3 posRight;
	Vector3 scaleMiddle;
	Vector3 posmiddle;
	
	Vector3 scaleLeft;
	Vector3 posLeft;
	
	//金币的
	Vector3 scaleRight_Gold;
	Vector3 posRight_Gold;
	Vector3 scaleMiddle_Gold;
	Vector3 posmiddle_Gold;
	
	Vector3 scaleLeft_Gold;
	Vector3 posLeft_Gold;
	
	List<GameObject> CurrentNumbers;
	List<GameObject> CachedNumbers;
	
	Shader NumberShader;
	// Use this for initialization
	void Start () {
		Instance=this;
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	/// <summary>
	/// 清除全部的数字
	/// </summary>
	private void ClearCurrentNumbers(){
		// Cleared digits are only moved to the cache, not hidden or moved away, so they stay where
		// they were last drawn until reused.
		foreach(GameObject go in CurrentNumbers){
			CachedNumbers.Add(go);
		}
		CurrentNumbers.Clear();
	}
	/// <summary>
	/// 绘制 --米数区域
	/// </summary>
	void SetMeterUIs(){
		posRight=Go_DistanceRight.transform.localPosition;
		
		SetMeterBackgound();
		
		//绘制边框
		int length=GetNumberLength(CurrentMeter);
		float numberPosX=0;
		//右边边框的宽度为0.07m，单个数字宽度为0.011m
		//显示的时候 稍小一点
		if(length==1){
			numberPosX=posRight.x-0.033f;
		}else if(length==2){
			numberPosX=posRight.x-0.055f;
		}else if(length==3){
			numberPosX=posRight.x-0.075f;
		}else if(length==4){
			numberPosX=posRight.x-0.11f;
		}else if(length==5){
			numberPosX=posRight.x-0.143f;
		}else{
			numberPosX=GO_DistanceMiddle.transform.localPosition.x-GO_DistanceMiddle.transform.localScale.x/2;
		}
		
		DrawNumbers(CurrentMeter,numberPosX,posRight.y+0.005f);
	}
	/// <summary>
	/// 设置米数的背景图
	/// </summary>
	void SetMeterBackgound(){
		scaleRight=Go_DistanceRight.transform.localScale;
		posRight=Go_DistanceRight.transform.localPosition;
		scaleMiddle=GO_DistanceMiddle.transform.localScale;
		posmiddle=GO_DistanceMiddle.transform.localPosition;
		scaleLeft=GO_DistanceLeft.transform.localScale;
		posLeft=GO_DistanceLeft.transform.localPosition;
		

		int length=GetNumberLength(CurrentMeter);
		/********中间层开始***********/
		//如果 当前数字长度大于3我们才显示中间层
		if(length-3>0){
			// The middle piece grows one digit step (0.035) for each digit beyond three. 12345
			// meters gives 2*0.035=0.07, with its right edge meeting the right cap's left edge.
			scaleMiddle.x=(length-3)*ScoreMiddleScale;
			GO_DistanceMiddle.transform.localScale=scaleMiddle;
			posmiddle.x=posRight.x-scaleRight.x/2-scaleMiddle.x/2;
			GO_DistanceMiddle.transform.localPosition=posmiddle;
		}else{ //中间近似设置为0
			scaleMiddle.x=0;
			GO_DistanceMiddle.transform.localScale=scaleMiddle;
		}
		posmiddle.y=posRight.y;
		// This is repeated outside the branch so a zero-width middle still sits at the right cap's
		// left edge, which lets the left cap butt against it.
		posmiddle.x=posRight.x-scaleRight.x/2-scaleMiddle.x/2;
		GO_DistanceMiddle.transform.localPosition=posmiddle;
		/********中间层结束***********/
		
		posLeft.y=posRight.y;
		// The left cap's centre is the middle piece's left edge minus half the cap's width.
		posLeft.x=posmiddle.x-scaleMiddle.x/2-scaleLeft.x/2;
		GO_DistanceLeft.transform.localPosition=posLeft;

	}
	
	
	
	
	/// <summary>
	/// 绘制 --金币区域
	/// </summary>
	void SetGoldUIs(){
		SetGoldBackground();
		
		//绘制数字 之后需要获取中间link gui  的长度
		/*****************开始******************************/
		
		//获取当前总金币的长度
		int length=GetNumberLength(CurrentGoldCount);
		float numberPosX=0;
		//右边边框的宽度为0.07m，单个数字宽度为0.011m
		//显示的时候 稍小一点
		if(length==1){
			// Gold digits start right of posRight_Gold.x and move left as digits are added; four
			// or more digits start 0.06 past the middle piece's left edge.
			numberPosX=posRight_Gold.x+0.05f;
		}else if(length==2){
			numberPosX=posRight_Gold.x+0.04f;
		}else if(length==3){
			numberPosX=posRight_Gold.x+0.025f;
		}else{
			numberPosX=GO_GoldMiddle.transform.localPosition.x-GO_GoldMiddle.transform.localScale.x/2+0.06f;
		}
		
		DrawNumbers(CurrentGoldCount,numberPosX,posRight_Gold.y-0.008f);
		/*****************结束******************************/
		
	}
	/// <summary>
	/// 设置金币的背景图
	/// </summary>
	void SetGoldBackground(){
		// Reads no transforms. The cached gold vectors are used as they stand, and only the x of
		// the middle and left pieces is changed.
		int length=GetNumberLength(CurrentGoldCount);
		
		if(length-3>0){
			scaleMiddle_Gold.x=(length-3)*ScoreMiddleScale;
			GO_GoldMiddle.transform.localScale=scaleMiddle_Gold;
			posmiddle_Gold.x=posRight_Gold.x-scaleRight_Gold.x/2-scaleMiddle_Gold.x/2;
			GO_GoldMiddle.transform.localPosition=posmiddle_Gold;
		}else{ //中间近似设置为0
			scaleMiddle_Gold.x=0;
			GO_GoldMiddle.transform.localScale=scaleMiddle_Gold;
		}
		
		posLeft_Gold.x=posmiddle_Gold.x-scaleMiddle_Gold.x/2-scaleLeft_Gold.x/2;
		GO_GoldLeft.transform.localPosition=posLeft_Gold;
	}
	
	/// <summary>
	/// 获取一个可用的数字对象
	/// </summary>
	/// <returns>
	/// The number game object.
	/// </returns>
	GameObject GetNumberGameObject(){
		GameObject cachego=null;
		if(CachedNumbers.Count>0){
			cachego=CachedNumbers[CachedNumbers.Count-1];
			CachedNumbers.RemoveAt(CachedNumbers.Count-1);
		}else{
			// Only newly made digit objects are put on the Fore layer; reused ones keep the layer
			// they already have.
			cachego=(GameObject)Object.Instantiate(Prefab_NumberIns);
			cachego.layer=LayerMask.NameToLayer("Fore");
		}
		CurrentNumbers.Add(cachego);
		return cachego;
	}
	
	/// <summary>
	/// 绘制数字
	/// </summary>
	/// <param name='number'>
	/// Number.
	/// </param>
	/// <param name='startx'>
	/// Startx.
	/// </param>
	/// <param name='starty'>
	/// Starty.
	/// </param>
	private void DrawNumbers(int number,float startx,float starty){
		List<int> numbers=GetNumbers(number);
		for(int i=0;i<numbers.Count;i++){
			int digit=numbers[i];
			//从内存池中获取一个数字游戏物体
			GameObject cacheGO=GetNumberGameObject();
			cacheGO.transform.parent=Go_ScoreNumberParent.transform;
			
			//设置缩放大小
			cacheGO.transform.localScale=new Vector3(ScoreMiddleScale,ScoreMiddleScale,0);
			//设置贴图
			cacheGO.renderer.material.mainTexture=CommonFuns.LoadTexture2D("Digital/"+digit.ToString());
			cacheGO.renderer.material.shader=NumberShader;
			
			//设置位置
			Vector3 vCache=cacheGO.transform.localPosition;
			// Starting at 0.1, three digits go to 0.1, 0.135 and 0.17.
			vCache.x=startx+i*ScoreMiddleScale;
			vCache.y=starty;
			vCache.z=-0.012f;
			cacheGO.transform.localPosition=vCache;
		}
	}
	
	
	/// <summary>
	/// 计算当前分数
	/// </summary>
	public int CalculateScore(){
		//1，计算当前关的分数
		CurrentScore=0;
		// Each gold coin is worth 100 points, and the distance score is added on top.
		CurrentScore=CurrentGoldCount*100;//抓取的金币
		
		int restMeter=CurrentMeter;
		int meter=0;
		int index=0;
		// Walks DifficultyMeters as consecutive bands, where each meter in band n scores n+1 and
		// the last band takes all remaining meters. With bands {100,200}, 350 meters gives
		// 100*1+250*2=600 and 250 meters gives 100*1+150*2=400. There must be at least one band
		// whenever CurrentMeter is positive.
		while(restMeter>0){
			float levelMeters=PlayerIns.DifficultyMeters[index];
			if(restMeter>=levelMeters){
				if(index>=PlayerIns.DifficultyMeters.Length-1){	//取最后一个
					meter=restMeter;
					restMeter=0;
				}else{
					meter=PlayerIns.DifficultyMeters[index];
					restMeter-=meter;
				}
			}else{
				meter=restMeter;
				restMeter=0;
			}
			
			CurrentScore+=(index+1)*meter;
			index++;
		}
		return CurrentScore;
	}
}
