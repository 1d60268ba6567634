/*
 * Latches true once the stage data reports the parsed stage as complete. It checks at Init and
 * again on each CompleteStage message until the condition is satisfied. The stage is named in the
 * XML and converted to an index during parsing.
 */
using UnityEngine;
using System.Xml;

public class StageCompleteCondition : ActiveCondition {
    private int m_stageIndex;

    public StageCompleteCondition() {
    }

    public override void ParseCondition(XmlNode conditionNode) {
        // Stays 0 when StageIndex is absent, so IsCompleteStage is then asked about stage 0.
        int stageIndex = 0;
        foreach (XmlAttribute attr in conditionNode.Attributes) {
            switch (attr.Name) {
                case "StageIndex": stageIndex = Util.ChangeFromStageNameToStageIndex(attr.Value); break;                    
                default: Debug.Log(string.Format("Invalid ActioveCondition!! {0}", attr.Name)); break;
            }
        }
        SetTargetStage(stageIndex);
    }

    public override void Init() {
        CheckCompleteStage();
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList) {
        // This early return keeps a met condition met; nothing resets the flag afterwards.
        if(m_satisfyCondition) {
            return;
        }

        if(msg != ActionEventMessage.CompleteStage) {
            return;
        }

        CheckCompleteStage();
    }

    private void CheckCompleteStage() {
        if(!UserInfo.Instance.stageData.IsCompleteStage(m_stageIndex)) {
            return;
        }

        m_satisfyCondition = true;
    }

    public void SetTargetStage(int stageIndex) {
        m_stageIndex = stageIndex;
    }
}
