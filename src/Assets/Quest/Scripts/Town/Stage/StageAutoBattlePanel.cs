/*
 * Asks how to auto-battle a stage and stores the stage index on open. OK hands off to the cleanup
 * panel when the ticket toggle is on; otherwise it sets the auto-battle flags in stage data and
 * starts the stage through StageInfoPanel.
 */
using UnityEngine;

public class StageAutoBattlePanel : GuiPanel
{
    private int m_currStageIndex;
    public UIToggle m_allSpendActionPointToggle;
    public UIToggle m_useCleanupTicketToggle;
    public CustomLabel m_cleanupTicketLabel;

    public void OpenPanel(int stageIndex)
    {
        ShowPanel();

        // Both toggles reset on every open, so no earlier choice carries over.
        m_allSpendActionPointToggle.value = false;
        m_useCleanupTicketToggle.value = false;

        m_currStageIndex = stageIndex;

        m_cleanupTicketLabel.SetTextScriptArgument(new object[] { UserInfo.Instance.invenData.cleanUpTicket });

        // The ticket toggle stops taking clicks and its label turns gray when no tickets are left
        // or an event dungeon index is set.
        if (UserInfo.Instance.invenData.cleanUpTicket == 0 || UserInfo.Instance.stageData.eventDungeonIndex != 0)
        {
            m_useCleanupTicketToggle.GetComponent<Collider>().enabled = false;
            m_cleanupTicketLabel.color = Color.gray;
        }
        else
        {
            m_useCleanupTicketToggle.GetComponent<Collider>().enabled = true;
            m_cleanupTicketLabel.color = Color.white;
        }
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    public void AutoBattleOK()
    {
        // Closed first, since both branches open or start something else.
        ClosePanel();

        if (m_useCleanupTicketToggle.value == true)
        {
            TownScene.Instance.m_cleanupPanel.OpenPanel(m_currStageIndex, m_allSpendActionPointToggle.value);
        }
        else
        {
            UserInfo.Instance.stageData.autoBattleSystem = true;
            UserInfo.Instance.stageData.allSpendActionPoint = m_allSpendActionPointToggle.value;

            StageScript stageScript = ScriptManager.Instance.GetStageScript(m_currStageIndex);
            StageInfoPanel.Instance.StageStart(stageScript);
        }
    }
    public void AutoBattleCancel()
    {
        ClosePanel();
    }
}
