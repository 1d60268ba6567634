/*
 * Quest action that grants a fixed amount of gold, soul and crystal. It parses the three amounts,
 * and when started it shows an OK message box listing the non-zero ones and adds them to the
 * inventory. The action completes only when a ClickMessageOKButton message arrives.
 */
using System.Xml;
using UnityEngine;
public class AssetsAction : QuestAction {
    private int m_gold;
    private int m_soul;
    private int m_crystal;

    public AssetsAction() {
    }

    public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName) {
        int gold = 0;
        int soul = 0;
        int crystal = 0;
        foreach(XmlAttribute attr in node.Attributes) {
            switch(attr.Name) {
                case "Gold": gold = int.Parse(attr.Value); break;
                case "Soul": soul = int.Parse(attr.Value); break;
                case "Crystal": crystal = int.Parse(attr.Value); break;
                default: Debug.Log(string.Format("Invalid Parse Assets Error! {0}", attr.Name)); break;
            }
        }

        AddAssets(gold, soul, crystal);
    }

    public override void StartAction() {
        GameObject messageBoxOK = ResourceManager.Instance.ClonePrefab("MessageBoxOK", Vector3.zero);
        string message = string.Empty;
        // Zero amounts are left out of the text, and the soul and crystal parts start with a
        // space. For example, gold 100, soul 0 and crystal 5 give "Gold 100 Crystal 5" before the
        // fixed suffix.
        if(m_gold != 0) {
            message += string.Format("Gold {0}", m_gold);
        }

        if(m_soul != 0) {
            message += string.Format(" Soul {0}", m_soul);
        }

        if(m_crystal != 0) {
            message += string.Format(" Crystal {0}", m_crystal);
        }

        message += " 획득 하셨습니다.";
        messageBoxOK.GetComponent<MessageBoxOK>().SetExplain(message);
        messageBoxOK.GetComponent<MessageBoxOK>().OpenPanel();
        // The amounts are added after the box opens, and negative parsed values subtract.
        UserInfo.Instance.invenData.gold += m_gold;
        UserInfo.Instance.invenData.soul += m_soul;
        UserInfo.Instance.invenData.crystal += m_crystal;
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList) {
        if(msg != ActionEventMessage.ClickMessageOKButton) {
            return;
        }

        CompleteAction();
    }

    public override string GetDetailExplain() {
        return string.Format("재화를 획득 하였습니다.");
    }

    public void AddAssets(int gold, int soul, int crystal) {
        m_gold = gold;
        m_soul = soul;
        m_crystal = crystal;
    }
}
