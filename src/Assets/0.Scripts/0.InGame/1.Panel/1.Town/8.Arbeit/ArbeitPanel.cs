/*
 * Shows one row per work slot and opens the panel for adding a slot. Refresh clears the grid and
 * clones an ArbeitingList row for each index from 0 to LoadArbeitNum minus 1, handing each row its
 * slot index and saved data. The other work panels call Refresh after they change a slot, so the
 * rows always show the stored state.
 */
using UnityEngine;

public class ArbeitPanel : GuiPanel
{
    /// <summary>
    /// Upper bound on slots; AddArbeitSlot refuses to open the add panel once the stored count
    /// reaches it.
    /// </summary>
    const int MAX_ARBEIT_NUM = 5;

    public ArbeitListPanel m_arbeitListPanel;
    public UIGrid m_arbiteListGrid;
    public ArbeitEndPanel m_arbeitEndPanel;
    public ArbeitAddSlotPanel m_arbeitAddSLotPanel;

    public void OpenPanel()
    {
        this.ShowPanel();

        Refresh();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();

        Util.RemoveGridChild(m_arbiteListGrid);
    }

    public void Refresh()
    {
        // Old rows are removed first, so repeated calls do not stack duplicate rows.
        Util.RemoveGridChild(m_arbiteListGrid);

        var arbeitNum = UserInfo.Instance.arbeitData.LoadArbeitNum();
        for (int i = 0; i < arbeitNum; i++)
        {
            var obj = ResourceManager.Instance.ClonePrefab("ArbeitingList");
            var arbeitingList = obj.GetComponent<ArbeitingList>();
            var arbeitData = UserInfo.Instance.arbeitData.LoadArbeitData(i);

            arbeitingList.SetArbeit(i, arbeitData);
            Util.AddGridChild(obj, m_arbiteListGrid);
        }

        m_arbiteListGrid.repositionNow = true;
    }

    public void AddArbeitSlot()
    {
        // At 5 or more slots a popup is shown instead, and the add panel never opens.
        if(UserInfo.Instance.arbeitData.LoadArbeitNum() >= MAX_ARBEIT_NUM)
        {
            PopupInfo.Instance.SetTextIndex("MaxArbeitNum");
            return;
        }

        m_arbeitAddSLotPanel.OpenPanel();
    }

    public void ArbeitExit()
    {
        ClosePanel();
    }
}
