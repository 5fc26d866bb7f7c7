/*
 * Runs a camera state machine in LateUpdate, so it reacts after its targets have moved. When the
 * game enters PrepareRun, the camera leaves Normal, travels to a fixed start point in one second,
 * then keeps turning toward the aim target in LookAt. ChangeState(Follow) switches it to chasing
 * behind the target with damped yaw and height, while distance and height ease toward Aim_Distance
 * and Aim_FollowHeight. Restart returns to the captured start pose, and Shake jitters the position
 * during normal play.
 */
using UnityEngine;

public class SmartCamera : MonoBehaviour {
	
	public Transform Target;	//代理
	public Transform Player;	//玩家
	public CameraState CurrentState;
	
	//paramters
	public float Damping_LookAt = 6.0f;
	public float Damping_FollowRotation = 3.0f;
	public float Damping_FollowHeight = 2.0f;
	public float Follow_Height = 5.0f;
	public float Aim_FollowHeight = 2.0f;
	public float Aim_Distance = 5.0f;
	
	public float CurrentGroundHeight;
	
	//protected
	private Vector3 CurrentTargetLocation;			//与前提angle和height配合形成的相机建议位置
	private Quaternion CurrentRotation;				//临时位置容器
	private float wantedRotationAngle;				//期望旋转角度
	private float currentRotationAngle;				//当前欲转化为期望的角度
	private float wantedHeight;						//期望高度
	private float currentHeight;					//当前欲转化为期望的高度
	private Vector3 followPosition = Vector3.zero;
	private float distance = 10.0f;					//distance是为了控制准-代距离，distance的变化是在状态Follow下进行的
	
	private Vector3 StartPosition = Vector3.zero;		//主要是为了游戏重玩前初始化
	private Vector3 StartAngle = Vector3.zero;			
	
	public SystemControl SystemControlIns;
	public MusicManager MusicManagerIns;
	
	public event MoveToStartAim event_MoveToStartAim;
	
	private float distancedx;
	private float targetinitY;
	private float changedx;
	private float currentheightAdd;
	private float currentheightOld_target;
	private float ShakeTime;
	
	private Vector3 StartAimPos;			//起始位置
	private Vector3 MenuAimPos;				//菜单位置
	private Vector3 MenuEuler;
	
	private float MoveXSpeed;
	private float MoveYSpeed;
	private float MoveZSpeed;
	
	void Start () {
		if ( rigidbody != null ) {
			rigidbody.freezeRotation = true;
		}
		currentheightAdd = Player.position.y;
		currentheightOld_target = Target.position.y;
		
		//默认值
		StartAimPos = new Vector3(6, 7, 24);
		MenuAimPos = new Vector3(0.0f, 6.87f, 17.6f);
		MenuEuler = new Vector3(8.3f, 180, 0);
		// The start pose is captured only if none was set, so Restart keeps any preset pose.
		if ( StartPosition == Vector3.zero ) {
			StartPosition = transform.position;		//主要是为了游戏重玩前初始化
			StartAngle = transform.eulerAngles;
		}
	}
	
	public void Restart() {
		//复原摄像机位置
		transform.position = StartPosition;
		transform.eulerAngles = StartAngle;
		CurrentState = CameraState.Normal;
	}
	
	//Update不是在Update中响应输入的，而是基于依附的目标相对位置关系进行响应，所以Update受目标影响，所以这里用LateUpdate
	void LateUpdate () {
		if ( SystemControlIns.CurrentState == GameState.GameFail ) {
			return;
		}
		
		targetinitY = Target.position.y;
		// Only the Normal state reacts to PrepareRun. The speeds are computed once here, so
		// MoveToAim starts moving the camera on the next frame.
		if ( SystemControlIns.CurrentState == GameState.PrepareRun && CurrentState == CameraState.Normal ) {
			CurrentState = CameraState.MoveToAim;
			CalculateParameter(1.0f, gameObject, StartAimPos);
		}else if ( CurrentState == CameraState.MoveToAim ) {
			if ( MoveToAim(gameObject, StartAimPos) ) {
				CurrentState = CameraState.LookAt;
			}
			CurrentRotation = Quaternion.LookRotation(Target.position - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, CurrentRotation, Time.deltaTime * Damping_LookAt);
		}else if ( CurrentState == CameraState.LookAt ) {		//准备阶段，相机看向准，准一边跳，相机开始左右移动
			CurrentRotation = Quaternion.LookRotation(Target.position - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, CurrentRotation, Time.deltaTime * Damping_LookAt);
		}else if ( CurrentState == CameraState.Follow ) {						//进入跟随阶段
			// distance shrinks by 1 unit a second until the remaining gap in distancedx is used
			// up, so it stops at Aim_Distance.
			if ( distancedx > 0 ) {
				float dis = Time.deltaTime*1.0f;
				if ( distancedx <= dis ) {
					distance -= distancedx;
					distancedx  = 0;
				}else {
					distance -= dis;
					distancedx -= dis;
				}
			}
			
			//--lifeCycle--高度变化
			if ( Follow_Height != Aim_FollowHeight ) {
				if ( Follow_Height > Aim_FollowHeight ) {
					Follow_Height -= Time.deltaTime*3.0f;
					if ( Follow_Height < Aim_FollowHeight ) {
						Follow_Height = Aim_FollowHeight;
					}
				}else {
					Follow_Height += Time.deltaTime*3.0f;
					if ( Follow_Height > Aim_FollowHeight ) {
						Follow_Height = Aim_FollowHeight;
					}
				}
			}	
			
			//--lifeCycle--依附
			wantedRotationAngle = Target.eulerAngles.y;
			wantedHeight = Target.position.y + Follow_Height;
			currentRotationAngle = transform.eulerAngles.y;
			currentHeight = transform.position.y;
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, Damping_FollowRotation * Time.deltaTime);
			currentHeight = Mathf.Lerp(currentHeight, wantedHeight, Damping_FollowHeight * Time.deltaTime);
			CurrentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
			// The camera sits distance units behind the target along the damped yaw, at the
			// smoothed height.
			CurrentTargetLocation = Target.position;
			CurrentTargetLocation -= CurrentRotation * Vector3.forward * distance;		//位置计算
			
			// While changedx is below 1 (it grows by 1 a second from its initial 0), x and z blend
			// from the current position toward the wanted one with a growing factor, easing the
			// switch into Follow. After that they snap straight to it.
			if ( changedx < 1 ) {			//change scenes
				changedx += Time.deltaTime*1;
				float curx = Mathf.Lerp(transform.position.x, CurrentTargetLocation.x, changedx);
				float curz = Mathf.Lerp(transform.position.z, CurrentTargetLocation.z, changedx);
				followPosition.x = curx;
				followPosition.z = curz;
			}else {
				followPosition.x = CurrentTargetLocation.x;
				followPosition.z = CurrentTargetLocation.z;
			}
			followPosition.y = transform.position.y;
			transform.position = new Vector3(followPosition.x, currentHeight, followPosition.z);
			transform.LookAt(Target);
		}
		
