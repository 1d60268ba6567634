/*
 * Confirms removing a unit's skill slot; YesButton passes the stored unit and slot to SkillPanel
 * before ClosePanel resets them to 0 and Attack.
 */
using UnityEngine;

public class RemoveSkillConfirmPanel : GuiPanel
{
	int m_unitIndex;
	SkillSlotIndex m_slotIndex;

	public void OpenPanel( int unitIndex, SkillSlotIndex slotIndex )
	{
		ShowPanel();

		m_unitIndex = unitIndex;
		m_slotIndex = slotIndex;
	}

	public override void ClosePanel()
	{
		base.ClosePanel();

		m_unitIndex = 0;
		m_slotIndex = SkillSlotIndex.Attack;
	}

	public void YesButton()
	{
		SkillPanel.Instance.SkillRemoveOK( m_unitIndex, m_slotIndex );

		ClosePanel();
	}

	public void NoButton()
	{
		ClosePanel();
	}
}
