/*
 * Lists every stat of a unit in a scrolling grid. Awake builds one DetailStatList row per
 * StatusIndex from MaxHealthPoint up to Max, and it registers each row's value label under the
 * stat's name. Each OpenPanel overload then fills those rows, either from a unit index or from a
 * live Unit.
 */
using UnityEngine;

public class DetailStatusPanel : GuiPanel
{
    public UIGrid m_statGrid;
    public UIPanel m_dragPanel;

    public override void Awake()
    {
        base.Awake();

        for (StatusIndex i = StatusIndex.MaxHealthPoint; i < StatusIndex.Max; ++i)
        {
            GameObject obj = ResourceManager.Instance.ClonePrefab("DetailStatList");
            DetailStatList script = obj.GetComponent<DetailStatList>();
            script.m_statLabel.m_labelIndex = i.ToString();
            UIControllManager.Instance.AddLabel(script.m_statLabel);

            Util.AddGridChild(obj, m_statGrid);
        }

        m_statGrid.repositionNow = true;
    }

    public void OpenPanel(int unitIndex)
    {
        ShowPanel();

        Util.ResetDragPanelPosition(m_dragPanel);

        UnitScript unitScript = ScriptManager.Instance.GetUnitScript(unitIndex);

        int level = unitScript._startLevel;
        int grade = unitScript._startGrade;

        // A unit on the player's team uses its saved level and grade; any other unit falls back to
        // the script's start values.
        UnitSaveData info = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);
        if(info != null)
        {
            level = info.level;
            grade = info.grade;
        }

        // The status is computed from the unit index, level and grade, with null passed for the
        // unit argument.
        UnitStatus status = Util.CalcStatus(null, TeamIndex.PLAYER, unitIndex, level, grade);

        for (StatusIndex i = StatusIndex.MaxHealthPoint; i < StatusIndex.Max; ++i)
        {
            // The row for stat i is child (int)i - 1, matching the order in which Awake added the
            // rows.
            GameObject obj = m_statGrid.transform.GetChild((int)i - 1).gameObject;
            if (obj == null)
            {
                continue;
            }
            DetailStatList script = obj.GetComponent<DetailStatList>();
            script.SetStat(i, status.GetStatusValue(i), status.GetLevel());
        }
     }

     public void OpenPanel(Unit unit)
     {
        ShowPanel();

        Util.ResetDragPanelPosition(m_dragPanel);

         for (StatusIndex i = StatusIndex.MaxHealthPoint; i < StatusIndex.Max; ++i)
         {
             GameObject obj = m_statGrid.transform.GetChild((int)i - 1).gameObject;
             if (obj == null)
             {
                 continue;
             }
             DetailStatList script = obj.GetComponent<DetailStatList>();
             // A live unit shows its current status rather than a recalculation from level and
             // grade.
             script.SetStat(i, unit.unitStatus.GetStatusValue(i), unit.unitStatus.GetLevel());
         }
     }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    public void ExitDetailStatusPanel()
    {
        ClosePanel();
    }
}
