using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stage entry panel. It shows the selected stage's cost and level, lists the player's units, and
/// holds up to eight entry slots saved per party, with five parties numbered 0 to 4.
/// </summary>
public class StageInfoPanel : GuiPanel {

	private static StageInfoPanel instance;
	public static StageInfoPanel Instance { get { return instance; } }

	StageLineupIndex m_stageLineupIndex;								// 정렬 종류
	/// <summary>
	/// Keyed by unit name, so SortedDictionary.Add throws if two units share a name. OpenPanel only
	/// adds and ClosePanel clears, so the panel must be closed between openings.
	/// </summary>
	public SortedDictionary<string, int> m_nameSortList = new SortedDictionary<string, int>();	// 이름별 정렬을 위한 리스트
	
	//--------------------------------------------------------
	int m_useActionPoint;												// 필요 액션포인트
	public StageScript m_stageScript;									// 선택된 스테이지
	int m_maxEntryNum;													// 최대 스테이지 참가인원
	
	//--------------------------------------------------------
	public CustomLabel m_titleLabel;									// 게임 타이틀 이름
	public CustomLabel m_stageInfoLabel;								// 스테이지 레벨, 스테이지 액션
	
	//--------------------------------------------------------
	public StageEntryList[] m_stageEntryList = new StageEntryList[8];	// 참가 유닛 배치 정보
	
	
	//---------------------------------------------------------
	// 특징
	public UIGrid m_teamListGrid;										// 연습대상 팀 리스트
	public UIGrid m_entryListGrid;										// 참가대상 팀 리스트
	int m_entryNum;														// 현재 스테이지 참가인원
	public CustomLabel m_entryTitleLabel;								// 5인 참가
	public CustomButton m_autoBattleButton;								// 오토 배틀 버튼
	
	//---------------------------------------------------------
	public UnitIcon m_playerIcon;										// 현재 사용 플레이어 정보
	public CustomLabel m_playerLevelLabel;								// 현재 사용 유닛 레벨
	public UISprite m_playerTypeSprite;									// 연습 대상에 리니지의 속성
	
	//---------------------------------------------------------
	// 파티 인덱스
	public CustomLabel m_numPartyLabel;									// 파티 인덱스 번호

	//---------------------------------------------------------
	public StageFirstClearPanel m_firstClearPanel;						// 최초 클리어 보상
	public StageRecoveryStaminaPanel m_recoveryStaminaPanel;			// 스태미너가 없을때 회복하는 패널
	public StageEnemyInfoPanel m_enemyInfoPanel;						// 적들의 정보
	
	
	//--------------------------------------------------------
	float m_readyAutoBattleTime = 3f;					// 오토 배틀까지 기다리는 시간
	
	//--------------------------------------------------------
	public override void Awake()
	{
		base.Awake();
		
		// Only the first instance registers as the singleton. Later copies still run base.Awake.
		if(instance != null)
			return;
		
		instance = this;    
	}
	
	//====================================================================================================
	// 오토 빠틀이 켜져 있으면,,,,,,, 3초후 배틀 진행,,,,,, 오토빠틀 스테이지 저장!!!!!!!!!!
	//====================================================================================================
	public void Update()
	{
		// While the all-spend flag is set, this waits m_readyAutoBattleTime seconds (3 at first)
		// and then starts the open stage.
		if (UserInfo.Instance.stageData.allSpendActionPoint) {
			m_readyAutoBattleTime -= Time.deltaTime;
			if (m_readyAutoBattleTime > 0 ) 
				return;
			
			// 처리를 위해 무한대로 되돌림!!!
			m_readyAutoBattleTime = 99999999f;
			// The timer was just pushed far out, so later frames don't start again. A failed start
			// turns auto battle off and hides its panel.
			bool rs = StageStart(m_stageScript);		// 시작!!!
			if (rs == false) {
				UserInfo.Instance.stageData.autoBattleSystem = false;		
				UserInfo.Instance.stageData.allSpendActionPoint = false;
				TownScene.Instance.m_autoBattleSystemPanel.gameObject.SetActive(false);
			}
		}

	}
	
