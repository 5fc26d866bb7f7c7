using UnityEngine;

public class SystemControl : MonoBehaviour {
	
	public static SystemControl Instance;
	
	public FogMesh[] Fogs;
	public GameObject[] DaoShu;

    public WaterManager WaterMgrIns;
	
    float CurrentRemainTime = 0;
		
	public GameState CurrentState;
	private GameState NextState;
	private GameState PreState;
	
	
	public SmartCamera NormalCamera;
	public Camera SeeSucessAnimCamera;
	
	public GameObject GameObjectGoldAnim; 

	
	public Statistics3d Statics3dIns;
	public Transform Trans_Player;	
	Player Cls_Player;		
	
	public GameObject GO_AimFollowPlayer;
	AimFollowPlayer Cls_AimFollowPlayer;
	
	public MusicManager MusicManagerIns;

	public Menu Menu;
	
	public GameObject ActiveGameForm;
	
	public GameObject GameUI;
	public GameObject HelpUI;
	public GameObject GamePauseUI;
	public GameObject GameFailUI;
	public GameObject StoreUI;
	public GameObject QueryRevive;
	public GameObject CiTieEffectAnim;
	
	public MapUpdate MapManager;
	
    public bool BeginCalculateMeter = false;
	
	public AndroidPlugins AndroidPlugin;

    public float TimeScale = 1;
    private float RemainTime = 3;
    private int CurrentTaskIndex;
	
	float ShakeTime = 0;
	
	PlayerControl pc;
	CharacterController cc;
	
	public GameObject BaoXiang;
	public GameObject CiTie;
	
	public Material CoinMaterial_Yellow;
	public Material CoinMaterial_Blue;
	public Material CoinMaterial_Red;
	
	public GameObject CatcherLeft;
	public GameObject CatcherRight;
	private float CatcherStartTime = 8;
	private float CatcherNormalTime = 15;
	
	public GameObject StartScence;
	
	public GameObject QueryBuyDragUI;
	public GameObject MoneyTipForm;
	public GameObject MoneyTipForm_DirectBuy;
	
	private GameFailType FailType;
	
	private int DragCount = 0;
	
	private bool activeFormShowed = false;
	
	private static GameState InitState = GameState.Menu;

    public delegate void delegate_GameActived(bool sucess);
    public event delegate_GameActived event_GameActived;
	
	void Start()
	{
		Instance = this;
		BeginCalculateMeter = false;
		
		PreLoadGameObjects();
        WaterMgrIns.DisableUV();
		
		pc = Trans_Player.GetComponent<PlayerControl>();
		cc = Trans_Player.GetComponent<CharacterController>();
		
		Vector3 pos = Menu.gameObject.transform.position;
		pos.x = 0;
		Menu.gameObject.transform.position = pos;
		
		pos = GamePauseUI.transform.position;
		pos.x = 0;
		GamePauseUI.transform.position = pos;
		
		pos = GameFailUI.transform.position;
		pos.x = 0;
		GameFailUI.transform.position = pos;
		
		pos = StoreUI.transform.position;
		pos.x = 0;
		StoreUI.transform.position = pos;
		
		CurrentState = InitState;
		//开始菜单
		if(CurrentState == GameState.Menu)
		{
			ShowUIGo(Menu.gameObject);//activate main menu 
			HideUIGo(GameUI);
			HideUIGo(GamePauseUI);
			HideUIGo(GameFailUI);
			HideUIGo(StoreUI);
			HideUIGo(HelpUI);
		}
		else if(CurrentState == GameState.PrepareRun)//直接跑
		{
			ShowUIGo(GameUI); // activate game ui 
			HideUIGo(Menu.gameObject);
			HideUIGo(GamePauseUI);
			HideUIGo(GameFailUI);
			HideUIGo(StoreUI);
			HideUIGo(HelpUI);
			
			
			BeginRun();
		}
		
        Player ply = GetClsPlayer();
        ply.Event_FallDown -= new delegate_FallDown(EventPlayerFallDown);
        ply.Event_FallDown += new delegate_FallDown(EventPlayerFallDown);

        ply.gameObject.SetActiveRecursively(false);
	
		InActiveDaoShu();		
		CatcherLeft.SetActiveRecursively(false);
		CatcherRight.SetActiveRecursively(false);
	}
	
