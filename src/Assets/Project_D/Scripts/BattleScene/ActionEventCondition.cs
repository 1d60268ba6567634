/*
 * Becomes satisfied when an action event message equal to the one named in the condition's XML
 * arrives, and then stays satisfied. ParseCondition reads the target and stores it through
 * SetActionEvent, and OccurEventActionMessage compares each incoming message against it.
 */
using System.Xml;
using UnityEngine;
public class ActionEventCondition : ActiveCondition {
    private ActionEventMessage m_msg;

    public ActionEventCondition() {
    }

    public override void ParseCondition(XmlNode conditionNode) {
        // Defaults to None, so a node without ActionEventIndex leaves the condition matching only
        // a None message.
        ActionEventMessage tActionMsg = ActionEventMessage.None;
        foreach (XmlAttribute attr in conditionNode.Attributes) { 
            switch (attr.Name) {                
                case "ActionEventIndex":  tActionMsg = (ActionEventMessage)System.Enum.Parse(typeof(ActionEventMessage), attr.Value); break;
                default: Debug.Log(string.Format("Invalid ActioveCondition!! {0}", attr.Name)); break;
            }
        }
        SetActionEvent(tActionMsg);
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList) {
        if(m_satisfyCondition) {
            return;
        }

        if(msg != m_msg) {
            return;
        }

        m_satisfyCondition = true;
    }

    public void SetActionEvent(ActionEventMessage msg) {
        m_msg = msg;
    }
}