	//----------------------------------------------------------
	// 스테이지 열기!!!
	public void OpenPanel(StageScript script)
	{
		ShowPanel();
		// Reset to None so the saved order below is rebuilt even if it matches the order shown
		// last time.
		m_stageLineupIndex =  StageLineupIndex.None;

		m_stageScript = script;
		m_maxEntryNum = m_stageScript._maxEntry;			// 최대인원
		// Capped to the eight entry slots.
		if (m_maxEntryNum > 8) 
			m_maxEntryNum = 8;
		
		// 완벽 클리어 체크!! 하면.. 최대 인원은 무한!!
		if (UserInfo.Instance.stageData.IsRecieveClearReward(m_stageScript._stageIndex, ChanceManager.Instance.m_difficult)) {
			// Once the clear reward is received, all eight slots open regardless of _maxEntry.
			m_maxEntryNum = 8;
		}
		// Stage type 이 탐색이라면, 더 높은 스태미나가 필욯!!
		m_useActionPoint = m_stageScript._useActionPoint;
		// Free stages stay free at any difficulty. Otherwise each difficulty step adds 3 for Masu
		// and 1 for other types, e.g. difficulty 2 adds 6 or 2.
		if (m_useActionPoint != 0) {
			if (script._type == StageType.Masu)
				m_useActionPoint += ((int)ChanceManager.Instance.m_difficult * 3);
			else
				m_useActionPoint += (int)ChanceManager.Instance.m_difficult;
		}
		
		// 몬스터의 레벨 갱신!!!!
		// 난이도 체크!!!  하드 보통 그런거!!!!!!! - - - - - - - -- - - - - - - - - - 
		int level = m_stageScript._monsterLevel;
		// E.g. difficulty 2 raises the shown level by 20 for Masu and by 30 otherwise. Only the
		// label uses this level.
		if (script._type == StageType.Masu) {
			level += (int)ChanceManager.Instance.m_difficult*10;		// 탐색만 10씩
		} else {
			level += (int)ChanceManager.Instance.m_difficult*15;
		}
		
		// 스테이지 이름
		m_titleLabel.SetTextScriptArgument( m_stageScript._stageName, ScriptManager.Instance.GetText( ChanceManager.Instance.m_difficult.ToString()));

		// 레벨 레인 코스트
		m_stageInfoLabel.SetTextScriptArgument(level, m_useActionPoint, m_stageScript._useStamina);
		
		// 플레이어 레벨
		m_playerLevelLabel.SetTextArgument("{0}", UserInfo.Instance.teamData.GetPlayerUnitSaveData().level);
		
		// 플레이어 아이콘
		m_playerIcon.SetTeammateInfo(null, UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex);

		// 진급전, 무한 수련장은 오토 빠틀 불가능
		if ( UserInfo.Instance.stageData.mystStageArrayIndex != -1 ||
		    UserInfo.Instance.stageData.endlessTraining == true) {
			m_autoBattleButton.SetActive(false);
		} else {
			m_autoBattleButton.SetActive(true);
		}

		// 현재 플레이어 속성
		UnitScript script2 = ScriptManager.Instance.GetUnitScript(UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex);
		m_playerTypeSprite.spriteName = Util.GetTypeSpriteName(script2._unitType);
		
		// 이름별로 정렬 작업!!
		List<int> unitList = UserInfo.Instance.teamData.LoadUnitList();
		// m_nameSortList is expected to be empty here, because ClosePanel clears it.
		for(int i=0; i<unitList.Count; i++) {
			UnitScript unitScript = ScriptManager.Instance.GetUnitScript(unitList[i]);
			m_nameSortList.Add(unitScript._unitName, unitList[i]);
		}

		// 마지막 지정에 맞게 설정해야됨..
		StageLineupIndex lineupIndex = UserInfo.Instance.playerData.LoadStageLineupIndex();
		// Only Name, Level and Type build team rows, and any other saved value builds none. This
		// must run before SettingEntryList, which looks up rows to mark selections.
		switch(lineupIndex) {
		case StageLineupIndex.Name:   LineupName(); 	break;
		case StageLineupIndex.Level:  LineupLevel();	break;
		case StageLineupIndex.Type:   LineupType();		break;
		}
		
		// 파티 목록을 갱신!!
		SettingEntryList();
	}	//	public void OpenPanel(StageScript script)
	
