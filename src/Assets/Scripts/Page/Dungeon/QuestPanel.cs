/*
 * Runs the quest window, which has three tabs: quests in progress, finished story quests that can
 * be replayed, and other finished replayable quests. Each tab handler sets m_showQuestType and
 * calls Refresh, which clears the grid and reward view and rebuilds the rows from QuestList
 * prefabs. Rows in the first tab report clicks to ExcuteQuestListClcik and the others to
 * RemoveQuestListClcik. Both handlers store the clicked row in m_clickQuestList, which QuestStart
 * and QuestRecieveReward later read. Refresh also runs again when a quest reward is received.
 */
using UnityEngine;

public class QuestPanel : GuiPanel
{
    public enum ShowQuestType
    {
        Enable,
        CompleteStory,
        CompleteExplain
    }

    /// <summary>
    /// Created on the first OpenPanel, before its first Refresh, and reused afterwards; rows
    /// receive these as their click callbacks.
    /// </summary>
    private DelegateClickQuestList m_excuteListClick;
    private DelegateClickQuestList m_removeListClick;

    public QuestPanel.ShowQuestType m_showQuestType;
    public CustomLabel m_titleLabel;
    public RewardAssetsPanel m_rewardPanel;
    public CustomLabel m_explainLabel;

    /// <summary>
    /// The row clicked last; OpenPanel resets it to null.
    /// </summary>
    private QuestList m_clickQuestList;
    public CustomButton m_recieveRewardButton;// 퀘스트 보상 받기
    public CustomButton m_startButton;// 퀘스트 진행하기
    public SelectCustomButton m_questListButton;//진행중 퀘스트
    public SelectCustomButton m_completeStoryQuestListButton;// 완료 스토리퀘스트
    public SelectCustomButton m_completeExplainQuestListButton;//완료 설명퀘스트 
    public UIGrid m_questGrid;
    public UIPanel m_dragPanel;

