/*
 * Counts removed quests whose script type is MainStory, recounting after each completed quest, and
 * marks the achievement satisfied when that count reaches the tier target.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchiveStoryClear : AchiveBase {

	public override string GetAchivementId(){
		return m_clearStoryId;	
	}
	public override void CheckSatisfy ()
	{
		currNum = 0;
		// Only quests in the removed list count; quests of any other type in it are skipped.
		List<int> questList = UserInfo.Instance.questData.GetRemoveQuestList ();
		for (int i = 0; i < questList.Count; i++) {
			QuestScript script = ScriptManager.Instance.GetQuestScript(questList[i]);
			if(script._type != QuestType.MainStory){
				continue;
			}
			currNum ++;
		}
		if (currNum >= targetNum) {
			m_satisfyCondition = true;	
		}
	}

	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		if (msg != ActionEventMessage.CompleteQuest) {
			return;
		}
		CheckSatisfy ();
	}

	public override bool IsSatisfyCondition ()
	{
		return m_satisfyCondition;
	}
}
