/*
 * Shows a newly joined unit's card and stats once the panel's entrance animation ends. OpenPanel
 * stores the unit index and clears the card. Update then waits for IsCompleteAppearEffect, fills
 * in the character and starts the card's evolution effect a single time, guarded by
 * m_firstSetting.
 */
using UnityEngine;

public class JoinPanel : Prefab2D 
{
	private int				m_unitIndex = 0;
	private bool			m_firstSetting = false;
	public	CustomLabel		m_titleLabel;
	public	CardInfo		m_cardInfo;
	public	CustomButton	m_OK;
	public MainStatusInfoPanel	m_mainStatusInfo;
	
	public void OpenPanel(int unitIndex)
	{
		ShowPanel();
		
		m_unitIndex = unitIndex;
		m_firstSetting = false;
		
		ResetInfo();
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
	}
	
	public void Update()
	{
		if (IsCompleteAppearEffect() == true && m_firstSetting == false)
		{
			SetCharacter(m_unitIndex);
			m_cardInfo.StartEvolutionEffect();
			
			m_firstSetting = true;

			// Under an AutoTestManager the panel closes itself right after setup.
			if (AutoTestManager.Instance != null)
			{
				JoinOK();
			}
		}
	}
	
	public void JoinOK()
	{
		ClosePanel();
	}
	
	public void SetCharacter(int unitIndex)
	{
		UnitSaveData	unitData	= UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);
		if (unitData == null)
		{
			return;
		}
		
		UnitScript		unitScript	= ScriptManager.Instance.GetUnitScript(unitData.unitIndex);
		
		m_titleLabel.SetTextScriptArgument(unitScript._unitName);

		m_cardInfo.SetCardInfo(unitData.unitIndex, unitData.maxGrade, 1);
		m_mainStatusInfo.SetStat(unitIndex);
	}
	
	private void ResetInfo()
	{
		m_cardInfo.Reset();
	}
}
