/*
 * Latches true once the quest data reports the parsed quest as removed through IsRemoveQuest. It
 * checks at Init and after each RecieveQuestReward message. ParseCondition converts the QuestIndex
 * name to an index and stores it with SetTargetQuest.
 */
using UnityEngine;
using System.Xml;

public class QuestCompleteCondition : ActiveCondition {
    private int m_questIndex;
    public QuestCompleteCondition() {
    }

    public override void ParseCondition(XmlNode conditionNode) {
        // Stays 0 when QuestIndex is absent, so the check then runs against quest index 0 and
        // depends on what IsRemoveQuest says about it.
        int index = 0;
        foreach (XmlAttribute attr in conditionNode.Attributes) {
            switch (attr.Name) {
                case "QuestIndex": index = Util.ChangeFromQuestNameToQuestIndex(attr.Value); break;                    
                default: Debug.Log(string.Format("Invalid ActioveCondition!! {0}", attr.Name)); break;
            }
        }
        SetTargetQuest(index);
    }

    public override void Init() {
        CheckQuestComplete();
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList) {
        if(m_satisfyCondition) {
            return;
        }

        if(msg != ActionEventMessage.RecieveQuestReward) {
            return;
        }

        CheckQuestComplete();
    }

    private void CheckQuestComplete() {
        if(!UserInfo.Instance.questData.IsRemoveQuest(m_questIndex)) {
            return;
        }

        m_satisfyCondition = true;
    }

    public void SetTargetQuest(int index) {
        m_questIndex = index;
    }
}
