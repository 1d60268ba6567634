/*
 * Shows the battle reward popup: trophy items, the player's experience bar and level, and a loser
 * marker when the stage was lost. Start reads the trophy assets and player save data, then picks
 * one of three modes: max level, no soul gained, or an animated gain. Update starts the animation
 * after the entrance effect, and ProcessExpEffect moves the bar forward each frame, rolling levels
 * over locally. RewardMessageBoxOK closes the panel and only then writes experience, potions and
 * items to UserInfo, unless a quest replay is running.
 */
using UnityEngine;


public class RewardMessageBox : Prefab2D 
{
	private static RewardMessageBox instance;

	private bool	m_enableGainExp		= false;	// 경험치 습득이 가능한가? 레벨이 max인 경우.
	private bool	m_endReward			= false;	// 보상 끝에 다다랐나.
	private bool	m_expEffctStart		= false;	// 경험치 애니메이션 시작.
	private int		m_currPlayerExp		= 0;		// 현재 플레이어가 가지고 있는 경험치.
	private int 	m_nextPlayerExp		= 0;		// 올라가야할 경험치
	private int		m_upLevel			= 0;		// 레벨업을 몇번 했는지.
	private int		m_accumExp			= 0;		// 총 얻을 경험치
	private int 	m_addExp			= 0;		// 그 중 틱별로 올라갈 경험치량.
	private int		m_currLevel			= 0;		// 최초 플레이어 레벨.
	private RewardAssets m_throphyAssets = null;
	
	public RewardAssetsPanel m_throphyGrid			= null;
	public CustomLabel		m_expTitleLabel			= null;
	public CustomLabel		m_levelLabel			= null;
	public CustomLabel		m_expValueLabel			= null;
	public CustomLabel		m_limitExpMaxLevelLabel	= null;
	public UISlider			m_expSlider				= null;
	public CustomButton		m_okButton				= null;
	public UISprite			m_loserSprite			= null;
	public LevelUpRewardPanel m_levelUpRewardPanel	= null;
	
	public static RewardMessageBox Instance
	{
		get
		{
			return instance;
		}
	}

	public override void Awake ()
	{
		base.Awake();
		
		// Only the first instance becomes the static Instance; later ones still run but cannot be
		// reached through it.
		if (instance != null)
			return;
		
		instance = this;
	}

	public override void Start()
	{
		base.Start();

		// 획득 정보
		m_throphyAssets		= BattleScene.Instance.m_gameInfoPanel.GetThrophyAsset();
		m_throphyGrid.SetAssets(m_throphyAssets);
		m_okButton.SetEnable(false);

		if (UserInfo.Instance.stageData.lose == true)
		{
			m_loserSprite.gameObject.SetActive(true);
		}

		UnitSaveData unitData		= UserInfo.Instance.teamData.GetPlayerUnitSaveData();
		m_currLevel					= unitData.level;
		m_currPlayerExp				= unitData.exp;

		LevelExpTable levelExpTable = ScriptManager.Instance.GetLevelExpTable(unitData.level);
		m_nextPlayerExp				= levelExpTable._playerExp;

		// At max level nothing is animated: the bar is emptied, OK is enabled, and auto battle or
		// an auto test accepts the reward at once.
		if (Util.GetMaxLevel(UserInfo.Instance.teamData.GetPlayerUnitSaveData()) <= unitData.level)
		{
			m_enableGainExp				= false;
			m_limitExpMaxLevelLabel.SetActive(true);
			m_expValueLabel.SetActive(false);
			m_expSlider.value			= 0f;
			m_okButton.SetEnable(true);

			if (UserInfo.Instance.stageData.autoBattleSystem == true || AutoTestManager.Instance)
			{
				RewardMessageBoxOK();
			}
		}
		else if (m_throphyAssets.soul == 0)
		{
			m_enableGainExp				= false;
			// With no soul gained the bar shows the current ratio, so 30 of 120 exp fills it to
			// 0.25.
			m_expSlider.value			= (float)m_currPlayerExp / (float)m_nextPlayerExp;
			m_okButton.SetEnable(true);

			if (UserInfo.Instance.stageData.autoBattleSystem == true || AutoTestManager.Instance)
			{
				RewardMessageBoxOK();
			}
		}
		else
		{
			m_enableGainExp				= true;
			m_expValueLabel.SetTextArgument("{0} / {1}", m_currPlayerExp, m_nextPlayerExp);
			m_expSlider.value			= (float)m_currPlayerExp / (float)m_nextPlayerExp;
		}

		m_expTitleLabel.SetTextScriptArgument(UserInfo.Instance.playerData.playerName, m_throphyAssets.soul);
		m_levelLabel.SetTextArgument("{0}", unitData.level);

		// 증가시킬 경험치 정보
		m_accumExp = m_throphyAssets.soul;
		m_upLevel = 0;

		// 어느정도 틱 이후에 낮춰져야한다.
		m_addExp = (int)(m_throphyAssets.soul / 80f);

		// Dividing the soul by 80 and dropping the fraction gives the per-frame step, so 400 soul
		// moves 5 per frame over 80 frames; amounts under 80 give 0, which is raised to 1 here.
		if (m_addExp <= 0)
		{	
			m_addExp = 1;
		}
	}

