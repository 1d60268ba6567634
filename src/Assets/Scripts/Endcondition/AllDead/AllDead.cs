/*
 * End condition that latches true once an AllPlayerTeamDead message arrives. GetExplain fills the
 * localized AllDead text with the current player-team count.
 */
using UnityEngine;

public class AllDead : GameEndCondition
{
	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		if (m_satisfyCondition)
		{
			return;
		}

		if (msg != ActionEventMessage.AllPlayerTeamDead)
		{
			return;
		}

		m_satisfyCondition = true;
	}

	public override string GetExplain ()
	{
		string explain = ScriptManager.Instance.GetText("AllDead", false);
		return string.Format(explain, ObjectManager.Instance.GetNumPlayerTeam());		
	}
}
