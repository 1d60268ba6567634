/*
 * Counts team units that are not combination units and have the soul stone flag set, and marks the
 * achievement satisfied once that count reaches the tier target; it recounts after each join
 * action ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchiveJoinStoryTeam : AchiveBase {

	public override string GetAchivementId(){
		return m_joinStoryTeamId;	
	}

	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		if (msg != ActionEventMessage.JoinActionEnd) {
			return;		
		}
		CheckSatisfy ();
	}

	public override void CheckSatisfy ()
	{
		// Recounted from zero on every call, so repeated checks never double count.
		currNum = 0;
		List<int> list = UserInfo.Instance.teamData.LoadUnitList ();
		for (int i = 0; i < list.Count; i++) {
			UnitScript script = ScriptManager.Instance.GetUnitScript (list [i]);
			if (script._combination) {
				continue;
			}
			if (!script._soulStone) {
				continue;
			}
			currNum ++;
		}
		if (currNum >= targetNum) {
			m_satisfyCondition = true;	
		}
	}
}
