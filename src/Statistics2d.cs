/*
 * Draws the gold and score counters as GUITexture digits in screen pixels and rebuilds them every
 * frame. Each Update raises the score, hides the previous frame's digits into a reuse list, then
 * lays out each counter from right to left. The right cap is pinned near the screen's top-right
 * corner, the link piece stretches with the digit count, the left cap sits just before the link,
 * and the digits start from the left cap's x. Start must create both lists before Update runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Statistics2d : Statistics {
	/// <summary>
	/// 最左侧的金币显示条
	/// </summary>
	public GUITexture UI_GoldLeft;
	public GUITexture UI_GoldLink;
	public GUITexture UI_GoldRight;
	
	public GUITexture UI_ScoreLeft;
	public GUITexture UI_ScoreLink;
	public GUITexture UI_ScoreRight;
	
	/// <summary>
	/// 显示数字时的，单位GUITexture 的分割数字
	/// </summary>
	public float UI_NumberWidth=16;
	public float UI_Score_PadTop=35;
	public float UI_Score_PadRight=5;
	public float UI_Gold_PadTop=35;
	public float UI_Gold_PadRight=5;
	public float UI_Score_LinkWidth=18;
	
	List<GUITexture> CachedGUIs;
	List<GUITexture> CurrentGUIs;
	// Use this for initialization
	void Start () {
		CurrentGoldCount=0;
		CurrentScore=0;
		CachedGUIs=new List<GUITexture>();
		CurrentGUIs=new List<GUITexture>();
	}
	
	// Update is called once per frame
	void Update () {
		// Adds deltaTime*100, about 100 points per second, and truncates the sum toward zero each
		// frame.
		CurrentScore=(int)(CurrentScore+Time.deltaTime*100);
		ClearCurrentGUIs();
		SetGoldUIs();
		SetScoreUIs();
	}
	
	/// <summary>
	/// 清除上一帧中的所有数字GUITexture
	/// </summary>
	void ClearCurrentGUIs(){
		// Hidden textures are kept rather than destroyed, so GetGUITexture can reuse them on the
		// next draw.
		foreach(GUITexture g in CurrentGUIs){
			g.gameObject.active=false;
			CachedGUIs.Add(g);
		}
		CurrentGUIs.Clear();
	}
	/// <summary>
	/// 获取一个可用的数字GUITexture
	/// </summary>
	/// <returns>
	/// The GU itexture.
	/// </returns>
	GUITexture GetGUITexture(){
		// Takes the most recently cached texture first. A new object is made only when the cache
		// is empty, so the object count grows to the largest number of digits drawn in a single
		// frame.
		if(CachedGUIs.Count>0){
			GUITexture cacheScoretex=CachedGUIs[CachedGUIs.Count-1];
			CachedGUIs.RemoveAt(CachedGUIs.Count-1);
			cacheScoretex.gameObject.active=true;
			CurrentGUIs.Add(cacheScoretex);
			
			return cacheScoretex;
		}
		GameObject cacheNumberGO=new GameObject("UINumber");
		cacheNumberGO.AddComponent("GUITexture");
		// With zero scale, the GUITexture's on-screen size comes from pixelInset alone.
		cacheNumberGO.transform.localScale=Vector3.zero;
		cacheNumberGO.transform.position=new Vector3(0,0,1);
		cacheNumberGO.layer=LayerMask.NameToLayer("Fore");
		GUITexture goTex=cacheNumberGO.GetComponent<GUITexture>();
		CurrentGUIs.Add(goTex);
		return goTex;
	}
	
	
	private void SetGoldUIs(){
		int width=Screen.width;
		int height=Screen.height;

		Rect rightR=UI_GoldRight.pixelInset;
		// The pixel origin is at the bottom-left. For example, on an 800x480 screen with a 100x40
		// inset, x=800-100-5=695 and y=480-35-40=405.
		rightR.x=width-rightR.width-UI_Gold_PadRight;
		rightR.y=height-UI_Gold_PadTop-rightR.height;
		UI_GoldRight.pixelInset=rightR;
		
		//绘制数字 之后需要获取中间link gui  的长度
		/*****************开始******************************/
		
		//获取当前总金币的长度
		int length=GetNumberLength(CurrentGoldCount);
		
		Rect cacheLink=UI_GoldLink.pixelInset;
		// The link gets UI_Score_LinkWidth pixels for each digit after the first. 123 gold gives
		// (3-1)*18=36, and 0 gold has length 1, so the link has zero width.
		cacheLink.width=(length-1)*UI_Score_LinkWidth;
		cacheLink.x=rightR.x-cacheLink.width;
		cacheLink.y=rightR.y;
		UI_GoldLink.pixelInset=cacheLink;
		
		
		Rect leftRect=UI_GoldLeft.pixelInset;
		leftRect.x=cacheLink.x-leftRect.width;
		leftRect.y=rightR.y;
		UI_GoldLeft.pixelInset=leftRect;
		
		
		DrawNumbers(CurrentGoldCount,(int)(leftRect.x+UI_NumberWidth+18),(int)(leftRect.y+5));
		/*****************结束******************************/
		
	}
	private void SetScoreUIs(){
		int width=Screen.width;
		int height=Screen.height;
		
		Rect rightR=UI_ScoreRight.pixelInset;
		rightR.x=width-rightR.width-UI_Score_PadRight;
		rightR.y=height-UI_Score_PadTop-rightR.height;
		UI_ScoreRight.pixelInset=rightR;
		
		//绘制数字 之后需要获取中间link gui  的长度
		/*****************开始******************************/
		
		//获取当前分数的长度
		int length=GetNumberLength(CurrentScore);
		
		Rect cacheLink=UI_ScoreLink.pixelInset;
		// The score link stretches only past four digits: 12345 gives (5-4)*18=18 pixels, and any
		// score up to 9999 gives 0.
		if(length>4){
			cacheLink.width=(length-4)*UI_Score_LinkWidth;
		}else{
			cacheLink.width=0;	
		}
		
		cacheLink.x=rightR.x-cacheLink.width;
		cacheLink.y=rightR.y+18;
		UI_ScoreLink.pixelInset=cacheLink;
		
		
		Rect leftRect=UI_ScoreLeft.pixelInset;
		leftRect.x=cacheLink.x-leftRect.width;
		leftRect.y=rightR.y+8;
		UI_ScoreLeft.pixelInset=leftRect;
		
		// Shorter scores start further right so they stay centred between the fixed caps. A
		// one-digit score starts 53 pixels plus UI_NumberWidth past the left cap.
		int deltaLeft=28;
		if(length==1){
			deltaLeft=53;
		}else if(length==2){
			deltaLeft=42;
		}else if(length==3){
			deltaLeft=34;
		}else{
			deltaLeft=26;
		}
		
		DrawNumbers(CurrentScore,(int)(leftRect.x+UI_NumberWidth+deltaLeft),(int)(leftRect.y+30));
		
		/*****************结束******************************/
		
	}
	
	
	private void DrawNumbers(int number,int startx,int starty){
		List<int> numbers=GetNumbers(number);
		for(int i=0;i<numbers.Count;i++){
			int digit=numbers[i];
			GUITexture goTex=GetGUITexture();
			// The digit texture is loaded from Digital/<digit> on every draw.
			goTex.texture=CommonFuns.LoadTexture2D("Digital/"+digit.ToString());
			
			Rect normalR=goTex.pixelInset;
			// Digits step by UI_Score_LinkWidth, the same amount the link grows per extra digit,
			// and each one is drawn UI_NumberWidth square.
			normalR.x=startx+UI_Score_LinkWidth*i;
			normalR.y=starty;
			normalR.width=UI_NumberWidth;
			normalR.height=UI_NumberWidth;
			goTex.pixelInset=normalR;
		}
	}
}
