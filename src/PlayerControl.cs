/*
 * Drives the runner character each frame. It reads swipes from the Gesture singleton and sideways
 * input from the keyboard axis or the tilt sensor, turns them into jumps, slides, 90-degree turns
 * and side steps, and feeds a forward move direction and a jump flag into the CharacterMotor.
 * CurrentAnim tracks the animation state, and a slide shrinks the CharacterController until run
 * resumes. A swipe that cannot act yet is cached in PreviousDir with a countdown and retried on
 * later frames. After a turn, a target coordinate is eased toward and the motor velocity is moved
 * onto the new axis.
 */
using UnityEngine;
public class PlayerControl : MonoBehaviour
{
	public Camera LookAtPlayerCamera,TransformCamera;
	public GameObject Model;
	public PlayerFloorLight Dust;
	public GameObject DustPostion;
	public SystemControl SystemControlCmp;
	/// <summary>
	/// Largest sideways offset from Player.TurnPosition that doLeftRightMove allows while
	/// limitcount is not positive.
	/// </summary>
	public float LeftRightMoveLimit = 1.2f;
	private CharacterMotor pMotor;
	private Gesture pGesture;
	public float SideSpeed = 15f;
	public float vSpeed = 1f;
	private Vector3 pCurrentRotation;
	public bool bJump;
	public Player Player;
	public bool AutoMoveLeft,AutoMoveRight;
	public MusicManager MusicMangerIns;
	private bool bBeginGesture;
	private AnimationState CurrentAnim;
	private Vector3 ModelScaleBak;
	private CharacterController pCollierCtrl;
	private float ScaleDxOnJump = 0.1f,CurrentScaleDxOnJump=0.1f;
	/// <summary>
	/// Seconds a cached swipe stays retryable: 0.4 for left and right turns, 2.5 for jump and
	/// slide.
	/// </summary>
	private float PreviousDirTimeConstDir = 0.4f;
	private float PreviousDirTimeConstJump = 2.5f;
	/// <summary>
	/// JumpIntervel is reset to this on landing and starts at 0.1; doDirAction allows a jump only
	/// once it has counted down to zero or below.
	/// </summary>
	private float JumpIntervelConst = 0.001f;
	/// <summary>
	/// Swipe that could not be acted on yet; None when nothing is cached.
	/// </summary>
	private SlideDirction PreviousDir;
	private float PreviousDirTime,JumpIntervel = 0.1f;
	/// <summary>
	/// Units per second at which UpdateTurnDxDz slides toward a target; DoMoveToCenter lowers it to
	/// 3, and reaching a target resets it to 10.
	/// </summary>
	private float TurnMultiple = 10f;
	private bool MoveToCenter;
	/// <summary>
	/// Raised after each performed left or right turn, with the new position and Player.createTurn.
	/// </summary>
	public delegate void delegate_ChangeDirection(SlideDirction dir,Vector3 pos,bool createTurn);
	public event delegate_ChangeDirection Event_ChangeDirection;

