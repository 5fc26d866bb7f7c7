/*
 * Builds a flat fog grid mesh at startup and fades it through vertex alpha. Start lays out
 * Alpha_yLength lower rows spaced Alpha_ySize and yLength upper rows spaced ySize, then
 * triangulates and colors them. Each frame Update eases GlobalAlpha toward the target that
 * ReSetAlpha sets and recolors through InitColor.
 */
using UnityEngine;
using System.Collections.Generic;

public class FogMesh : MonoBehaviour {

	
	public int FogStartY;
	public Material FogMaterial;
	public Color FogColor;
	public bool IsTransition;
	Mesh mesh;
	List<Vector3> verts;
	
	public int xLength=3;
	public int xSize=1;
	
	public int yLength=3;
	public float ySize=1;
	
	public int Alpha_yLength=3;
	public float Alpha_ySize=3;
	public float GlobalAlpha=1f;//淡出时需要
	public float GlobalAlpha_Aim=1f;

	private Color[] colors;
	
	void Start () {
		gameObject.AddComponent(typeof(MeshFilter));
	    gameObject.AddComponent(typeof(MeshRenderer));

		MeshFilter filter = gameObject.GetComponent<MeshFilter>();
		MeshRenderer render=gameObject.GetComponent<MeshRenderer>();
	    mesh = filter.mesh;
	    mesh.Clear();
		//X轴方向各顶点偏移量
		float xOffset = (xLength-1)*xSize/2.0f;
		
		//遍历所有顶点 
		verts = new List<Vector3>();
		
		//下半部分透明渐变部分
		for(int y=0;y<Alpha_yLength;y++)
		{
			for(int x=0;x<xLength;x++)
			{
				// Defaults xLength=3, xSize=1 give offset 1 and columns at -1, 0, 1.
				Vector3 tmp=new Vector3(x*xSize-xOffset,y*Alpha_ySize,0);
				verts.Add(tmp);	
			}
		}
			
		//上半部分不透明部分
		for(int y=0;y<yLength;y++)
		{
			for(int x=0;x<xLength;x++)
			{
				// Upper rows start above the lower band: defaults give y 0, 3, 6, then 9, 10, 11.
				Vector3 tmp=new Vector3(x*xSize-xOffset
										,y*ySize+Alpha_yLength*Alpha_ySize
				                        ,0);
				verts.Add(tmp);
				
			}	
		}
	    mesh.vertices = verts.ToArray();
		
		//分配uv
		Vector2[] uVector=new Vector2[verts.Count];
		for(int u=0;u<uVector.Length;u++)
		{
			uVector[u]=new Vector2(verts[u].x,verts[u].y);
		}
	    mesh.uv = uVector;
		
		
		List<int> indices = new List<int>();
		
		for(int y=0;y<yLength+Alpha_yLength-1;y++)
		{
			for(int x=0;x<xLength-1;x++)
			{
				// Each cell joins row y to row y+1; the defaults' 6 rows of 3 give 10 cells, 20
				// triangles.
				int first=x+y*xLength;
				int last=x+(y+1)*xLength;
				
				indices.Add(first);
				indices.Add(last);
				indices.Add(last+1);
				indices.Add(first);
				indices.Add(last+1);
				indices.Add(first+1);
			}
		}
	
		
	    mesh.triangles = indices.ToArray();
	    mesh.RecalculateNormals();
	    mesh.RecalculateBounds();
		
		//初始化顶点色值
		InitColor();
		// Keeps Update from fading at once; a ReSetAlpha call made before Start is overwritten
		// here.
		GlobalAlpha_Aim=GlobalAlpha;
		
		render.castShadows=false;
		render.receiveShadows=false;
		render.material=FogMaterial;
	}
	
	/// <summary>
	/// Rewrites all vertex colors from FogColor and GlobalAlpha; needs verts and mesh from Start.
	/// </summary>
	public void InitColor()
	{
		if(colors==null)
		{
			colors=new Color[verts.Count];
			for(int i=0;i<verts.Count;i++)
			{
				colors[i]=new Color(0,0,0,0);
			}
		}

		
		
		float fr=FogColor.r;
		float fg=FogColor.g;
		float fb=FogColor.b;
		
		
		if(IsTransition)
		{
			// With Alpha_yLength=3, step is 2/3 and the half index is 1, giving 0.67, 0.67, 1.33
			// times 1-GlobalAlpha; upper rows keep their previous colors.
			float step=1.0f/Alpha_yLength*2;//1/2是修正值 Alpha取1到0的过渡
			int i=0;
			float alpha=0;
			for(int y=0;y<Alpha_yLength;y++)
			{
				if(y>=Alpha_yLength/2)
				{
					alpha=y*step;
				}
				else
				{
					alpha=-(y-Alpha_yLength/2)*step;
				}
				
				for(int x=0;x<xLength;x++)
				{
					colors[i].r=fr;
					colors[i].g=fg;
					colors[i].b=fb;
					colors[i].a=alpha*(1-GlobalAlpha);
					i++;
				}
			}
		}
		else
		{
			float step=1.0f/Alpha_yLength;
			int i=0;
			float alpha=0;
			for(int y=0;y<Alpha_yLength;y++)
			{
				// Defaults give 0, 1/3, 2/3 times GlobalAlpha; upper rows get full GlobalAlpha.
				alpha=y*step;

				for(int x=0;x<xLength;x++)
				{
					colors[i].r=fr;
					colors[i].g=fg;
					colors[i].b=fb;
					colors[i].a=alpha*GlobalAlpha;
					i++;
				}
			}
			
			for(;i<verts.Count;i++)
			{
				colors[i].r=fr;
				colors[i].g=fg;
				colors[i].b=fb;
				colors[i].a=GlobalAlpha;
			}
		}
			
		
		

		mesh.colors=colors;
	}
	
	
	void Update () {
		
		//时刻测试雾霾是否发生变化
		if(GlobalAlpha_Aim>GlobalAlpha)
		{
			// Alpha moves one unit per second and is clamped at the target.
			GlobalAlpha+=Time.deltaTime;
			if(GlobalAlpha>=GlobalAlpha_Aim)
			{
				GlobalAlpha=GlobalAlpha_Aim;
			}
		}
		else if(GlobalAlpha_Aim<GlobalAlpha)
		{
			GlobalAlpha-=Time.deltaTime;
			if(GlobalAlpha<=GlobalAlpha_Aim)
			{
				GlobalAlpha=GlobalAlpha_Aim;
			}
		}
		
		//依照透明度刷新色值
		InitColor();
	}
	
	public void ReSetAlpha(float newalpha)
	{
		GlobalAlpha_Aim=newalpha;
	}
}
