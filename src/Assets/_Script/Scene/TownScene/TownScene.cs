/*
 * Drives the town scene. Awake sets the singleton, adds a QuestManager to the NoRemoveManager
 * object, applies first-play settings and spawns the town managers. Start settles the result of
 * the stage held in UserInfo's stage data, closes any open endless or myst run, then either keeps
 * the auto-battle view or resets the stage data. It then unlocks feature buttons by completed
 * quests. Update ticks QuestManager once loading has finished, and the remaining handlers open or
 * close the panels wired to this object.
 */
using UnityEngine;

public class TownScene : FFMonoBehaviour
{
	/// <summary>
	/// Set by the first Awake only; later instances leave it pointing at the first one.
	/// </summary>
	static TownScene instance = null;

	public QuestRewardPanel m_rewardPanel;
	public PlayerPanel m_playerPanel;
	public TeammatePanel m_teamManager;
	public ShopPanel m_shopManager;
	public InvenPanel m_invenPanel;
	public StageInfoPanel m_stageInfoPanel;
	public JoinPanel m_joinPanel;
	public EmergencyNoticePanel m_emergencyNoticePanel;
	public TrainingPanel m_trainingPanel;
	public QuestPanel m_questPanel;
	public AchivementPanel m_achivementPanel;
	public StageDifficultPanel m_stageDifficultPanel;
	public ArbeitPanel m_arbeitPanel;
	public LaboratoryPanel m_laboratoryPanel;
	public StageAutoBattlePanel m_autoBattlePanel;
	public StageCleanupRewardPanel m_cleanupPanel;

	public UISprite m_questNewSprite;

	// Button
	public CustomButton m_playerButton;
	public CustomButton m_teammateButton;
	public CustomButton m_invenButton;
	public CustomButton m_shopButton;
	public CustomButton m_trainingButton;
	public CustomButton m_emergencyNoticeButton;
	public CustomButton m_questButton;
	public CustomButton m_collectFundsButton;
	public CustomButton m_lavoratoryButton;
	public CustomButton m_advertisingButton;	
	public CustomButton m_communityButton;
	public UIGrid m_bottomRightButtonGrid;
	public UIGrid m_topLeftButtonGrid;

	public InputBoxPanel m_inputPanel;
	public TalkDialog m_talkDialog;
	public SelectButtonPanel m_selectButtonPanel;
	public SkillPanel m_skillPanel;
	public LearnSkillConfirmPanel m_learnSkillConfirmPanel;
	public RemoveSkillConfirmPanel m_removeSkillConfirmPanel;
	public StrengthenSkillConfirmPanel m_skillStrengthenConfirmPanel;
	public SkillLearnPanel m_skillLearnPanel;
	public TeammateInfoPanel m_infoPanel;
	public EnhancePanel m_enhancePanel;
	public EvolutionPanel m_evolutionPanel;
	public RebirthPanel m_rebirthPanel;
	public ReviewPanel m_reviewPanel;
	public AdvertisingPanel m_advertisingPanel;
	public BigImagePanel m_bigImagePanel;

	public UIPanel m_autoBattleSystemPanel;

	public AppearMasuPanel m_masuPanel;

	public static TownScene Instance 
	{
		get{ return instance; }
	}

	public override void Awake()
	{
		base.Awake();

		// A second TownScene still runs base.Awake but skips all setup below, so managers and
		// prefabs are not added twice.
		if(instance != null)
		{
			return;
		}

		instance = this;

		// 캐릭터 사이즈가 커서 카메라의 원근시야가 짤리는 문제 때문에 줄임 
		UICamera.mainCamera.orthographicSize = Util.GetResolutionValue();
		GameObject noRemoveManager = GameObject.Find("NoRemoveManager");
		// Added only when the object lacks one, so entering the town again does not stack
		// QuestManager copies.
		if(null == noRemoveManager.GetComponent<QuestManager>())
			noRemoveManager.AddComponent<QuestManager>();

		// 처음 하는 사람이면 치트 설정
		if(false == UserInfo.Instance.IsSyncSaveData())
			UserInfo.Instance.FirstSettingAfterPlay();

		ResourceManager.Instance.LoadPrefabFloder("Prefabs/TownPrefab");
		ResourceManager.Instance.ClonePrefab("StageManager");
		ResourceManager.Instance.ClonePrefab("AchivementManager");
		ResourceManager.Instance.ClonePrefab("AssetsPanel");
		// The duplicate-quest panel opens only when pending duplicate rewards exist.
		if(0 < UserInfo.Instance.questData.m_duplicateQuestReward.Count)
			ResourceManager.Instance.ClonePrefab("DuplicateQuestPanel").GetComponent<DuplicateQuestPanel>().OpenPanel();

		m_talkDialog.SetActive(true);
		m_selectButtonPanel.SetActive(true);
		m_inputPanel.SetActive(false);
		m_masuPanel.SetActive(false);	// closed in the scene: it shows when a Masu dungeon appears
		m_teamManager.SetActive(false);	// closed in the scene: its list is made when it first opens
		m_autoBattleSystemPanel.gameObject.SetActive(false);	// closed in the scene: Start shows it while battles repeat
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		// Guarded because SoundManager.Instance can be null at this point.
		if(SoundManager.Instance)
			SoundManager.Instance.StopTownBgm();
	}

