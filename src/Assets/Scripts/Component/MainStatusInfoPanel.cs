/*
 * Fills ten stat labels for one unit in three ways. SetStat shows table stats at the unit's
 * current level and grade, SetNextStat shows the same one level higher, and SetBattleStat shows
 * values from Util.CalcStatus. In each case level and grade start from the unit script and are
 * replaced by the team save data when the unit is on the player's team. Only SetBattleStat shows
 * the detail button, whose handler EnterDetailStatusPanel opens DetailStatusPanel for the last
 * unit index set.
 */
using UnityEngine;

public class MainStatusInfoPanel : MonoBehaviour 
{
	public CustomButton m_detailStatButton	= null;	// 현재 스텟 보기
	public CustomLabel m_hpLabel			= null;					// 체력 MaxHealthPoint
	public CustomLabel m_mpLabel			= null;					// 마나 MaxManaPoint
	public CustomLabel m_paLabel			= null;					// 물리 공격 PhysicalAttack
	public CustomLabel m_maLabel			= null;					// 마법 공격 MagicalAttack
	public CustomLabel m_pdLabel			= null;					// 물리 방어 PhysicalDefence
	public CustomLabel m_mdLabel			= null;					// 마법 방어 MagicalDefence
	public CustomLabel m_crLabel			= null;					// 치명 Critical
	public CustomLabel m_cdLabel			= null;					// 치명 효과 CriticalDamage
	public CustomLabel m_mvLabel			= null;					// 이동 범위 Move
	public CustomLabel m_tsLabel			= null;					// 턴 순서 TurnSpeed

	public UIGrid m_statGrid				= null;

	/// <summary>
	/// Stored by each Set method so that EnterDetailStatusPanel opens details for the same unit.
	/// </summary>
	private int					m_unitIndex	= 0;
	public DetailStatusPanel	m_statDetailPanel;

	// 현재 스텟에 정보를 뿌림.
	public void SetStat(int unitIndex)
	{
		m_unitIndex						= unitIndex;

		UnitScript	unitScript		= ScriptManager.Instance.GetUnitScript(m_unitIndex);
		// These defaults from the unit script are kept when GetTeamMateByUnitIndex finds no save
		// data.
		int			nowLevel		= unitScript._startLevel;
		int			nowGrade		= unitScript._startGrade;

		// 유닛이 플레이어 팀일때 적용. 인벤에서만 사용함.
		UnitSaveData unitSaveData	= UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_unitIndex);

		if (unitSaveData != null)
		{
			nowLevel				= unitSaveData.level;
			nowGrade				= unitSaveData.grade;
		}

		// Stats are looked up by grade first, then by level within that grade's table.
		UnitLevelData	levelData	= ScriptManager.Instance.GetLevelData(m_unitIndex, nowGrade);
		UnitStatusData	statData	= levelData.GetLevelData(nowLevel);

		// Most stats pass through Util.Lower before display; critical chance and critical damage
		// instead print raw with two decimals (F2), so 0.256 shows as 0.26.
		m_hpLabel.SetTextArgument("{0}", Util.Lower(statData.GetStatValue(StatusIndex.MaxHealthPoint)));

		m_mpLabel.SetTextArgument("{0}", Util.Lower(statData.GetStatValue(StatusIndex.MaxManaPoint)));

		m_paLabel.SetTextArgument("{0}", Util.Lower(statData.GetStatValue(StatusIndex.PhysicalAttack)));

		m_maLabel.SetTextArgument("{0}", Util.Lower(statData.GetStatValue(StatusIndex.MagicalAttack)));

		m_pdLabel.SetTextArgument("{0}", Util.Lower(statData.GetStatValue(StatusIndex.PhysicalDefence)));

		m_mdLabel.SetTextArgument("{0}", Util.Lower(statData.GetStatValue(StatusIndex.MagicalDefence)));

		m_crLabel.SetTextArgument("{0:F2}", statData.GetStatValue(StatusIndex.Critical));

		m_cdLabel.SetTextArgument("{0:F2}", statData.GetStatValue(StatusIndex.CriticalDamage));

		m_mvLabel.SetTextArgument("{0}", Util.Lower(statData.GetStatValue(StatusIndex.Move)));

		// Turn speed alone goes through Util.Upper instead of Util.Lower.
		m_tsLabel.SetTextArgument("{0}", Util.Upper(statData.GetStatValue(StatusIndex.TurnSpeed)));

