/*
 * Button for one team member in a stage entry list. It stores the unit index and draws the level
 * and unit name over a sprite named after the unit. A click reports the unit index through
 * UIControllManager, and Reset returns it to an empty frame.
 */
using UnityEngine;

public class StageEntryListButton : CustomButton
{
    private int m_unitIndex= 0;
    /// <summary>
    /// Stays -1 until SetEntryArrayIndex is called.
    /// </summary>
    private int m_entryArrayIndex = -1;

    public int unitIndex
    {
        get { return m_unitIndex; }
    }

    /// <summary>
    /// The string argument is ignored; the stored unit index is sent instead.
    /// </summary>
    public override void ClickButtonMsg(string index)
    {
        UIControllManager.Instance.ClickCustomButtonMsg(this, new object[] { m_unitIndex });
    }

    public void SetTeammateInfo(int unitIndex)
    {
        m_unitIndex = unitIndex;

        UnitSaveData unit = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_unitIndex); 
        RefreshInfo(unit);
    }

    public void Reset()
    {
        m_text.SetText(string.Empty);
        m_backgroundName = "Frame_Icon";
        m_background.spriteName = m_backgroundName;
    }

    public void RefreshInfo(UnitSaveData data)
    {
        UnitScript unitScript = ScriptManager.Instance.GetUnitScript(data.unitIndex);
        m_text.SetText(string.Format("lv {0} {1}", data.level, unitScript._unitName));
        m_backgroundName = string.Format("{0}", unitScript._unitIndexName);
        m_background.spriteName = m_backgroundName;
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