	/// <summary>
	/// Running collider shape, captured in Start; the Tang set below is the smaller slide shape.
	/// </summary>
	private float pCollier_Normal_Height;
	private float pCollier_Normal_Radius;
	private float pCollier_Normal_CenterY;
	private float pCollier_Tang_Height;
	private float pCollier_Tang_Radius;
	private float pCollier_Tang_CenterY;
	SmartCamera smartCamera;
	public AudioSource[] AudioSources;
	/// <summary>
	/// Target world x or z to slide to after a turn; float.MinValue means there is no target on
	/// that axis.
	/// </summary>
	public float TurnXAim,TurnZAim;
	/// <summary>
	/// While positive, the sideways clamp is widened to 100; doLeftRightMove decrements it once per
	/// frame.
	/// </summary>
	int limitcount = 0;
	MapUpdate mapIns;
	/// <summary>
	/// Caches the collider size before a slide can shrink it, sets clip speeds, subscribes to the
	/// Player's fall event and clears both turn targets.
	/// </summary>
	void Start () {
	
		pCollierCtrl = GetComponent<CharacterController>();
		pCollier_Normal_Height = pCollierCtrl.height;
		pCollier_Normal_Radius = pCollierCtrl.radius;
		pCollier_Normal_CenterY = pCollierCtrl.center.y;
		pCollier_Tang_Height = 0.5f;
		pCollier_Tang_Radius = 0.5f;
		pCollier_Tang_CenterY = 0;
		pMotor = GetComponent<CharacterMotor>();
		pGesture = Gesture.GetInstance();
		bBeginGesture = false;
		pCurrentRotation = transform.localEulerAngles;
		CurrentAnim = Model.animation["run"];
		Model.animation.Play("run");
		Model.animation["jump"].speed = 0.86f;
		Model.animation["tang"].speed = 0.8f;
		Model.animation["fall"].speed = 1.5f;
		ModelScaleBak = Model.transform.localScale;
		this.Player = this.transform.gameObject.GetComponent("Player") as Player;
		this.Player.Event_FallDown += fallDown;
		smartCamera = LookAtPlayerCamera.GetComponent("SmartCamera") as SmartCamera;
		TurnXAim = float.MinValue;
		TurnZAim = float.MinValue;
	}
	/// <summary>
	/// Handler for Player.Event_FallDown; Update switches back to run once the fall clip stops
	/// playing.
	/// </summary>
	void fallDown(){
		Model.animation.Play("fall");
		SystemControlCmp.DoShake(1.0f);
	}
	// Update is called once per frame
	void Update () {
		// In these states the motor gets no input and the model animation is stopped, so nothing
		// below runs.
		if(SystemControlCmp.CurrentState==GameState.Waiting||
           SystemControlCmp.CurrentState==GameState.Pause||
           SystemControlCmp.CurrentState==GameState.QueryRevive||
           SystemControlCmp.CurrentState==GameState.ActivateGame ||
		   SystemControlCmp.CurrentState == GameState.QueryBuyDrag){
			pMotor.inputMoveDirection = Vector3.zero;
			pMotor.inputJump =false;
			Model.animation.Stop();
			return;
		}else if(SystemControlCmp.CurrentState==GameState.GameFail){
			// Deactivating the player object also stops further Update calls.
			gameObject.active = false;
			return;
		}

		// Recomputed every frame: it stays true while the jump clip plays and is set by
		// doDirAction on a new jump.
		bJump = false;	
		if( SystemControlCmp.CurrentState == GameState.Normal ){
			if( JumpIntervel > 0 ){
				JumpIntervel -= Time.deltaTime;
			}
			// Once the slide clip ends, return to run and restore the collider size captured in
			// Start.
			if( CurrentAnim.name == "tang" ){
				if( !Model.animation.isPlaying  ){
					Model.animation.Play("run");
					CurrentAnim = Model.animation["run"];
					Vector3 pos = pCollierCtrl.center;
					pos.y = pCollier_Normal_CenterY;
					pCollierCtrl.center = pos;
					pCollierCtrl.height = pCollier_Normal_Height;
					pCollierCtrl.radius = pCollier_Normal_Radius;
				}
			}
			else if( CurrentAnim.name == "fall" ){
				if( !Model.animation.isPlaying  ){
					Model.animation.Play("run");
					CurrentAnim = Model.animation["run"];
				}
			}
			else if( CurrentAnim.name == "jump" ){
				// Landing is accepted only after the jump clip has finished and the motor reports
				// grounded; then dust plays, the model scale is restored and the short jump
				// cooldown starts.
				if( !Model.animation.isPlaying  ){
					if( pMotor.grounded ){
						Dust.gameObject.active = true;
						Dust.Play();
						Model.animation.Play("run");
						CurrentAnim = Model.animation["run"];
						Model.transform.localScale = ModelScaleBak ;
						JumpIntervel = JumpIntervelConst;
					}
				}else{
					// Keeps inputJump true for the motor while the jump clip is still playing.
					bJump = true;
				}
			}
			else if( pMotor.grounded ){
				// In any other grounded state, force the run clip.
				if( !Model.animation.isPlaying ){
					Model.animation.Play("run");
					CurrentAnim = Model.animation["run"];
				}else if( CurrentAnim.name != "run" ){
					Model.animation.Play("run");
					CurrentAnim = Model.animation["run"];
				}
			}

			if( CurrentAnim.name  == "run" ){
				MusicMangerIns.PlayRun();
			}
			if( SystemControlCmp.CurrentState == GameState.Normal ){
				doDirAction();
			}
			// This runs after doDirAction, so a target set by a turn this frame starts moving
			// immediately.
			UpdateTurnDxDz();
		}
		Vector3 dir = Vector3.zero;

		if( SystemControlCmp.CurrentState == GameState.Pause || SystemControlCmp.CurrentState == GameState.Waiting || SystemControlCmp.CurrentState == GameState.QueryRevive ){
			dir = Vector3.zero;
		}else{
			// Forward in local space; the rotation below turns it onto the current running axis.
			dir = new Vector3(0,	0, vSpeed );
		}
		// Normalized input so we don't move faster diagonally.
		if (dir != Vector3.zero) {
			// Length is clamped to 1 and then squared. For example, vSpeed 0.5 gives a forward
			// input of 0.25, and any vSpeed of 1 or more gives 1.
			float dirLength = dir.magnitude;
			dir /= dirLength;
			dirLength = Mathf.Min(1, dirLength);
			dirLength = dirLength * dirLength;
			dir = dir * dirLength;
		}
		// Rotating by the player's rotation makes the local forward input follow each 90-degree
		// turn.
		pMotor.inputMoveDirection = transform.rotation * dir;
		pMotor.inputJump = bJump;


		// While a cached swipe's time remains, doDirAction retries it each frame. When a cached
		// left or right expires, it turns into a continuous auto side step in LateUpdate; a cached
		// up or down is simply dropped.
		if( PreviousDirTime > 0 ){
			PreviousDirTime -= Time.deltaTime;
			if( PreviousDirTime <= 0 ){
				if( PreviousDir == SlideDirction.Left ){
					AutoMoveLeft = true;
				}else if( PreviousDir == SlideDirction.Right ){
					AutoMoveRight = true;
				}
				PreviousDir = SlideDirction.None;
			}
			doDirAction();
		}
		doLeftRightMove();
	}
	/// <summary>
	/// Moves sideways from the Horizontal axis on desktop or from negated accelerometer y
	/// elsewhere, then clamps the offset from Player.TurnPosition on the axis across the running
	/// direction.
	/// </summary>
	void doLeftRightMove(){
		if(SystemControlCmp.CurrentState!=GameState.Normal){
			return;
		}
		float LeftRightAlpha = 0;

		if( Application.platform == RuntimePlatform.WindowsEditor ||  Application.platform == RuntimePlatform.WindowsPlayer ||
		   	Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer){
			LeftRightAlpha = Input.GetAxis("Horizontal");
		}else{
			LeftRightAlpha = -Input.acceleration.y;
		}
		// Values within ±0.005 are ignored; both branches use the same signed formula. Example:
		// alpha 0.5, SideSpeed 15 and a 1/60 s frame move the player 0.125 units to its right.
		if( LeftRightAlpha > 0.005f ){
			Vector3 pos = -transform.TransformDirection(Vector3.left) *  Time.deltaTime * LeftRightAlpha * SideSpeed;
			transform.position = transform.position + pos;
		}else if( LeftRightAlpha < -0.005f ){
			Vector3 pos = -transform.TransformDirection(Vector3.left) *  Time.deltaTime * LeftRightAlpha * SideSpeed;
			transform.position = transform.position + pos;
		}
		

		// No clamp while an auto side step is active. When grounded above y 0.85, limitcount is
		// set to 100, so the limit stays 100 for about 100 frames before falling back to
		// LeftRightMoveLimit.
		if( !AutoMoveLeft && !AutoMoveRight){
			limitcount--;
			float LeftRightMoveLimitTemp = 0;
			if(pMotor.IsGrounded()){
				if( transform.position.y > 0.85f ){
					limitcount = 100;
				}			
			}
			if( limitcount > 0 ){
				LeftRightMoveLimitTemp = 100;
			}else{
				LeftRightMoveLimitTemp = LeftRightMoveLimit;
			}
			Vector3 Pos = transform.position;
			// Only the side the input pushes toward is clamped, and only when the facing matches a
			// world axis exactly. Example: facing +z with TurnPosition.x 3 and limit 1.2, an x
			// below 1.8 is set to 1.8.
			if( LeftRightAlpha < 0 ){
				Vector3 dir = transform.TransformDirection(Vector3.forward);
				if(dir == Vector3.forward){
				if( transform.position.x < Player.TurnPosition.x - LeftRightMoveLimitTemp){
						Pos.x = Player.TurnPosition.x - LeftRightMoveLimitTemp;
						transform.position = Pos;
					}
				}else if(dir == Vector3.back){
					if( transform.position.x > Player.TurnPosition.x + LeftRightMoveLimitTemp ){
						Pos.x = Player.TurnPosition.x  + LeftRightMoveLimitTemp;
						transform.position = Pos;
					}
				}else if(dir == Vector3.left){
					if( transform.position.z < Player.TurnPosition.z - LeftRightMoveLimitTemp){
						Pos.z = Player.TurnPosition.z - LeftRightMoveLimitTemp;
						transform.position = Pos;
					}
				}else if(dir == Vector3.right){
					if( transform.position.z > Player.TurnPosition.z + LeftRightMoveLimitTemp ){
						Pos.z = Player.TurnPosition.z  + LeftRightMoveLimitTemp;
						transform.position = Pos;
					}
				}				
			}else if( LeftRightAlpha > 0 ){
				// Mirror of the case above, for rightward input.
				Vector3 dir = transform.TransformDirection(Vector3.forward);
				if(dir == Vector3.forward){
					if( transform.position.x > Player.TurnPosition.x + LeftRightMoveLimitTemp ){
						Pos.x = Player.TurnPosition.x + LeftRightMoveLimitTemp;
						transform.position = Pos;
					}
				}else if(dir == Vector3.back){
					if( transform.position.x < Player.TurnPosition.x - LeftRightMoveLimitTemp ){
						Pos.x = Player.TurnPosition.x  - LeftRightMoveLimitTemp;
						transform.position = Pos;
					}
				}else if(dir == Vector3.left){
					if( transform.position.z >  Player.TurnPosition.z + LeftRightMoveLimitTemp ){
						Pos.z =  Player.TurnPosition.z + LeftRightMoveLimitTemp;
						transform.position = Pos;
					}
				}else if(dir == Vector3.right){
					if( transform.position.z < Player.TurnPosition.z - LeftRightMoveLimitTemp ){
						Pos.z = Player.TurnPosition.z  - LeftRightMoveLimitTemp;
						transform.position = Pos;
					}
				}		
			}
		}
	}
	/// <summary>
	/// Takes this frame's swipe, or else the cached one, and performs it. A fresh swipe clears the
	/// cache first, so it replaces an older one. An action that cannot run now is cached with a
	/// timeout, but a retried cached swipe is never cached again, so its first countdown keeps
	/// running.
	/// </summary>
	void doDirAction(){
		if(SystemControlCmp.CurrentState!=GameState.Normal){
			return;
		}
		bool fromArray = false;
		SlideDirction result = pGesture.GetRestult();
		if( result != SlideDirction.None ){
			ClearPreviousCachedDirction();
		}
		if( PreviousDir != SlideDirction.None && result == SlideDirction.None ){
			result =  PreviousDir;
			fromArray = true;
		}
		// When turning is allowed, a left or right swipe is dropped if the map has no road on that
		// side; a null MapUpdate lets it through.
		if( Player.enableDirection)
		{
			if( result == SlideDirction.Left ){
				MapUpdate mapIns = GetMapUpdate();
				if(  mapIns != null && mapIns.go_NexeLeftRoad == null ){
					result = SlideDirction.None;
				}
			}else if( result == SlideDirction.Right ){
				MapUpdate mapIns = GetMapUpdate();
				if( mapIns != null && mapIns.go_NextRightRoad == null ){
					result = SlideDirction.None;
				}
			}
		}
		if( result != SlideDirction.None ){
			if( result == SlideDirction.Up )
			{
				// A jump needs ground, no jump in progress and a finished cooldown; jumping out of
				// a slide restores the full collider first.
				if( pMotor.grounded  && CurrentAnim.name != "jump" && JumpIntervel <= 0 ){
					if( CurrentAnim.name == "tang" ){
						Vector3 pos = pCollierCtrl.center;
						pos.y = pCollier_Normal_CenterY;
						pCollierCtrl.center = pos;
						pCollierCtrl.height = pCollier_Normal_Height;
						pCollierCtrl.radius = pCollier_Normal_Radius;
					}
					bJump = true;
					Model.animation.Play("jump");
					CurrentAnim = Model.animation["jump"];
					MusicMangerIns.PlayJump();
					ClearPreviousCachedDirction();
				}else if(!fromArray){
					PreviousDir = SlideDirction.Up;
					PreviousDirTime = PreviousDirTimeConstJump;
				}
			}
			else if( result == SlideDirction.Down ){
				// A slide needs ground and no slide or jump in progress; the Tang collider stays
				// until Update sees the slide clip end.
				if( pMotor.grounded && CurrentAnim.name != "tang" && CurrentAnim.name != "jump"){
					Model.animation.Play("tang");
					CurrentAnim = Model.animation["tang"];
					Vector3 pos = pCollierCtrl.center;
					pos.y = pCollier_Tang_CenterY;
					pCollierCtrl.center = pos;
					pCollierCtrl.height = pCollier_Tang_Height;
					pCollierCtrl.radius = pCollier_Tang_Radius;
					MusicMangerIns.PlaySlide();
					ClearPreviousCachedDirction();
				}else if(!fromArray){
					PreviousDir = SlideDirction.Down;
					PreviousDirTime = PreviousDirTimeConstJump;
				}
			}
			else if( result == SlideDirction.Left){
				// The camera look-at fires on each left swipe, even when the turn is cached
				// instead of performed.
				smartCamera.DoLookAt();
				if( Player.enableDirection){
					// The target is computed before rotating, because GetTurnDxDzAim reads the old
					// facing.
					GetTurnDxDzAim(SlideDirction.Left);
					pCurrentRotation.y -= 90;
					transform.localEulerAngles = pCurrentRotation;
					ClearPreviousCachedDirction();
					if(Event_ChangeDirection!=null){
						Event_ChangeDirection(SlideDirction.Left,transform.position,Player.createTurn);
					}
					// Velocity is swapped after rotating, because ExchangeSpeed reads the new
					// facing.
					ExchangeSpeed();
				}else if(!fromArray){
					PreviousDir = SlideDirction.Left;
					PreviousDirTime = PreviousDirTimeConstDir;
				}
			}
			else if( result == SlideDirction.Right )
			{
				smartCamera.DoLookAt();
				if(Player.enableDirection){
					GetTurnDxDzAim(SlideDirction.Right);
					pCurrentRotation.y += 90;
					transform.localEulerAngles = pCurrentRotation;		
					ClearPreviousCachedDirction();
					if(Event_ChangeDirection!=null){
						Event_ChangeDirection(SlideDirction.Right,transform.position,Player.createTurn);
					}
					ExchangeSpeed();
				}else if(!fromArray){
					PreviousDir = SlideDirction.Right;
					PreviousDirTime = PreviousDirTimeConstDir;
				}
			}
		}
	}
	/// <summary>
	/// Caches MapUpdate.Instance, and asks for it again on each call while it is null.
	/// </summary>
	MapUpdate GetMapUpdate(){
		if( mapIns == null ){
			mapIns = MapUpdate.Instance;
		}
		return mapIns;
	}
	/// <summary>
	/// Sets the slide target that turns the sideways offset from Player.TurnPosition before the
	/// turn into an offset along the new road. Example: facing +z at x 4 with TurnPosition (3, 0,
	/// 10), a left turn gives TurnZAim 10 + 4 − 3 = 11 and a right turn gives 9.
	/// </summary>
	void GetTurnDxDzAim(SlideDirction turndir){
		if(SystemControlCmp.CurrentState == GameState.Pause || SystemControlCmp.CurrentState == GameState.QueryRevive ){
			return;
		}
		// Both targets are cleared first, so only the axis that matches the heading gets a target.
		TurnXAim = float.MinValue;
		TurnZAim = float.MinValue;
		Vector3 dir = transform.TransformDirection(Vector3.forward);
		if(dir == Vector3.forward){
			if( turndir == SlideDirction.Left ){
				TurnZAim = Player.TurnPosition.z + transform.position.x - Player.TurnPosition.x;
			}else if(turndir == SlideDirction.Right){
				TurnZAim = Player.TurnPosition.z - (transform.position.x - Player.TurnPosition.x);
			}
		}else if(dir == Vector3.back){
			if( turndir == SlideDirction.Left ){
				TurnZAim = Player.TurnPosition.z + transform.position.x - Player.TurnPosition.x;
			}else if(turndir == SlideDirction.Right){
				TurnZAim = Player.TurnPosition.z - (transform.position.x - Player.TurnPosition.x);
			}
		}else if(dir == Vector3.left){
			if( turndir == SlideDirction.Left ){
				TurnXAim = Player.TurnPosition.x - (transform.position.z - Player.TurnPosition.z);
			}else if(turndir == SlideDirction.Right){
				TurnXAim = Player.TurnPosition.x + (transform.position.z - Player.TurnPosition.z);
			}
		}else if(dir == Vector3.right){
			if( turndir == SlideDirction.Left ){
				TurnXAim = Player.TurnPosition.x - (transform.position.z - Player.TurnPosition.z);
			}else if(turndir == SlideDirction.Right){
				TurnXAim = Player.TurnPosition.x + (transform.position.z - Player.TurnPosition.z);
			}
		}
	}
	/// <summary>
	/// Moves toward each pending target at TurnMultiple units per second, then snaps to it and
	/// clears it once it is reached or passed. Example: from x 4 to a target of 3 at speed 10, 1/60
	/// s frames take about six frames.
	/// </summary>
	void UpdateTurnDxDz(){
		if(SystemControlCmp.CurrentState == GameState.Pause || SystemControlCmp.CurrentState == GameState.QueryRevive ){
			return;
		}
		
		if( TurnXAim != float.MinValue ){
			Vector3 pos = transform.position;
			if(pos.x > TurnXAim){
				pos.x -= Time.deltaTime * TurnMultiple;
				if( pos.x <= TurnXAim ){
					pos.x = TurnXAim;
					TurnXAim = float.MinValue;
					TurnMultiple = 10f;
				}
				transform.position = pos;
			}else if(pos.x < TurnXAim){
				pos.x += Time.deltaTime * TurnMultiple;
				if( pos.x >= TurnXAim ){
					pos.x = TurnXAim;
					TurnXAim = float.MinValue;
					TurnMultiple = 10f;
				}
				transform.position = pos;
			}
		}
		
		if( TurnZAim != float.MinValue ){
			Vector3 pos = transform.position;
			if(pos.z > TurnZAim){
				pos.z -= Time.deltaTime * TurnMultiple;
				if( pos.z <= TurnZAim ){
					pos.z = TurnZAim;
					TurnZAim = float.MinValue;
					TurnMultiple = 10f;
				}
				transform.position = pos;
			}else if(pos.z < TurnZAim){
				pos.z += Time.deltaTime * TurnMultiple;
				if( pos.z >= TurnZAim ){
					pos.z = TurnZAim;
					TurnZAim = float.MinValue;
					TurnMultiple = 10f;
				}
				transform.position = pos;
			}
		}
	}
	/// <summary>
	/// Runs after Update's movement for the frame.
	/// </summary>
	void LateUpdate(){
		DoAutoMoveLeftRight();
	}
	/// <summary>
	/// Left wins when both flags are set; the step is 5 units per second along the local axis.
	/// </summary>
	void DoAutoMoveLeftRight()
	{
		if( AutoMoveLeft ){
			Vector3 pos = transform.TransformDirection(Vector3.left) * Time.deltaTime * 5;
			transform.position = transform.position + pos;
		}else if( AutoMoveRight ){
			Vector3 pos = transform.TransformDirection(Vector3.right) * Time.deltaTime * 5;
			transform.position = transform.position + pos;
		}
	}
	/// <summary>
	/// Moves the size of the horizontal speed from the old axis onto the new facing, with the new
	/// direction's sign, and zeroes the old axis; vertical speed is kept. Example: (−8, y, 0) after
	/// turning to face +z becomes (0, y, 8).
	/// </summary>
	void ExchangeSpeed(){
		if(SystemControlCmp.CurrentState!=GameState.Normal&&SystemControlCmp.CurrentState!=GameState.PrepareRun){
			return;
		}
		Vector3 dirNew = Player.transform.TransformDirection(Vector3.forward);
		Vector3 velocity =  pMotor.movement.velocity;
		Vector3 oldVelocity = pMotor.movement.velocity;
		if( dirNew == Vector3.forward ){
			velocity.z = Mathf.Abs(oldVelocity.x);
			velocity.x = 0;
		}else if( dirNew == Vector3.back ){
			velocity.z = -Mathf.Abs(oldVelocity.x);
			velocity.x = 0;
		}else if( dirNew == Vector3.right ){
			velocity.x = Mathf.Abs(oldVelocity.z);
			velocity.z = 0;
		}else if( dirNew == Vector3.left ){
			velocity.x = -Mathf.Abs(oldVelocity.z);
			velocity.z = 0;
		}
		 pMotor.movement.velocity = velocity;
	}
	/// <summary>
	/// Resets turn, side step, jump and cache state for a new run, and rereads the rotation so
	/// later turns add 90 degrees to it.
	/// </summary>
	public void Restart(){
		limitcount =0;
		pCurrentRotation = this.transform.localEulerAngles;
		AutoMoveLeft = false;
		AutoMoveRight = false;
		bJump = false;
		Model.animation.Play("run");
		TurnXAim = float.MinValue;
		TurnZAim = float.MinValue;
		ClearPreviousCachedDirction();
	}
	/// <summary>
	/// Also cleans the Gesture result, so the same swipe is not read again.
	/// </summary>
	void ClearPreviousCachedDirction(){
		PreviousDir = SlideDirction.None;
		PreviousDirTime = 0;
		pGesture.Clean();
	}
	/// <summary>
	/// Sets a slow target (3 units per second) half a unit from Player.TurnPosition, on the
	/// player's current side of the axis across the running direction. Example: facing ±z at x 5
	/// with TurnPosition.x 3, the target is x 3.5.
	/// </summary>
	public void DoMoveToCenter(){
		if(SystemControlCmp.CurrentState == GameState.Pause || SystemControlCmp.CurrentState == GameState.QueryRevive ){
			return;
		}
		Vector3 dir = transform.TransformDirection(Vector3.forward);
		TurnMultiple = 3f;
		if(dir == Vector3.forward || dir == Vector3.back){
			if( Player.TurnPosition.x  > transform.position.x){
				TurnXAim = Player.TurnPosition.x  - 0.5f;
			}else{
				TurnXAim = Player.TurnPosition.x + 0.5f;
			}
			TurnZAim = float.MinValue;
		}else{
			TurnXAim = float.MinValue;
			if( Player.TurnPosition.z > transform.position.z ){
				TurnZAim = Player.TurnPosition.z - 0.5f;
			}else{
				TurnZAim = Player.TurnPosition.z + 0.5f;
			}
		}
	}
	/// <summary>
	/// Returns an empty string until Start has assigned CurrentAnim.
	/// </summary>
	public string GetCurrentAnimName(){
		if(CurrentAnim==null){
			return string.Empty;
		}
		return CurrentAnim.name;
	}
}