	/// <summary>
	/// Order matters here. The stage result is settled first, then open endless and myst runs, then
	/// the auto-battle-or-reset choice. endlessTraining and allSpendActionPoint are both read
	/// before ResetCurrStageData runs.
	/// </summary>
	public void Start()
	{
		LogSystem.Instance.Refesh();

		{
			// 마을로 돌아오는건 다른 씬에서 넘어왔을 떄.
			// 신에서 넘어오실 경우 마을의 모든 기능이 접근이 가능해야합니다.

			// 골드 
			if(UserInfo.Instance.invenData.gold < 0)
			{
				// Negative gold or soul balances are clamped to zero on every entry to the town.
				UserInfo.Instance.invenData.gold = 0;
			}

			// 영혼석 
			if(UserInfo.Instance.invenData.soul < 0)
			{
				UserInfo.Instance.invenData.soul = 0;
			}

			// 스테이지 점령
			if(null != UserInfo.Instance.stageData.stageScript)
			{
				if(false == UserInfo.Instance.stageData.lose)
				{
					UserInfo.Instance.stageData.CompleteStage(UserInfo.Instance.stageData.stageScript._stageIndex
																	, ChanceManager.Instance.m_difficult
		                                                            , UserInfo.Instance.stageData.score
																	, UserInfo.Instance.stageData.numStar
		                                                            , UserInfo.Instance.stageData.stageScript._enableRandom
																	);

					// -1 marks a stage that did not come from the myst dungeon. Otherwise the
					// index is completed in dungeon data, the myst clear counter grows and the
					// myst run is ended.
					if(UserInfo.Instance.stageData.mystStageArrayIndex != -1)
					{
						// 클리어한 경우
						UserInfo.Instance.dungeonData.CompleteStage(UserInfo.Instance.stageData.mystStageArrayIndex);

						UserInfo.Instance.playerData.numCleanupMyst++;

						UserInfo.Instance.dungeonData.EndMystDungeon();

					}

					// A won endless stage advances the endless index, which moves the training
					// panel's playable slot up by one.
					if(UserInfo.Instance.stageData.endlessTraining)
					{
						UserInfo.Instance.dungeonData.AddEndlessTrainingIndex();

						UserInfo.Instance.playerData.numEndlessTraining++;

						UserInfo.Instance.dungeonData.EndEndlessDungeon();
					}


					// CompleteStage is broadcast only after the stage and dungeon records above
					// are updated.
					FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.CompleteStage
					                                                       , UserInfo.Instance.stageData.stageScript._stageIndex
																		   );		


					UserInfo.Instance.playerData.numVictory += 1;

					// 모든 팀메이트 승리횟수++
					int[] temp = UserInfo.Instance.stageData.LoadEntryList();
					for(int i = 0; i < temp.Length; ++i)
					{
						if(0 == temp[i])
						{
							continue;
						}
						UserInfo.Instance.teamData.AddVictory(temp[i]);
					}

					// 미스테리 던전 열림
					UserInfo.Instance.dungeonData.OpenMasuDungeon(true);

					// OpenMasuDungeon(true) runs on every win, and a won Masu stage also removes
					// its dungeon.
					if(UserInfo.Instance.stageData.stageScript._type == StageType.Masu)
					{
						UserInfo.Instance.dungeonData.RemoveMasuDungeon();
					}

				}
				else 
				{
					// A loss only broadcasts FailStage and counts losses for the player and the
					// entry list; no stage or dungeon completion is recorded.
					FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.FailStage
					                                                       , UserInfo.Instance.stageData.stageScript._stageIndex
					);		


					// 플레이어 패배 수 요놈을 통해서 적 레벨이 계산되니까 주의! 
					UserInfo.Instance.playerData.numLose += 1;

					// 모든 팀메이트 패배횟수++
					int[] temp = UserInfo.Instance.stageData.LoadEntryList();
					for(int i = 0; i < temp.Length; ++i)
					{
						if(0 == temp[i])
						{
							continue;
						}
						UserInfo.Instance.teamData.AddLose(temp[i]);
					}
				}

			}