    public void OpenPanel()
    {
        ShowPanel();

        if (this.m_excuteListClick == null)
            this.m_excuteListClick = new DelegateClickQuestList(this.ExcuteQuestListClcik);

        if (this.m_removeListClick == null)
            this.m_removeListClick = new DelegateClickQuestList(this.RemoveQuestListClcik);

        // Drops any earlier selection and opens on the in-progress tab.
        this.m_clickQuestList = null;
        ClickQuestList();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    public void Refresh()
    {
        Util.RemoveGridChild(this.m_questGrid);
        m_rewardPanel.RemoveAssets();
        Util.ResetDragPanelPosition(m_dragPanel);

        switch (this.m_showQuestType)
        {
            case QuestPanel.ShowQuestType.Enable:
                ShowEnableQuest();
                break;
            case QuestPanel.ShowQuestType.CompleteStory:
                ShowCompleteStory();
                break;
            case QuestPanel.ShowQuestType.CompleteExplain:
                ShowCompleteExplain();
                break;
        }

        // Both action buttons stay disabled after a rebuild until a row is clicked again.
        m_questGrid.repositionNow = true;
        m_recieveRewardButton.SetEnable(false);
        m_startButton.SetEnable(false);
    }

    public void ShowEnableQuest()
    {
        // Walks the running quests, keyed by quest index. A quest with _directProcess is listed
        // only once it is complete, and any quest whose CheckSatisFyConditionYet returns false is
        // skipped.
        var enumerator = QuestManager.Instance.excuteQuestList.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value.questScript._directProcess)
            {
                if (!enumerator.Current.Value.completeQuest)
                    continue;
            }

            if (!enumerator.Current.Value.CheckSatisFyConditionYet())
                continue;

            var clone = ResourceManager.Instance.ClonePrefab("QuestList");
            var list = clone.GetComponent<QuestList>();
            list.SetQuestList(this.m_excuteListClick, enumerator.Current.Key);
            Util.AddGridChild(clone, this.m_questGrid);
        }
    }

    public void ShowCompleteStory()
    {
        // Lists removed quests that are not daily, allow replay, and are of Story or MainStory
        // type; ShowCompleteExplain uses the same filter but keeps the other types.
        var list = UserInfo.Instance.questData.GetRemoveQuestList();
        for (var i = 0; i < list.Count; i++)
        {
            var script = ScriptManager.Instance.GetQuestScript(list[i]);

            if (script._type == QuestType.Daily)
                continue;

            if (!script._enableReplay)
                continue;

            if (script._type != QuestType.Story && script._type != QuestType.MainStory)
                continue;

            var clone = ResourceManager.Instance.ClonePrefab("QuestList");
            var questList = clone.GetComponent<QuestList>();
            questList.SetQuestList(m_removeListClick, list[i]);
            Util.AddGridChild(clone, this.m_questGrid);
        }
    }

    public void ShowCompleteExplain()
    {
        var list = UserInfo.Instance.questData.GetRemoveQuestList();
        for (var i = 0; i < list.Count; i++)
        {
            var script = ScriptManager.Instance.GetQuestScript(list[i]);

            if (script._type == QuestType.Daily)
                continue;

            if (!script._enableReplay)
                continue;

            // This is the inverse of the type check in ShowCompleteStory, so each replayable quest
            // appears in exactly one of the two tabs.
            if (script._type == QuestType.Story || script._type == QuestType.MainStory)
                continue;

            var clone = ResourceManager.Instance.ClonePrefab("QuestList");
            var questList = clone.GetComponent<QuestList>();
            questList.SetQuestList(m_removeListClick, list[i]);
            Util.AddGridChild(clone, this.m_questGrid);
        }
    }

    /// <summary>
    /// Moves the highlight to the clicked row, shows its title, reward and explanation, and marks
    /// the quest confirmed through QuestManager. A complete quest enables only the reward button;
    /// any other quest enables only the start button.
    /// </summary>
    public void ExcuteQuestListClcik(QuestList clickQuestList)
    {
        if (m_clickQuestList != null)
        {
            m_clickQuestList.ShowSelect(false);
        }
        m_clickQuestList = clickQuestList;
        m_clickQuestList.ShowSelect(true);

        QuestScript script = ScriptManager.Instance.GetQuestScript(clickQuestList.m_questIndex);

        m_titleLabel.SetText(script._questName);
        m_rewardPanel.SetAssets(script._clearReward);
        m_explainLabel.SetText(script._explain);
        QuestManager.Instance.ConfirmQuest(script._questIndex);

        if (UserInfo.Instance.questData.IsCompleteQuest(script._questIndex))
        {
            m_recieveRewardButton.SetEnable(true);
            m_startButton.SetEnable(false);
        }
        else
        {
            m_startButton.SetEnable(true);
            m_recieveRewardButton.SetEnable(false);
        }
    }

    /// <summary>
    /// Shows the same view as ExcuteQuestListClcik for a finished quest, but confirms nothing and
    /// always enables the start button so the quest can be run again.
    /// </summary>
    public void RemoveQuestListClcik(QuestList clickQuestList)
    {
        if (m_clickQuestList != null)
        {
            m_clickQuestList.ShowSelect(false);
        }
        m_clickQuestList = clickQuestList;
        m_clickQuestList.ShowSelect(true);

        QuestScript script = ScriptManager.Instance.GetQuestScript(clickQuestList.m_questIndex);

        m_titleLabel.SetText(script._questName);
        m_rewardPanel.SetAssets(script._clearReward);
        m_explainLabel.SetText(script._explain);

        m_startButton.SetEnable(true);
        m_recieveRewardButton.SetEnable(false);
    }

    /// <summary>
    /// Relies on m_clickQuestList having been set by a row click, which is also what enables the
    /// start button.
    /// </summary>
    public void QuestStart()
    {
        ClosePanel();
        QuestManager.Instance.StartQuest(m_clickQuestList.m_questIndex);
    }

    /// <summary>
    /// Refresh rebuilds the list and disables both buttons, but m_clickQuestList still holds the
    /// clicked row, so its quest index is read afterwards to open the town's reward panel.
    /// </summary>
    public void QuestRecieveReward()
    {
        Refresh();
        
        QuestScript script = ScriptManager.Instance.GetQuestScript(m_clickQuestList.m_questIndex);

        TownScene.Instance.m_rewardPanel.OpenPanel(script._questIndex, script._questName, script._clearReward);
    }

    public void QuestExit()
    {
        ClosePanel();
    }

    /// <summary>
    /// Rebuilds the current tab when a quest reward is received; other messages are ignored.
    /// </summary>
    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        switch (msg)
        {
            case ActionEventMessage.RecieveQuestReward:
                Refresh();
                break;
        }
    }

    /// <summary>
    /// Each tab handler highlights only its own tab button, then switches the mode and rebuilds.
    /// </summary>
    public void ClickQuestList()
    {
        m_questListButton.ShowSelect(true);
        m_completeStoryQuestListButton.ShowSelect(false);
        m_completeExplainQuestListButton.ShowSelect(false);

        m_showQuestType = ShowQuestType.Enable;

        this.Refresh();
    }

    public void ClickCompleteStoryQuestList()
    {
        m_questListButton.ShowSelect(false);
        m_completeStoryQuestListButton.ShowSelect(true);
        m_completeExplainQuestListButton.ShowSelect(false);

        m_showQuestType = ShowQuestType.CompleteStory;

        this.Refresh();
    }

    public void ClickCompleteExplainQuestList()
    {
        m_questListButton.ShowSelect(false);
        m_completeStoryQuestListButton.ShowSelect(false);
        m_completeExplainQuestListButton.ShowSelect(true);

        m_showQuestType = ShowQuestType.CompleteExplain;

        this.Refresh();
    }
}
