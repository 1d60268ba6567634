/*
 * Satisfied while the enhance rune data reports a total of zero. It recomputes at Init and on each
 * GainItem message, so gaining runes turns it false again, and CheckSatisfyConditionYet asks for
 * the count directly.
 */
using UnityEngine;

public class LackEnhanceRuneItemCondition : ActiveCondition {
    public LackEnhanceRuneItemCondition() {
    }

    public override void Init() {
        m_satisfyCondition = CheckAssets();
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList) {
        if (msg != ActionEventMessage.GainItem) {
            return;
        }
        m_satisfyCondition = CheckAssets();
    }

    public override bool CheckSatisfyConditionYet() {
        return CheckAssets();
    }

    private bool CheckAssets() {        
        if (UserInfo.Instance.enhanceRuneData.GetTotalNum() > 0) {
            return false;
        }

        return true;
    }
}
