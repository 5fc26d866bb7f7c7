/*
 * Moves this aim point along with the player in world space. Start detaches it from its parent and
 * caches the player's CharacterMotor. Each Update copies the player's x and z, and optionally the
 * yaw, but does nothing in the fail, revive, menu and store states. With Smooth on, the height
 * eases toward a band chosen from the player's height while the player is grounded; while airborne
 * it tracks the jump and pushes the point backwards for a short bounce. Restart restores the start
 * pose and the height and bounce state before a new run.
 */
using UnityEngine;

public class AimFollowPlayer : MonoBehaviour {
	
	//以玩家为目标的指示者
	public bool PositionFollow;//是否进行位置跟随
	public bool RotationFollow;//是否进行旋转跟随
	public bool Smooth;//是否光滑移动
	public Transform Player;
	private Vector3 forwardDir;
	private bool JumpEffect = false;
	private int JumpEffectDir = 1;
	private float EffectDis = 0;
	
	public Vector3 StartPosition = Vector3.zero;		//主要是为了游戏重玩前初始化
	public Vector3 StartAngle = Vector3.zero;
	
	private Vector3 Position;
	private CharacterMotor pMotor;
	private float PreviousPlayerY;
	private float CameraAimY;
	private float PlayerInitY;
	private Vector3 dz = Vector3.zero;
	private int flag = 1;
	/// <summary>
	/// PlayerInitY is the grounded reference height that the bands in doCameraAimPostionUpdate
	/// compare against. CameraAimY is first read from the position, then overwritten with the
	/// middle band value 2.5.
	/// </summary>
	void Start () {
		//与其说AimFollowPlayer是SmartCamera的Parent倒不如说他是世界坐标系的对象较好
		transform.parent = null;
		pMotor = Player.GetComponent<CharacterMotor>();
		PreviousPlayerY = Player.position.y;
		CameraAimY = transform.position.y;
		PlayerInitY = -0.63f;
		CameraAimY = 2.5f;
		JumpEffect = false;
		EffectDis = 0;
		
		// The start pose is captured only when none was set beforehand, so a pose given in the
		// inspector is kept for Restart.
		if ( StartPosition == Vector3.zero ) {
			StartPosition = transform.position;		//主要是为了游戏重玩前初始化
			StartAngle = transform.eulerAngles;
		}
	}
	
	void Update () {
		//前提位置更新，超越前提位置判断后玩家紧跟摄像机位置，否则玩家紧跟代理位置，这样就有了视角区别
		if ( SystemControl.Instance.CurrentState == GameState.GameFail 
			 || SystemControl.Instance.CurrentState == GameState.QueryRevive 
			 || SystemControl.Instance.CurrentState == GameState.Menu
		  	 || SystemControl.Instance.CurrentState == GameState.Store ) {
			return;
		}
		
		if ( PositionFollow ) {
			Position = transform.position;
			Position.x = Player.position.x;
			Position.z = Player.position.z;
			// Jump bounce: EffectDis grows at 3 units a second and turns back once it passes 1.5,
			// about half a second in. It then falls back to 0 and stays there until landing resets
			// JumpEffectDir. The point is offset that far along its own back direction, and a
			// change of facing since takeoff restarts the offset from 0.
			if ( JumpEffect ) {		
				Vector3 now = transform.TransformDirection(Vector3.forward);
				if ( now != forwardDir ) {
					EffectDis = 0;
				}
				EffectDis += Time.deltaTime*3.0f*JumpEffectDir;
				if ( EffectDis > 1.5f ) {
					JumpEffectDir = -JumpEffectDir;
				}
				if ( EffectDis < 0 ) {
					EffectDis = 0;
				}
				Position += transform.TransformDirection(Vector3.back)*EffectDis;
			}
			transform.position = Position;
		}
		if ( RotationFollow ) {
			transform.eulerAngles = Player.eulerAngles;
		}
		
		if ( Smooth ) {
			doCameraAimPostionUpdate();
		}
	}
	
	private void doShadowPositionUpdate() {
		if ( pMotor.grounded ) {
			float currY = Player.position.y;
			if ( currY - PlayerInitY < -1.0f ) {
				Position.y = -2.0f;
				transform.position = Position;
				return;
			}
			if ( currY - PlayerInitY > 1.0f ) {
				Position.y = 1.74f;
				transform.position = Position;
				return;
			}
			Position.y = 0.3f;
			transform.position = Position;
		}
	}
	
	private void doCameraAimPostionUpdate() {
		if ( pMotor.grounded ) {
			forwardDir = Vector3.zero;
			JumpEffect = false;
			EffectDis = 0;
			JumpEffectDir = 1;
			
			float currY = Player.position.y;
			// Bands are relative to PlayerInitY -0.63. A player at y 0.5 is 1.13 above it, so the
			// aim height becomes 4.64. A player more than 1 below it gives 0.885, and anything
			// else gives 2.5.
			if ( currY - PlayerInitY < -1.0f ) {
				CameraAimY = 0.885f;
			}else if ( currY - PlayerInitY > 1.0f ) {
				CameraAimY = 4.64f;
			}else {
				CameraAimY = 2.5f;
			}
		}else {
			// While airborne, the aim height rises or falls 2 units a second with the player's
			// vertical direction. PreviousPlayerY is refreshed only here, so the first airborne
			// frame compares against the value left by the previous jump or by Start.
			JumpEffect = true;
			if ( forwardDir == Vector3.zero ) {
				forwardDir = transform.TransformDirection(Vector3.forward);
			}
			
			if ( Player.transform.position.y > PreviousPlayerY ) {
				CameraAimY += 2.0f*Time.deltaTime;
			}else {
				CameraAimY -= 2.0f*Time.deltaTime;
			}
			PreviousPlayerY = Player.transform.position.y;
		}
		
		// The actual height moves toward CameraAimY at 20 units a second and is clamped so it
		// never passes it.
		Vector3 currPos = transform.position;
		if ( currPos.y != CameraAimY ) {
			if ( currPos.y > CameraAimY ) {
				currPos.y -= Time.deltaTime*20;
				if ( currPos.y <= CameraAimY ) {
					currPos.y = CameraAimY;
				}
				transform.position = currPos;
			}else {
				currPos.y += Time.deltaTime*20; 
				if ( currPos.y >= CameraAimY ) {
					currPos.y = CameraAimY;
				}
				transform.position = currPos;
			}
		}
	}

	public void Restart() {
		//复原摄像机位置
		transform.position = StartPosition;
		transform.eulerAngles = StartAngle;
		
		//为了摄像机和代理之间灵活度上的衔接，需要初始化
		JumpEffect = false;
		EffectDis = 0;
		JumpEffectDir = 1;
		
		CameraAimY = transform.position.y;
		PlayerInitY = -0.63f;
		CameraAimY = 2.5f;
		JumpEffect = false;
		EffectDis = 0;
	}
}
