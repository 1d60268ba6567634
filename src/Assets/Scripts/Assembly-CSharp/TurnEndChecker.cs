using UnityEngine;

// 턴 유닛과 모든 유닛의 행동이 끝나면 턴을 넘긴다.
public class TurnEndChecker
{
	const float END_TURN_TIME = 0.3f;

	bool m_endTurn;
	bool m_cheat;
	float m_elapsedTime;

	public void Init()
	{
		m_endTurn = false;
		m_cheat = false;
		m_elapsedTime = 0f;
	}

	// 치트(모두 죽이기)는 행동이 끝나기를 기다리지 않는다.
	public void ClickCheat()
	{
		m_cheat = true;
	}

	public void Process()
	{
		BattleScene battleScene = BattleScene.Instance;
		Unit turnUnit = battleScene.turnUnit;
		if (turnUnit == null || m_endTurn)
		{
			return;
		}

		// 아무 행동 안하는 유닛
		if (turnUnit.IsDummy() && turnUnit.IsCurrState(UnitState.IDLE))
		{
			turnUnit.SetState(UnitState.ACTION_END);
		}

		if (!m_cheat && (!ObjectManager.Instance.CheckAllUnitActionEnd() || SkillManager.Instance.IsPlaying()))
		{
			m_elapsedTime = 0f;
			return;
		}

		m_elapsedTime += Time.deltaTime;
		if (m_elapsedTime < END_TURN_TIME)
		{
			return;
		}

		m_endTurn = true;
		battleScene.EndTurn();
	}
}
