/*
 * Button for one teammate in a stage entry list. It shows the level and name, uses the unit's
 * index name as the background sprite, and on click forwards the unit index to UIControllManager.
 * m_entryArrayIndex stays -1 until a caller assigns a slot.
 */
using UnityEngine;

public class StageTeamListButton : SelectCustomButton
{
    private int m_unitIndex = 0;
    private int m_entryArrayIndex = -1;
    
    public override void ClickButtonMsg(string index)
    {
        // The string argument is ignored; the stored unit index is sent as the only parameter.
        object[] param = new object[1];
        param[0] = m_unitIndex;
        
        UIControllManager.Instance.ClickCustomButtonMsg(this, param);
	}
    
    public void SetTeammateInfo(int unitIndex)
	{
		m_unitIndex = unitIndex;
		
		UnitSaveData unitData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_unitIndex);
        
        RefreshInfo(unitData);
    }
    
    public void RefreshInfo(UnitSaveData data)
    {
        UnitScript unitScript = ScriptManager.Instance.GetUnitScript(data.unitIndex);
        
        m_text.SetText(string.Format("lv {0} {1}", data.level, unitScript._unitName));
        
        m_backgroundName = string.Format("{0}", unitScript._unitIndexName);
        m_background.spriteName = m_backgroundName;
    }
    
    public int unitIndex
    {
        get { return m_unitIndex; }
    }
    
    public void SetEntryArrayIndex(int entryArrayIndex)
    {
        m_entryArrayIndex = entryArrayIndex;
    }
    
    public int GetEntryIndex()
    {
        return m_entryArrayIndex;
    }
}
