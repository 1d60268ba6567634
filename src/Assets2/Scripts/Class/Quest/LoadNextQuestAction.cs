/*
 * Loads the quest named by QuestIndex on the first UpdateFrame after starting and then completes.
 * In a replayed quest it completes as soon as it starts and loads nothing.
 */
using UnityEngine;
using System.Xml;

public class LoadNextQuestAction : QuestAction
{
    int m_questIndex;
    bool m_loadComplete;

    public LoadNextQuestAction()
    {
    }

    public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
    {
        int questIndex = 0;
        foreach (XmlAttribute attribute in node.Attributes)
        {
            switch (attribute.Name)
            {
                case "QuestIndex":
                    // The quest name is converted to an index; a missing attribute leaves 0.
                    questIndex = Util.ChangeFromQuestNameToQuestIndex(attribute.Value);
                    break;
                default:
                    {
                        Debug.Log(string.Format("Invalid Parse ChangePhase Error! {0}", attribute.Name));
                        break;
                    }
            }
        }

        SetQuestIndex(questIndex);
    }

    public override void UpdateFrame()
    {
        // m_loadComplete keeps the load to one call per start, even if UpdateFrame runs again.
        if (m_loadComplete)
        {
            return;
        }
        m_loadComplete = true;
        // LoadNextQuest runs before CompleteAction, so the next quest is loaded before this quest
        // moves past this action.
        QuestManager.Instance.LoadNextQuest(m_questIndex);
        CompleteAction();
    }

    public override void StartAction()
    {
        // During a replay the action ends here without clearing m_loadComplete.
        if (QuestManager.Instance.replayQuest)
        {
            CompleteAction();
            return;
        }
        m_loadComplete = false;
    }

    public void SetQuestIndex(int index)
    {
        m_questIndex = index;
    }
}
