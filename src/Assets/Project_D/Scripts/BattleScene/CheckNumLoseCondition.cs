/*
 * Latches true once the player's saved loss count reaches NumLose, checking at Init and again on
 * each FailStage message.
 */
using System;
using UnityEngine;
using System.Xml;

public class CheckNumLoseCondition : ActiveCondition {
    private int m_numLose;
    public CheckNumLoseCondition() {
    }

    public override void ParseCondition(XmlNode conditionNode) {
        foreach (XmlAttribute attr in conditionNode.Attributes) {
            switch (attr.Name) {
                case "NumLose": m_numLose = Int32.Parse(attr.Value); break;                    
                default: Debug.Log(string.Format("Invalid CheckNumLoseCondition!! {0}", attr.Name)); break;
            }
        }
    }

    public override void Init() {
        // The threshold is inclusive: with NumLose 3, a count of 2 returns early and a count of 3
        // satisfies the condition. A missing NumLose stays 0, which is met at once.
        if(UserInfo.Instance.playerData.numLose < m_numLose) {
            return;
        }

        m_satisfyCondition = true;
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList) {
        if(m_satisfyCondition) {
            return;
        }

        if(msg != ActionEventMessage.FailStage) {
            return;
        }      

        if(UserInfo.Instance.playerData.numLose < m_numLose) {
            return;
        }

        m_satisfyCondition = true;   
    }
}
