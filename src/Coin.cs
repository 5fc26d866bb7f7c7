/*
 * Controls one collectible coin. When the magnet is active it is pulled toward the player. On
 * touching the player it starts a pooled pickup animation, parks itself far below the level and
 * deactivates. Reset reactivates it for reuse and sets its value multiple and material.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
	
	public GameObject Model;
	public CoinState State;
	public GameObject GameObjectGoldAnim;
	
	private Vector3 StartPosition;
	private Vector3 StartAngle;
	private Vector3 CurrentAngle;
	private Rigidbody Body;
	private GameObject CurrentGoldAnim;
	
	private Pool PoolIns;
	
	private bool attactByCiTie = false;			//磁铁吸附
	private int multiple = 1;					//处理礼品使用，1 3 5 礼品倍数，默认为1倍
	
	private SystemControl SystemControlIns;
	
	public int CoinCount {
		get {
			return multiple;
		}
	}
	
	void Start () {
		//数据初始化
		State = CoinState.Normal;
		StartPosition = transform.localPosition;
		StartAngle = transform.localEulerAngles;
		CurrentAngle = transform.localEulerAngles;
		Body = GetComponent<Rigidbody>();
		PoolIns = Pool.GetInstance();
	}
	
	void Update () {
		//pooling gold eating animation
		if ( transform.position.y < -100 ) {
			return;
		}
		if ( CurrentGoldAnim != null && !CurrentGoldAnim.animation.isPlaying ) {
			CurrentGoldAnim.active = false;
			PoolIns.FreeGameObject(CurrentGoldAnim);
			CurrentGoldAnim = null;
		}
		
		if ( Player.CiTieAction && !attactByCiTie ) {
			if (SystemControlIns == null) {
				SystemControlIns = SystemControl.Instance;
			}
			float dis = Vector3.Distance(SystemControlIns.Trans_Player.transform.position, transform.position);
			if ( dis < Player.CiTieDis ) {
				attactByCiTie = true;
			}
		}
		
		// Once attracted, the coin stays attracted until Reset. It moves up to 2 units per frame
		// toward the player, a step not scaled by frame time.
		if ( attactByCiTie ) {
			Vector3 target = Vector3.MoveTowards( transform.position, SystemControlIns.Trans_Player.transform.position, 2);
			
			transform.position = target;
		}
	}
	
	public void Reset(int mul) {
		//初始化礼物Coin的表现
		attactByCiTie = false;
		State = CoinState.Normal;
		
		if ( !gameObject.active ) {
			gameObject.active = true;
		}
		if (SystemControlIns == null) {
			SystemControlIns = SystemControl.Instance;
		}
		if ( SystemControlIns == null ) {
			return;
		}
		// The multiple picks the material: 1 gives yellow, 3 red and 5 blue. Other values keep the
		// current material but still set CoinCount. If SystemControl.Instance is null, the method
		// returns before changing the multiple.
		if ( mul == 1 ) {
			Model.renderer.material = SystemControlIns.CoinMaterial_Yellow;
		}else if ( mul == 3 ) {
			Model.renderer.material = SystemControlIns.CoinMaterial_Red;
		}else if ( mul == 5 ) {
			Model.renderer.material = SystemControlIns.CoinMaterial_Blue;
		}
		multiple = mul;
	}
	
	void OnTriggerEnter(Collider other) {
		//碰撞播放附带动画，接着消失
		string tag = other.gameObject.tag;
		if ( tag == "PLAYER" ) {
			// Random.Range with integer bounds excludes the upper bound, so the clip played is
			// Gold0 or Gold1.
			int animKind = Random.Range(0, 2);
			GameObject goldanim = PoolIns.GetGameObject("COINANIM", GameObjectGoldAnim, new Vector3(0.5f, 0.35f, 0.5f), Vector3.zero);
			goldanim.active = true;
			CurrentGoldAnim = goldanim;
			goldanim.animation.Play("Gold"+animKind);
			Vector3 pos = transform.position;
			pos.y = -1000;
			transform.position = pos;
			State = CoinState.Eating;
			gameObject.active = false;
		}
	}
	
	public void SetAngle(float angle) {
		CurrentAngle.y = angle;
		transform.eulerAngles = CurrentAngle;
	}
}
