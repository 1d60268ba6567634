/*
 * Reads the saved meet counter whenever a MeetMasu message arrives and marks the achievement
 * satisfied once it reaches the tier target.
 */
using UnityEngine;

public class AchiveMeetMasu : AchiveBase {

	public override string GetAchivementId(){
		return m_meetMasuId;	
	}

	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		if (msg != ActionEventMessage.MeetMasu) {
			return;	
		}
		CheckSatisfy ();
	}

	public override void CheckSatisfy ()
	{
		currNum = UserInfo.Instance.achivementData.LoadMeetMasu ();
		if (currNum >= targetNum) {
			m_satisfyCondition = true;	
		}
	}
}
