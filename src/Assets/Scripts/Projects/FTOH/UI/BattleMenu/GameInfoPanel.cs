using UnityEngine;

/// <summary>
/// Keeps the battle's score and loot for the result screen. m_addAsset gathers drops during battle,
/// and SetEndBattle applies the star multiplier and adds the stage rewards.
/// </summary>
public class GameInfoPanel : FFMonoBehaviour
{
	/// <summary>
	/// Counts player-side deaths. SetEndBattle turns this into stars: 0 deaths gives 3, 1 gives 2,
	/// and more gives 1.
	/// </summary>
	private int				m_deadUnit = 0;

	public CustomLabel		m_totalTurnLabel;
	public CustomLabel		m_difficultLabel;
	public CustomLabel		m_addAssetLabel;
	private RewardAssets	m_addAsset = new RewardAssets();		//전투로 획득한 전체 재화

	//킬데스, 어택디펜스, 턴 관련 점수 비율
	private int				m_killScore = 100;
	private int				m_oneKillScore = 200;
	private int				m_dieScore = -200;
	private float			m_attackScore = 20;
	private float			m_damageScore = -5;
	private float			m_turnScore = 3f;

	//초기화
	public void Start()
	{
		m_totalTurnLabel.SetTextScriptArgument(0);
		m_difficultLabel.SetTextScriptArgument(ScriptManager.Instance.GetText(ChanceManager.Instance.m_difficult.ToString(), false));
		m_addAssetLabel.SetTextScriptArgument(0, 0, 0);
	}

	//턴 설정
	public void SetTotalTurn(int turn)
	{
		m_totalTurnLabel.SetTextScriptArgument(turn);
	}

	//킬데스 점수
	public void KillUnit(Unit killUnit, Unit deadUnit)
	{
		//적일 경우
		if(Util.IsEnemyTeam(deadUnit.GetTeamIndex()) == true)
		{
			// Gigantic enemies always pay out trophies and score, even when an auto-played unit
			// lands the kill.
			if(deadUnit.IsGigantic() == false)
			{
				//npc가 적을 죽였을 경우
				if(killUnit != null && killUnit.unitStatus != null && killUnit.autoPlayer == true)
					return;
			}

			//드랍 아이템 획득
			ProcessTrophy(killUnit, deadUnit);

			//점수 증가
			if(deadUnit._statusSwitch._oneKill == true)
				UserInfo.Instance.stageData.killDeadScore += m_oneKillScore;
			else
				UserInfo.Instance.stageData.killDeadScore += m_killScore;
				
		}
		//아군일 경우
		else
		{
			//적이 날 죽였을 경우
			if(killUnit != null && killUnit.unitStatus != null && deadUnit.autoPlayer == true)
				return;

			// An auto-played ally killed by a unit that has a status is skipped before this, so it
			// costs neither score nor a star.
			m_deadUnit++;
			UserInfo.Instance.stageData.killDeadScore += m_dieScore;
		}

	}

	//적들이 떨구는 트로피
	private void ProcessTrophy(Unit killUnit, Unit deadUnit)
	{
		if(deadUnit._statusSwitch._throphy == false)
			return;

		//트로피 획득 증폭률
		float gainRatio = 0;	

		// Each PLAYER-team unit adds its GainAssets as a percent. Two units at 50 give 1.0,
		// doubling the drops. The cap of 4 means at most five times the base amount.
		System.Collections.Generic.List< Unit > unitList = ObjectManager.Instance.GetUnitList();
		for(int i = 0 ; i < unitList.Count ; ++ i)
		{
			//아군일 떄
			if(unitList[i].GetTeamIndex() != TeamIndex.PLAYER) continue;
				
			//획득 증폭률 증가
			gainRatio += unitList[i].unitStatus.GetStatusValue(StatusIndex.GainAssets) * 0.01f;
		}
		//4배 넘어가지 않게 방지
		if(gainRatio >= 4f)
			gainRatio = 4f;

		//기본 아이템 획득
		int repeatNum = 1;
		//대형 몹일 경우 획득 횟수 증가
		if(deadUnit.IsGigantic() == true)
		{
			// A gigantic enemy rolls the drop table 12 times instead of once.
			repeatNum = 12;
		}

		//트로피 획득 레벨
		int trophyUnitLv = deadUnit.unitStatus._unitLevel;
		//공격한 유닛일 경우 유닛 레벨을 가져옴
		if(killUnit != null && killUnit.unitStatus != null)
			trophyUnitLv = killUnit.unitStatus._unitLevel;

		//드랍 아이템 획득 횟수
		for(int i = 0 ; i < repeatNum ; ++ i)
		{
			//아이템 & 소울 획득
			int gold = ChanceManager.Instance.GetBattleDropGold( ref UserInfo.Instance.stageData.stageScript._stageReward[(int)ChanceManager.Instance.m_difficult]._dropAssets, trophyUnitLv,  deadUnit.unitStatus._unitLevel );
			int soul = ChanceManager.Instance.GetBattleDropSoul( ref UserInfo.Instance.stageData.stageScript._stageReward[(int)ChanceManager.Instance.m_difficult]._dropAssets, trophyUnitLv,  deadUnit.unitStatus._unitLevel );
			//적용된 증폭률 만큼 획득 증가, 아이템 & 소울
			gold += Util.Lower(gold * gainRatio);
			soul += Util.Lower(soul * gainRatio);
			//생성 유닛 드랍 골드, 소울 획득
			m_addAsset.gold += gold;
			m_addAsset.soul += soul;
			
			//드랍될 아이템 획득
			int itemIndex = ChanceManager.Instance.GetBattleDropItem( ref UserInfo.Instance.stageData.stageScript._stageReward[(int)ChanceManager.Instance.m_difficult]._dropAssets, trophyUnitLv,  deadUnit.unitStatus._unitLevel );
			// Index 0 means this roll dropped no item.
			if(itemIndex != 0)
				m_addAsset.AddItem(itemIndex, 1);
		}

		//UI 갱신
		m_addAssetLabel.SetTextScriptArgument(m_addAsset.gold, m_addAsset.soul, m_addAsset.ItemTotalNumExceptGoldSoul());
		
	}
	