	//--------------------------------------
	// 종료!!!!!!!!
	public override void ClosePanel()
	{
		base.ClosePanel();

		// 배치에 따라 남은 HP, SP 저장
		// 창을 닫았으니까 기존 맵 정보 초기화
		StageManager.Instance.RefreshStage();
		
		// 현재 맵, 배치, 몇회 참여한지 초기화!
		UserInfo.Instance.stageData.ResetCurrStageData();

		// 스테이지 리스트 돌려주는거 초기화!!
		Util.RemoveGridChild(m_teamListGrid);
		// Cleared so the next OpenPanel can refill it without duplicate keys.
		m_nameSortList.Clear();
	}

	//--------------------------------------------
	// 시작!!!
	public void StageStart()
	{
		// 테스트 환경이 아니라면,,,,, 무조건 체크 조건 추가!!!!!!!!!!!!!
		if (AutoTestManager.Instance == null) {
			// 스테이지 시작하기 전에, 열쇠가 있는지 검사해야됨!!!
			if (UserInfo.Instance.invenData.IsEnableGainItem(0) == false) {
				// These checks run only outside auto test. Each one returns before anything is
				// deducted, so a refused start costs nothing.
				PopupInfo.Instance.SetTextIndex("NoInvenNum");
				return;
			}
			
			// 참가유닛이 존재하지 않으면.... 안채워지염!!!
			if (m_entryNum == 0) {
				PopupInfo.Instance.SetTextIndex("RequireEntry");
				return;
			}
			
			// 필요 액션 포인트가 보유한 액션 포인트 보다 적을때, 스테이지를 시작할수 있게!!!
			if (UserInfo.Instance.invenData.actionPoint < m_useActionPoint) {
				PopupInfo.Instance.SetTextIndex("LackActionPoint");
				return;
			}

			// 이벤트 스테이지라면 D_검사!!!!!!!!!!!!!!!
			if (UserInfo.Instance.stageData.eventDungeonIndex != 0) {
				if (UserInfo.Instance.dungeonData.LoadEventDungeonData(UserInfo.Instance.stageData.eventDungeonIndex) == null) {
					PopupInfo.Instance.SetTextIndex("NotOpenEventDungeon");
					return;
				}
			}
			
			// 참가 유닛들이 배틀이 가능한 상황인지를 체크!!!
			for(int i=0; i<m_stageEntryList.Length; i++) {
				
				// 유닛 배치가 안되어있으면,,, 패스!!!
				if (m_stageEntryList[i]._unitIndex == 0) 
					continue;
				
				// Expects a team list button for every placed unit; GetStageTeamListButton returns
				// null otherwise.
				StageTeamList teamList = GetStageTeamListButton(m_stageEntryList[i]._unitIndex);
				if (teamList.IsEnaleBattle() == false) {
					PopupInfo.Instance.SetTextIndex("NotReadyBattle");
					return;
				}
			}
			
			// 액션 포인트 차감
			UserInfo.Instance.invenData.actionPoint -= m_useActionPoint;
			
			// 모든 유닛에게 제시된 에너지 소모!!
			for(int i=0; i<m_stageEntryList.Length; i++) {
				// Action points and stamina are spent only after every check has passed. Stamina
				// is taken only from active slots, while the readiness check covered every filled
				// slot.
				if (m_stageEntryList[i]._active == false)
					continue;
				if (m_stageEntryList[i]._unitIndex == 0) 
					continue;
				UserInfo.Instance.teamData.UseStamina(m_stageEntryList[i]._unitIndex, m_stageScript._useStamina);
			}
		}

		// 무한 수련장이면, 던전 시작 정보 셋팅
		if (UserInfo.Instance.stageData.endlessTraining)
			UserInfo.Instance.dungeonData.StartEndlessDungeon();
		// Only this overload starts the endless or myst dungeon. OpenPanel hides the auto battle
		// button in both modes.
		if (UserInfo.Instance.stageData.mystStageArrayIndex != -1)
			UserInfo.Instance.dungeonData.StartMystDungeon(UserInfo.Instance.stageData.mystStageArrayIndex);
		
		// 스테이지 정보를 삭제하고 저장
		UserInfo.Instance.SaveCurrStage();

		// 스테이지 시작!!
		UserInfo.Instance.stageData.stageScript = m_stageScript;
		UserInfo.Instance.stageData.lose = false;					// 패배여부!!
		UserInfo.Instance.playerData.numBattle++;					// 전투 횟수 증가!!
		
		UserInfo.Instance.playerData.EnterStage(m_stageScript._stageIndex, ChanceManager.Instance.m_difficult);
		
		// 전투 화면으로 이동!!
		ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
		Loading.Instance.loadingScene = "BattleScene";
	}

	
	// 시작!!!
	public bool StageStart(StageScript stagScript)
	{		
		// 테스트 환경이 아니라면,,,,, 무조건 체크 조건 추가!!!!!!!!!!!!!
		if (AutoTestManager.Instance == null) {
			// 스테이지 시작하기 전에, 열쇠가 있는지 검사해야됨!!!
			if (UserInfo.Instance.invenData.IsEnableGainItem(0) == false) {
				// Same checks as the parameterless overload, but each refusal returns false so
				// Update can switch auto battle off.
				PopupInfo.Instance.SetTextIndex("NoInvenNum");
				return false;
			}
			
			// 참가유닛이 존재하지 않으면.... 안채워지염!!!
			if (m_entryNum == 0) {
				PopupInfo.Instance.SetTextIndex("RequireEntry");
				return false;
			}
			
			// 필요 액션 포인트가 보유한 액션 포인트 보다 적을때, 스테이지를 시작할수 있게!!!
			if (UserInfo.Instance.invenData.actionPoint < m_useActionPoint) {
				PopupInfo.Instance.SetTextIndex("LackActionPoint");
				return false;
			}


			// 이벤트 스테이지라면 D_검사!!!!!!!!!!!!!!!
			if (UserInfo.Instance.stageData.eventDungeonIndex != 0) {

				// 이벤트가 끝나는 경우, 더이상 이벤트 텀블러에서 데이터가 없을 수 있다!!!!!!!!!!!!!
				// 넣어주자!!!!!!!!!!!!!!!!
				UserInfo.Instance.dungeonData.RefreshEventDungeonData();
				
				
				if (UserInfo.Instance.dungeonData.LoadEventDungeonData(UserInfo.Instance.stageData.eventDungeonIndex) == null) {
					PopupInfo.Instance.SetTextIndex("NotOpenEventDungeon");
					return false;
				}
			}

			// 참가 유닛들이 배틀이 가능한 상황인지를 체크!!!
			for(int i=0; i<m_stageEntryList.Length; i++) {

				// 유닛 배치가 안되어있으면,,, 패스!!!
				if (m_stageEntryList[i]._unitIndex == 0) 
					continue;
				
				StageTeamList teamList = GetStageTeamListButton(m_stageEntryList[i]._unitIndex);
				if (teamList.IsEnaleBattle() == false) {
					PopupInfo.Instance.SetTextIndex("NotReadyBattle");
					return false;
				}
			}
			
			// 액션 포인트 차감
			UserInfo.Instance.invenData.actionPoint -= m_useActionPoint;
			
			// 모든 유닛에게 제시된 에너지 소모!!
			for(int i=0; i<m_stageEntryList.Length; i++) {
				if (m_stageEntryList[i]._active == false)
					continue;
				if (m_stageEntryList[i]._unitIndex == 0) 
					continue;
				UserInfo.Instance.teamData.UseStamina(m_stageEntryList[i]._unitIndex, m_stageScript._useStamina);
			}
		}

		// 스테이지 정보를 삭제하고 저장
		UserInfo.Instance.SaveCurrStage();
		
		// 스테이지 시작!!
		UserInfo.Instance.stageData.stageScript = stagScript;
		UserInfo.Instance.stageData.lose = false;					// 패배여부!!
		UserInfo.Instance.playerData.numBattle++;					// 전투 횟수 증가!!

		// Cost, stamina and EnterStage use m_stageScript, while stageData.stageScript takes the
		// argument. Update passes m_stageScript, so both refer to the same stage.
		UserInfo.Instance.playerData.EnterStage(m_stageScript._stageIndex, ChanceManager.Instance.m_difficult);
		
		// 전투 화면으로 이동!!
		ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
		Loading.Instance.loadingScene = "BattleScene";
		
		return true;
	}
	
