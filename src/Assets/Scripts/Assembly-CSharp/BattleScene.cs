using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;


public class BattleScene : FFMonoBehaviour
{
	public	bool m_deadTurnUnit;
	
	public	GameInfoPanel		m_gameInfoPanel;
	public		DispositionPanel	m_dispositionPanel;
	
	private static	BattleScene			instance = null;
	
	private		int		m_usePlayerGen = 0;
	private		int		m_useNpcGen = 0;
	private		int		m_useEnemyGen = 0;
	
	
	private		Unit	m_turnUnit		= null;
	
	private LineEffect m_lineEffect;	
	public		bool	m_aiLog			= false;
	public		CustomButton	m_turnEndButton;
	public		CustomButton	m_communityButton;
	
	public		GameInputManager	m_inputManager;

	private GameStateMachine m_currState;
	private GameStateMachine m_prevState;
	private GameStateMachine []	m_states = new GameStateMachine[8];
	

	public		OnOffCustomButton	m_autoBattleButton;
	public		BattleInfoPanel	m_battleInfo;
	public		TurnListManager	m_turnListManager;
	
	public		FingerPanel	m_fingerPanel;
	public		ResultPanel	m_resultPanel;
	public		EndConditionPanel	m_endConditionPanel;
	
	public		RewardMessageBox	m_rewardPanel;
	
	public		UISprite	m_background;
	public		GameObject	m_map;
	public		NotUseButtonPanel	m_notUsePanel;
	public		UIPanel		m_autoBattleExplain;
	public		TalkDialog	m_talkDialog;
	public		SelectButtonPanel	m_selectButtonPanel;
	public		OptionPanel	m_optionPanel;
	public		ConfirmBattleEndPanel	m_confirmBattleEndPanel;
	
	public		GameObject	m_unitObjectArray;
	public		Transform	m_wayPointObject;
	
	
	public BattleFlowManager m_battleFlowManager = new BattleFlowManager();
	
	public		bool				m_occurAlert = false;
	public		List<GameEndCondition> m_victoryConditionList = new List<GameEndCondition>();
	public		List<GameEndCondition> m_loseConditionList = new List<GameEndCondition>();
	
	public		List<Unit>			m_deadUnitList	= new List<Unit>();
	
	public		TurnEndChecker		m_turnEndChecker = new TurnEndChecker();
	
	public static BattleScene Instance { get { return instance; } }
	
	public override void Awake()
	{
		base.Awake();
		
		instance = this;
		UICamera.mainCamera.orthographicSize = Util.GetResolutionValue();
		
		{
			GameStateMachine gsm = null;

			gsm = gameObject.AddComponent<WaitReadyState>();
			gsm.Init(GameState.WaitReady);
			m_states[(int)GameState.WaitReady] = gsm;

			gsm = gameObject.AddComponent<ShowEndConditionState>();
			gsm.Init(GameState.ShowEndCondition);
			m_states[(int)GameState.ShowEndCondition] = gsm;
			
			gsm = gameObject.AddComponent<DispositionState>();
			gsm.Init(GameState.Disposition);
			m_states[(int)GameState.Disposition] = gsm;
			
			gsm = gameObject.AddComponent<PlayState>();
			gsm.Init(GameState.Play);
			m_states[(int)GameState.Play] = gsm;
			
			gsm = gameObject.AddComponent<ResultReadyState>();
			gsm.Init(GameState.ResultReady);
			m_states[(int)GameState.ResultReady] = gsm;

			gsm = gameObject.AddComponent<ResultState>();
			gsm.Init(GameState.Result);
			m_states[(int)GameState.Result] = gsm;
			
			gsm = gameObject.AddComponent<RewardState>();
			gsm.Init(GameState.Reward);
			m_states[(int)GameState.Reward] = gsm;
		}
		
		if ( !UserInfo.Instance.IsSyncSaveData() )
		{
			UserInfo.Instance.FirstSettingAfterPlay();
		}
		
		gameObject.AddComponent<ObjectManager>();
		gameObject.AddComponent<SkillManager>();
		gameObject.AddComponent<SkillDirectionManager>();
		gameObject.AddComponent<TileManager>();
		gameObject.AddComponent<ShaderManager>();
		gameObject.AddComponent<GenManager>();
		gameObject.AddComponent<AIManager>();
		ResourceManager.Instance.ClonePrefab("BattleCamera");
		ResourceManager.Instance.ClonePrefab("CameraController");
		ResourceManager.Instance.ClonePrefab("CutSceneManager");
		ResourceManager.Instance.ClonePrefab("BattlePopupInfo");
		
		m_inputManager = gameObject.AddComponent<GameInputManager>() as GameInputManager;
		
		ResourceManager.Instance.LoadPrefabFloder("Prefabs/BattlePrefab");
		
		
		GameObject lineEffectObject = ResourceManager.Instance.ClonePrefab("LineEffect", Vector3.zero);
		m_lineEffect = lineEffectObject.GetComponent<LineEffect>();

		m_talkDialog.SetActive(true);
		m_selectButtonPanel.SetActive(true);
		m_rewardPanel.gameObject.SetActive(false);	// 보상창은 RewardState 까지 닫혀 있다 (Start 에서 전리품을 읽는다)
	}
	
