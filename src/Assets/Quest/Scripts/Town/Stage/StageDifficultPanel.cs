/*
 * Lets the player pick a difficulty for a stage. Each difficulty button sets it in ChanceManager,
 * then EndSetDifficult closes this panel and opens the stage info panel for the stored stage.
 */
using UnityEngine;

public class StageDifficultPanel : GuiPanel
{
    StageScript m_stageScript;
    public CustomButton[] m_difficultButtonList = new CustomButton[5];
    public void OpenPanel(StageScript stageScript)
    {
        ShowPanel();

        m_stageScript = stageScript;

        // Button i is enabled only when the clear reward of difficulty i-1 was received, so each
        // difficulty unlocks the next. Button 0 keeps its scene state.
        for(int i = 1; i < m_difficultButtonList.Length; ++i)
        {
            if(UserInfo.Instance.stageData.IsRecieveClearReward(stageScript._stageIndex, (StageDifficult)(i-1)) == true)
            {
                m_difficultButtonList[i].SetEnable(true);
            }
            else
            {
                m_difficultButtonList[i].SetEnable(false);
            }
        }
    }

    void OnClick()
    {
        ClosePanel();
    }

    public void DifficultNormal()
    {
        ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Normal);
        EndSetDifficult();
    }

    public void DifficultHard()
    {
        ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Hard);
        EndSetDifficult();
    }

    public void DifficultHell()
    {
        ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Hell);
        EndSetDifficult();
    }

    public void DifficultImpossible()
    {
        ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Impossible);
        EndSetDifficult();
    }

    public void DifficultOhMyGod()
    {
        ChanceManager.Instance.SetDungeonDifficult(StageDifficult.OhMyGod);
        EndSetDifficult();
    }

    public void EndSetDifficult()
    {
        ClosePanel();

        TownScene.Instance.m_stageInfoPanel.OpenPanel(m_stageScript);
        // The reference is dropped once the stage is handed to the info panel.
        m_stageScript = null;
    }
}
