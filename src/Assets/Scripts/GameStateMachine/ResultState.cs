/*
 * Plays the win or lose sound on entry. After one second, and once no quest processing is pending,
 * it opens the background and the result panel. It moves to Reward only after the panel reports
 * its appear effect and then its hide effect as complete; m_complete stops that switch from
 * happening twice.
 */
using UnityEngine;

public class ResultState : GameStateMachine
{
    bool m_firstSetting;
    bool m_complete;
    float m_currTime = 3.0f;

    public override void Enter()
    {
        m_firstSetting = false;
		m_currTime = 1.0f;

		SoundManager.Instance.StopBattleBgm();
		BattleSpeedManager.Instance.EndBattle();

		// stageData.lose picks the sound: true plays Lose, false plays Win.
		if (UserInfo.Instance.stageData.lose)
		{
			SoundManager.Instance.PlayActionSound("Lose");
		}
		else
		{
			SoundManager.Instance.PlayActionSound("Win");
		}
    }

    public override void Exit()
    {
    }

    public override void UpdateFrame()
    {
        m_currTime -= Time.deltaTime;

        if (m_currTime >= 0.0f)
        {
            return;
        }

        // m_firstSetting opens the panel only once. Until then, a pending quest holds back both
        // the panel and the switch to Reward.
        if (!m_firstSetting)
        {
            if (BattleScene.Instance.IsProcessWaitByQuest())
            {
                return;
            }

            BattleScene.Instance.m_background.gameObject.SetActive(true);
            BattleScene.Instance.m_resultPanel.OpenPanel(); // 전투 결과창.
            m_firstSetting = true;
        }

        if (m_complete)
        {
            return;
        }

        if (!BattleScene.Instance.m_resultPanel.IsCompleteAppearEffect())
        {
            return;
        }

        if (!BattleScene.Instance.m_resultPanel.IsCompleteHideEffect())
        {
            return;
        }

        m_complete = true;

        BattleScene.Instance.SetState(GameState.Reward);
    }
}
