/*
 * Drives the runner's per-frame game logic on top of the CharacterMotor and PlayerControl on the
 * same object. Update raises the motor's maximum forward speed as the distance reported by
 * MapManager crosses the thresholds in DifficultyMeters, counts down the CiTie timer, and asks
 * SystemControl for a revive prompt when the height leaves the allowed band. OnTriggerEnter acts
 * on the tag of each trigger entered: it adds gold to the run count, the stored total and
 * Statistics, sets turn flags, or records a fail type before calling QuereRevive. Start must run
 * before Restart, CheckMaxForwardSpeed or ClearState, because they use the components and start
 * speed it caches.
 */
using UnityEngine;

//船体状态
public enum ShipStatus
{
    HighSpeed,
    MiddleSpeed,
    LowSpeed
}

public class Player : MonoBehaviour 
{
    /// <summary>
    /// Raised when a SMALLBARRIER or a stone bridge barrier is hit. Both call sites check for null
    /// first, since it may have no subscribers.
    /// </summary>
    public event delegate_FallDown Event_FallDown;

	/// <summary>
	/// True while a CiTie pickup is in effect. OnTriggerEnter sets it; Update clears it when
	/// CiTieTime runs out, and Restart clears it too. Being static, it is shared by every Player
	/// and readable from any code.
	/// </summary>
	public static bool CiTieAction = false;
    /// <summary>
    /// Seconds left on the current CiTie effect. It is set from the pickup's whole-second value and
    /// reduced by Time.deltaTime in Update.
    /// </summary>
    public static float CiTieTime;
    public static float CiTieDis;
    public static int CiTieMultiple;
	
	public Beginner BeginnerIns;
	
    /// <summary>
    /// If left at zero in the inspector, Start fills it with the spawn transform, so a configured
    /// spawn of exactly zero counts as unset. Restart teleports back here.
    /// </summary>
    public Vector3 StartPosition = Vector3.zero;
    public Vector3 StartAngle = Vector3.zero;

    public SystemControl SystemControlCmp;   
    public GameObject CiTieAnim;
    public MusicManager MusicManagerIns;

    CharacterMotor pMotor;
    int CoinCount = 0;
    PlayerControl playerControl;
    /// <summary>
    /// Set by both DIRECTION and SMALLDIRECTION triggers, and also set to true when entering them.
    /// Only leaving a DIRECTION trigger, or Restart, turns it off.
    /// </summary>
    public bool enableDirection = false;//勾选强制转弯

    /// <summary>
    /// True only for a DIRECTION trigger; a SMALLDIRECTION trigger sets it to false. TurnPosition
    /// holds the position of the last such trigger.
    /// </summary>
    public bool createTurn = false;
    public Vector3 TurnPosition = Vector3.zero;

    public Camera MainCamera;
    public Camera ForeCamera;

    public GameObject BaoXiangGoldAnim;

    public GameObject StatisticsGameObject;

    Statistics StatisticsIns;

    public AimFollowPlayer AimFollowPlayerIns;

    void Start()
    {
        CoinCount = 0;
        pMotor = GetComponent<CharacterMotor>();
        playerControl = GetComponent<PlayerControl>();

        if (StatisticsGameObject != null)
        {
            StatisticsIns = StatisticsGameObject.GetComponent<Statistics>();
        }

        // Both difficulty arrays must be non-empty and index-aligned. For example, four entries in
        // DifficultyMeters give levels 0 to 3.
        DifficultyMaxLevel = DifficultyMeters.Length - 1;
        TurnPosition = Vector3.zero;

        StartSpeed = DifficultySpeeds[0];
        StartAnimSpeed = 1.5f;

        if (StartPosition == Vector3.zero)
        {
            StartPosition = transform.position;
            StartAngle = transform.eulerAngles;
        }
    }