	public void Start()
	{
		if ( UserInfo.Instance.stageData.stageScript == null )
		{
			ChanceManager.Instance.m_difficult = StageDifficult.OhMyGod;
			UserInfo.Instance.stageData.stageScript = ScriptManager.Instance.GetStageScript(Util.ChangeFromStageNameToStageIndex("MasuDungeon1"));
		}
		
		m_battleFlowManager.Init(UserInfo.Instance.stageData.stageScript._stageIndex);
		
		
		BattleCamera.Instance.SetPos(m_map.transform.position);
		
		BattleScene.Instance.SetState(GameState.WaitReady);
		
		m_autoBattleButton.SetEnable(false);

		if ( ScriptManager.Instance.languageIndex == LanguageIndex.Korean )
		{
			m_communityButton.SetActive(true);
		}
		else
		{
			m_communityButton.SetActive(false);
		}
		
		if ( UserInfo.Instance.stageData.autoBattleSystem || AutoTestManager.Instance)
		{
			m_autoBattleExplain.gameObject.SetActive(true);
			m_autoBattleButton.onOff = true;
			reserveAutoBattle = true;
		}
		
#if true
		m_turnEndButton.SetEnable(false);

#endif
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		if ( SoundManager.Instance )
		{
			SoundManager.Instance.StopBattleBgm();
		}
		
		if ( m_inputManager != null )
		{
			UnityEngine.Object.Destroy(m_inputManager.gameObject);
		}
		
		if ( m_lineEffect != null )
		{
			UnityEngine.Object.Destroy(m_lineEffect.gameObject);
		}
		
		instance = null;
		
		FFMonoBehaviourManager.Instance.lockBackFunction = false;
	}
	
	private void Update()
	{
		if ( Loading.Instance != null && !Loading.Instance.IsLoadingComplete() )
		{
			return;
		}

		if ((GameStateMachine )null == m_currState)
		{
			return;
		}
		
		if ( pauseGame )
		{
			return;
		}
		
		m_currState.UpdateFrame();

		if ( !IsCurrState(GameState.Play) )
		{
			return;
		}
		
		GenManager.Instance.UpdateFrame();
		if ( GenManager.Instance.IsActiveGenManager() )
		{
			return;
		}
		
		m_battleFlowManager.UpdateFrame();
		
		if ( IsProcessWaitByQuest() )
		{
			return;
		}
		
		ObjectManager.Instance.UpdateFrame();
		
		//================================
		// TurnList.
		m_turnListManager.UpdateFrame();
		//================================
		
		AfterUpdateFrame();
	}
	
	public void AfterUpdateFrame()
	{
		ObjectManager.Instance.AfterUpdateFrame();
		
		m_turnEndChecker.Process();
		
		CheckEndGame();
		
		CheckAutoBattle();
	}
	
	public void CheckEndGame()
	{
		for ( int i = 0; i < m_victoryConditionList.Count; ++i )
		{
			if ( m_victoryConditionList[i].IsSatisfyCondition() )
			{
				EndBattle(true);
				return;
			}
		}
		
		for ( int i = 0; i < m_loseConditionList.Count; ++i )
		{
			if ( m_loseConditionList[i].IsSatisfyCondition() )
			{
				EndBattle(false);
				return;
			}
		}
	}
	
