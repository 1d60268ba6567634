/*
 * Popup shown for a stage. Opening only shows the panel, since no case of the difficulty switch
 * acts, and a click on the panel closes it.
 */
using UnityEngine;

public class StageEnemyInfoPanel : GuiPanel
{
    public void OpenPanel(int stageIndex)
    {
        ShowPanel();

        switch(ChanceManager.Instance.m_difficult)
        {
            case StageDifficult.Normal:
                break;
            case StageDifficult.Hard:
                break;
            case StageDifficult.Hell:
                break;
            case StageDifficult.Impossible:
                break;
            case StageDifficult.OhMyGod:
                break;
        }
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    void OnClick()
    {
        ClosePanel();
    }
}
