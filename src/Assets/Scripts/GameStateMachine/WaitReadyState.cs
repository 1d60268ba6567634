/*
 * Drives GenManager each frame. Once spawning is idle it counts down two seconds, then switches to
 * Disposition; the countdown pauses while spawning.
 */
using UnityEngine;

public class WaitReadyState : GameStateMachine
{
	float m_elapsedTime = 2.0f;

	public override void Enter()
	{
	}

	public override void Exit()
	{
	}

	public override void UpdateFrame()
	{
		GenManager.Instance.UpdateFrame();

		if (!GenManager.Instance.IsActiveGenManager())
		{		
			m_elapsedTime -= Time.deltaTime;

			if (m_elapsedTime >= 0.0f)
			{
				return;
			}

			BattleScene.Instance.SetState(GameState.Disposition);
		}
	}
}
