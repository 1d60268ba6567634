/*
 * Placement step before play. If the flow manager reports no battle party, Enter skips placement
 * and moves straight on. Otherwise it opens the disposition panel and centers the camera on player
 * spawn 0, and UpdateFrame moves on once that panel has finished hiding.
 */
using UnityEngine;

public class DispositionState : GameStateMachine
{
	public override void Enter()
	{
		CameraController.Instance.SetActive(true);

		if (!BattleScene.Instance.m_battleFlowManager.battleParty)
		{
			// Auto battles go straight to play; other battles first show the end condition.
			if (BattleScene.Instance.IsAutoBattle())
			{
				BattleScene.Instance.SetState(GameState.Play);
			}
			else
			{
				BattleScene.Instance.SetState(GameState.ShowEndCondition);
			}
		}
		else
		{
			BattleScene.Instance.m_dispositionPanel.OpenPanel();
			BattleCamera.Instance.SelectPos(TileManager.Instance.GetPlayerGen(0).pos);
		}
	}

	public override void Exit()
	{	
	}

	public override void UpdateFrame()
	{
		if (BattleScene.Instance.m_dispositionPanel.IsCompleteHideEffect())
		{
			if (BattleScene.Instance.IsAutoBattle())
			{
				BattleScene.Instance.SetState(GameState.Play);
			}
			else
			{
				BattleScene.Instance.SetState(GameState.ShowEndCondition);
			}
		}
	}
}