    /// <summary>
    /// Returns the run to its starting state: level 0, no turn or CiTie flags, motor state cleared,
    /// and the transform back at the start pose.
    /// </summary>
    public void Restart()
    {
        CoinCount = 0;
        TurnPosition = Vector3.zero;
        DifficultyCurrentLevel = 0;
        ClearState();
        enableDirection = false;
        createTurn = false;
        pBeginGesture = false;
		CiTieAction = false;
        transform.position = StartPosition;
        transform.eulerAngles = StartAngle;
        playerControl.Restart();
    }
    bool pBeginGesture = false;
    public MapUpdate MapManager;
    public float[] DifficultySpeeds;
    public int[] DifficultyMeters;

    public int DifficultyCurrentLevel = 0;
    int DifficultyMaxLevel = 0;

    /// <summary>
    /// Advances at most one level per call. DifficultyMeters[i] is the distance at which level i
    /// starts, and DifficultySpeeds[i] is that level's forward speed, so DifficultySpeeds must be
    /// at least as long as DifficultyMeters.
    /// </summary>
    void CheckMaxForwardSpeed()
    {
        int cm = MapManager.GetCurrentMetersRun();
        if (DifficultyCurrentLevel < DifficultyMaxLevel)
        {
            if (cm >= DifficultyMeters[DifficultyCurrentLevel+1]) 
            {
                DifficultyCurrentLevel++;
                pMotor.movement.maxForwardSpeed = DifficultySpeeds[DifficultyCurrentLevel];

                //follow speed
                float newAnimSpeed = StartAnimSpeed + ((pMotor.movement.maxForwardSpeed - StartSpeed) / StartSpeed) * 2.0f;
                if (newAnimSpeed > 3.0f)
                {
                    newAnimSpeed = 3.0f;
                }

                // Only ever raises the clip speed here, so a higher speed set elsewhere is kept.
                if (playerControl.Model.animation["run"].speed < newAnimSpeed)
                {
                    playerControl.Model.animation["run"].speed = newAnimSpeed;
                }
                
            }

        }
        // Checks the GameObject, not StatisticsIns, so a Statistics component is expected on it.
        if (StatisticsGameObject != null)
        {
            StatisticsIns.CurrentMeter = cm;
        }

    }
	
    float StartSpeed;
    float StartAnimSpeed;
    void Update()
    {
        // Pause and QueryRevive freeze everything below, including the CiTie countdown and the
        // height check.
        if (SystemControlCmp.CurrentState == GameState.Pause || SystemControlCmp.CurrentState == GameState.QueryRevive)
        {
            return;
        }
		
        // Distance-based difficulty advances only in Normal, while the CiTie timer keeps running
        // in any other unfrozen state.
        if (SystemControlCmp.CurrentState == GameState.Normal)
        {
            CheckMaxForwardSpeed();
        }


		if (CiTieAction)
        {
            CiTieTime -= Time.deltaTime;
            if (CiTieTime <= 0.0f)
            {
                CiTieAction = false;
                CiTieAnim.SetActiveRecursively(false);
            }
        }

        //游戏结束
        if (transform.position.y < -4 || transform.position.y > 9.5f)
        {
            // QueryRevive has already returned above, so this mainly stops repeated prompts every
            // frame during QueryBuyDrag.
            if (SystemControlCmp.CurrentState != GameState.QueryRevive && SystemControlCmp.CurrentState != GameState.QueryBuyDrag) {
                MusicManagerIns.PlayFallInWater();
                SystemControlCmp.QuereRevive();
                Debug.Log("MusicManagerIns.PlayFallInWater");
            }
        }

    }

    /// <summary>
    /// Compares the tag as a string in one else-if chain, so only the first matching branch acts.
    /// Tags that match nothing are ignored. Frozen states skip all of it.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (SystemControlCmp.CurrentState == GameState.Pause || SystemControlCmp.CurrentState == GameState.QueryRevive)
        {
            return;
        }

