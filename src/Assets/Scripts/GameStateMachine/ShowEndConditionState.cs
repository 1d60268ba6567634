/*
 * Shows the end-condition panel on entry and switches to Play once the panel's hide effect has
 * completed.
 */
using UnityEngine;

public class ShowEndConditionState : GameStateMachine
{
	public override void Enter()
	{
        BattleScene.Instance.m_endConditionPanel.OpenPanel(false);
	}

	public override void Exit()
	{
	}

	public override void UpdateFrame()
	{
		if (BattleScene.Instance.m_endConditionPanel.IsCompleteHideEffect())
		{
			BattleScene.Instance.SetState(GameState.Play);
		}
	}
}
