/*
 * End condition met when BattleScene's total turn count reaches a configured turn. It is checked
 * only on EndTurn messages and stays true once set.
 */
using UnityEngine;

public class ReachTotalTurn : GameEndCondition
{
    public int m_turn;

    public override void Init(params object[] paramList)
    {
        // paramList[0] must be a string holding an integer, such as "10"; any other type or text
        // throws.
        m_turn = int.Parse((string)paramList[0]);
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        if (m_satisfyCondition)
        {
            return;
        }

        if (msg != ActionEventMessage.EndTurn)
        {
            return;
        }

        // With m_turn 10, an EndTurn at total turn 9 returns here, while one at 10 or later meets
        // the condition.
        if (BattleScene.Instance.totalTurn < m_turn)
        {
            return;
        }

        m_satisfyCondition = true;
    }

    public override string GetExplain ()
	{
		string explain = ScriptManager.Instance.GetText("ReachTotalTurn", false);
		return string.Format(explain, m_turn, BattleScene.Instance.totalTurn);
	}
}