	//어텍 디펜스 공격 점수
	public void SetDamage(Unit attacker, Unit defender, int damage)
	{
		//디펜스 스킬 뎀지 일경우
		if(attacker.IsCurrState(UnitState.COUNTER))
			return;

		//적일 경우
		if(Util.IsEnemyTeam(defender.GetTeamIndex()) == true)
		{
			//npc가 적을 때렸을 경우
			if(attacker.autoPlayer == true) return;

			// Each hit on an enemy adds 20 and each hit taken subtracts 5. Counter damage counts
			// for neither, because of the early return above.
			UserInfo.Instance.stageData.attackDefenceScore += (int)m_attackScore;
		}
		//아군일 경우
		else
		{
			//적이 npc를 때렸을 경우
			if(defender.autoPlayer == true) return;

			UserInfo.Instance.stageData.attackDefenceScore += (int)m_damageScore;
		}
	}

	/// <summary>
	/// Call this once per battle. It scales gold and soul in place and adds the clear rewards into
	/// m_addAsset, so a second call would stack them again.
	/// </summary>
	public void SetEndBattle()
	{
		//턴 점수
		UserInfo.Instance.stageData.turnScore = -(int)(BattleScene.Instance.m_turnListManager.totalFrame * m_turnScore);

		//최종 점수
		UserInfo.Instance.stageData.score = UserInfo.Instance.stageData.attackDefenceScore + UserInfo.Instance.stageData.killDeadScore + UserInfo.Instance.stageData.turnScore;

		//별 갯수
		if(UserInfo.Instance.stageData.IsRecieveClearReward(UserInfo.Instance.stageData.stageScript._stageIndex, ChanceManager.Instance.m_difficult) == true || AutoTestManager.Instance != null)	//자동 테스트는 무조건 3개
		{
			// Stages whose clear reward was already received, and auto tests, get 3 stars whatever
			// the death count.
			UserInfo.Instance.stageData.numStar = 3;
		}
		else if(m_deadUnit == 0)
		{
			UserInfo.Instance.stageData.numStar = 3;
		}
		else if(m_deadUnit == 1)
		{
			UserInfo.Instance.stageData.numStar = 2;
		}
		else
		{
			UserInfo.Instance.stageData.numStar = 1;
		}

		//승리했을 경우
		if(UserInfo.Instance.stageData.lose == false)
		{
			//보상 증폭률
			float rewardRatio = 1f + (UserInfo.Instance.stageData.numStar - 1) * 0.5f;	//2성 0.5배 증가, 3성 1배 증가
			// Multiplier is x1 for 1 star, x1.5 for 2 and x2 for 3. For example, 101 gold at 2
			// stars becomes 151 after the int cast. Scaling happens before the clear reward is
			// added, so that reward is never multiplied.
			m_addAsset.gold = (int)(m_addAsset.gold * rewardRatio);
			m_addAsset.soul = (int)(m_addAsset.soul * rewardRatio);

			//드랍될 재화 + 클리어 보상 재화
			RewardAssets.Add(m_addAsset, UserInfo.Instance.stageData.stageScript._stageReward[(int)ChanceManager.Instance.m_difficult]._clearReward, 1f);

			//확정 획득 아이템
			for(int i = 0 ; i < UserInfo.Instance.stageData.stageScript._stageReward[(int)ChanceManager.Instance.m_difficult]._surelyDropItemList.Count ; ++ i)
			{
				//습득한 아이템 인덱스
				int itemIndex = ChanceManager.Instance.GetSurelyDropItem(UserInfo.Instance.stageData.stageScript._stageReward[(int)ChanceManager.Instance.m_difficult]._surelyDropItemList[i]);
				
				//해당 아이템을 최종 드랍 아이템 인벤에 추가해줌
				m_addAsset.AddItem(itemIndex, 1);
			}

			//첫 클리어
			if(UserInfo.Instance.stageData.numStar == 3 && UserInfo.Instance.stageData.IsRecieveClearReward(UserInfo.Instance.stageData.stageScript._stageIndex, ChanceManager.Instance.m_difficult) == false)
			{
				//최종 드랍 아이템 인벤에 추가
				RewardAssets.Add(m_addAsset, UserInfo.Instance.stageData.stageScript._stageReward[(int)ChanceManager.Instance.m_difficult]._firstClearReward, 1f);
			}
		}
		//자동 테스트에서 패배했을 경우 영혼석 증정
		else if(AutoTestManager.Instance != null)
		{
            m_addAsset.AddItem(Util.ChangeFromItemNameToItemIndex("Soul"), 50000);
		}
	}

	public RewardAssets GetThrophyAsset()
	{
		return m_addAsset;
	}

}
