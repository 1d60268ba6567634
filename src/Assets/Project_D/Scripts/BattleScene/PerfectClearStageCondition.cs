/// <summary>
/// Latches true once the stage data's GetPerfectClearStage returns anything but zero. It checks at
/// Init and again on each CompleteStage message until the condition is satisfied.
/// </summary>
public class PerfectClearStageCondition : ActiveCondition {
    public PerfectClearStageCondition() { }
    public override void Init() { CheckCompleteStage(); }
    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList) {
        if (m_satisfyCondition) {
            return;
        }

        if (msg != ActionEventMessage.CompleteStage) {
            return;
        }

        CheckCompleteStage();
    }

    private void CheckCompleteStage() {
        if (UserInfo.Instance.stageData.GetPerfectClearStage() == 0) {
            return;
        }

        m_satisfyCondition = true;
    }
}
