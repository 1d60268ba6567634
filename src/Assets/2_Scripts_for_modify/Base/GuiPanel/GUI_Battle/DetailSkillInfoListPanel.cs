/*
 * Lists the skills of one unit, with one DetailSkillList row per filled skill slot, and holds a
 * nested DetailSkillInfoPanel for a single skill's details.
 */
using UnityEngine;

public class DetailSkillInfoListPanel : GuiPanel
{
    public UIGrid m_list;
    public UIPanel m_dragPanel;

    public DetailSkillInfoPanel m_detailSkillInfoPanel;

    public void DetailSkillPanelExit()
    {
        ClosePanel ();
    }

    public void OpenPanel(Unit owner)
    {
        ShowPanel ();

        // A null owner still shows the panel, just with an empty list.
        if (owner == null) {
            return;            
        }

        Util.ResetDragPanelPosition (m_dragPanel);

        for (SkillSlotIndex i=SkillSlotIndex.Start; i<SkillSlotIndex.__End; ++i) {
            SkillInfo skillInfo = owner.unitStatus.GetSkillInfoBySlotIndex (i);
            if (skillInfo == null) {
                continue;
            }

            GameObject detailListObject = ResourceManager.Instance.ClonePrefab ("DetailSkillList");
            DetailSkillList detailList = detailListObject.GetComponent< DetailSkillList > ();
            detailList.SetSkillList (skillInfo.GetSkillScript()._skillIndex, skillInfo.GetSkillLevel());
            Util.AddGridChild (detailListObject, m_list);
        }

        m_list.repositionNow = true;
    }

    public override void ClosePanel()
    {
        base.ClosePanel ();
        // Rows are destroyed on close so the next OpenPanel does not append to the old list.
        Util.RemoveGridChild (m_list);
    }    
}
