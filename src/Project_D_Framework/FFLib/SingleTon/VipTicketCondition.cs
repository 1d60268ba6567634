/*
 * Follows whether the player data reports VIP as applied. It refreshes at Init and on each UseItem
 * message, and CheckSatisfyConditionYet asks the live value. It takes no XML attributes, and the
 * flag can go back to false.
 */
using System.Xml;
using UnityEngine;
public class VipTicketCondition : ActiveCondition {
    public VipTicketCondition() {
    }

    public override void ParseCondition(XmlNode conditionNode) {
    }

    public override void Init() {
        m_satisfyCondition = CheckCondition();
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList) {
        if (msg != ActionEventMessage.UseItem) {
            return;
        }
        m_satisfyCondition = CheckCondition();
    }

    public override bool CheckSatisfyConditionYet() {
        return CheckCondition();
    }

    private bool CheckCondition() {
        return UserInfo.Instance.playerData.IsApplyVip();
    }
}