	public Unit SettingGenUnit(GenInfo info)
	{
		Unit unit = null;
		
		//==========================================
		// PLAYER.
		unit = SettingPlayerUnit(info);
		if ( unit != null )
		{
			return unit;
		}
		
		//==========================================
		// NPC.
		unit = SettingNpcUnit(info);
		if ( unit != null )
		{
			return unit;
		}
		
		//==========================================
		// ENEMY NPC.
		unit = SettingEnemyNpcUnit(info);
		if ( unit != null )
		{
			return unit;
		}
		
		//==========================================
		// ENEMY.
		unit = SettingEnemyUnit(info);
		if ( unit != null )
		{
			return unit;
		}
		
		return null;
	}
	
	private Unit SettingPlayerUnit(GenInfo info)
	{
		if ( info._teamIndex != TeamIndex.PLAYER )
		{
			return null;
		}
		
		Tile startTile = null;
		if ( info._genIndex == -1 )
		{
			startTile = TileManager.Instance.GetPlayerGen(m_usePlayerGen);
			m_usePlayerGen++;
		}
		else if ( info._genIndex == 999 )
		{
			startTile = TileManager.Instance.GetRandomPlayerGen();
		}
		else
		{
			startTile = TileManager.Instance.GetPlayerGen(info._genIndex);
		}
		
		Unit unit = ObjectManager.Instance.AddUnit(info, startTile );
		
		ResourceManager.Instance.ClonePrefab("PlayerGen", unit.modelPos);
		return unit;
	}
	
	private Unit SettingNpcUnit(GenInfo info)
	{
		if ( info._teamIndex != TeamIndex.NPC )
		{
			return null;
		}
		
		Tile startTile = null;
		if ( info._genIndex == -1 )
		{
			startTile = TileManager.Instance.GetNpcGen(m_useNpcGen);
			m_useNpcGen++;
		}
		else if ( info._genIndex == 999 )
		{
			startTile = TileManager.Instance.GetRandomNpcGen();
		}
		else
		{
			startTile = TileManager.Instance.GetNpcGen(info._genIndex);
		}
		
		Unit unit = ObjectManager.Instance.AddUnit(info, startTile );
		
		ResourceManager.Instance.ClonePrefab("PlayerGen", unit.modelPos);
		return unit;
	}
	
	private Unit SettingEnemyNpcUnit(GenInfo info)
	{
		if ( info._teamIndex != TeamIndex.ENEMYNPC )
		{
			return null;
		}
		
		Tile startTile = null;
		if ( info._genIndex == -1 )
		{
			startTile = TileManager.Instance.GetNpcGen(m_useNpcGen);
			m_useNpcGen++;
		}
		else if ( info._genIndex == 999 )
		{
			startTile = TileManager.Instance.GetRandomNpcGen();
		}
		else
		{
			startTile = TileManager.Instance.GetNpcGen(info._genIndex);
		}
		
		Unit unit = ObjectManager.Instance.AddUnit(info, startTile );
		
		ResourceManager.Instance.ClonePrefab("EnemyGen", unit.modelPos);
		return unit;
	}
	
	private Unit SettingEnemyUnit(GenInfo info)
	{
		if ( info._teamIndex != TeamIndex.ENEMY )
		{
			return null;
		}
		
		Tile startTile = null;
		if ( info._genIndex == -1 )
		{
			startTile = TileManager.Instance.GetEnemyGen(m_useEnemyGen);
			m_useEnemyGen++;
		}
		else if ( info._genIndex == 999 )
		{
			startTile = TileManager.Instance.GetRandomEnemyGen();
		}
		else
		{
			startTile = TileManager.Instance.GetEnemyGen(info._genIndex);
		}
		
		Unit unit = ObjectManager.Instance.AddUnit(info, startTile );
		
		ResourceManager.Instance.ClonePrefab("EnemyGen", unit.modelPos);
		return unit;
	}
	
	public virtual void SetState(GameState state)
	{
		m_prevState = m_currState;
		m_currState = m_states[(int)state];
		
		if ((GameStateMachine )null != m_prevState)
		{
			m_prevState.Exit();
		}
		
		m_currState.Enter();
	}
	
	public bool IsCurrState(GameState state)
	{
		if ((GameStateMachine )null == m_currState)
		{
			return false;
		}

		if (m_currState.GetStateIndex() == state)
		{
			return true;
		}
		
		return false;
	}
	
	public bool IsPrevState(GameState state)
	{
		if ((GameStateMachine )null == m_prevState)
		{
			return false;
		}

		if (m_prevState.GetStateIndex() == state)
		{
			return true;
		}
		
		return false;
	}
	
