/*
 * Starts the battle on entry and has no per-frame work.
 */
using UnityEngine;

public class PlayState : GameStateMachine
{
	public override void Enter()
	{
		BattleScene.Instance.StartGame();
	}

	public override void Exit()
	{
		
	}

	public override void UpdateFrame()
	{
	}
}
