/*
 * Shows a stage's first-clear reward at the current difficulty and reveals m_clearPanelObject when
 * that reward was already received. A click closes the panel.
 */
using UnityEngine;

public class StageFirstClearPanel : GuiPanel
{
    public GameObject m_clearPanelObject;
    public RewardAssetsPanel m_rewardAssetsPanel;

    public void OpenPanel(int stageIndex)
    {
        ShowPanel();

        StageScript stageScript = ScriptManager.Instance.GetStageScript(stageIndex);


        // The reward table is indexed by the difficulty enum value.
        m_rewardAssetsPanel.SetAssets(stageScript._stageReward[(int)ChanceManager.Instance.m_difficult]._firstClearReward);

        if (UserInfo.Instance.stageData.IsRecieveClearReward(stageScript._stageIndex, ChanceManager.Instance.m_difficult) == true)
        {
            m_clearPanelObject.SetActive(true);
        }
        else
        {
            m_clearPanelObject.SetActive(false);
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
