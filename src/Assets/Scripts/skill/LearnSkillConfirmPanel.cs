/*
 * Confirms learning a skill: OpenPanel stores the callback, unit, skill and slot and shows the
 * skill's level 1 info with its skill book, and YesButton applies the choice.
 */
using UnityEngine;

public class LearnSkillConfirmPanel : GuiPanel
{
	DelegateSkillLearn m_skillLearn;
	int m_unitIndex;
	int m_skillIndex;
	int m_skillBookItemIndex;
	SkillSlotIndex m_slotIndex;
	public DetailSkillInfo m_skillInfo;
	public ItemIcon m_skillBookIcon;

	public void OpenPanel( DelegateSkillLearn skillStrengthen, int unitIndex, int skillIndex, SkillSlotIndex slotIndex )
	{
		ShowPanel();

		m_skillLearn = skillStrengthen;
		m_unitIndex = unitIndex;
		m_skillIndex = skillIndex;
		m_slotIndex = slotIndex;

		m_skillInfo.SetSkillInfo( skillIndex, 1 );

		m_skillBookItemIndex = Util.GetItemIndexBySkillIndex( skillIndex );
		m_skillBookIcon.SetIcon( m_skillBookItemIndex, 1, null );
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
		m_skillLearn = null;
		m_unitIndex = 0;
		m_skillIndex = 0;
		m_slotIndex = SkillSlotIndex.Attack;
	}

	public void YesButton()
	{
		SkillSaveData saveData = UserInfo.Instance.teamData.LearnSkill( m_unitIndex, m_slotIndex, m_skillIndex );
		// Consumes one of the skill book item that OpenPanel derived from the skill index.
		UserInfo.Instance.invenData.UseItem( m_skillBookItemIndex, 1 );
		SoundManager.Instance.PlayActionSound( "LevelUp" );
		// The callback runs before ClosePanel, because ClosePanel nulls m_skillLearn and resets
		// the stored indexes.
		m_skillLearn( saveData );

		ClosePanel();
	}

	public void NoButton()
	{
		ClosePanel();
	}
}
