/*
 * Shows the reward for a finished quest. On OK it adds that reward to the inventory and removes
 * the quest through QuestManager. OpenPanel stores the index and reward for QuestRewardPanelOK,
 * and runs OK at once when an AutoTestManager exists.
 */
using UnityEngine;

public class QuestRewardPanel : GuiPanel
{
    private int m_questIndex;

    public CustomLabel m_title;
    public RewardAssetsPanel m_rewardGrid;

    private RewardAssets m_asset = default(RewardAssets);

    public void OpenPanel(int questIndex, string questTitle, RewardAssets asset)
    {
        ShowPanel();
        SoundManager.Instance.PlayActionSound("QuestComplete");

        m_questIndex = questIndex;

        m_asset = asset;

        m_title.SetTextScriptArgument(new object[] { questTitle });
        m_rewardGrid.SetAssets(asset);

        if (AutoTestManager.Instance)
        {
            QuestRewardPanelOK();
        }
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    public void QuestRewardPanelOK()
    {
        ClosePanel();
        UserInfo.Instance.invenData.AddItem(m_asset);

        if (QuestManager.Instance)
        {
            QuestManager.Instance.RemoveQuest(this.m_questIndex);
        }
    }
}
