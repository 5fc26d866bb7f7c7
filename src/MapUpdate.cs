/*
 * Builds an endless road in front of the player out of pooled straights joined by corners or
 * T-junctions, and measures how far the player has run. Start lays the first straight and the
 * first turn. After that, each direction change reported by PlayerControl queues the pieces left
 * behind for release and marks a new turn as pending. The next Update builds that turn at the end
 * of the chosen branch and hangs new straights off its exits. Turn types come from the beginner
 * script, from a short special-usage sequence, or from a random pick that avoids repeating the
 * last one. A per-turn countdown switches between the ShiQiao, MuQiao and ShiTai scene types by
 * inserting transition straights, and distance thresholds move to later difficulty configs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapUpdate : MonoBehaviour {
	/// <summary>
	/// Static handle to this component, assigned in Start.
	/// </summary>
	public static MapUpdate Instance;

	//地图难度设置
	public int[] ScenceDiffcultyMeters;	//每一难度场景的切换距离
	public ScenceCfg[] ScenceDiffcultyCfgs; //场景模板数组，每个数据存储独立的场景
	
	/// <summary>
	/// Start uses whatever index is set in the inspector, while Restart always goes back to 0.
	/// </summary>
	public int ScenceDiffcultyCurrentIndex;//当前处于场景模板数组的哪个位置
	private ScenceCfg CurrentScence;	//当前使用的场景数据
	/// <summary>
	/// When false, queued pieces stay in the scene during play and are released only by Restart.
	/// </summary>
	public bool CleanExpired; //是否删除不可见物体
	/// <summary>
	/// Every pooled corner, T-junction and normal straight is snapped to this height through
	/// SetGameObjectY.
	/// </summary>
	public int defaultY = -5;		//默认的道路的Y坐标高度
	/// <summary>
	/// Used as the turn footprint by CurrentTurnWidth only when the scene type is none of the three
	/// known types.
	/// </summary>
	public int RoadUnitLength;	//道路的单元长度
	/// <summary>
	/// These widths are the turn footprint in every centre offset of the form (length + width)/2,
	/// which is integer division, so an odd sum drops half a unit.
	/// </summary>
	public int ShiQiaoWidth;	//处于场景石桥状态，T,三岔路音的宽度
	public int MuQiaoWidth;	//处于场景木桥状态，T,三岔路音的宽度
	public int ShiTaiWidth;	//处于场景石台状态，T,三岔路音的宽度

	public SystemControl SystemControlIns; //系统核心
	public PlayerControl PlayerControl; // 玩家控制

	//连接场景下的构成直路
	public GameObject[] go_StraightRoads;	
	
	//某场景下的 三岔路口
	public GameObject go_DoubleDirection_ShiQiao;
	public GameObject go_RightDirction_ShiQiao;
	
	//某场景下的 三岔路口
	public GameObject go_DoubleDirection_MuQiao;
	public GameObject go_RightDirction_MuQiao;
	
	//某场景下的 三岔路口
	public GameObject go_DoubleDirection_ShiTai;
	public GameObject go_RightDirction_ShiTai;
	
	
	
	//存储 当前场景切换的标志
	public int ScenceChangeCount;
	/// <summary>
	/// Decremented once per DoCreateTurn; the scene type is re-evaluated only after it drops below
	/// zero.
	/// </summary>
	private int CurrentScenceChangeCount;
	/// <summary>
	/// While true, Pool_GetStraightGO hands out transition pieces instead of normal straights;
	/// DoCreateTurn clears it once the exit straights exist.
	/// </summary>
	private bool DoScenceChange;
	public ScenceType CurrentScenceType;
	private ScenceType NextScenceType;
	private int ScenceMaxIndex;
	
	//当前难度场景数据
	public Difficulty CurrentDifficulty;
	
	
	/// <summary>
	/// The straights on the left and right exits of go_NextTurn; an exit the turn does not have
	/// stays null.
	/// </summary>
	public GameObject go_NexeLeftRoad;
	public GameObject go_NextRightRoad;
	/// <summary>
	/// The straight the player is currently on; SetTurnPosition and GetRevivePosition read its
	/// Straight component.
	/// </summary>
	public GameObject go_CurrentRoad;
	/// <summary>
	/// go_NextTurn is the turn ahead; go_CurrentTurn is the one before it, which is queued for
	/// release on the next direction change.
	/// </summary>
	public GameObject go_NextTurn;
	public GameObject go_CurrentTurn;
	public Beginner BeginnerCtrl;
	/// <summary>
	/// FIFO queue drained one entry at a time by FreeInVisibleStraight.
	/// </summary>
	public List<GameObject> go_ExpiredRoads = new List<GameObject>();
	
	private Pool go_Pool;
	private int go_StraightRoads_Count;
	
	private Transform PlayerTransform;
	
	/// <summary>
	/// Last randomly drawn turn value (1..3), kept so two random draws in a row never match.
	/// </summary>
	private int previouseTurn = -1;
	public GameObject StartScence;
	
	/// <summary>
	/// Each piece fetched through the shared path of Pool_GetStraightGO or the corner/T getters is
	/// appended here; the list is only emptied by Restart.
	/// </summary>
	public List<GameObject> ActiveGameObjects;


	/// <summary>
	/// Countdown between releases of expired pieces; see FreeInVisibleStraight.
	/// </summary>
	private float CleanExpriredGOCurrentTime = 0;
	private float CleanExpriredGOInterval = 0.2f;
	
	/// <summary>
	/// True only while roadStart runs inside Start, so the very first straight cannot begin a
	/// special-usage sequence.
	/// </summary>
	private bool startRoad;
	
	public float MeterCurrentRun;
	/// <summary>
	/// Player position at the previous measurement; each frame's step is measured from here.
	/// </summary>
	private Vector3 MeterStartPosition;
	private bool MeterStartCalculate;
	
	/// <summary>
	/// Records each index returned by GetRandomStraight.
	/// </summary>
	private List<int> UsedStraights = new List<int>();
									
	/// <summary>
	/// Footprint of the turn piece for the current scene type, used to space straights from turn
	/// centres.
	/// </summary>
	private int CurrentTurnWidth
	{
		get
		{
			if(CurrentScenceType == ScenceType.MuQiao)
				return MuQiaoWidth;
			else if(CurrentScenceType == ScenceType.ShiQiao)
				return ShiQiaoWidth;
			else if(CurrentScenceType == ScenceType.ShiTai)
				return ShiTaiWidth;
			
			return RoadUnitLength;
			
		}
	}
									
	// Use this for initialization
	void Start () {
		// The scene config and the pool must be ready before roadStart, because fetching the first
		// straight reads both.
		Instance = this;
		
		IsBeginner = DataManager.GetInstance().IsBeginner();
	
		BeginnerCtrl.ResetCurrentStep();

		CurrentScenceType = ScenceType.ShiQiao;
		
		CurrentScence = ScenceDiffcultyCfgs[ScenceDiffcultyCurrentIndex];
		
		ScenceMaxIndex = ScenceDiffcultyCfgs.Length-1;
		
		CurrentScenceChangeCount = ScenceChangeCount;

		MeterStartCalculate = false;
		MeterCurrentRun = 0;
		go_Pool = Pool.GetInstance();
		
		ActiveGameObjects = new List<GameObject>();
		
		PlayerTransform = PlayerControl.gameObject.transform;
		
		// Direction changes are what drive all road generation after the first turn.
		PlayerControl.Event_ChangeDirection += Event_ChangeDirection;
		
		// startRoad is raised only around this call, so createStraightRoad_WANDAO skips starting a
		// special sequence for the opening road.
		startRoad = true;
		roadStart();
		startRoad = false;
		
		// Removing the handler before adding it keeps a repeated Start from subscribing twice.
		SystemControlIns.event_GameActived -= 	event_GameActiveChange;
		SystemControlIns.event_GameActived += 	event_GameActiveChange;
		IsGameActivated = SystemControlIns.IsGameActived();
	}
	
	void event_GameActiveChange(bool active)
	{
		IsGameActivated = active;
	}
	
	/// <summary>
	/// Returns every live piece to its pool, resets scene and distance state, and lays a fresh
	/// opening road.
	/// </summary>
	public void Restart()
	{
		
		IsBeginner = DataManager.GetInstance().IsBeginner();
		BeginnerCtrl.ResetCurrentStep();
		
		RoadUnitConfig config = GetConfig();

		// Straights go back through RoadUnitConfig, while turn pieces go straight to the pool.
		FreeStraight(go_CurrentRoad);
		FreeStraight(go_NexeLeftRoad);
		FreeStraight(go_NextRightRoad);
		
		//清除相关产生的场地
		go_Pool.FreeGameObject(go_CurrentTurn);
		go_Pool.FreeGameObject(go_NextTurn);
		
		ActiveGameObjects.Clear();
		// Forcing the timer below zero on each pass makes FreeInVisibleStraight release the head
		// entry at once, so the loop drains the queue without depending on Time.deltaTime.
		while(go_ExpiredRoads.Count > 0)
		{
			CleanExpriredGOCurrentTime = -1;
			FreeInVisibleStraight();
		}
		go_ExpiredRoads.Clear();
		
		CurrentScenceType = ScenceType.ShiQiao;
		ScenceDiffcultyCurrentIndex = 0;
		CurrentScence = ScenceDiffcultyCfgs[0];
		ScenceMaxIndex = ScenceDiffcultyCfgs.Length-1;
		
		// These references must be null before roadStart: DoCreateTurn copies go_NextTurn into
		// go_CurrentTurn, so a stale reference would otherwise be queued again later.
		go_NexeLeftRoad = null;
		go_NextRightRoad = null;
		go_CurrentRoad = null;
		go_NextTurn = null;
		go_CurrentTurn = null;
		MeterCurrentRun = 0;
		
		NextScenceType = ScenceType.ShiQiao;
		
		// Drops any turn request still pending from the previous run.
		CreateTurnInMainThread = false;
		
		roadStart();
	}
	
	/// <summary>
	/// Null-tolerant, because an exit slot may be empty.
	/// </summary>
	private void FreeStraight( GameObject go )
	{
		if(go != null)
		{
			RoadUnitConfig config = GetConfig();
			config.FreeRoad(go);
		}
	}
	
	
	/// <summary>
	/// Registers one pooled instance of each straight, transition, corner and T prefab under string
	/// keys. For example, config 0 with ShiQiao and index 2 gives the key "StraightRoad0ShiQiao2",
	/// because the enum is concatenated by its name.
	/// </summary>
	private void PreLoadRoads()
	{ 
		int preloadCount = 1;
		//預加載場地
		for(int i=0;i<ScenceDiffcultyCfgs.Length;i++)
		{
			ScenceCfg cfg = ScenceDiffcultyCfgs[i];
			
			//stright
			if(cfg.EnableMuQiao)
				for(int j=0;j<cfg.MuQiaoRoads.Length;j++)
				{
					string id = "StraightRoad" + i + ScenceType.MuQiao + j;
					GameObject go = cfg.MuQiaoRoads[j];
					go_Pool.PreLoadObject(id, go, preloadCount);
				}
			if(cfg.EnableShiQiao)
				for(int j=0;j<cfg.ShiQiaoRoads.Length;j++)
				{
					string id = "StraightRoad" + i + ScenceType.ShiQiao + j;
					GameObject go = cfg.ShiQiaoRoads[j];
					go_Pool.PreLoadObject(id, go, preloadCount);
				}
			if(cfg.EnableShiTai)
				for(int j=0;j<cfg.ShiTaiRoads.Length;j++)
				{
					string id = "StraightRoad" + i+ ScenceType.ShiTai + j;
					GameObject go = cfg.ShiTaiRoads[j];
					go_Pool.PreLoadObject(id, go, preloadCount);
				}
			
			//scence change
			GameObject ChangeGO = GetScenceChangeGO(cfg, ScenceType.ShiQiao, ScenceType.MuQiao);
			// A config without a given transition prefab gets no entry for that pair.
			if(ChangeGO != null)
				go_Pool.PreLoadObject("StraightRoadTurn" + i + ScenceType.ShiQiao + ScenceType.MuQiao, ChangeGO, preloadCount);
			
			ChangeGO = GetScenceChangeGO(cfg, ScenceType.ShiQiao, ScenceType.ShiTai);
			if(ChangeGO != null)
				go_Pool.PreLoadObject("StraightRoadTurn" + i +  ScenceType.ShiQiao + ScenceType.ShiTai, ChangeGO, preloadCount);
			
			ChangeGO = GetScenceChangeGO(cfg, ScenceType.MuQiao, ScenceType.ShiQiao);
			if(ChangeGO != null)
				go_Pool.PreLoadObject("StraightRoadTurn" + i +  ScenceType.MuQiao + ScenceType.ShiQiao, ChangeGO, preloadCount);
			
			ChangeGO = GetScenceChangeGO(cfg, ScenceType.ShiTai, ScenceType.ShiQiao);
			if(ChangeGO != null)
				go_Pool.PreLoadObject("StraightRoadTurn" + i +  ScenceType.ShiTai + ScenceType.ShiQiao, ChangeGO, preloadCount);
			
			ChangeGO = GetScenceChangeGO(cfg, ScenceType.ShiTai, ScenceType.MuQiao);
			if(ChangeGO != null)
				go_Pool.PreLoadObject("StraightRoadTurn" + i +  ScenceType.ShiTai + ScenceType.MuQiao, ChangeGO, preloadCount);
		}
		
		 // With preload true, these getters only register their prefab and return null.
		 Pool_GetTureGOWithScenceType(ScenceType.MuQiao, true, preloadCount);
		 Pool_GetTureGOWithScenceType(ScenceType.ShiQiao, true, preloadCount);
		 Pool_GetTureGOWithScenceType(ScenceType.ShiTai, true, preloadCount);
		 
		 Pool_GetSanGoWithScenceType(ScenceType.MuQiao, true, preloadCount);
		 Pool_GetSanGoWithScenceType(ScenceType.ShiQiao, true, preloadCount);
		 Pool_GetSanGoWithScenceType(ScenceType.ShiTai, true, preloadCount);
	}
	
	private void roadStart()
	{
		// The first piece may come from the beginner script or from the current scene's straights.
		GameObject go = Pool_GetStraightGO();
		go_CurrentRoad = go;
		Straight sg = go.GetComponent<Straight>();
		sg.ResetAll();
		Vector3 position = go.transform.position;
		position.x = 0;
		position.y = defaultY;
		// The straight is centred at (95 + length)/2. With length 60 that is 77.5, so its near end
		// lies at 77.5 - 60/2 = 47.5.
		position.z = (95 + sg.StraightLength)/2f;
		go.transform.position = position;
		
		MeterStartPosition = position;
		// Distance is measured from the straight's near end, so the first frame adds the gap from
		// there to the player.
		MeterStartPosition.z = MeterStartPosition.z - sg.StraightLength/2;
		
		MeterStartCalculate = true;

		// The first turn is built as if the player faces +z.
		CreateTurnPlayerDir = Vector3.forward;
		
		// Calls DoCreateTurn directly, which skips the game-state check in CreateTurn.
		DoCreateTurn(position);
	}
	
	//transition, T , 三叉路
	
	private void CreateTurn(Vector3 previousStraightPosition)
	{
		// In any other state the request is dropped, because CheckGameObjectExpired clears the
		// pending flag either way.
		if(SystemControlIns.CurrentState == GameState.Normal || SystemControlIns.CurrentState == GameState.PrepareRun)
		{
			DoCreateTurn(previousStraightPosition);
		}
	}
	
	
	
	/// <summary>
	/// Chooses the turn type, places the turn piece ahead of go_CurrentRoad, runs the scene-type
	/// countdown, and builds the exit straights.
	/// </summary>
	private void DoCreateTurn(Vector3 previousStraightPosition)
	{
		Vector3 playerDir = CreateTurnPlayerDir;
		
		//产生随机的转弯道路
		RoadTurn turn = RoadTurn.Left;
		// A beginner-specified turn takes priority and is used only once.
		if(BeginnerTurn != RoadTurn.None)
		{
			turn = BeginnerTurn;
			BeginnerTurn = RoadTurn.None;
		}
		else if(StraightUsageBegin)
		{
			// A sequence started with count N covers N turns: the turn that brings the count to 0
			// still follows the usage rule.
			StraightUsageCount--;
			if(StraightUsageCount <= 0)
			{
				StraightUsageBegin = false;
			}
			
			// O picks left or right at random; Z takes the opposite of the previous turn. Any
			// other usage leaves the turn as Left.
			if(CurrentStraightUsage == StraightUsage.O ) 
			{
				int ran = Random.Range(0, 2);
				if(ran == 1)
					turn = RoadTurn.Left;
				else
					turn = RoadTurn.Right;
			}
			else if(CurrentStraightUsage == StraightUsage.Z)
			{
				if(CurrentRoadTurn == RoadTurn.Left)
					turn = RoadTurn.Right;
				else
					turn = RoadTurn.Left;
			}
		}
		else
		{
			// The integer Random.Range excludes its upper bound, so the draw is 1..3. A repeat is
			// bumped with wrap-around: a previous 3 and a draw of 3 give 4, which wraps to 1.
			int ranTurn_3 = Random.Range(1, 4);
			if(ranTurn_3 == previouseTurn)
			{
				ranTurn_3 ++;
				if(ranTurn_3 == 4)
					ranTurn_3 = 1;
				previouseTurn = ranTurn_3;
			}
			else
			{
				previouseTurn = ranTurn_3;
			}
			// The drawn number is cast to RoadTurn and then compared against Left, Right and
			// TwoDirection below.
			turn = (RoadTurn)ranTurn_3;
		}
		
		CurrentRoadTurn = turn;
		
		// The turn just passed becomes the current turn before the new one replaces it.
		go_CurrentTurn = go_NextTurn;
		GameObject go_turn = null;
		
		if(turn == RoadTurn.Left)
		{
			go_turn = GetLeftTurnGo(playerDir);
		}
		else if(turn == RoadTurn.Right)
		{
			go_turn = GetRightTurnGo(playerDir);
		}
		else if(turn == RoadTurn.TwoDirection)
		{
			go_turn = GetTwoDirectionGo(playerDir);
		}
		go_NextTurn = go_turn;
		RoadTurnNode node = go_NextTurn.GetComponent<RoadTurnNode>();
		// Clears exit links that a pooled node may still carry from an earlier use.
		node.LeftStraight = null;
		node.RightStraight = null;
		
		if(go_turn != null)
		{
			//设置坐标
			SetTurnPosition(go_turn, playerDir, previousStraightPosition);
			
			if(!StraightUsageBegin)
			{
				// The countdown is not evaluated during a special sequence, but it is still
				// decremented at the end of the method.
				if(CurrentScenceChangeCount < 0)
				{
					NextScenceType = CurrentScence.GetNextScenceType();
					// MuQiao always switches back to ShiQiao, whatever GetNextScenceType returned.
					if(CurrentScenceType == ScenceType.MuQiao)
					{
						NextScenceType = ScenceType.ShiQiao;
					}
					
					if(NextScenceType != CurrentScenceType)
					{
						DoScenceChange = true;
					}
					else
						DoScenceChange = false;
					
					// The length is chosen from the type in effect before the switch. With
					// ScenceChangeCount 4, a ShiQiao check sets 12, the decrement below leaves 11,
					// and the next check fires on the 13th following turn.
					if(CurrentScenceType == ScenceType.ShiQiao)
					{
						CurrentScenceChangeCount = ScenceChangeCount * 3;
					}
					else
					{
						CurrentScenceChangeCount = ScenceChangeCount;
					}
				}
			}
			
			// DoScenceChange is still set here, so the exit straights are transition pieces, and
			// the turn itself used the old type's prefab and width.
			CreateStraightRoad(node, go_turn, playerDir);
			if(DoScenceChange)
			{
				CurrentScenceType = NextScenceType;
				DoScenceChange = false;
			}
			
			
		}
		// Runs on every call, including when no turn piece was produced.
		CurrentScenceChangeCount --;
		
	}
	
	/// <summary>
	/// Only acts when createTurn is set. The pieces behind and the unused branch are queued, the
	/// chosen branch becomes current, and building the next turn is deferred to Update.
	/// </summary>
	void Event_ChangeDirection (SlideDirction newDir, Vector3 pos, bool createTurn)
	{
		if(createTurn)
		{
			if(newDir == SlideDirction.Left)
			{
				// The turn the player just passed is still go_NextTurn, so it is queued only on
				// the following change, once DoCreateTurn has moved it into go_CurrentTurn.
				go_ExpiredRoads.Add(go_CurrentRoad);
				if(go_CurrentTurn != null)
					go_ExpiredRoads.Add(go_CurrentTurn);
				if(go_NextRightRoad != null)
					go_ExpiredRoads.Add(go_NextRightRoad);
				go_CurrentRoad = go_NexeLeftRoad;
				// The player's facing is captured now and used as the incoming direction for the
				// next turn.
				CreateTurnPlayerDir = PlayerTransform.TransformDirection(Vector3.forward);
				if(go_NexeLeftRoad != null)
					CreateTurnPosition = go_NexeLeftRoad.transform.position;
				CreateTurnInMainThread = true;
			}
			else if(newDir == SlideDirction.Right)
			{
				go_ExpiredRoads.Add(go_CurrentRoad);
				if(go_CurrentTurn != null)
					go_ExpiredRoads.Add(go_CurrentTurn);
				if(go_NexeLeftRoad != null)
					go_ExpiredRoads.Add(go_NexeLeftRoad);
				go_CurrentRoad = go_NextRightRoad;
				CreateTurnPlayerDir = PlayerTransform.TransformDirection(Vector3.forward);
				if(go_NextRightRoad != null)
					CreateTurnPosition = go_NextRightRoad.transform.position;
				CreateTurnInMainThread = true;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Order within a frame: accumulate distance, maybe prompt for activation, then either
		// build a pending turn or release one expired piece.
		CalculateRunMeters();
		if(!IsGameActivated)
		{
			// ShowGameActivedForm is called every frame once the distance passes the threshold,
			// until the activation event sets IsGameActivated.
			if(MeterCurrentRun >= AppConfigs.ActivateGameDistance)
			{
				SystemControlIns.ShowGameActivedForm();
			}
		}
		
		CheckGameObjectExpired();
	}
	
	
	private void ActiveNextStraights()
	{
		if(go_NexeLeftRoad != null)
		{
			Straight l = go_NexeLeftRoad.GetComponent<Straight>();
			l.DoActive();
		}
		if(go_NextRightRoad != null)
		{
			Straight r =go_NextRightRoad.GetComponent<Straight>();
			r.DoActive();
		}
	}
	
	/// <summary>
	/// The turn's tag decides whether it has two exits (SAN) or one (WANDAO); any other tag leaves
	/// both next references null.
	/// </summary>
	private void CreateStraightRoad(RoadTurnNode node, GameObject go_turn , Vector3 playerDir)
	{
		go_NexeLeftRoad = null;
		go_NextRightRoad = null;
		if(go_turn.tag == "SAN")
		{
			createStraigtRoad_SAN(go_turn);
		}
		else if(go_turn.tag == "WANDAO")
		{
			createStraightRoad_WANDAO(go_turn, playerDir);
		}
	}
	
	
	//场景上的 三岔口路一个个道路, 因为这些道路是不规则连接，容易穿插，所以制作成固定的格式再生成，容错1
	private void createStraigtRoad_SAN(GameObject go_turn)
	{
		Vector3 euler = go_turn.transform.eulerAngles;
		Vector3 position = go_turn.transform.position;
		
		int ELR = Random.Range(0, 2);
		
		// A turn at 0 or 180 degrees has its exits along x; any other angle is handled as 90 or
		// 270, with exits along z.
		int y = Mathf.RoundToInt(euler.y);
		int TurnWidth = CurrentTurnWidth;

		int ranSanRoad = Random.Range(1, 3);
		if(y == 0 || y == 180)
		{
			GameObject st_1 = null;
			if(ranSanRoad == 1)
			{
				st_1 = GetSanT1();
			}
			if(st_1 == null)
				st_1 =  Pool_GetStraightGO();
			Straight st1 = st_1.GetComponent<Straight>();
			int length = st1.StraightLength;
			
			// The branch centre sits half a straight plus half the turn width from the turn
			// centre. For example, length 60 and width 20 give (60 + 20)/2 = 40.
			position.x = go_turn.transform.position.x + (length + TurnWidth)/2;
			st_1.transform.position = position;
			euler = st_1.transform.eulerAngles;
			euler.y = 90;
			st_1.transform.eulerAngles = euler;
			
			GameObject st_2 = null;
			if(ranSanRoad == 2)
			{
				st_2 = GetSanT1();
			}
			if(st_2 == null)
				st_2 =  Pool_GetStraightGO();
			st1 = st_2.GetComponent<Straight>();
			length = st1.StraightLength;
			
			
			position.x = go_turn.transform.position.x - (length + TurnWidth)/2;
			st_2.transform.position = position;
			euler = st_2.transform.eulerAngles;
			euler.y = 270;
			st_2.transform.eulerAngles = euler;
			
			// Which side counts as left depends on the turn's facing: at 0 degrees (facing +z) the
			// -x branch is the left one.
			if(y == 0)
			{
				go_NexeLeftRoad = st_2;
				go_NextRightRoad = st_1;
			}
			else
			{
				go_NexeLeftRoad = st_1;
				go_NextRightRoad = st_2;
			}
		}
		else
		{
			GameObject st_1 = null;
			if(ranSanRoad == 1)
			{
				st_1 = GetSanT1();
			}
			if(st_1 == null)
				st_1 =  Pool_GetStraightGO();
			
			Straight st1 = st_1.GetComponent<Straight>();
			int length = st1.StraightLength;
			
			position.z = go_turn.transform.position.z + (length + TurnWidth)/2;
			st_1.transform.position = position;
			euler = st_1.transform.eulerAngles;
			euler.y = 0;
			st_1.transform.eulerAngles = euler;
			
			GameObject st_2 = null;
			if(ranSanRoad == 2)
			{
				st_2 = GetSanT1();
			}
			if(st_2 == null)
				st_2 =  Pool_GetStraightGO();
			
			st1 = st_2.GetComponent<Straight>();
			length = st1.StraightLength;
			
			
			position.z = go_turn.transform.position.z - (length + TurnWidth)/2;
			st_2.transform.position = position;
			euler = st_2.transform.eulerAngles;
			euler.y = 180;
			st_2.transform.eulerAngles = euler;
			
			if(y == 90)
			{
				go_NexeLeftRoad = st_1;
				go_NextRightRoad = st_2;
			}
			else
			{
				go_NexeLeftRoad = st_2;
				go_NextRightRoad = st_1;
			}
		}
	}
	
	//场景上的 三岔路
	private GameObject GetSanT1()
	{
		GameObject go_T1 = null;
			
		if(CurrentScenceType == ScenceType.MuQiao)
			go_T1 = CurrentScence.MuQiao_T1;
		else if(CurrentScenceType == ScenceType.ShiTai)
			go_T1 = CurrentScence.ShiTai_T1;
		else if(CurrentScenceType == ScenceType.ShiQiao)
			go_T1 = CurrentScence.ShiQiao_T1;
		
		RoadUnitConfig config = GetConfig();
		if(go_T1 != null)
		{
			return config.GetRoad(go_T1, false);
		}
		return null;
	}
	
	private void SetPreviousRoad()
	{
		
		
	}
	
	//场景上的 弯道
	private void createStraightRoad_WANDAO(GameObject go_turn , Vector3 playerDir)
	{
		Vector3 euler = go_turn.transform.eulerAngles;
		Vector3 position = go_turn.transform.position;
		position.y = defaultY;
		
		//当前弯道的朝向
		int y = Mathf.RoundToInt(euler.y)%360;
		
		GameObject go_st = null;
		int TurnWidth = CurrentTurnWidth;
		
		//弯道朝下
		if(y == 0)
		{
			//半径1
			if(playerDir == Vector3.forward)
			{
				go_st = Pool_GetStraightGO();
				Straight st1 = go_st.GetComponent<Straight>();
				int length = st1.StraightLength;
				
				position.x = go_turn.transform.position.x + (length + TurnWidth)/2;
				go_st.transform.position = position;
				euler = go_st.transform.eulerAngles;
				euler.y = 90;
				go_st.transform.eulerAngles = euler;
			}
			//半径2
			else if(playerDir == Vector3.left)
			{
				go_st = Pool_GetStraightGO();
				Straight st1 = go_st.GetComponent<Straight>();
				int length = st1.StraightLength;
				
				position.z = go_turn.transform.position.z - (length + TurnWidth)/2;
				go_st.transform.position = position;
				euler = go_st.transform.eulerAngles;
				euler.y = 180;
				go_st.transform.eulerAngles = euler;
			}
		}
		else if(y == 90)
		{
			//半径1
			if(playerDir == Vector3.forward)
			{
				go_st = Pool_GetStraightGO();
				Straight st1 = go_st.GetComponent<Straight>();
				int length = st1.StraightLength;
				
				position.x = go_turn.transform.position.x - (length + TurnWidth)/2;
				go_st.transform.position = position;
				euler = go_st.transform.eulerAngles;
				euler.y = 270;
				go_st.transform.eulerAngles = euler;
			}
			//半径2
			else if(playerDir == Vector3.right)
			{
				go_st = Pool_GetStraightGO();
				Straight st1 = go_st.GetComponent<Straight>();
				int length = st1.StraightLength;
				
				position.z = go_turn.transform.position.z - (length + TurnWidth)/2;
				go_st.transform.position = position;
				euler = go_st.transform.eulerAngles;
				euler.y = 180;
				go_st.transform.eulerAngles = euler;
			}
		}
		else if(y == 180)
		{
			if(playerDir == Vector3.back)
			{
				go_st = Pool_GetStraightGO();
				Straight st1 = go_st.GetComponent<Straight>();
				int length = st1.StraightLength;
				
				position.x = go_turn.transform.position.x - (length + TurnWidth)/2;
				go_st.transform.position = position;
				euler = go_st.transform.eulerAngles;
				euler.y = 270;
				go_st.transform.eulerAngles = euler;
			}
			else if(playerDir == Vector3.right)
			{
				go_st = Pool_GetStraightGO();
				Straight st1 = go_st.GetComponent<Straight>();
				int length = st1.StraightLength;
				
				position.z = go_turn.transform.position.z + (length + TurnWidth)/2;
				go_st.transform.position = position;
				euler = go_st.transform.eulerAngles;
				euler.y = 0;
				go_st.transform.eulerAngles = euler;
			}
		}
		else if(y == 270)
		{
			if(playerDir == Vector3.back)
			{
				go_st = Pool_GetStraightGO();
				Straight st1 = go_st.GetComponent<Straight>();
				int length = st1.StraightLength;
				
				position.x = go_turn.transform.position.x + (length + TurnWidth)/2;
				go_st.transform.position = position;
				euler = go_st.transform.eulerAngles;
				euler.y = 90;
				go_st.transform.eulerAngles = euler;
			}
			else if(playerDir == Vector3.left)
			{
				go_st = Pool_GetStraightGO();
				Straight st1 = go_st.GetComponent<Straight>();
				int length = st1.StraightLength;
				
				position.z = go_turn.transform.position.z + (length + TurnWidth)/2;
				go_st.transform.position = position;
				euler = go_st.transform.eulerAngles;
				euler.y = 0;
				go_st.transform.eulerAngles = euler;
			}
		}
		// The straight goes into the slot of the chosen turn, so the other slot stays null.
		if(CurrentRoadTurn == RoadTurn.Left)
		{
			go_NexeLeftRoad = go_st;
			go_NextRightRoad = null;
		}
		else if(CurrentRoadTurn ==  RoadTurn.Right)
		{
			go_NexeLeftRoad = null;
			go_NextRightRoad = go_st;
		}
		
		//特别场景
		if(!StraightUsageBegin && !startRoad)
		{
			Straight st = go_st.GetComponent<Straight>();
			if(st.Usage != StraightUsage.None)
			{
				StraightUsageBegin = true;
				StraightUsageCount = Random.Range(1, 4);
				
				CurrentStraightUsage = st.Usage;
			}
		}
		
	}
	
	//设置 Turn场景 X Z 坐标
	private void SetTurnPosition(GameObject go, Vector3 playerDir,  Vector3 previousStraightPosition)
	{
		// The playerDir argument is replaced by the player's actual facing, so placement follows
		// the player.
		playerDir = PlayerTransform.TransformDirection(Vector3.forward);

		Vector3 position = previousStraightPosition;
	
		position.y = defaultY;
		Straight st = go_CurrentRoad.GetComponent<Straight>();
		int StraightLength = st.StraightLength;
		int width = CurrentTurnWidth;
		
		//根据具体的长度设置坐标
		if(playerDir == Vector3.forward)
		{
			// Example: a straight of length 60 and turn width 20 put the turn centre 40 units past
			// the straight centre.
			position.z = position.z + (StraightLength+width)/2;
		}
		else if(playerDir == Vector3.back)
		{
			position.z = position.z - (StraightLength+width)/2;
		}
		else if(playerDir == Vector3.left)
		{
			position.x = position.x - (StraightLength+width)/2;
		}
		else if(playerDir == Vector3.right)
		{
			position.x = position.x + (StraightLength+width)/2;
		}
		
		go.transform.position = position;
	
	}
	
	//立马的 两岔路口
	private GameObject GetTwoDirectionGo(Vector3 direction)
	{
		GameObject go = Pool_GetSanGo();
		Vector3 euler = Vector3.zero;
		
		
		if(direction == Vector3.forward)
		{
			
		}
		else if(direction == Vector3.back)
		{
			euler.y = 180;
		}
		else if(direction == Vector3.left)
		{
			euler.y = 270;
		}
		else if(direction == Vector3.right)
		{
			euler.y = 90;
		}
		
		go.transform.eulerAngles = euler;
		
		return go;
	}
	
	/// <summary>
	/// Left and right corners use the same prefab; the left one is rotated 90 degrees further for
	/// the same direction (forward gives 90 here and 0 for right).
	/// </summary>
	private GameObject GetLeftTurnGo(Vector3 direction)
	{
		GameObject go = Pool_GetTurnGO();
		Vector3 euler = Vector3.zero;
		
		if(direction == Vector3.forward)
		{
			euler.y = 90f;
		}
		else if(direction == Vector3.back)
		{
			euler.y = 270f;
		}
		else if(direction == Vector3.left)
		{
			euler.y = 0f;
		}
		else if(direction == Vector3.right)
		{
			euler.y = 180f;
		}
		
		go.transform.eulerAngles = euler;
		
		return go;
	}
	
	private GameObject GetRightTurnGo(Vector3 direction)
	{
		GameObject go = Pool_GetTurnGO();
		Vector3 euler = Vector3.zero;
		
		if(direction == Vector3.forward)
		{
			
		}
		else if(direction == Vector3.back)
		{
			euler.y = 180f;
		}
		else if(direction == Vector3.left)
		{
			euler.y = 270f;
		}
		else if(direction == Vector3.right)
		{
			euler.y = 90f;
		}
		go.transform.eulerAngles = euler;
		
		return go;
	}
	
	//get straight from pool
	private GameObject Pool_GetStraightGO()
	{
		GameObject go = null;
		
		if(IsBeginner)
		{
			// While the script still supplies prefabs it also sets BeginnerTurn for the next turn;
			// once it returns null, beginner mode ends for the rest of the run.
			GameObject straightPrefab = BeginnerCtrl.GetCurrentStraight();
			if(straightPrefab != null)
			{
				BeginnerTurn = BeginnerCtrl.GetCurrentRoadTurn();
				
				RoadUnitConfig config = GetConfig();
				go = config.GetRoad(straightPrefab, false);
				Straight st = go.GetComponent<Straight>();
				st.ResetAll();
				
				// This early return skips the shared tail, so these pieces are not added to
				// ActiveGameObjects or moved to defaultY here.
				return go;
			}
			else
			{
				IsBeginner = false;
			}
		}
		
		// A special sequence keeps using normal straights even when a scene change is pending.
		if(!DoScenceChange || StraightUsageBegin)
		{
			GameObject straightPrefab = null;
			if(StraightUsageBegin)
			{
				straightPrefab = StraightUsagePrefab;
				if(straightPrefab == null)
				{
					Debug.Log("BBBBBBBBBBBBBBBBBBB");
				}
			}
			else
			{
				// The public go_StraightRoads field is overwritten on each call with the current
				// scene type's list.
				if(CurrentScenceType == ScenceType.ShiQiao)
					go_StraightRoads = CurrentScence.ShiQiaoRoads;
				else if( CurrentScenceType == ScenceType.MuQiao)
					go_StraightRoads = CurrentScence.MuQiaoRoads;
				else if(CurrentScenceType == ScenceType.ShiTai)
					go_StraightRoads = CurrentScence.ShiTaiRoads;
			
			
				go_StraightRoads_Count = go_StraightRoads.Length;
				
				
				int random = GetRandomStraight(go_StraightRoads_Count);
		
				straightPrefab = go_StraightRoads[random];	
				
				// Remembered so that a special sequence starting from this straight repeats the
				// same prefab.
				StraightUsagePrefab = straightPrefab;
				if(straightPrefab == null)
				{
					Debug.Log("AAAAAAAAAAAAAAA");
				}
			}
			RoadUnitConfig config = GetConfig();
			if(straightPrefab == null)
			{
				Debug.LogError("straightPrefab == null  ZED");
			}
			go = config.GetRoad(straightPrefab, false);
		}
		else
		{
			// Looks up the transition for the current-to-next pair; MuQiao maps to its ShiQiao
			// transition whatever the next type is.
			GameObject ChangeGO = GetScenceChangeGO(CurrentScence, CurrentScenceType, NextScenceType);
			RoadUnitConfig config = GetConfig();
			if(ChangeGO == null)
			{
				Debug.Log("straightPrefab == null  ZED2");
			}
			go = config.GetRoad(ChangeGO, false);
		}
		
		// GameObject.active is Unity's older activation property.
		go.active = true;
		Straight st1 = go.GetComponent<Straight>();
		st1.ResetAll();
		ActiveGameObjects.Add(go);
		SetGameObjectY(go);
		return go;
	}
	
	/// <summary>
	/// The integer Random.Range excludes its upper bound, giving 0..length-1.
	/// </summary>
	private int GetRandomStraight(int length)
	{
		int random = 0;
		random = Random.Range(0, length);
		UsedStraights.Add(random);
		return random;
		
	}
	
	private bool intExist(List<int> list, int intager)
	{
		for(int i=0;i<list.Count;i++)
		{
			if(intager == list[i])
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns null for pairs without a transition, such as a type paired with itself.
	/// </summary>
	private GameObject GetScenceChangeGO(ScenceCfg cfg, ScenceType currentScencetype, ScenceType nextScencetype)
	{
		GameObject go = null;
		
		if(currentScencetype == ScenceType.ShiQiao)
		{
			if(nextScencetype == ScenceType.MuQiao)
				go = cfg.Transition_ShiQiaoToMuQiao;
			else if(nextScencetype == ScenceType.ShiTai)
				go = cfg.Transition_ShiQiaoToShiTai;
		}
		else if(currentScencetype == ScenceType.ShiTai)
		{
			if(nextScencetype == ScenceType.ShiQiao)
				go = cfg.Transition_ShiTaiToShiQiao;
			else if(nextScencetype == ScenceType.MuQiao)
				go = cfg.Transition_ShiTaiToMuQiao;
		}
		else if(currentScencetype == ScenceType.MuQiao)
		{
			go = cfg.Transition_MuQiaoToShiQiao;
		}
		return go;
	}
	
	//get corner
	private GameObject Pool_GetTurnGO()
	{
		return Pool_GetTureGOWithScenceType(CurrentScenceType, false, 0);
	}
	
	/// <summary>
	/// Both preload and fetch use the key "TurnRoad" plus the type name, so preloaded instances are
	/// the ones handed out; an unknown type leaves the prefab null.
	/// </summary>
	private GameObject Pool_GetTureGOWithScenceType(ScenceType scencetype, bool preload, int preloadCount)
	{
		GameObject turnPrefab = null;
		if(scencetype == ScenceType.ShiQiao)
			turnPrefab = go_RightDirction_ShiQiao;
		else if(scencetype == ScenceType.MuQiao)
			turnPrefab = go_RightDirction_MuQiao;
		else if(scencetype == ScenceType.ShiTai)
			turnPrefab = go_RightDirction_ShiTai;
		
		if(preload)
		{
			go_Pool.PreLoadObject("TurnRoad"+scencetype.ToString(), turnPrefab, preloadCount);
			return null;
		}
		else
		{
			GameObject go = go_Pool.GetGameObject("TurnRoad"+scencetype.ToString(), turnPrefab, Vector3.zero, Vector3.zero);
			ActiveGameObjects.Add(go);
			SetGameObjectY(go);
			return go;
		}
	}
	
	
	//get T
	private GameObject Pool_GetSanGo()
	{
		return Pool_GetSanGoWithScenceType(CurrentScenceType, false, 0);
	}
	
	/// <summary>
	/// Same scheme as the corner getter, with the key "SanRoad" plus the type name.
	/// </summary>
	private GameObject Pool_GetSanGoWithScenceType(ScenceType scencetype, bool preload, int preloadCount)
	{
		GameObject sanPrefab = null;
		if(scencetype == ScenceType.ShiQiao)
			sanPrefab = go_DoubleDirection_ShiQiao;
		else if(scencetype == ScenceType.MuQiao)
			sanPrefab = go_DoubleDirection_MuQiao;
		else if(scencetype == ScenceType.ShiTai)
			sanPrefab = go_DoubleDirection_ShiTai;
		
		
		if(preload)
		{
			go_Pool.PreLoadObject("SanRoad"+scencetype.ToString(), sanPrefab, preloadCount);
			return null;
		}
		else
		{
			GameObject go = go_Pool.GetGameObject("SanRoad"+scencetype.ToString(), sanPrefab, Vector3.zero, Vector3.zero);
			ActiveGameObjects.Add(go);
			SetGameObjectY(go);
			return go;
		}
	}
	
	private void SetGameObjectY(GameObject go)
	{
		go.transform.position = new Vector3(go.transform.position.x, defaultY, go.transform.position.z);
	}
	
	//clean expiration
	private void CheckGameObjectExpired()
	{
		// A pending turn takes the frame; no piece is released on that frame. The flag is cleared
		// even when CreateTurn skips building because of the game state.
		if(CreateTurnInMainThread)
		{
			CreateTurn(CreateTurnPosition);
			CreateTurnInMainThread = false;
		}
		else if(CleanExpired)
			FreeInVisibleStraight();
	}
	
	/// <summary>
	/// Releases at most one queued piece per call, then waits CleanExpriredGOInterval seconds. At
	/// 60 fps that is about 12 frames between releases. It returns true while the queue is not
	/// empty.
	/// </summary>
	private bool FreeInVisibleStraight()
	{
		if(go_ExpiredRoads.Count > 0)
		{
			GameObject go = go_ExpiredRoads[0];
			CleanExpriredGOCurrentTime -= Time.deltaTime;
			if(CleanExpriredGOCurrentTime < 0)
			{
				// Corners and T-junctions go back to the pool; anything else is unloaded through
				// its Straight component.
				if(go.tag == "SAN" || go.tag == "WANDAO")
				{
					
					go_Pool.FreeGameObject(go);
				}
				else
				{
					Straight st = go.GetComponent<Straight>();
					st.UnloadRoad();
				}
				go_ExpiredRoads.RemoveAt(0);
				
				CleanExpriredGOCurrentTime = CleanExpriredGOInterval;
			}
			
			return true;
		}
		
		return false;
	}
	
	private void CalculateRunMeters()
	{
		// Outside Normal the reference point is not updated, so on return to Normal the whole
		// displacement since then is added at once.
		if(SystemControlIns.CurrentState == GameState.Normal && MeterStartCalculate)
		{
			// A 3D distance, so sideways and vertical movement count toward the run.
			MeterCurrentRun += Vector3.Distance(MeterStartPosition, PlayerTransform.position);
			MeterStartPosition = PlayerTransform.position;
			
			// Advances at most one config per frame and stops at the last one. With meters {0,
			// 500, 1500}, passing 500 moves from config 0 to config 1. Only CurrentScence changes,
			// not the scene type.
			if(ScenceDiffcultyCurrentIndex < ScenceMaxIndex && MeterCurrentRun > ScenceDiffcultyMeters[ScenceDiffcultyCurrentIndex+1])
			{
				ScenceDiffcultyCurrentIndex++;
				CurrentScence = ScenceDiffcultyCfgs[ScenceDiffcultyCurrentIndex];
			}
		}
	}
	
	public int GetCurrentMetersRun()
	{
		// The cast truncates toward zero.
		return (int)MeterCurrentRun;
	}
	
	/// <summary>
	/// With one revive point it is returned directly. Otherwise the straight's own list is sorted
	/// in place by distance to the player, and of the two nearest, the first one facing the
	/// player's direction wins; if neither does, the nearest is returned.
	/// </summary>
	public GameObject GetRevivePosition()
	{
		
		Straight st = go_CurrentRoad.GetComponent<Straight>();
		if(st.PlayerRevivePosition.Count == 1)
		{
			return st.PlayerRevivePosition[0];
		}
		
		List<GameObject> list = st.PlayerRevivePosition;
		CompareDisGo cmp = new CompareDisGo();
		cmp.Go_Player = PlayerControl.gameObject;
		
		
		list.Sort(cmp);
		
		GameObject go0 = list[0];
		GameObject go1 = list[1];
		
		Vector3 dir = PlayerControl.transform.TransformDirection(Vector3.forward);
		Vector3 go0_euler = go0.transform.TransformDirection(Vector3.forward);
		if(dir == go0_euler)
			return go0;
		
		Vector3 go1_euler = go1.transform.TransformDirection(Vector3.forward);
		if(dir == go1_euler)
			return go1;
		
		return go0;
	}
	
	RoadUnitConfig Config;
	/// <summary>
	/// Cached lookup of the RoadUnitConfig on this same GameObject.
	/// </summary>
	private RoadUnitConfig GetConfig()
	{
		if(Config == null)
		{
			Config = GetComponent<RoadUnitConfig>();
		}
		
		return Config;
	}

	/// <summary>
	/// Last chosen turn type, read by the Z usage rule and by the corner slot choice.
	/// </summary>
	private RoadTurn CurrentRoadTurn;
	
	private bool StraightUsageBegin;
	/// <summary>
	/// Remaining turns in the current special sequence.
	/// </summary>
	private int StraightUsageCount;
	private GameObject StraightUsagePrefab;	//当前是特殊直道，进入该场景前的直道
	public StraightUsage CurrentStraightUsage;
	
	private bool IsBeginner;
	/// <summary>
	/// None means no override; otherwise it is consumed by the next DoCreateTurn.
	/// </summary>
	private RoadTurn BeginnerTurn;
	
	private bool IsGameActivated;
	/// <summary>
	/// Raised by Event_ChangeDirection and consumed on the next Update, together with the direction
	/// and position captured at the event.
	/// </summary>
	private bool CreateTurnInMainThread;
	private Vector3 CreateTurnPlayerDir;
	
	private Vector3 CreateTurnPosition;
	
	/// <summary>
	/// Orders objects by ascending distance to Go_Player; equal distances compare as 0.
	/// </summary>
	private class CompareDisGo : IComparer<GameObject>
	{
		public GameObject Go_Player;
		public int Compare (GameObject go1, GameObject go2)
		{
			float dis1 = Vector3.Distance(go1.transform.position, 	Go_Player.transform.position);
			float dis2 = Vector3.Distance(go2.transform.position, 	Go_Player.transform.position);
			if(dis1>dis2)
				return 1;
			else if(dis1<dis2)
				return -1;
			return 0;
		}
	}
}
