/*
 * Opens and closes the suppression and event dungeon sub-panels together with this panel; showing
 * the event dungeon panel rebuilds its list.
 */
using UnityEngine;

public class EmergencyNoticePanel : GuiPanel
{
    public SuppressionPanel m_suppressonPanel;
    public EventDungeonPanel m_eventDungeonPanel;

    public void OpenPanel()
    {
        ShowPanel();
        m_suppressonPanel.ShowPanel(true);
        m_eventDungeonPanel.ShowPanel(true);
    }

    public override void ClosePanel()
    {
        base.ClosePanel();

        m_suppressonPanel.ShowPanel(false);
        m_eventDungeonPanel.ShowPanel(false);
    }

    public void EmergencyNoticeExit()
    {
        ClosePanel();
    }
}
