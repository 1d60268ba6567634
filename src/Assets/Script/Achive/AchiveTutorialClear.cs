/*
 * Uses the number of completed stages as progress, rechecked after each CompleteStage message, and
 * marks the achievement satisfied once it reaches the tier target.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchiveTutorialClear : AchiveBase {

	public override string GetAchivementId(){
		return m_clearTutorialId;	
	}

	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{

		if (msg != ActionEventMessage.CompleteStage) {
			return;		
		}
		CheckSatisfy ();
	}

	public override void CheckSatisfy ()
	{
		currNum = 0;
		List<int> completeStage = UserInfo.Instance.stageData.LoadCompleteStageList ();
		currNum = completeStage.Count;
		if (currNum >= targetNum) {
			m_satisfyCondition = true;	
		}
	}
}
