/*
 * End condition met once the count of units with a configured unit index drops to 0, checked on
 * each DeadEnd message. Init looks up the unit script named by paramList[0].
 */
using UnityEngine;

public class UnitKill : GameEndCondition
{
	string m_unitName;
	int m_unitIndex;

	public override void Init (params object[] paramList)
	{
		UnitScript script = ScriptManager.Instance.GetUnitScriptByUnitIndexName((string)paramList[0]);
		
		m_unitIndex = script._unitIndex;
		m_unitName = script._unitName;		
	}

	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		if (m_satisfyCondition)
		{
			return;
		}

		if (msg != ActionEventMessage.DeadEnd)
		{
			return;
		}

		// Any unit of this index still counted by ObjectManager keeps the condition unmet.
		if (ObjectManager.Instance.GetNumUnit(m_unitIndex) != 0)
		{
			return;
		}

		m_satisfyCondition = true;
	}

	public override string GetExplain ()
	{
		// GetExplain shows the unit's name with the live count of remaining units.
		int numUnit = ObjectManager.Instance.GetNumUnit(m_unitIndex);
		string explain = ScriptManager.Instance.GetText("UnitKill", false);
		
		return string.Format(explain, m_unitName, numUnit);		
	}
}
