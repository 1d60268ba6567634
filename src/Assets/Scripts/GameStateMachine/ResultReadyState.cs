/*
 * Waits before showing results. Each frame it drives GenManager, and once spawning is idle it runs
 * the battle flow and counts down one second. It then waits for any quest processing before
 * switching to Result.
 */
using UnityEngine;

public class ResultReadyState : GameStateMachine
{
    bool m_complete;
    float m_currTime = 1.0f;

    public override void Enter()
    {
        m_currTime = 1.0f;
    }

    public override void Exit()
    {
    }

    public override void UpdateFrame()
    {
        if (m_complete)
        {
            return;
        }

        GenManager.Instance.UpdateFrame();
        if (GenManager.Instance.IsActiveGenManager()) // 몹을 생성시키는 중.
        {
            return;
        }

        BattleScene.Instance.m_battleFlowManager.UpdateFrame();

        // The countdown pauses while GenManager is spawning, because that branch returns earlier.
        m_currTime -= Time.deltaTime;

		if (m_currTime >= 0.0f)
		{
			return;
		}

        if (BattleScene.Instance.IsProcessWaitByQuest()) // 퀘스트진행중인 캐릭터가 있으면.
        {
            return;
        }

        m_complete = true;
        BattleScene.Instance.SetState(GameState.Result);
    }
}
