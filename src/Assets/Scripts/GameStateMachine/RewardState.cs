/*
 * Opens the reward panel on entry. Once the panel has appeared and hidden again, it clones the
 * Loading prefab and points it at TownScene, only once.
 */
using UnityEngine;

public class RewardState : GameStateMachine
{
    public RewardMessageBox m_reward;
    bool m_complete;

    public override void Enter()
    {
        // 보상 메시지 박스.
        m_reward = BattleScene.Instance.m_rewardPanel;
        m_reward.OpenPanel();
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

        // A disabled panel component skips the wait for its appear effect, but the hide effect is
        // still awaited.
        if (!m_reward.IsCompleteAppearEffect() && m_reward.enabled)
        {
            return;
        }

        if (!m_reward.IsCompleteHideEffect())
        {
            return;
        }

        m_complete = true;

        ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
        Loading.Instance.loadingScene = "TownScene";
    }
}