        if (other.gameObject.tag == "COIN")
        {
            Coin cp = other.gameObject.GetComponent<Coin>();
            // The run count adds the Coin's own value, but the score rises by a flat 200 per
            // pickup, whatever that value is.
            CoinCount = CoinCount + cp.CoinCount;

            DataManager.GetInstance().AddToTatalGoldCount(cp.CoinCount);

            if (StatisticsGameObject != null)
            {
                StatisticsIns.CurrentGoldCount = CoinCount;
                StatisticsIns.CurrentScore += 200;
            }

            MusicManagerIns.PlayGold();
        }
        else if (other.gameObject.tag == "SUCCESS")
        {

        }
        else if (other.gameObject.tag == "CATCHER")
        {
            SystemControlCmp.QuereRevive();
        }

        else if (other.gameObject.tag == "DIRECTION")
        {
            TurnPosition = other.gameObject.transform.position;
            enableDirection = true;
            createTurn = true;
        }
        else if (other.gameObject.tag == "WATER")
        {

            // Unlike the GF_ branches below, this also skips QueryBuyDrag.
            if (SystemControlCmp.CurrentState != GameState.QueryRevive && SystemControlCmp.CurrentState != GameState.QueryBuyDrag)
            {
                SystemControlCmp.SetGameFailType(GameFailType.RushToSea);
                MusicManagerIns.PlayFallInWater();
                SystemControlCmp.QuereRevive();
                Debug.Log("Rush Into Water");
            }

        }
        else if (other.gameObject.tag == "GF_SHIQIAOSLIDEROAD")
        {
            // The QueryRevive test repeats the early return, so these fail triggers still fire
            // during QueryBuyDrag.
            if (SystemControlCmp.CurrentState != GameState.QueryRevive)
            {
                SystemControlCmp.SetGameFailType(GameFailType.ShiQiaoSlideToSea);
                SystemControlCmp.QuereRevive();
            }
        }
        else if (other.gameObject.tag == "GF_SHIQIAODUANCEN")
        {
            if (SystemControlCmp.CurrentState != GameState.QueryRevive)
            {
                SystemControlCmp.SetGameFailType(GameFailType.ShiQiaoDuanCen);
                SystemControlCmp.QuereRevive();
            }
        }
        else if (other.gameObject.tag == "GF_SHIQIAOTIAO")
        {
            if (SystemControlCmp.CurrentState != GameState.QueryRevive)
            {
                SystemControlCmp.SetGameFailType(GameFailType.ShiQiaoTiao);
                SystemControlCmp.QuereRevive();
            }
        }
        else if (other.gameObject.tag == "GF_SHIQIAOHUA")
        {
            if (SystemControlCmp.CurrentState != GameState.QueryRevive)
            {
                SystemControlCmp.SetGameFailType(GameFailType.ShiQiaoHua);
                SystemControlCmp.QuereRevive();
            }
        }
        else if (other.gameObject.tag == "GF_MUQIAOBANCHE")
        {
            if (SystemControlCmp.CurrentState != GameState.QueryRevive)
            {
                SystemControlCmp.SetGameFailType(GameFailType.MuQiaoBanChe);
                SystemControlCmp.QuereRevive();
            }
        }
        else if (other.gameObject.tag == "GF_MUQIAODUANCEN")
        {
            if (SystemControlCmp.CurrentState != GameState.QueryRevive)
            {
                SystemControlCmp.SetGameFailType(GameFailType.MuQiaoDuanCen);
                SystemControlCmp.QuereRevive();
            }
        }
        else if (other.gameObject.tag == "GF_MUQIAOSHUICHE")
        {
            if (SystemControlCmp.CurrentState != GameState.QueryRevive)
            {
                SystemControlCmp.SetGameFailType(GameFailType.MuQiaoShuiChe);
                SystemControlCmp.QuereRevive();
            }
        }
        else if (other.gameObject.tag == "GF_SHITAIZHUZI")
        {
            if (SystemControlCmp.CurrentState != GameState.QueryRevive)
            {
                SystemControlCmp.SetGameFailType(GameFailType.ShiTaiZhuZi);
                SystemControlCmp.QuereRevive();
            }
        }
        else if (other.gameObject.tag == "GF_SHITAIDUANCEN")
        {
            if (SystemControlCmp.CurrentState != GameState.QueryRevive)
            {
                SystemControlCmp.SetGameFailType(GameFailType.ShiTaiDuanCen);
                SystemControlCmp.QuereRevive();
            }
        }
        else if (other.gameObject.tag == "SMALLDIRECTION")
        {
            TurnPosition = other.gameObject.transform.position;
            enableDirection = true;
            createTurn = false;
        }
        else if (other.gameObject.tag == "BARRIER")
        {
            SystemControlCmp.QuereRevive();
        }
        else if (other.gameObject.tag == "SMALLBARRIER")
        {
            // A small barrier does not end the run: it shakes the view and raises Event_FallDown.
            SystemControlCmp.DoShake(1.0f);

            if (Event_FallDown != null)
            {
                Event_FallDown();
            }
        }
        else if (other.gameObject.tag == "HIDESTART")
        {
            SystemControlCmp.HideStartScence();
        }

