/*
 * Plays the sprite's first animation every AnimInterval seconds and keeps the object scaled to
 * zero, and so invisible, between plays.
 */
using UnityEngine;

public class ez_btnJuanZhuForeAnimCtrl : MonoBehaviour {
	
	public float AnimInterval;
	/// <summary>
	/// 间隔播放时间，在这个时间内，动画被置为不可见，不消耗CPU
	/// </summary>
	private float CurrentInterval;	
	private PackedSprite ps;

	void Start () {
		ps = gameObject.GetComponent<PackedSprite>();
		CurrentInterval = AnimInterval;
		transform.localScale = Vector3.zero;
	}
	
	void Update () {
		CurrentInterval -= Time.deltaTime;
		// When the timer expires the sprite is shown and the timer is reset; otherwise the sprite
		// is hidden once playback ends.
		if(CurrentInterval<=0)
		{
			transform.localScale = new Vector3(1,1,1);
			ps.PlayAnim(0);
			CurrentInterval = AnimInterval;
		
		}else
  		{
     		if(!ps.IsAnimating())
			{
				//播放完毕
				transform.localScale = Vector3.zero;
      		}
		}

	}
}