	public void OpenPanel()
	{
		ShowPanel();
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	void Update()
	{
		if(m_endReward == true)
		{
			return;
		}

		// 패널 팝업이 끝났으며, 보상금이 주어졌으면.
		if (IsCompleteAppearEffect() && m_expEffctStart == false)
		{
			m_expEffctStart = true;
		}

		ProcessExpEffect();
	}

	private void ProcessExpEffect()
	{
		if (m_expEffctStart == false)
		{
			return;
		}

		if (m_enableGainExp == false)
		{
			return;
		}

		// The last step adds the remainder, which is smaller than one step, then stops the
		// animation and enables OK.
		if (m_accumExp < m_addExp)
		{
			m_currPlayerExp += m_accumExp;
			m_expValueLabel.SetTextArgument("{0} / {1}", m_currPlayerExp, m_nextPlayerExp);
			m_expSlider.value			= (float)m_currPlayerExp / (float)m_nextPlayerExp;

			m_expEffctStart				= false;
			m_endReward					= true;
			m_okButton.SetEnable(true);

			if (UserInfo.Instance.stageData.autoBattleSystem == true || AutoTestManager.Instance)
			{
				RewardMessageBoxOK();
			}

			return;
		}

		m_accumExp -= m_addExp;
		m_currPlayerExp += m_addExp;
		
		// A level-up carries the overflow: at 118 of 120 with a step of 5, exp becomes 3 and the
		// next requirement is read for the new level. At most one level is gained per frame.
		if (m_currPlayerExp >= m_nextPlayerExp)
		{
			m_upLevel++;
			SoundManager.Instance.PlayActionSound("Evolution_0");

			int maxPlayerLevel	= UserInfo.Instance.playerData.maxPlayerLevel;
			// count is the number of levels the player has gone past maxPlayerLevel;
			// RewardMessageBoxOK uses the same formula for the potion reward.
			int count			= m_currLevel + m_upLevel - maxPlayerLevel;

			if (count > 0)	// 만렙 레벨 업.
			{
				// 만렙시 레벨업 이벤트
				m_levelUpRewardPanel.SetReward();
			}

			m_currPlayerExp				-= m_nextPlayerExp;
			m_expValueLabel.SetTextArgument("{0} / {1}", m_currPlayerExp, m_nextPlayerExp);
			m_expSlider.value			= 1f;

			int level					= UserInfo.Instance.teamData.GetPlayerUnitSaveData().level;
			LevelExpTable levelExp		= ScriptManager.Instance.GetLevelExpTable(level + m_upLevel);
			m_nextPlayerExp				= levelExp._playerExp;

			m_levelLabel.SetTextArgument("{0}", level + m_upLevel);
		}
		else
		{
			m_expValueLabel.SetTextArgument("{0} / {1}", m_currPlayerExp, m_nextPlayerExp);
			m_expSlider.value			= (float)m_currPlayerExp / (float)m_nextPlayerExp;
		}
	}

	private void SetExpSlider()
	{
	}

	public void RewardMessageBoxOK()
	{
		ClosePanel();

		// 리플레이 중이면 배틀리포트를 보지 못한다.
		if (QuestManager.Instance != null)
		{
			// A replay closes the panel without granting anything.
			if (QuestManager.Instance.replayQuest == true)
			{
				return;
			}
		}

		// 유저 획득 정보에 반영
		if (m_upLevel != 0)
		{
			int maxPlayerLevel		= UserInfo.Instance.playerData.maxPlayerLevel;
			int count				= m_currLevel + m_upLevel - maxPlayerLevel;	// 만렙 넘겼을 그레이스 포스 회복 물약 계산

			if (count > 0)
			{
				// Each level beyond maxPlayerLevel adds one action point potion, so level 9 plus 3
				// levels with a max of 10 gives 2.
				UserInfo.Instance.invenData.actionPointPotion += count;
			}
		}

		// 경험치 획득
		if (m_enableGainExp)
		{
			// The full soul amount is added here in one call, however far the animation got.
			UserInfo.Instance.teamData.AddPlayerExp(m_throphyAssets.soul);	
		}
		
		// 전리품 획득 (카드, 재료...)
		if (UserInfo.Instance.stageData.lose == false)
		{
			// The items are fetched again from the battle info panel, not taken from
			// m_throphyAssets.
			UserInfo.Instance.invenData.AddItem(BattleScene.Instance.m_gameInfoPanel.GetThrophyAsset());
		}
	}
}