	// 오토배틀 보상 패널로 이동!! - - -
	public void StageAutoBattle()
	{
		// 자동 전투 가능함 - - - 여기에 차감 금액을 넣는다!!! 
		if (UserInfo.Instance.invenData.IsEnableGainItem(0) == false) {
			PopupInfo.Instance.SetTextIndex("NoInvenNum");
			return;
		}

		// 필요 액션 포인트가 보유한 액션 포인트 보다 적을때, 스테이지를 시작할수 있게!!!
		if (UserInfo.Instance.invenData.actionPoint < m_useActionPoint) {
			PopupInfo.Instance.SetTextIndex("LackActionPoint");
			return;
		}
		
		// Auto battle needs the perfect-clear reward already received at the current difficulty.
		if (UserInfo.Instance.stageData.IsRecieveClearReward(m_stageScript._stageIndex, ChanceManager.Instance.m_difficult) == false) {
			PopupInfo.Instance.SetTextIndex("RequirePerfect");
			return;
		}
		
		// Nothing has been deducted at this point; the auto battle panel takes over.
		TownScene.Instance.m_autoBattlePanel.OpenPanel(m_stageScript._stageIndex);
	}

	//--------------------------------------------------------
	// 스테이지 행동 취소!!!
	public void StageCancel()
	{
		ClosePanel();
	}