		// The detail button is hidden when table stats are shown.
		m_detailStatButton.SetActive(false);
	}

	// 다음 스텟에 정보를 뿌림.
	public void SetNextStat(int unitIndex)
	{
		m_unitIndex = unitIndex;

		UnitScript unitScript		= ScriptManager.Instance.GetUnitScript(m_unitIndex);
		int nowLevel				= unitScript._startLevel;
		int nowGrade				= unitScript._startGrade;

		// 유닛이 플레이어 팀일때 적용. 인벤에서만 사용함.
		UnitSaveData unitSaveData	= UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_unitIndex);
		
		if (unitSaveData != null)
		{
			nowLevel				= unitSaveData.level;
			nowGrade				= unitSaveData.grade;
		}
		
		// 업그레이드는 다음 레벨 수치 표시
		nowLevel += 1;
		
		UnitLevelData	levelData	= ScriptManager.Instance.GetLevelData(m_unitIndex, nowGrade);
		UnitStatusData	statData	= levelData.GetLevelData(nowLevel);
		
		m_hpLabel.SetTextArgument("{0}", Util.Lower(statData.GetStatValue(StatusIndex.MaxHealthPoint)));
		
		m_mpLabel.SetTextArgument("{0}", Util.Lower(statData.GetStatValue(StatusIndex.MaxManaPoint)));
		
		m_paLabel.SetTextArgument("{0}", Util.Lower(statData.GetStatValue(StatusIndex.PhysicalAttack)));
		
		m_maLabel.SetTextArgument("{0}", Util.Lower(statData.GetStatValue(StatusIndex.MagicalAttack)));
		
		m_pdLabel.SetTextArgument("{0}", Util.Lower(statData.GetStatValue(StatusIndex.PhysicalDefence)));
		
		m_mdLabel.SetTextArgument("{0}", Util.Lower(statData.GetStatValue(StatusIndex.MagicalDefence)));
		
		m_crLabel.SetTextArgument("{0:F2}", statData.GetStatValue(StatusIndex.Critical));
		
		m_cdLabel.SetTextArgument("{0:F2}", statData.GetStatValue(StatusIndex.CriticalDamage));
		
		m_mvLabel.SetTextArgument("{0}", Util.Lower(statData.GetStatValue(StatusIndex.Move)));
		
		m_tsLabel.SetTextArgument("{0}", Util.Upper(statData.GetStatValue(StatusIndex.TurnSpeed)));
		
		m_detailStatButton.SetActive(false);
	}

	// 전투 스텟을 계산하여 정보를 뿌림.
	public void SetBattleStat(int unitIndex)
	{
		m_unitIndex = unitIndex;

		UnitScript unitScript = ScriptManager.Instance.GetUnitScript(m_unitIndex);
		int calcLevel = unitScript._startLevel;
		int calcGrade = unitScript._startGrade;

		// 유닛이 플레이어 팀일때 적용. 인벤에서만 사용함.
		UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_unitIndex);

		if (unitSaveData != null)
		{
			calcLevel = unitSaveData.level;
			calcGrade = unitSaveData.grade;
		}

		// 장비 등에 따른 변화.
		UnitStatus unitStatus = Util.CalcStatus(null, TeamIndex.PLAYER, unitIndex, calcLevel, calcGrade);

		m_hpLabel.SetTextArgument("{0}", Util.Lower(unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint)));

		m_mpLabel.SetTextArgument("{0}", Util.Lower(unitStatus.GetStatusValue(StatusIndex.MaxManaPoint)));

		m_paLabel.SetTextArgument("{0}", Util.Lower(unitStatus.GetStatusValue(StatusIndex.PhysicalAttack)));

		m_maLabel.SetTextArgument("{0}", Util.Lower(unitStatus.GetStatusValue(StatusIndex.MagicalAttack)));

		m_pdLabel.SetTextArgument("{0}", Util.Lower(unitStatus.GetStatusValue(StatusIndex.PhysicalDefence)));

		m_mdLabel.SetTextArgument("{0}", Util.Lower(unitStatus.GetStatusValue(StatusIndex.MagicalDefence)));

		m_crLabel.SetTextArgument("{0:F2}", unitStatus.GetStatusValue(StatusIndex.Critical));

		m_cdLabel.SetTextArgument("{0:F2}", unitStatus.GetStatusValue(StatusIndex.CriticalDamage));

		m_mvLabel.SetTextArgument("{0}", Util.Lower(unitStatus.GetStatusValue(StatusIndex.Move)));

		m_tsLabel.SetTextArgument("{0}", Util.Upper(unitStatus.GetStatusValue(StatusIndex.TurnSpeed)));

		unitStatus = null;

		// Only the battle view turns the detail button on.
		m_detailStatButton.SetActive(true);
	}

	/// <summary>
	/// Blanks the labels but leaves m_unitIndex and the detail button as they were.
	/// </summary>
	public void Reset()
	{
		m_hpLabel.SetText(string.Empty);
		m_mpLabel.SetText(string.Empty);
		m_paLabel.SetText(string.Empty);
		m_maLabel.SetText(string.Empty);
		m_pdLabel.SetText(string.Empty);
		m_mdLabel.SetText(string.Empty);
		m_crLabel.SetText(string.Empty);
		m_cdLabel.SetText(string.Empty);
		m_mvLabel.SetText(string.Empty);
		m_tsLabel.SetText(string.Empty);
	}

	public void EnterDetailStatusPanel()
	{
		// Uses the index from the most recent Set call, which is zero before any call.
		m_statDetailPanel.OpenPanel(m_unitIndex);
	}
}