			// 1. 현재 무한 훈련이면 무조건 졌다..!
			if(UserInfo.Instance.dungeonData.IsStartEndlessDungeon())
			{
				// Whenever an endless run is still marked as started here, it is counted as lost
				// for the current entry list and ended.
				UserInfo.Instance.teamData.LoseEndlessDungeon(UserInfo.Instance.stageData.LoadEntryList());
				UserInfo.Instance.dungeonData.EndEndlessDungeon();
			}

			// IsStartMystDungeon returns -1 when no myst run is open, otherwise its index. That
			// index is completed and the run ended here whatever the stage result was.
			if(-1 != UserInfo.Instance.dungeonData.IsStartMystDungeon())
			{
				UserInfo.Instance.dungeonData.CompleteStage(UserInfo.Instance.dungeonData.IsStartMystDungeon());
				UserInfo.Instance.dungeonData.EndMystDungeon();
			}


			// With allSpendActionPoint set, the stage data is kept so the stage info panel reopens
			// on the same stage with the auto-battle panel shown. Otherwise the stage data is
			// reset.
			if(UserInfo.Instance.stageData.allSpendActionPoint)
			{
				// 자동전투 완료
				m_stageInfoPanel.OpenPanel(UserInfo.Instance.stageData.stageScript);
				m_autoBattleSystemPanel.gameObject.SetActive(true);
			}
			else
			{
				// 무한 훈련이 끝나면 무한 훈련 패널을 자동으로 열어 줌
				if(UserInfo.Instance.stageData.endlessTraining)
				{
					// endlessTraining is checked before ResetCurrStageData runs on the next line.
					m_trainingPanel.OpenPanel();
				}

				// 스테이지 초기화
				UserInfo.Instance.stageData.ResetCurrStageData();
			}

