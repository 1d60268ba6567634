/*
 * Confirms a skill strengthen. Opening shows the slot's skill at its current and next level,
 * together with the prices passed in. Yes subtracts those prices, raises the skill through
 * teamData, plays a sound, calls the caller's delegate and closes.
 */
using UnityEngine;

public class StrengthenSkillConfirmPanel : GuiPanel
{
    private DelegateSkillStrengthen m_skillStrangthen;

    private int m_unitIndex;
    private SkillSlotIndex m_slotIndex;
    public DetailSkillInfo m_prevSkillInfo;
    public DetailSkillInfo m_afterSkillInfo;
    public ItemIcon m_goldIcon;
    public ItemIcon m_skillStoneIcon;

    public void OpenPanel(DelegateSkillStrengthen skillStrengthen, int unitIndex, SkillSlotIndex slotIndex, int goldPrice, int skillStonePrice)
    {
        ShowPanel();

        m_skillStrangthen = skillStrengthen;
        m_unitIndex = unitIndex;
        m_slotIndex = slotIndex;

        UnitSaveData teamTempInfo = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);
        SkillSaveData skillInfo = teamTempInfo.skillListInfo[(int)slotIndex];

        m_prevSkillInfo.SetSkillInfo(skillInfo._skillIndex, skillInfo._level);
        m_afterSkillInfo.SetSkillInfo(skillInfo._skillIndex, skillInfo._level+1);
        
        m_goldIcon.SetIcon(UserInfo.Instance.invenData.m_goldIndex, goldPrice);
        m_skillStoneIcon.SetIcon(UserInfo.Instance.invenData.m_skillStoneIndex, skillStonePrice);
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    public void YesButton()
    {
        // Prices are read back from the icons, so they equal what OpenPanel received; SkillPanel
        // enables its strengthen button only when both balances cover them.
        UserInfo.Instance.invenData.gold -= m_goldIcon._itemNum;
        UserInfo.Instance.invenData.skillStone -= m_skillStoneIcon._itemNum;
        UserInfo.Instance.teamData.StrengthenSkill(m_unitIndex, m_slotIndex);
        SoundManager.Instance.PlayActionSound("LevelUp");
        // The callback runs after the level change, so the caller's refresh sees the new level.
        m_skillStrangthen.Invoke();
        ClosePanel();
    }

    public void NoButton()
    {
        ClosePanel();
    }
}
