/*
 * Shows one skill at a given level through its DetailSkillInfo child, which is filled each time
 * OpenPanel runs.
 */
using UnityEngine;

public class DetailSkillInfoPanel : GuiPanel {
    public DetailSkillInfo m_detailSkillInfo;

    public void DetailSkillInfoPanelExit()
    {
        ClosePanel ();
    }

    public void OpenPanel(int skillIndex, int skillLevel)
    {
        ShowPanel ();
        m_detailSkillInfo.SetSkillInfo (skillIndex, skillLevel);
    }

    public override void ClosePanel()
    {
        base.ClosePanel ();
    }
}
