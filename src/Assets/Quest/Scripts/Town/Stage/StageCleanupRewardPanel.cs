/*
 * Runs one or more instant clears of a stage and shows the result. Each run rolls drops for a
 * random monster count; afterward the action points and tickets used are deducted, the rewards are
 * added to the inventory and the labels are filled. OpenPanel does the whole job, so each open
 * spends resources.
 */
using UnityEngine;

public class StageCleanupRewardPanel : GuiPanel
{
    public CustomLabel m_spendActionPointLabel;
    public CustomLabel m_spendCleanupTicketLabel;

    public RewardAssetsPanel m_rewardAssetPanel;

    public void OpenPanel(int stageIndex, bool allSpend)
    {
        ShowPanel();

        SoundManager.Instance.PlayActionSound("QuestComplete");

        RewardAssets reward = new RewardAssets();
        int spendActionPoint = ScriptManager.Instance.GetStageScript(stageIndex)._useActionPoint;
        // Difficulty adds its enum value to a nonzero cost: a 6-point stage at difficulty value 2
        // costs 8. Free stages stay free.
        if (spendActionPoint != 0) 
        {
            spendActionPoint += (int)ChanceManager.Instance.m_difficult;
        }

        // With too few action points for even one run, both labels show 0 and nothing is spent.
        if (UserInfo.Instance.invenData.actionPoint < spendActionPoint)
        {
            m_spendActionPointLabel.SetTextScriptArgument(new object[] { 0 });
            m_spendCleanupTicketLabel.SetTextScriptArgument(new object[] { 0 });
            return;
        }

        // Runs allowed by action points, for example 20 points at cost 8 allow 2. A free stage has
        // no such limit, so tickets alone bound the loop.
        int cleanUpNum = (spendActionPoint == 0) ? int.MaxValue : UserInfo.Instance.invenData.actionPoint / spendActionPoint;
        int cleanUpTicket = UserInfo.Instance.invenData.cleanUpTicket;

        // Without all-spend, exactly one run happens.
        if (allSpend == false)
        {
            cleanUpNum = 1;
            cleanUpTicket = 1;
        }

        int useActionPoint = 0;
        int ticketCount = 0;
        // The drop table comes from the stage held by StageInfoPanel at the current difficulty,
        // and it is passed by ref into every roll.
        DropAsset dropAsset = StageInfoPanel.Instance.m_stageScript._stageReward[(int)ChanceManager.Instance.m_difficult]._dropAssets;
        
        while (true)
        {
            int monsterNum = ChanceManager.Instance.GetStageCleanupNumMonster();

            for (int i = 0; i < monsterNum; ++i)
            {
                int level = UserInfo.Instance.teamData.GetPlayerUnitSaveData().level;
                reward.gold += ChanceManager.Instance.GetBattleDropGold(ref dropAsset, level , level);
                reward.soul += ChanceManager.Instance.GetBattleDropSoul(ref dropAsset, level , level);

                int itemIndex = ChanceManager.Instance.GetBattleDropItem(ref dropAsset, level , level);
                if (itemIndex != 0)
                {
                    reward.AddItem(itemIndex, 1);
                }
            }

            useActionPoint += spendActionPoint;
            ++ticketCount;

            --cleanUpNum;
            --cleanUpTicket;

            // Stops at whichever count runs out first: with 2 runs allowed by points and 5
            // tickets, it does 2 runs and uses 2 tickets.
            if (cleanUpNum == 0 || cleanUpTicket == 0)
            {
                break;
            }
        }

        m_spendActionPointLabel.SetTextScriptArgument(new object[] { useActionPoint });
        m_spendCleanupTicketLabel.SetTextScriptArgument(new object[] { ticketCount });

        m_rewardAssetPanel.SetAssets(reward);

        // Balances are deducted only once, after the loop.
        UserInfo.Instance.invenData.cleanUpTicket -= ticketCount;
        UserInfo.Instance.invenData.actionPoint -= useActionPoint;
        UserInfo.Instance.invenData.AddItem(reward);
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    public void CleanupOK()
    {
        ClosePanel();
        StageInfoPanel.Instance.Refresh();
    }
}
