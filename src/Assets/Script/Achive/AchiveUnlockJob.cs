/*
 * Counts enabled player types from Defender up to, but not including, SoulStone, rechecking on
 * each UnlockJob message.
 */
using UnityEngine;

public class AchiveUnlockJob : AchiveBase {

	public override string GetAchivementId(){
		return m_unlockJobId;	
	}

	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		if (msg != ActionEventMessage.UnlockJob) {
			return;	
		}
		CheckSatisfy ();
	}

	public override void CheckSatisfy ()
	{
		// Starting at -1 leaves the count one below the enabled types: with three enabled, currNum
		// ends at 2.
		currNum = -1;
		for (UnitType type = UnitType.Defender; type < UnitType.SoulStone; type++) {
			if (!UserInfo.Instance.playerData.LoadEnablePlayerType (type)) {
				continue;			
			}
			currNum ++;
		}
		if (currNum >= targetNum) {
			m_satisfyCondition = true;	
		}
	}
}
