/*
 * Shows a skill's name and cooldown on a button and passes clicks to the battle info panel.
 */
using UnityEngine;

public class SkillButtonInfo : MonoBehaviour 
{
	public SkillInfo			m_skillInfo;
	public SelectCustomButton	m_button;
	public CustomLabel			m_coolTimeLabel;

	public void SetSkillInfo(SkillInfo info)
	{
		//셋팅
		m_button.m_text.SetText(info.GetSkillScript()._skillName);
		// The cooldown count shows only while IsEnableSkillCoolTime is false; otherwise the label
		// is cleared.
		if(!info.IsEnableSkillCoolTime())
			m_coolTimeLabel.SetTextArgument("{0}", info.GetCoolTime());
		else
			m_coolTimeLabel.SetText(string.Empty);
		//스킬인포 셋팅	
		m_skillInfo = info;
	}

	//스킬 버튼 클릭
	private void BattleSkill()
	{
		BattleInfoPanel.Instance.ClickSkillButton(this);
	}
}