        else if (other.gameObject.tag == "BAOXIANG")
        {
            // A chest gives a flat 1000 score plus its gold. It is then hidden so it cannot
            // trigger again.
            BaoXiang cp = other.gameObject.GetComponent<BaoXiang>();
            int gc = cp.GetGoldCount();
            CoinCount = CoinCount + gc;

            DataManager.GetInstance().AddToTatalGoldCount(gc);

            if (StatisticsGameObject != null)
            {
                StatisticsIns.CurrentGoldCount = CoinCount;
                StatisticsIns.CurrentScore += 1000;
            }

            MusicManagerIns.PlayBaiBaoXiang();
            other.gameObject.SetActiveRecursively(false);

            PlayGoldAnim();
        }

        else if (other.gameObject.tag == "CITIE")
        {
            CiTie cp = other.gameObject.GetComponent<CiTie>();
            int citieTime, citieMultiple;
            // Both values come back as ints, so CiTieTime starts from whole seconds. The range
            // comes from AppConfigs, not from the pickup.
            cp.GetCiTieInfo(out citieTime, out citieMultiple);
            CiTieAction = true;
            CiTieDis = AppConfigs.Store_CiTieValidDistance;
            CiTieTime = citieTime;
            CiTieMultiple = citieMultiple;
            other.gameObject.SetActiveRecursively(false);
            CiTieAnim.SetActiveRecursively(true);
            // Turns on the effect object held by SystemControl and restarts its zoom from the
            // beginning.
            SystemControlCmp.CiTieEffectAnim.active = true;
            CiTieAnim ani = SystemControlCmp.CiTieEffectAnim.GetComponent<CiTieAnim>();
            ani.InitZoom();
        }
        else if (other.gameObject.tag == "SHIQIAOBARRIER_LEFT" || other.gameObject.tag == "SHIQIAOBARRIER_RIGHT")
        {
            // Cancels any lateral auto-move, so the player is pushed back to the centre lane
            // before the fall event is raised.
            playerControl.AutoMoveLeft = false;
            playerControl.AutoMoveRight = false;
            playerControl.DoMoveToCenter();
            if (Event_FallDown != null)
            {
                Event_FallDown();
            }
        }
        else if (other.gameObject.tag == "MUQIAOBARRIER_LEFT" || other.gameObject.tag == "MUQIAOBARRIER_RIGHT")
        {
        }
        else if (other.gameObject.tag == "SHOWFOG")
        {
            SystemControlCmp.ShowFog();
        }
        else if (other.gameObject.tag == "BEGINCALCULATE")
        {
            SystemControlCmp.StartCalculate();
        }
		else if (other.gameObject.tag == "ShowBeginnerTurnRight")
		{
			BeginnerIns.PlayRightAnim();
		}
		else if (other.gameObject.tag == "ShowBeginnerTurnLeft")
		{
			BeginnerIns.PlayLeftAnim();
		}
		else if (other.gameObject.tag == "ShowBeginnerTurnUp")
		{
			BeginnerIns.PlayUpAnim();
		}
		else if (other.gameObject.tag == "ShowBeginnerTurnDown")
		{
			BeginnerIns.PlayDownAnim();
		}
		else if (other.gameObject.tag == "ShowBeginnerTurnGravity")
		{
			BeginnerIns.PlayMobileShake();
		}
		else if (other.gameObject.tag == "ShowBeginnerEnd")
		{
			MusicManagerIns.PlayBeginnerComplete();
			DataManager.GetInstance().BeginnerEnd();
		}

    }

    /// <summary>
    /// Only DIRECTION turns it off on exit, so after a SMALLDIRECTION trigger enableDirection stays
    /// true until the next Restart.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "DIRECTION")
        {
            enableDirection = false;
        }
    }

    void OnCollisionEnter(Collision collision)
    {

    }

    /// <summary>
    /// Lying down is detected by the current animation name "tang", the same name PlayerCatcher
    /// plays for its lie-down pose.
    /// </summary>
    public bool IsLieDown()
    {
        PlayerControl pct = GetPlayerControl();
        string str = pct.GetCurrentAnimName();
        if (str == "tang")
        {
            return true;
        }
        return false;
    }

    public bool IsInAir()
    {
        return !pMotor.IsGrounded();
    }



    /// <summary>
    /// Lazy lookup, so the model helpers work even before Start has cached the component.
    /// </summary>
    private PlayerControl GetPlayerControl()
    {
        if (playerControl == null)
        {
            playerControl = GetComponent<PlayerControl>();
        }
        return playerControl;
    }

    private GameObject GetModel()
    {
        PlayerControl pct = GetPlayerControl();
        return pct.Model;
        
    }

    /// <summary>
    /// PlayerCatcher reads this to size its per-frame step. The lazy lookup lets it be called
    /// before Start.
    /// </summary>
    public float GetMaxSpeed()
    {
        if (pMotor == null)
        {
            pMotor = GetComponent<CharacterMotor>();
        }

        return pMotor.movement.maxForwardSpeed;
    }

    public void SetMaxSpeed(float speed)
    {
        if (pMotor == null)
        {
            pMotor = GetComponent<CharacterMotor>();
        }
         pMotor.movement.maxForwardSpeed = speed;
    }

    /// <summary>
    /// Velocities are set to the unit forward vector rather than zero, and the motor is detached
    /// from any moving platform. It requires Start to have cached both components and CiTieAnim to
    /// be assigned.
    /// </summary>
    public void ClearState()
    {
        playerControl.Restart();
        pMotor.movement.velocity = Vector3.forward;
        pMotor.movement.frameVelocity = Vector3.forward;
        pMotor.movement.hitPoint = Vector3.zero;
        pMotor.movement.lastHitPoint = Vector3.zero;
        pMotor.movingPlatform.activePlatform = null;
        pMotor.movingPlatform.newPlatform = false;
        pMotor.movingPlatform.enabled = false;
        pMotor.inputMoveDirection = Vector3.forward;
        pMotor.grounded = false;
        pMotor.inputJump = false;
        pMotor.sliding.slidingSpeed = 0.0f;
        CiTieAnim.SetActiveRecursively(false);
    }

    public CharacterMotor GetCharacterMotor()
    {
        if (pMotor == null)
        {
            pMotor = GetComponent<CharacterMotor>();
        }

        return pMotor;
    }

    /// <summary>
    /// Spawns the chest gold effect where the player appears on screen. It keeps the depth the
    /// clone's prefab position has in ForeCamera, so the effect lines up with the player under
    /// MainCamera but is drawn by ForeCamera.
    /// </summary>
    public void PlayGoldAnim()
    {
        GameObject goldAnim = Instantiate(BaoXiangGoldAnim) as GameObject;
        
        Vector3 animScreenPos = ForeCamera.WorldToScreenPoint(goldAnim.transform.position);
        Vector3 playerScreenPos = MainCamera.WorldToScreenPoint(this.transform.position);
        playerScreenPos.z = animScreenPos.z;
       
        goldAnim.transform.position = ForeCamera.ScreenToWorldPoint(playerScreenPos);
    }
}
