/*
 * Tracks how many arbeit tasks have been completed, either by the player overall or by one team
 * member, and latches true when the count reaches the parsed Num. Init checks the saved counts
 * once, and each CompleteArbeit message checks them again until the condition is satisfied.
 */
using System;
using System.Xml;
using UnityEngine;

public class CheckNumArbeitCondition : ActiveCondition {
    private int m_unitIndex;
    private int m_numArbeit;

    public CheckNumArbeitCondition() {
    }

    public override void ParseCondition(XmlNode conditionNode) {   
        foreach (XmlAttribute attr in conditionNode.Attributes) { 
            switch (attr.Name) {
                case "UnitIndex": m_unitIndex = Util.ChangeFromUnitNameToUnitIndex(attr.Value); break;
                case "Num": m_numArbeit = Int32.Parse(attr.Value); break;
                default: Debug.Log(string.Format("Invalid ActioveCondition!! {0}", attr.Name)); break;
            }            
        }

    }

    public override void Init() {
        CheckActiveCondition();
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList) {
        if(m_satisfyCondition) {
            return;
        }

        if(msg != ActionEventMessage.CompleteArbeit) {
            return;
        }

        CheckActiveCondition();
    }

    private void CheckActiveCondition() {
        // A UnitIndex of zero, which is also the value when the attribute is absent, selects the
        // player-wide count. For example, Num 5 is met once numCompleteArbeit is 5 or more.
        if(m_unitIndex == 0) {
            if(m_numArbeit > UserInfo.Instance.playerData.numCompleteArbeit) {
                return;
            }

            m_satisfyCondition = true;
        } else {
            UnitSaveData unit = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_unitIndex);

            // A unit that is not on the team leaves the condition unsatisfied instead of failing.
            if(unit == null){
                return;
            }

            if(unit.numCompleteArbeit < m_numArbeit) {
                return;
            }

            m_satisfyCondition = true;            
        }
    }
}