	public void BattleAuto()
	{
		if ( AutoTestManager.Instance == null )
		{
			if ( UserInfo.Instance.stageData.IsRecieveClearReward(UserInfo.Instance.stageData.stageScript._stageIndex,ChanceManager.Instance.m_difficult) == false )
			{
				m_notUsePanel.RequirePerfect();

				m_autoBattleButton.onOff = false;
				
				return;
			}
		}
		else
		{
			AutoTestManager.Instance.SetLog();
		}	
				
		if ( UserInfo.Instance.stageData.autoBattleSystem )
		{
			UserInfo.Instance.stageData.autoBattleSystem = false;
			UserInfo.Instance.stageData.allSpendActionPoint = false;
			m_autoBattleExplain.gameObject.SetActive(false);
		}
		
		reserveAutoBattle = true;
		
		
		if ( m_autoBattleButton.onOff )
		{
			m_notUsePanel.ReservedAutoOn();
		}
		else
		{
			m_notUsePanel.ReservedAutoOff();
		}
	}
	
	public void StopAutoBattleSystem()
	{
		UserInfo.Instance.stageData.autoBattleSystem = false;
		UserInfo.Instance.stageData.allSpendActionPoint = false;
		m_autoBattleExplain.gameObject.SetActive(false);
		
		m_autoBattleButton.onOff = false;
		
		BattleAuto();
	}
	
	public void BattleExit()
	{
		ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
		
		Loading.Instance.loadingScene = "TownScene";
	}
	
	public void EndBattle( bool victory)
	{
		CameraController.Instance.SetActive(false);
		
		UserInfo.Instance.stageData.lose = !victory;
		
		FFMonoBehaviourManager.Instance.SendEventActionMessage( ActionEventMessage.EndBattle, victory);
		
		CutSceneManager.Instance.enableCutscene(false);
		
		m_battleInfo.ClosePanel();
		
		ObjectManager.Instance.EndBattle();
		
		m_gameInfoPanel.SetEndBattle();
		
		m_turnEndButton.SetEnable(false);

		BattleScene.Instance.SetState(GameState.ResultReady);
	}
	
	public void Click(Tile targetTile)
	{
		m_turnUnit.Click(targetTile);
	}
	
	public void ConfirmOk()
	{
		if ( m_turnUnit == null )
		{
			return;
		}
		
		m_turnUnit.ConfirmOK();
	}
	
	public void ConfirmCancel()
	{
		if ( m_turnUnit == null )
		{
			return;
		}
		
		m_turnUnit.ConfirmCancel();
	}
	
	public void StartGame()
	{
		BattleSpeedManager.Instance.StartGame();
		
		m_autoBattleButton.SetEnable(true);

		m_turnListManager.CheckNextTurn();
		
		ObjectManager.Instance.StartGame();
		
		if ( IsAutoBattle() || AutoTestManager.Instance)
		{
			ObjectManager.Instance.SetAutoBattle();
		}
	}
	
	public bool aiLog
	{
		get { return m_aiLog; }
	}
	
	public LineEffect GetLineEffect()
	{
		return m_lineEffect;
	}
	
	public void EndTurn()
	{
		object[] values = new object[1];
		values[0] = turnUnit.id;

		m_turnEndButton.SetEnable(false);
		m_wayPointObject.gameObject.SetActive(false);
		
		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.EndTurn, values );

		ObjectManager.Instance.EndTurn();
		
		if ( m_turnUnit != null )
		{
			m_turnUnit.EndTurn();
		}
		
		TileManager.Instance.ResetTileProperty(null);
		
