/*
 * Asks the player to confirm a rebirth, with a rune warning when any of the unit's equipment slots
 * is filled; OK calls RebirthPanel.Instance.RebirthOK and then closes.
 */
using UnityEngine;

public class RebirthConfirmPanel : GuiPanel
{
    private int m_unitIndex = 0;

    public CustomLabel m_runeWarningLabel;

    public void OpenPanel(int unitIndex)
    {
        this.ShowPanel();

        this.m_unitIndex = unitIndex;

        this.m_runeWarningLabel.SetActive(false);
        EquipData equip = UserInfo.Instance.teamData.LoadEquipData(this.m_unitIndex);

        // The label turns on at the first non-null slot and stays on; if every slot is empty it
        // stays hidden.
        for (int i = 0; i < equip._equipData.Length; i++)
        {
            if (equip._equipData[i] == null)
                continue;

            this.m_runeWarningLabel.SetActive(true);
        }
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
        this.m_unitIndex = 0;
    }

    public void RebirthConfirmOK()
    {
        RebirthPanel.Instance.RebirthOK();
        ClosePanel();
    }

    public void RebirthConfirmCancel()
    {
        this.ClosePanel();
    }
}