	//---------------------------------------------------------
	// 스테이지 팀 리스트를 선택했을때
	public void StageTeamListSelect(int unitIndex)
	{
		// Expects the unit to have a button in the team grid.
		StageTeamList teamList = GetStageTeamListButton(unitIndex);

		// 스태미나가 없고!!!!
		if (teamList.IsLackStamina()) {
			// A unit short on stamina opens the recovery panel instead of joining.
			m_recoveryStaminaPanel.OpenPanel(unitIndex);
			return;
		}
		
		// 이미 등록되어 있는 유닛이면~
		for(int i=0; i<m_stageEntryList.Length; i++) {
			if (m_stageEntryList[i]._unitIndex == unitIndex) {
				// Picking a unit that is already placed removes it, so a click toggles.
				StageEntryListSelect(unitIndex);
				return;
			}
		}
		
		// 이미 최대 인원의 유닛이 등록되어 있으면 추가할수 없음
		if (m_entryNum >= m_maxEntryNum)
			return ;

		// 파티에 넣어준다!!!
		
		// 현재 적용된 파티에서 비어있는 부분 찾기
		for(int i=0; i<m_stageEntryList.Length; i++) {
			// Takes the first empty slot in array order.
			if (m_stageEntryList[i]._unitIndex == 0) {
				m_stageEntryList[i].SetTeammateInfo(unitIndex);
				break;
			}
		}
		
		// 배치 저장
		int[] clist = new int[8];
		// The saved layout always holds eight entries, 0 for empty, stored under the party index
		// currently shown.
		for(int i=0; i<m_stageEntryList.Length; i++)
			clist[i] = m_stageEntryList[i]._unitIndex;
		UserInfo.Instance.stageData.SaveEntryList(UserInfo.Instance.stageData.LoadLastEntryIndex(), clist);
		
		StageTeamList stageTeamList = GetStageTeamListButton(unitIndex);
		if(stageTeamList != null) {
			stageTeamList.SetSelect(true);
		}
		
		// Recounts m_entryNum, which the cap check above reads on the next pick.
		Refresh();
	}
	
	//--------------------------------------------------------
	// ◀1/5▶
	// 참가 목록에 등록 취소!!!
	public void StageEntryListSelect(int unitIndex)
	{

		// 현재 적용된 파티에서 등록 취소
		for(int i=0; i<m_stageEntryList.Length; i++) {
			// Clears only the first slot holding this unit.
			if (m_stageEntryList[i]._unitIndex != unitIndex)
				continue;
			
			m_stageEntryList[i].Reset();
			break;
		}

		// 배치 저장
		int[] clist = new int[8];
		for(int i=0; i<m_stageEntryList.Length; i++)
			clist[i] = m_stageEntryList[i]._unitIndex;
		UserInfo.Instance.stageData.SaveEntryList(UserInfo.Instance.stageData.LoadLastEntryIndex(), clist);
		
		StageTeamList stageTeamList = GetStageTeamListButton(unitIndex);
		if(stageTeamList != null) {
			stageTeamList.SetSelect(false);
		}
		
		Refresh();
	}
	
