/*
 * A quest built from a QuestScript that adds end-of-quest handling. When the last action of the
 * current phase finishes, it marks the quest complete. A replay is then reset; otherwise
 * completion is reported and the quest is either removed or its reward panel opened. Event
 * messages go to the activation conditions before the start and to the current action after it.
 */
using UnityEngine;

public class QuestBase : QuestParent
{
    QuestScript m_questScript;

    public QuestBase()
    {
        
    }

    public virtual void Release()
	{

	}

    public override void CompleteAction()
    {
        // With three actions, completing the one at index 2 makes the index 3, which ends the
        // quest.
        m_eventIndex++;
        if (m_eventIndex >= m_actionList.Count)
        {
            completeQuest = true;


            // A replay stops here, without CompleteQuest and without any reward.
            if (QuestManager.Instance.replayQuest)
            {
                QuestManager.Instance.ResetReplayQuest();
                return;
            }

            QuestManager.Instance.CompleteQuest(this.questScript._questIndex);
                
            // With no clear reward set, the reward counts as received and the quest is removed at
            // once; otherwise only the reward panel is opened here.
            if (this.questScript._clearReward.setting == false)
            {
                this.recieveReward = true;
                QuestManager.Instance.RemoveQuest(this.questScript._questIndex);
            }
            else
            {
                TownScene.Instance.m_rewardPanel.OpenPanel(this.questScript._questIndex, this.questScript._questName, this.questScript._clearReward);
            }

            return;
        }
        m_currAction = m_actionList[m_eventIndex];
        m_currAction.StartAction();
    }

	public void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
        // A completed quest ignores all messages.
        if (completeQuest)
        {
            return;
        }
			
		if (!m_start)
		{
			for (int i = 0; i < m_activeConditionList.Count; ++i)
			{
				m_activeConditionList[i].OccurEventActionMessage(msg, paramList);
			}
			return;
		}

		m_currAction.OccurEventActionMessage(msg, paramList);
	}

    public void SetQuestInfo(QuestScript questScript)
    {
        m_questScript = questScript;
    }

    public QuestScript questScript { get { return m_questScript; } }
    public bool directStartProcess { get; set; }
    public bool confirm { get; set; }
    public bool recieveReward { get; set; }
}
