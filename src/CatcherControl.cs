/*
 * Drives a chaser that runs behind the player through its own CharacterMotor. Each Update it does
 * one of three things: snaps back when too far away, copies the player's heading at the spot where
 * the player last turned, or sticks 0.3 units behind the player when close. It then moves forward
 * along its own facing and copies the player's jump flag. After a snap-back the model is hidden
 * briefly and grows back to 1.2 scale.
 */
using UnityEngine;

public class CatcherControl : MonoBehaviour {
	
	public PlayerControl PlayerControl;
	
	private float hSpeed = 0.0f;
	private float vSpeed = 1.0f;
	
	private bool bJump = false;
	
	public GameObject Model;
	
	public SystemControl SystemControl;
	
	private CharacterMotor pMotor;
	private AnimationState CurrentAnim;
	private CharacterController pCollierCtrl;
	private Vector3 PreviousChangeDirPos = Vector3.zero;
	private float initScale = 1.0f;
	private float initTimeRemain = 1.0f;
	
	void Start () {
		//数据初始化
		pMotor = GetComponent<CharacterMotor>();
		Model.animation["run"].speed = 2.0f;
		CurrentAnim = Model.animation["run"];
		Model.animation.Play("run");
		Model.animation["jump"].speed = 1.6f;
		Model.animation["tang"].speed = 1.0f;
		
		// The subscription records each turn position, so Update can copy the player's heading
		// once the chaser reaches that spot.
		PlayerControl.Event_ChangeDirection += PlayerDirectionChange;
	}
	
	private void PlayerDirectionChange(SlideDirction newDir, Vector3 prePos, bool createTurn) {
		PreviousChangeDirPos = prePos;
	}
	
	void Update () {
		
		//数据获取
		hSpeed = 0;
		vSpeed = 1;
		bJump = PlayerControl.bJump;
		
		//当离玩家过远时，自动吸引过来
		if ( Vector3.Distance(transform.position, PlayerControl.gameObject.transform.position) > 6 ) {
			Recatch(0.3f);
		}else if ( PreviousChangeDirPos != Vector3.zero ) {
			if ( Vector3.Distance(PreviousChangeDirPos, transform.position) < 0.2f ) {
				transform.eulerAngles = PlayerControl.transform.eulerAngles;
				PreviousChangeDirPos = Vector3.zero;
			}
		}else if ( Vector3.Distance(transform.position, PlayerControl.transform.position) < 2.5 ) {
			Vector3 pos = PlayerControl.gameObject.transform.position;
			Vector3 backDir = PlayerControl.gameObject.transform.TransformDirection(Vector3.back);
			pos += 0.3f*backDir;
			transform.position = pos;
			transform.eulerAngles = PlayerControl.gameObject.transform.eulerAngles;
		}
		
		//数据加工
		pMotor.inputMoveDirection = transform.rotation * new Vector3(0, 0, 1);
		pMotor.inputJump = bJump;
		
		//动画相应
		if ( bJump && Model.animation.name != "jump" ) {
			Model.animation.Play("jump");
		}
		if ( !Model.animation.isPlaying && pMotor.grounded ) {
			Model.animation.Play("run");
		}

		//开始设定为一个比较小的值，然后逐渐放大
		if ( initTimeRemain > 0 ) {
			initTimeRemain -= Time.deltaTime;
		}else {
			if ( initScale < 1.2f ) {
				Model.SetActiveRecursively(true);
				initScale += 3.0f*Time.deltaTime;
				if ( initScale > 1.2f ) {
					initScale = 1.2f;
				}
				Model.transform.localScale = new Vector3(initScale, initScale, initScale);
			}
		}
	}
	
	private void Recatch(float time) {
		Vector3 pos = PlayerControl.gameObject.transform.position;
		Vector3 backDir = PlayerControl.gameObject.transform.TransformDirection(Vector3.back);
		pos += 4*backDir;
		transform.position = pos;
		transform.eulerAngles = PlayerControl.gameObject.transform.eulerAngles;
		
		//先变小，到合适大小
		initScale = 1.0f;
		initTimeRemain = time;
		Model.SetActiveRecursively(false);
		
		PreviousChangeDirPos = Vector3.zero;
	}
}