	//-----------------------------------------------------------
	// 모두 갱신!!!
	public void Refresh()
	{
		// 신청 인원!!!
		m_entryNum = 0;
		// Every filled slot that has a team row counts toward m_entryNum, including units that
		// cannot battle. StageStart checks readiness separately.
		for(int i=0; i<m_stageEntryList.Length; i++) {
			// 유닛이 초기화 되어있지 않으면.... 패스!!!
			if (m_stageEntryList[i]._unitIndex == 0)
				continue;

			StageTeamList teamList = GetStageTeamListButton(m_stageEntryList[i]._unitIndex);
			if (teamList == null)
				continue;
			
			// 배틀을 시작할수 없으면,,, 상시 셀렉!!!!
			if(teamList.IsEnaleBattle() == false) {
				m_stageEntryList[i].SetEnable(false);
			}
			// 정상적이면.... 셀렉을 다시 결정!!!
			else {
				m_stageEntryList[i].SetEnable(true);

				// 추가가 안되어 있다면...
				if (IsAlreadyEntry(m_stageEntryList[i]._unitIndex) == false) {
					teamList.SetSelect(false);
				}
				// 추가가 되어있다면....
				else {
					teamList.SetSelect(true);
				}
			}
			
			// 유닛이 초기화 되어있으면.... 참여!!!
			m_entryNum ++;			
		}		
		// The label below shows free slots, e.g. a cap of 5 with 3 placed shows 2.
		m_entryListGrid.repositionNow = true;

		// 몇인 등록인지~
		m_entryTitleLabel.SetTextScriptArgument(m_maxEntryNum - m_entryNum);
	}
	
	//-------------------------------------------------------------
	// 이미 팀에 들어 있는지 파악하는 함수
	bool IsAlreadyEntry(int unitIndex)
	{
		for(int i=0; i<m_stageEntryList.Length; i++) {
			// 유닛이 초기화 되어있지 않으면.... 패스!!!
			if (m_stageEntryList[i]._unitIndex == 0)
				continue;
			
			if (m_stageEntryList[i]._unitIndex == unitIndex) {
				return true;
			}
		}	
		return false;
	}
	
	//------------------------------------------------------
	// 연습대상 팀 리스트 중에 유닛 인덱스에 맞는 오브젝트를 반환.
	StageTeamList GetStageTeamListButton(int unitIndex)
	{
		// Linear scan of the team grid that returns null when no row shows this unit. Every child
		// is read as a StageTeamList.
		for(int i=0; i<m_teamListGrid.transform.childCount; i++) {
			StageTeamList stageTeamList = m_teamListGrid.transform.GetChild(i).GetComponent<StageTeamList>();
			if(stageTeamList.unitIndex == unitIndex) {
				return stageTeamList;
			}
		}
		return null;
	}
	
	//----------------------------------------------
	// 완벽 보상의 이미지를 본다!!
	public void LookClearReward()
	{
		m_firstClearPanel.OpenPanel(m_stageScript._stageIndex);
	}
	
	//--------------------------------------
	// 적들의 정보!!
	public void LookEnemyInfo()
	{
		m_enemyInfoPanel.OpenPanel(m_stageScript._stageIndex);
	}
	
	//-----------------------------------------------
	// 배치 버튼
	public void LeftPartyIndex()
	{
		int partyIndex = UserInfo.Instance.stageData.LoadLastEntryIndex();
		partyIndex--;
		// Five parties, 0 to 4, wrapping so that 0 goes to 4.
		if (partyIndex < 0)	partyIndex = 4;
		UserInfo.Instance.stageData.SaveLastEntryIndex(partyIndex);
		
		SettingEntryList();
	}
	
	//-----------------------------------------
	// 배치 버돈
	public void RightPartyIdex()
	{
		int partyIndex = UserInfo.Instance.stageData.LoadLastEntryIndex();
		partyIndex++;
		// 4 wraps back to 0.
		if (partyIndex > 4)	partyIndex = 0;
		UserInfo.Instance.stageData.SaveLastEntryIndex(partyIndex);
		
		SettingEntryList();
	}
	
