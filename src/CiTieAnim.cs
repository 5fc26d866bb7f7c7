/*
 * Keeps this object on the foreground camera floating just above where the player appears on
 * screen, pulsing its scale and slowly spinning it while Player.CiTieAction is set. InitZoom has
 * to run first: it records the object's depth from ForeCamera, which Relocation reuses when it
 * maps the player's MainCamera screen position back into ForeCamera world space. All of this runs
 * from LateUpdate, after every Update has moved the player for that frame.
 */
using UnityEngine;

public class CiTieAnim : MonoBehaviour {
	public Camera ForeCamera;
	public Camera MainCamera;
	public GameObject GO_Player;
	
	/// <summary>
	/// 当时旋转的角度
	/// </summary>
	float CurrentRotateAngleZ;
	float defaultZ;
	
	float MaxZoom=1.2f;
	float MinZoom=0.8f;
	float CurrentZoom=0.5f;
	float ZoomDir=1;
	CharacterController playerCC;
	bool previousGrounded;
	// Use this for initialization
	void Start () {
	}
	public void InitZoom (){
		CurrentZoom=1.0f;
		ZoomDir=1;
		
		Vector3 pos=ForeCamera.WorldToScreenPoint(this.transform.position);
		defaultZ=pos.z;
	}
	
	
	void UpdateEffect () {
		if(Player.CiTieAction){
			Relocation();
			//缩放
			CurrentZoom=CurrentZoom+ZoomDir*Time.deltaTime*1.5f;
			// Scale bounces between MinZoom and MaxZoom at 1.5 per second; from 1.0 it reaches 1.2
			// after about 0.13 s, then ZoomDir flips and it shrinks toward 0.8.
			if(CurrentZoom>=MaxZoom){
				CurrentZoom=MaxZoom;
				ZoomDir=-ZoomDir;
			}else if(CurrentZoom<=MinZoom){
				CurrentZoom=MinZoom;
				ZoomDir=-ZoomDir;
			}
			transform.localScale=new Vector3(CurrentZoom,CurrentZoom,CurrentZoom);
			
			Vector3 myangle=transform.localEulerAngles;
			myangle.z=myangle.z+Time.deltaTime*5;
			transform.localEulerAngles=myangle;
		}else{
		}
	}
	/// <summary>
	/// Late the update.
	/// 这个方法执行的时间在 实体对象都执行了 Update，LateUpdate方法之后
	/// 最终我们这样做只是为 磁铁这个对象找一个好的位置  Relocation()方法
	/// </summary>
	void LateUpdate(){
		UpdateEffect();
	}
	
	
	/// <summary>
	/// 重新定位
	/// </summary>
	void Relocation(){
		if(GO_Player==null){
			return;
		}
		Vector3 playerPos=GO_Player.transform.position;
		Vector3 screenPos=this.MainCamera.WorldToScreenPoint(playerPos);
		screenPos.z=defaultZ;
		Vector3 worldPos=ForeCamera.ScreenToWorldPoint(screenPos);
		worldPos.y+=0.8f;
		
		this.transform.position=worldPos;
	}
}