			CheckButtonActive();
		}

		// 타운 배경음 재생
		SoundManager.Instance.PlayTownBgmRandom();

		// 임시 스테이지 배치
		StageManager.Instance.SettingStage();
	}
	
	void Update()
	{
		// Quests are not updated while a Loading instance exists and has not finished.
		if(null != Loading.Instance && false == Loading.Instance.IsLoadingComplete())
		{
			return;
		}

		if(QuestManager.Instance)
		{
			QuestManager.Instance.UpdateFrame();
		}
	}

	public void PlayerEnter()
	{
		m_playerPanel.OpenPanel();
	}

	public void TeamEnter()
	{
		m_teamManager.OpenPanel();
	}

	public void InvenEnter()
	{
		m_invenPanel.OpenPanel();
	}

	public void InvenExit()
	{
		m_invenPanel.ClosePanel();
	}

	public void ShopEnter()
	{
		m_shopManager.OpenPanel();
	}

	public void ExitShop()
	{
		m_shopManager.ClosePanel();
	}

	public void EmergencyNoticeEnter()
	{
		m_emergencyNoticePanel.OpenPanel();
	}

	public void TrainingEnter()
	{
		m_trainingPanel.OpenPanel();
	}

	public void CollectFundsEnter()
	{
		m_arbeitPanel.OpenPanel();
	}

	public void LaboratoryEnter()
	{
		m_laboratoryPanel.OpenPanel();
	}
	
	public void AdvertisingEnter()
	{
		m_advertisingPanel.OpenPanel();
	}

	public void QuestEnter()
	{
		m_questPanel.OpenPanel();
	}

	public void AchivementEnter()
	{
		// Achievements need a Google Play Games login; without one, only a message box opens.
		if(false == GPGSManager.Instance.isLogin)
		{
			ResourceManager.Instance.OpenMessageBox(ScriptManager.Instance.GetText("GoogleSaveFail2"));
		}
		else
		{
			m_achivementPanel.OpenPanel();
		}

	}

	public TeammatePanel GetTeamManager()
	{
		return m_teamManager;
	}
	
	/// <summary>
	/// Hides every feature button, then re-enables groups whose unlocking quest is complete. The
	/// checks are independent, so each completed quest adds its own buttons. The community button
	/// depends only on the language being Korean, and the quest button is never touched. Both grids
	/// are flagged to reposition so the visible buttons close up.
	/// </summary>
	void CheckButtonActive()
	{
		m_playerButton.SetActive(false);
		m_teammateButton.SetActive(false);
		m_emergencyNoticeButton.SetActive(false);
		m_trainingButton.SetActive(false);
		m_shopButton.SetActive(false);
		m_invenButton.SetActive(false);
		m_collectFundsButton.SetActive(false);
		m_lavoratoryButton.SetActive(false);
		m_advertisingButton.SetActive(false);

		if(ScriptManager.Instance.languageIndex == LanguageIndex.Korean)
		{
			m_communityButton.SetActive(true);
		}
		else
		{
			m_communityButton.SetActive(false);
		}
		

		// 타운 입장 튜토리얼 끝나면 ㄱㄱ
		if(UserInfo.Instance.questData.IsCompleteQuest(Util.ChangeFromQuestNameToQuestIndex("Tutorial3")))
		{
			m_playerButton.SetActive(true);
			m_teammateButton.SetActive(true);
			m_shopButton.SetActive(true);
			m_invenButton.SetActive(true);
		}

		// 1-3 튜토리얼
		if(UserInfo.Instance.questData.IsCompleteQuest(Util.ChangeFromQuestNameToQuestIndex("Main6")))
		{
			m_trainingButton.SetActive(true);
			m_collectFundsButton.SetActive(true);
		}

		// 1-4 튜토리얼
		if(UserInfo.Instance.questData.IsCompleteQuest(Util.ChangeFromQuestNameToQuestIndex("Main10_1")))
		{
			m_emergencyNoticeButton.SetActive(true);
		}

		// 2-1 튜토리얼
		if(UserInfo.Instance.questData.IsCompleteQuest(Util.ChangeFromQuestNameToQuestIndex("Main19")))
		{
			m_lavoratoryButton.SetActive(true);
			m_advertisingButton.SetActive(true);
		}


		m_bottomRightButtonGrid.repositionNow = true;
		m_topLeftButtonGrid.repositionNow = true;
	}

	// 새로운 퀘스트가 올라왔다면 마을 화면의 표지를 띄운다.
	public void CheckNewQuest()
	{
		// 버튼 활성화 체크
		CheckButtonActive();

		// The marker shows if at least one running quest is not direct-process, has its condition
		// met and is not yet confirmed. The loop stops at the first such quest.
		bool show = false;
		foreach(var quest in QuestManager.Instance.excuteQuestList)
		{
			{
				// 바로 진행하는 퀘스트는 체크하지 않는다.
				if(quest.Value.questScript._directProcess)
				{
					continue;
				}

				// 아직 완료가 안된 퀘스트일 경우
				if(false == quest.Value.CheckSatisFyConditionYet())
				{
					continue;
				}

				// 확인하지 않은 퀘스트가 있다면
				// 퀘스트 표지 띄우기
				if(false == quest.Value.confirm)
				{
					show = true;
					break;
				}
			}
		}

		if(show)
		{
			m_questNewSprite.gameObject.SetActive(true);
		}
		else
		{
			m_questNewSprite.gameObject.SetActive(false);
		}
	}

	public void AutoTestMode()
	{
		GameObject noRemoveManager = GameObject.Find("NoRemoveManager");
		noRemoveManager.AddComponent<AutoTestManager>();
	}

	public void GotoCommunity()
	{
		Application.OpenURL("http://community.example/forum");
	}

	/// <summary>
	/// Clearing both flags makes the next Start take the reset path instead of reopening the stage
	/// info panel.
	/// </summary>
	public void StopAutoBattleSystem()
	{
		UserInfo.Instance.stageData.autoBattleSystem = false;
		UserInfo.Instance.stageData.allSpendActionPoint = false;
		m_autoBattleSystemPanel.gameObject.SetActive(false);
	}
}
