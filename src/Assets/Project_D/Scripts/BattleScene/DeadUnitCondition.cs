/*
 * Latches true when a DeadEnd message reports the death of the unit named in the XML. The unit
 * name is turned into an index at parse time and compared with the message's third parameter.
 */
using System.Xml;
using UnityEngine;

public class DeadUnitCondition : ActiveCondition {
    private int m_unitIndex;

    public DeadUnitCondition() {
    }

    public override void ParseCondition(XmlNode conditionNode) {
        int unitIndex = 0;
        foreach (XmlAttribute attr in conditionNode.Attributes) { 
            switch (attr.Name) {
                case "UnitIndex": unitIndex = Util.ChangeFromUnitNameToUnitIndex(attr.Value); break;
                default: Debug.Log(string.Format("Invalid ActioveCondition!! {0}", attr.Name)); break;
            }

        }
        SetUnitIndex(unitIndex);
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList) {
        if(m_satisfyCondition) {
            return;
        }

        if(msg != ActionEventMessage.DeadEnd) {
            return;
        }

        // DeadEnd messages must carry a boxed int unit index at position 2; fewer parameters or
        // another type throws here.
        int unitIndex = (int)paramList[2];
        if(m_unitIndex != unitIndex) {
            return;
        }

        m_satisfyCondition = true;
    }

    public void SetUnitIndex(int index) {
        m_unitIndex = index;
    }
}