	//---------------------------------------------
	// 마지막으로 등록된 파티 정보에 맞게 리셋 시키자!!~
	void SettingEntryList()
	{
		// Shown 1-based, so party 0 reads as 1.
		m_numPartyLabel.SetTextScriptArgument(UserInfo.Instance.stageData.LoadLastEntryIndex()+1);
		
		// 전체를 다시 초기화 해준다.
		for(int i=0; i<m_stageEntryList.Length; i++)
			m_stageEntryList[i].Reset();
		
		// 리스트안의 유닛들 토글 다시 hold 해줌!!
		for(int i=0; i<m_teamListGrid.transform.childCount; i++) {
			// Clears every checkmark first. SetSelect ignores rows blocked by stamina, arbeit or
			// story, so their marks stay as they were.
			StageTeamList stageTeamList = m_teamListGrid.transform.GetChild(i).GetComponent<StageTeamList>();
			stageTeamList.SetSelect(false);
		}
		
		// 세팅!!
		int[] clist = UserInfo.Instance.stageData.LoadEntryList();
		// Assumes the loaded layout has no more entries than the eight slots.
		for(int i=0; i<clist.Length; i++) {
			// 최대 배치 인원 넘어서면 처리 안함!!!
			if (i >= m_maxEntryNum) {
				// Slots past this stage's cap stay hidden and empty from the Reset above.
				m_stageEntryList[i].SetActive(false);				
				continue;
			}
			else {
				m_stageEntryList[i].SetActive(true);
			}
			
			// 배치 오브젝트 초기화
			if (clist[i] == 0) {
				m_stageEntryList[i].Reset();
				continue;
			}
			
			// 배치 오브젝트 배치!!!
			m_stageEntryList[i].SetTeammateInfo(clist[i]);
			StageTeamList stageTeamList = GetStageTeamListButton(clist[i]);
			if(stageTeamList != null) {
				stageTeamList.SetSelect(true);
			}				
		}
		
		Refresh();
	}
	
	//-----------------------------------------------------
	/// <summary>
	/// 이름 순으로 정렬
	/// </summary>
	public void LineupName()
	{
		// Skips rebuilding when this order is already shown. OpenPanel sets the order to None so
		// the first call always builds.
		if (m_stageLineupIndex == StageLineupIndex.Name) 
			return;
		m_stageLineupIndex = StageLineupIndex.Name;
		// Persisted so the next OpenPanel restores it.
		UserInfo.Instance.playerData.SaveStageLineupIndex(StageLineupIndex.Name);
		
		// 기존에 있던 슬롯들을 초기화
		Util.RemoveGridChild(m_teamListGrid);
		
		// SortedDictionary enumerates by key, so rows come in ascending name order.
		foreach(KeyValuePair<string, int> one in m_nameSortList) {

			// 팀 슬롯 오브젝트
			GameObject teamListParent = null;

			// 무한 수련장!!!
			if (UserInfo.Instance.stageData.endlessTraining) {
				// Endless training uses the StageTeamList2 prefab; other modes use StageTeamList.
				teamListParent = ResourceManager.Instance.ClonePrefab("StageTeamList2", Vector3.zero);
				StageTeamList2 teamList = teamListParent.GetComponent<StageTeamList2>();
				teamList.SetTeammateInfo(one.Value);				
			}
			// 기존 수련
			else {
				teamListParent = ResourceManager.Instance.ClonePrefab("StageTeamList", Vector3.zero);
				StageTeamList teamList = teamListParent.GetComponent<StageTeamList>();
				teamList.SetTeammateInfo(one.Value);
			}
			Util.AddGridChild(teamListParent, m_teamListGrid);
		}
		
		m_teamListGrid.repositionNow = true;
		Refresh();
	}
	