	void InActiveDaoShu()
	{
		for(int i = 0; i < DaoShu.Length; i++)
		{
			DaoShu[i].active = false;
			Vector3 pos = DaoShu[i].transform.position;
			pos.x = 0;
			DaoShu[i].transform.position = pos;
		}
	}
	
	void SetCurrentDaoShu(int daoshu)
	{
		InActiveDaoShu();
		
		if(daoshu == 1)
			DaoShu[0].active = true;
		else if(daoshu == 2)
			DaoShu[1].active = true;
		else if(daoshu == 3)
			DaoShu[2].active = true;
	}
	
	void EventPlayerFallDown()
	{
		if(CatcherLeft.active)
		{
			SetGameFailType(GameFailType.CatchByCatcher);
			QuereRevive();
		}
		else
			ActiveCatcher(CatcherNormalTime);
	}
	
	#if UNITY_ANDROID
	void OnApplicationFocus()
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            if (CurrentState == GameState.Normal)//自动暂停
            {
                PauseGame();
            }
        }
	}
	#endif
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
		{
			if(CurrentState == GameState.Normal)//自动暂停
			{
				PauseGame();
			}
			else
			{
				Application.Quit();	
			}
		}
		
		switch(CurrentState)
		{
			case GameState.Pause:
			{
				break;	
			}
			
			case GameState.Waiting:
			{
				if(CurrentTaskIndex == 0)
				{
					CurrentRemainTime = 1.0f;
					SetCurrentDaoShu((int)RemainTime);
					MusicManagerIns.PlayDaoShu();
					
					CurrentTaskIndex = 1;
				}
				else if(CurrentTaskIndex == 1)
				{
					CurrentRemainTime -= Time.deltaTime;
					if(CurrentRemainTime <= 0)
					{
						RemainTime--;
						SetCurrentDaoShu((int)RemainTime);
						
						if(RemainTime <= 0)
						{
							Time.timeScale = 1.0f;
							
							InActiveDaoShu();
							CurrentState = NextState;
							
							CurrentTaskIndex = 0;
						}
						else
						{
							MusicManagerIns.PlayDaoShu();
							CurrentRemainTime = 1.0f;
						}
					}
				}
				break;	
			}
			
			case GameState.Menu:
			{
				if(GameUI.active)
					HideUIGo(GameUI); // deacticate game ui
	        	break;	
			}
				
			case GameState.MenuEndShowLight:
			{
				if(!Menu.JuanZhuBackLight.animation.isPlaying)
				{
					BeginRun();
				}
				break;	
			}
			
			case GameState.PrepareRun:
			{
				//跑步
				if(!Trans_Player.gameObject.active)
					ActivePlayer();
				
				if(cc.isGrounded)
				{
					pc.Model.animation["run"].speed = 1.5f;
					pc.Model.animation.Play("run");
					MusicManagerIns.PlayRun();
				}
				else
				{
					pc.Model.animation["run"].speed = 1.5f;
					pc.Model.animation.Play("run");
				}
				
				RestoreTimeScale(0.1f);
				break;	
			}
			
			case GameState.Normal:
			{
				RestoreTimeScale(0.3f);
				
				if(RenderSettings.fog)
				{
					if(RenderSettings.fogDensity < 0.05f)
					{
						RenderSettings.fogDensity += Time.deltaTime / 10;
						if(RenderSettings.fogDensity > 0.05f)
							RenderSettings.fogDensity = 0.05f;
					}
				}
								
				break;
			}
			
			case GameState.ShowSucessAnim:
			{
				//看见成功动画
				if(CurrentTaskIndex == 0)
				{
					Time.timeScale = 0;
					
					NormalCamera.gameObject.active = false;
					
					SeeSucessAnimCamera.gameObject.active = true;
					
					CurrentTaskIndex = 1;
				}
				break;	
			}
			
			case GameState.GameFail:
			{
				break;	
			}
			
			case GameState.QueryRevive:
			case GameState.QueryBuyDrag:
			{
				if(CurrentTaskIndex == 0)
				{
					RemainTime -= Time.deltaTime;
					if(RemainTime <= 0)
					{
						CurrentTaskIndex = 1;
						RemainTime = 1;
					}
				}
				else if(CurrentTaskIndex == 1)
				{
					//先让玩家消失
					Player ply = GetClsPlayer();
                    if (ply.gameObject.active)
						ply.gameObject.SetActiveRecursively(false);
					CatcherLeft.SetActiveRecursively(false);
					CatcherRight.SetActiveRecursively(false);
					
					RemainTime -= Time.deltaTime;
					if(RemainTime <= 0)
					{
						CurrentTaskIndex = 2;
					}
				}
				else if(CurrentTaskIndex == 2)
				{
					GameObject go = null;
					if(CurrentState == GameState.QueryRevive)
						go = QueryRevive;
					else
						go = QueryBuyDragUI;
					
					Vector3 pos = go.transform.position;
					pos.x = 0;
					go.transform.position = pos;
					ShowUIGo(go);
					
					CurrentTaskIndex = 3;
				}
				
				break;
			}
		}
	}
	
	Player GetClsPlayer()
	{
		if(Cls_Player == null)
		{
			Cls_Player = Trans_Player.GetComponent<Player>();
		}
		
		return Cls_Player;
	}
	
	AimFollowPlayer GetClsAimFollowPlayer()
	{
		if(Cls_AimFollowPlayer == null)
		{
			Cls_AimFollowPlayer = GO_AimFollowPlayer.GetComponent<AimFollowPlayer>();
		}
		
		return Cls_AimFollowPlayer;
	}
    private void SetCurrentState(GameState state, float waitingTime)
    {
        if (CurrentState != state)
        {
            if (waitingTime > 0)
            {
                RemainTime = waitingTime;
                CurrentState = GameState.Waiting;
                NextState = state;
            }
            else
            {
                CurrentState = state;
                if(CurrentState == GameState.Normal)
                {
                    WaterMgrIns.DisableUV();
                }
            }

            CurrentTaskIndex = 0;

            if (state == GameState.GameFail)
            {
                ShowUIGo(GameFailUI);
                HideUIGo(GamePauseUI);
                WaterMgrIns.EnableUV();
            }
            else if (state == GameState.Pause)
            {
                ShowUIGo(GamePauseUI);
                HideUIGo(GameFailUI);
            }
            else if (state == GameState.Normal || state == GameState.PrepareRun)
            {
                HideUIGo(GamePauseUI);
                HideUIGo(GameFailUI);
                HideUIGo(QueryRevive);
                HideUIGo(QueryBuyDragUI);
            }
        }
    }
	
	void ActivePlayer()
	{
		Trans_Player.gameObject.SetActiveRecursively(true);
		PlayerControl plyCtrl = Trans_Player.GetComponent<PlayerControl>();
		
		plyCtrl.Model.animation.Play("jump");
		MusicManagerIns.PlayJump();
		
		Time.timeScale = 0.56f;
	}
	
	void ActiveCatcher(float livetime)
	{
		CatcherLeft.SetActiveRecursively(true);
		CatcherRight.SetActiveRecursively(true);
		
		PlayerCatcher plc = CatcherLeft.GetComponent<PlayerCatcher>();
		plc.Init(livetime);
		plc = CatcherRight.GetComponent<PlayerCatcher>();
		plc.Init(livetime);
	}
	
	void RestoreTimeScale(float speed)
	{
		//恢复时间缩放
		if(Time.timeScale < 1.0f)
		{
			Time.timeScale += Time.deltaTime * speed;	
			if(Time.timeScale > 1)
				Time.timeScale = 1;
		}
	}
	
	void HideUIGo(GameObject go)
	{
		Vector3 pos = go.transform.position;
		pos.x = -200;
		go.SetActiveRecursively(false);
	}
	
	void ShowUIGo(GameObject go)
	{
		Vector3 pos = go.transform.position;
		pos.x = 0;
		go.transform.position = pos;
		go.SetActiveRecursively(true);
	}
	
	public void PreLoadGameObjects()
	{
	}
	
	public void DoShake(float shakeTime)
	{
		NormalCamera.Shake(shakeTime);
	}
	
	public void DoStartGame()
	{
		BeginRun();
		AndroidPlugin.logEventData("StartGame","StartGameFormMainMenu");
	}
	
	void BeginRun()
	{
		CurrentState = GameState.PrepareRun;
		
		ActivePlayer();
		ActiveCatcher(CatcherStartTime);
		
		if(Menu != null)
			HideUIGo(Menu.gameObject);
		
		Player ply = GetClsPlayer();
		ply.SetMaxSpeed(ply.DifficultySpeeds[0]);
		
		DoShake(0);
		
		ShowUIGo(GameUI);
	}
	
	public void ReturnGame()
	{
		SetCurrentState(PreState, 3);
		
		PauseMenu pm = GamePauseUI.GetComponent<PauseMenu>();
		pm.ClearState();
	}
	
	public void PauseGame()
	{
		if(CurrentState == GameState.Normal || CurrentState == GameState.PrepareRun)
		{
			PreState = CurrentState;
			SetCurrentState(GameState.Pause, 0);
			
			DataManager.GetInstance().SaveTotalGoldCount();
			
			//角色暂停
			Player ply = GetClsPlayer();
			ply.ClearState();
			
			CharacterMotor motor = ply.GetCharacterMotor();
		    motor.movingPlatform.enabled = false;
		}
	}
	
	public void LoadMainMenu()
	{
		Statics3dIns.CurrentMeter = 0;
		Statics3dIns.CurrentGoldCount = 0;
		Statics3dIns.CurrentScore = 0;
		
		InitState = GameState.Menu;
		SetCurrentState(GameState.Menu, 0);
		
		Pool.GetInstance().Clean();
		
		DataManager.GetInstance().SaveTotalGoldCount();
		
		Player ply = GetClsPlayer();
		ply.Restart();
		
		AimFollowPlayer afp = GetClsAimFollowPlayer();
		afp.Restart();
		
		ShowStartScence();
		this.MapManager.Restart();
		
		GameFailUI.SetActiveRecursively(false);
		GameUI.SetActiveRecursively(true);
		
		CatcherLeft.SetActiveRecursively(false);
		CatcherRight.SetActiveRecursively(false);
		
		NormalCamera.Restart();
		
		ply.gameObject.SetActiveRecursively(false);
		
		HideUIGo(GameUI);
		HideUIGo(GamePauseUI);
		ShowUIGo(Menu.gameObject);
		
		System.GC.Collect();
		
		RenderSettings.fogDensity = 0.02f;
	}
	
	public void LoadNewGame()
	{
		Statics3dIns.CurrentMeter = 0;
		Statics3dIns.CurrentGoldCount = 0;
		Statics3dIns.CurrentScore = 0;
		
		
		
		InitState = GameState.PrepareRun;
		
		Pool.GetInstance().Clean();
		
		DataManager.GetInstance().SaveTotalGoldCount();
		
		Player ply = GetClsPlayer();
		ply.Restart();
		ActivePlayer();
		
		BeginRun();
		
		
		AimFollowPlayer afp = GetClsAimFollowPlayer();
		afp.Restart();
        
		ShowStartScence();
		this.MapManager.Restart();
		
		SetCurrentState(GameState.PrepareRun, 0);
		
		
		GameFailUI.SetActiveRecursively(false);
		GameUI.SetActiveRecursively(true);
		
		NormalCamera.Restart();
		
		HideUIGo(GamePauseUI);
		
		AndroidPlugin.logEventData("ReStartGame","RestartGame");
	}
	
	public void GameFail()
	{
		if(CurrentState != GameState.GameFail)
		{
		    SetCurrentState(GameState.GameFail, 0);
			
			HideUIGo(QueryRevive);
			HideUIGo(QueryBuyDragUI);
			
			DataManager.GetInstance().SaveTotalGoldCount();
			
			if(Statics3dIns.CurrentMeter <= 500)
			{//死亡距离小于500米，死亡次数加一
				DataManager.GetInstance().SetFail800MeterAdd();
			}
			else
			{
				DataManager.GetInstance().ClearFail800Meter();	
			}
			
			
			AndroidPlugin.logEventData("DieDistance", FailType.ToString() + GetCurrentMeterDistanceForStatics());
		}
	}
	
	public int GetCurrentMeterDistanceForStatics()
	{
		int step = 200;
		if(Statics3dIns.CurrentMeter <= 500)
		{
			step = 50;	
		}
		
		int index = Statics3dIns.CurrentMeter / step;
		int remain = Statics3dIns.CurrentMeter % step;
		if(remain > 0)
			index++;
		
		return index * step;
	}
	
	public void ShowShop()
	{
		ShowUIGo(StoreUI);
		SetCurrentState(GameState.Store, 0f);
		AndroidPlugin.logEventData("UserAction_ClickShop","ShowShopForm");
	}
	
	public void CloseShop()
	{
		HideUIGo(MoneyTipForm);
		HideUIGo(MoneyTipForm_DirectBuy);
		HideUIGo(StoreUI);
		SetCurrentState(GameState.Menu, 0f);
	}
	
	public void Revive()
	{
		ReviveSuccess();
	}
	
	public void ReviveSuccess()
	{
		//扣除药的数量
		int count = GetCurrentDrugCount();
		count--;
		DataManager.GetInstance().SaveCurrentDragCount(count);
		
		//如何复活
		GameObject revivePoint = MapManager.GetRevivePosition();
		
		Player ply = GetClsPlayer();
		ply.ClearState();
		
		Trans_Player.transform.position = revivePoint.transform.position;
		Trans_Player.transform.eulerAngles = revivePoint.transform.eulerAngles;
		Trans_Player.gameObject.SetActiveRecursively(true);
		
		//状态转化
		SetCurrentState(GameState.Normal, 3);
		
		Player.CiTieAction = false;
		
		CatcherLeft.transform.position = new Vector3(-1000, -1000, -1000);
		CatcherLeft.SetActiveRecursively(false);
		
		CatcherRight.transform.position = new Vector3(-1000, -1000, -1000);
		CatcherRight.SetActiveRecursively(false);
		
		NormalCamera.Shake(0);
		
		CharacterMotor motor = ply.GetCharacterMotor();
		motor.movingPlatform.enabled = true;
		
		
		AndroidPlugin.logEventData("ReviveDistance", GetCurrentMeterDistanceForStatics().ToString());
	}
	
	public void BuyDrag()
	{
		MoneyPay(2,"BuyDrag","4");
	}
	
	public void BuyDragSucess()
	{
		DataManager dm = DataManager.GetInstance();
		
		dm.SaveCurrentDragCount(AppConfigs.Money_2BuyDragCount);
		
		SetCurrentState(GameState.QueryRevive, 0);
		
		HideUIGo(QueryBuyDragUI);
		ShowUIGo(QueryRevive);
		
		AndroidPlugin.logEventData("BuyDrag",FailType.ToString());
	}
	
	public void QuereRevive()
	{
		//判断道具是否足够，足够，显示复活，不足够，显示可以花钱购买复活药
		int dragcount = GetCurrentDrugCount();
		if(dragcount > 0)
		{
			if(CurrentState != GameState.QueryRevive)
				SetCurrentState(GameState.QueryRevive, 0);
		}
		else
		{
			if(CurrentState != GameState.QueryBuyDrag)
				SetCurrentState(GameState.QueryBuyDrag, 0);
		}
		
		CurrentTaskIndex = 0;
		RemainTime = 1;
		
		Player ply = GetClsPlayer();
		ply.ClearState();
		
		CharacterMotor motor = ply.GetCharacterMotor();
		motor.movingPlatform.enabled = false;

		InActiveDaoShu();
		
		MusicManagerIns.PlayPlayDieSound();
	}
	
	public void Recatcher()
	{
		ActiveCatcher(CatcherNormalTime);
	}
	
	public void ShowFog()
	{
		RenderSettings.fog = true;
	}
	
	public void HideFog()
	{
	}
	
	public void StartCalculate()
	{
		NormalCamera.ChangeState(CameraState.Follow);
		SetCurrentState(GameState.Normal, 0);
		
		BeginCalculateMeter = true;
	}
	
	public void HideStartScence()
	{
		StartScence.SetActiveRecursively(false);
	}
	
	public void ShowStartScence()
	{
		StartScence.SetActiveRecursively(true);
	}
	
	public void CloseMoneyTipForm()
	{
		HideUIGo(MoneyTipForm);
	}
	
	public void ShowMoneyTipForm()
	{
		Vector3 pos = MoneyTipForm.transform.position;
		pos.x = 0;
		MoneyTipForm.transform.position = pos;
		ShowUIGo(MoneyTipForm);
	}
	
	public void ShowBuyGoldDirectForm()
	{
		Vector3 pos = MoneyTipForm_DirectBuy.transform.position;
		pos.x = 0;
		MoneyTipForm_DirectBuy.transform.position = pos;
		ShowUIGo(MoneyTipForm_DirectBuy);
		
		AndroidPlugin.logEventData("JiFei_ShowBuyGold","ShowBuyGoldForm");
	}
	
	public void CloseBuyGoldDirectForm()
	{
		HideUIGo(MoneyTipForm_DirectBuy);
	}
	
	public void ShowHelp()
	{
		Vector3 pos = HelpUI.transform.position;
		pos.x = 0;
		HelpUI.transform.position = pos;
		HelpUI.SetActiveRecursively(true);
	}
	
	public void CloseHelp()
	{
		HelpUI.SetActiveRecursively(false);
	}
	
	public void BuyGold()
	{
		MoneyPay(2,"BuyGold","2");
	}
	
	public void BuyGoldSuccess()
	{
		DataManager.GetInstance().AddToTatalGoldCount(AppConfigs.Money2_Gold);
		DataManager.GetInstance().SaveTotalGoldCount();
		CloseMoneyTipForm();
		CloseBuyGoldDirectForm();
	}
	
	public void MoneyPay(int money,string title,string id)
	{
		AndroidPlugin.MoneyPay(money,title,id);
	}
	
	public bool IsGameActived()
	{
		return DataManager.GetInstance().IsActived();
	}
	
	public void ShowGameActivedForm()
	{
		if(activeFormShowed == false)
		{
			activeFormShowed = true;
			Vector3 pos = ActiveGameForm.transform.position;
			pos.x = 0;
			ActiveGameForm.transform.position = pos;
			ShowUIGo(ActiveGameForm);
			SetCurrentState(GameState.ActivateGame, 0);
			
			//方便统计加入距离
			AndroidPlugin.logEventData("JiFei_ShowActiveGame",AppConfigs.ActivateGameDistance.ToString());
		}
	}
	
	public void CancelGameActiveForm()
	{
		HideUIGo(ActiveGameForm);
		activeFormShowed = false;
		
		LoadMainMenu();
	}
	
	public void DoActiveGame()
	{
		MoneyPay(2, "ActiveGame", "3");
	}
	
	public void ActiveGameSucess()
	{
		DataManager.GetInstance().ActivateGame();
		HideUIGo(ActiveGameForm);
		SetCurrentState(GameState.Normal, 0);
		
		if(event_GameActived != null)
		{
			event_GameActived(true);
		}
		
		AndroidPlugin.logEventData("JiFei_ActiveGameSucess",AppConfigs.ActivateGameDistance.ToString());
		
		DataManager.GetInstance().AddToTatalGoldCount(AppConfigs.Money_ActiveGameBonus);
		DataManager.GetInstance().SaveTotalGoldCount();
	}
	
	//外部调用
	public void SetGameFailType(GameFailType failtype)
	{
		FailType = failtype;
	}
	
	public int GetCurrentDrugCount()
	{
		return DataManager.GetInstance().GetCurrentDragCount();
	}
}
