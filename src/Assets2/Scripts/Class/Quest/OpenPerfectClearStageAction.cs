/*
 * Asks the stage data for a stage that can currently be perfect-cleared, opens the stage info
 * panel for its script, and completes at once without waiting for the panel.
 */
using UnityEngine;

public class OpenPerfectClearStageAction : QuestAction
{
    public OpenPerfectClearStageAction()
    {
    }

    public override void StartAction()
    {
        // 현재 퍼펙트 클리어 가능한 스테이지를 검색 한다. 
        int stageIndex = UserInfo.Instance.stageData.GetPerfectClearStage();
        StageScript stageScript = ScriptManager.Instance.GetStageScript(stageIndex);
        TownScene.Instance.m_stageInfoPanel.OpenPanel(stageScript);
        CompleteAction();
    }
}