	//------------------------------------------------------------
	/// <summary>
	/// 타입 순으로 정렬
	/// </summary>
	public void LineupType()
	{
		if (m_stageLineupIndex == StageLineupIndex.Type) 
			return;
		m_stageLineupIndex = StageLineupIndex.Type;
		UserInfo.Instance.playerData.SaveStageLineupIndex(StageLineupIndex.Type);
		
		// Insertion sort over name order: each unit goes before the first unit of a higher type,
		// so equal types keep name order. Dog ranks as Attacker on both sides of the comparison.
		List<int> rank = new List<int>();
		foreach(KeyValuePair<string, int> one in m_nameSortList) {
			if(rank.Count == 0) {
				rank.Add(one.Value);
			} else {				
				UnitScript script = ScriptManager.Instance.GetUnitScript(one.Value);
				UnitType t = script._unitType;
				if (t == UnitType.Dog)
					t = UnitType.Attacker;
				
				bool flag = false;
				for(int i=0; i<rank.Count; i++) {
					UnitScript script2 = ScriptManager.Instance.GetUnitScript(rank[i]);
					UnitType r = script2._unitType;
					if (r == UnitType.Dog)
						r = UnitType.Attacker;
					
					if (r > t) {
						rank.Insert(i, one.Value);
						flag = true;
						break;
					}				
				}
				if (flag == false) {
					rank.Add(one.Value);
				}
			}                       
		}
		
		// 기존에 있던 슬롯들을 초기화
		Util.RemoveGridChild(m_teamListGrid);
		for(int i=0; i<rank.Count; i++) {
			// 팀 슬롯 오브젝트
			GameObject teamListParent = null;
			
			// 무한 수련장!!!
			if (UserInfo.Instance.stageData.endlessTraining) {
				teamListParent = ResourceManager.Instance.ClonePrefab("StageTeamList2", Vector3.zero);
				StageTeamList2 teamList = teamListParent.GetComponent<StageTeamList2>();
				teamList.SetTeammateInfo(rank[i]);				
			}
			// 기존 수련
			else {
				teamListParent = ResourceManager.Instance.ClonePrefab("StageTeamList", Vector3.zero);
				StageTeamList teamList = teamListParent.GetComponent<StageTeamList>();
				teamList.SetTeammateInfo(rank[i]);
			}
			Util.AddGridChild(teamListParent, m_teamListGrid);
		}
		
		m_teamListGrid.repositionNow = true;
		rank.Clear();
		rank = null;
		Refresh();
	}
	
	//--------------------------------------------------------------
	// 레벨 순으로 정렬
	public void LineupLevel()
	{
		if (m_stageLineupIndex == StageLineupIndex.Level) 
			return;
		m_stageLineupIndex = StageLineupIndex.Level;
		UserInfo.Instance.playerData.SaveStageLineupIndex(StageLineupIndex.Level);
		
		// Same insertion as LineupType, but a unit goes before the first lower level, giving the
		// highest level first. Ties keep name order.
		List<int> rank = new List<int>();
		foreach(KeyValuePair<string, int> one in m_nameSortList) {
			if(rank.Count == 0) {
				rank.Add(one.Value);
			} else {
				UnitSaveData curr = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(one.Value);
				bool flag = false;
				
				for(int i=0; i<rank.Count; i++) {
					UnitSaveData next = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(rank[i]);
					// E.g. levels 3, 7, 5 in name order build [3], then [7,3], then [7,5,3].
					if(next._level < curr._level) {
						rank.Insert(i, one.Value);
						flag = true;
						break;
					}				
				}
				if (flag == false) {
					rank.Add(one.Value);
				}
			}                       
		}
		
		// 기존에 있던 슬롯들을 초기화
		Util.RemoveGridChild(m_teamListGrid);
		for(int i=0; i<rank.Count; i++) {
			// 팀 슬롯 오브젝트
			GameObject teamListParent = null;
			
			// 무한 수련장!!!
			if (UserInfo.Instance.stageData.endlessTraining) {
				teamListParent = ResourceManager.Instance.ClonePrefab("StageTeamList2", Vector3.zero);
				StageTeamList2 teamList = teamListParent.GetComponent<StageTeamList2>();
				teamList.SetTeammateInfo(rank[i]);				
			}
			// 기존 수련
			else {
				teamListParent = ResourceManager.Instance.ClonePrefab("StageTeamList", Vector3.zero);
				StageTeamList teamList = teamListParent.GetComponent<StageTeamList>();
				teamList.SetTeammateInfo(rank[i]);
			}
			Util.AddGridChild(teamListParent, m_teamListGrid);
		}
		
		m_teamListGrid.repositionNow = true;
		rank.Clear();
		rank = null;
		Refresh();
	}
}
