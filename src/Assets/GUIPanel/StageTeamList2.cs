/*
 * Row for a teammate in a stage team list that shows current health against the computed maximum
 * and blocks selection once health is zero or below. SetTeammateInfo caches the saved health in
 * m_currHp, which IsEnaleBattle and SetSelect read; ClickUnitIcon rereads the saved data instead.
 */
using UnityEngine;

public class StageTeamList2 : StageTeamList
{
    public int m_currHp;
    public UISlider m_hpSlider;
    public CustomLabel m_hpValueLabel;
    public UISprite m_deadSprite;
    
    public override void UpdateOneSecond()
    {
        
    }
    
    public override void SetTeammateInfo(int unitIndex)
    {
        if(m_clickUnitIcon == null)
        {
            // Falls back to this row's own click handler when none was assigned.
            m_clickUnitIcon = ClickUnitIcon;
        }
        
        m_unitIndex = unitIndex;
        m_unitIcon.SetTeammateInfo(m_clickUnitIcon, m_unitIndex);
        
        UnitSaveData unitData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_unitIndex);
        m_currHp = unitData.currHp;
        
        UnitStatus unitStat = Util.CalcStatus(null, TeamIndex.PLAYER, unitIndex, unitData.level, unitData.grade);
        
        // The slider takes current over maximum health; the label shows the maximum after it
        // passes through Util.Lower.
        m_hpSlider.value = unitData.currHp / unitStat.GetStatusValue(StatusIndex.MaxHealthPoint);
        m_hpValueLabel.SetTextArgument("{0} / {1}", unitData.currHp, Util.Lower(unitStat.GetStatusValue(StatusIndex.MaxHealthPoint)));
        
        
        // A dead unit shows both the dead mark and m_enableSprite, and SetSelect then leaves them
        // as they are.
        if(unitData.currHp <= 0)
        {
            m_deadSprite.gameObject.SetActive(true);
            m_enableSprite.gameObject.SetActive(true);
        }
        else
        {
            m_deadSprite.gameObject.SetActive(false);
            m_enableSprite.gameObject.SetActive(false);
        }
    }
    
    public override bool IsEnaleBattle()
    {
        if(m_currHp <= 0)
        {
            return false;
        }
        
        return true;
    }
    
    public override void SetSelect(bool enable)
    {
        // Dead rows keep the overlay that SetTeammateInfo set.
        if(m_currHp <= 0)
        {
            return;
        }

        m_enableSprite.gameObject.SetActive(enable);
    }
    
    public override void ClickUnitIcon(UnitIcon unitIcon)
    {
        UnitSaveData unitData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_unitIndex);
        if(unitData.currHp <= 0)
        {
            return;
        }
        
        StageInfoPanel.Instance.StageTeamListSelect(m_unitIndex);
    }
}
