/*
 * End condition that latches true once an AllEnemyTeamDead message arrives. GetExplain fills the
 * localized AllKill text with the enemy-team count from GetNumEvemyTeam.
 */
using UnityEngine;

public class AllKill : GameEndCondition
{	
	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		if (m_satisfyCondition)
		{
			return;
		}

		if (msg != ActionEventMessage.AllEnemyTeamDead)
		{
			return;
		}

		m_satisfyCondition = true;
	}

	public override string GetExplain ()
	{
		string explain = ScriptManager.Instance.GetText("AllKill", false);
		return string.Format(explain, ObjectManager.Instance.GetNumEvemyTeam());
	}
}
