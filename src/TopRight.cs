using UnityEngine;

public class TopRight : MonoBehaviour {
	public Camera ForeCamera;
	// Use this for initialization
	void Start () {
		DoMove(ForeCamera,this.transform,Screen.width,Screen.height,0.8f);
	}
	
	/// <summary>
	/// 设置GUI 的位置  在系统中是采用屏幕的中心点为原点
	/// </summary>
	/// <param name='mainCamera'>
	/// Main camera.
	/// </param>
	/// <param name='trans'>
	/// Trans.
	/// </param>
	/// <param name='newScreenX'>
	/// New screen x.
	/// </param>
	/// <param name='newScreenY'>
	/// New screen y.
	/// </param>
	/// <param name='parentScale'>
	/// Parent scale.
	/// </param>
	public static void DoMove(Camera mainCamera,Transform trans,float newScreenX, float newScreenY,float parentScale){
		Vector3 screenPostion=mainCamera.WorldToScreenPoint(trans.position);
		screenPostion.x=newScreenX;
		screenPostion.y=newScreenY;
		screenPostion=mainCamera.ScreenToWorldPoint(screenPostion);

		screenPostion.x=screenPostion.x-trans.localScale.x/2*parentScale;
		screenPostion.y=screenPostion.y-trans.localScale.y/2*parentScale;
		trans.position=screenPostion;
	}
}