		m_turnListManager.CheckNextTurn();
		m_turnUnit = null;
	}
	
	public void StartTurn( Unit turnUnit )
	{
		m_turnUnit = turnUnit;
		
		m_deadTurnUnit = false;
		
		object[] values = new object[1];
		values[0] = turnUnit.id;
		
		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.StartTurn, values );
		
		if ( turnUnit.GetTeamIndex() == TeamIndex.PLAYER )
		{
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.StartPlayerTurn);
		}
	}

	public Unit turnUnit { get{ return m_turnUnit; } }
	
	public void ClickTurnEnd()
	{
		m_turnEndButton.SetEnable(false);

		turnUnit.SetState(UnitState.ACTION_END);
		turnUnit._skillTile = null;
		
		// AI
		if ( turnUnit.GetAi() != null && turnUnit.GetAi().IsSightAI() == false && 
			turnUnit.GetAi().IsAlertAI() == false && 
			turnUnit._statusSwitch._reAction == 0 )
		{
			turnUnit._statusSwitch._notAttack = true;
			if ( turnUnit.GetStartTile() == turnUnit.GetCurrTile() )
			{
				turnUnit._statusSwitch._notMove = true;
			}
		}
	}
	
	public CustomButton GetTurnEndButton()
	{
		return m_turnEndButton;
	}
	
	public int totalTurn { get { return m_turnListManager.totalFrame; } }
	
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList )
	{
		if ( msg == ActionEventMessage.AlertStart )
		{
			occurAlert = true;
		}
		
		if ( msg == ActionEventMessage.StartTurn )
		{
			ProcessStartTurn();
		}
		
		m_battleFlowManager.OccurEventActionMessage(msg, paramList);
		
		for ( int i = 0; i < m_victoryConditionList.Count; ++i )
		{
			m_victoryConditionList[i].OccurEventActionMessage(msg, paramList);
		}
		for ( int i = 0; i < m_loseConditionList.Count; ++i )
		{
			m_loseConditionList[i].OccurEventActionMessage(msg, paramList);
		}
	}
	
	public void ProcessStartTurn()
	{
		m_wayPointObject.gameObject.SetActive(true);

		m_wayPointObject.position = m_turnUnit.modelPos;
		
		// AP 표시.
		TileManager.Instance.ResetTileProperty(m_turnUnit);
		
		if ( BattleSpeedManager.Instance.battleSpeed != BattleSpeed.Unlimit || m_turnUnit.GetTeamIndex() == TeamIndex.PLAYER )
		{
			BattleCamera.Instance.SelectObject(m_turnUnit);
		}

		m_turnEndChecker.Init();
		
		if ( m_turnUnit.IsCurrState(UnitState.DEAD) == false )
		{
			m_turnUnit.StartTurn();
		}
		
		m_battleInfo.OpenPanel();
		
		if ( m_turnUnit.IsActiveAI() == false )
		{
			m_turnEndButton.SetEnable(true);
		}
	}
	
	public void AddVictoryCondition(GameEndCondition condition)
	{
		m_victoryConditionList.Add(condition);
	}
	
	public void AddLoseCondition(GameEndCondition condition)
	{
		m_loseConditionList.Add(condition);
	}
	
	public FingerPanel fingerPanel { get{ return m_fingerPanel; } }
	
	public bool IsProcessWaitByQuest()
	{
		if ( m_battleFlowManager.IsStopProcessByQuest() )
		{
			return true;
		}

		return false;
	}
	
	public void AllKill()
	{
		ObjectManager.Instance.AllKill();
		
		m_turnEndChecker.ClickCheat();
	}
	
	public void AllDead()
	{
		turnUnit.SetState(UnitState.DEAD);
		ObjectManager.Instance.AllDead();
		
		m_turnEndChecker.ClickCheat();
	}
	
	public void BattleShowEndConditon()
	{
		m_endConditionPanel.OpenPanel(false);
	}
	
	private	void CheckAutoBattle()
	{
		if ( m_autoBattleButton.onOff == false )
		{
			return;
		}
		
		SetAutoBattle();
	}
	
	public void SetAutoBattle()
	{
		if ( reserveAutoBattle == false )
		{
			return;
		}
		
		if ( turnUnit == null )
		{
			return;
		}

		if ( turnUnit.GetTeamIndex() != TeamIndex.PLAYER )
		{
			return;
		}

		if ( turnUnit.IsCurrState(UnitState.IDLE) == false )
		{
			return;
		}
		
		ObjectManager.Instance.SetAutoBattle();
		reserveAutoBattle = false;
	}
	
	public bool reserveAutoBattle
	{
		get;
		set;
	}
	
	public bool IsAutoBattle()
	{
		return m_autoBattleButton.onOff;
	}
	
	public bool occurAlert
	{
		get;
		set;
	}
	
	public void GameOptionEnter()
	{
		m_optionPanel.OpenPanel();
	}
	
	public void GotoCommunity()
	{
		Application.OpenURL("http://community.example/board");
	}
	
	public bool isControllLimit
	{
		get;
		set;
	}
	
	public bool pauseGame
	{
		set;
		get;
	}
}