		// Shake applies only while the game state is Normal, after the state logic has placed the
		// camera.
		if ( SystemControlIns.CurrentState == GameState.Normal ) {
			doShake();
		}
	}
	
	//shake move
	private void doShake() {
		// Each frame adds one random value between -0.1 and 0.1 to all three axes, so the jitter
		// runs along the diagonal.
		if ( ShakeTime > 0 ) {
			float val = Random.Range(-0.1f, 0.1f);
			Vector3 currPos = transform.position;
			currPos.x += val;
			currPos.y += val;
			currPos.z += val;
			transform.position = currPos;
			
			ShakeTime -= Time.deltaTime;
		}
	}
	
	//状态迭代方法
	public void ChangeState(CameraState state) {
		// Only Follow is handled. distance and Follow_Height start from the camera's current
		// offset to the target, and distancedx is the excess over Aim_Distance. At 9 units with
		// Aim_Distance 5 the excess is 4, which takes 4 seconds to close. If the camera is already
		// closer, distancedx is negative and distance stays unchanged.
		if ( state == CameraState.Follow ) {
			CurrentState = state;
			
			distancedx = 3;
			distance = Vector3.Distance(transform.position, Target.transform.position);//SmartCamera中的代理就是Aim
			Follow_Height = transform.position.y-targetinitY;
			distancedx = distance - Aim_Distance;
		}
	}
	
	//Prepare阶段，相机看向准-目的地，准在跳
	public void DoLookAt() {
		// Runs one state step on demand, outside the engine's own LateUpdate call.
		LateUpdate();
	}
	
	//初始化提出速度加快时长
	private void CalculateParameter(float timeSpan, GameObject go, Vector3 aimPos) {
		// The speeds cover the gap in timeSpan seconds. From (0, 5, 20) to the start point (6, 7,
		// 24) over 1 second, they are 6, 2 and 4 units a second.
		MoveXSpeed = (aimPos.x-go.transform.position.x)/timeSpan;
		MoveYSpeed = (aimPos.y-go.transform.position.y)/timeSpan;
		MoveZSpeed = (aimPos.z-go.transform.position.z)/timeSpan;
	}
	
	public void Shake(float time) {
		ShakeTime = time;
	}
	
	//MoveToAim
	private bool MoveToAim(GameObject go, Vector3 aimPos) {
		Vector3 gamepos = go.transform.position;
		// Each axis moves only while it is below the aim value, so an axis already at or past it
		// counts as done. Arrival needs all three axes at or above the aim, and then raises
		// event_MoveToStartAim.
		if ( gamepos.x < aimPos.x ) {
			gamepos.x += Time.deltaTime*MoveXSpeed;
			if ( gamepos.x >= aimPos.x ) {
				gamepos.x = aimPos.x;
			}
			go.transform.position = gamepos;
		}
		if ( gamepos.y < aimPos.y ) {
			gamepos.y += Time.deltaTime*MoveYSpeed;
			if ( gamepos.y >= aimPos.y ) {
				gamepos.y = aimPos.y;
			}
			go.transform.position = gamepos;
		}
		if ( gamepos.z < aimPos.z ) {
			gamepos.z += Time.deltaTime*MoveZSpeed;
			if ( gamepos.z >= aimPos.z ) {
				gamepos.z = aimPos.z;
			}
			go.transform.position = gamepos;
		}
		
		if ( gamepos.x >= aimPos.x && gamepos.y >= aimPos.y && gamepos.z >= aimPos.z ) {
			//EventHandle
			if ( event_MoveToStartAim != null ) {//StartAim 位置触发返回
				event_MoveToStartAim();
			}
			return true;
		}
		return false;
	}
}
