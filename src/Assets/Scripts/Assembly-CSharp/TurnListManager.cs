using UnityEngine;
using System.Collections.Generic;

// 턴 순서. 유닛마다 남은 턴 수치(_currTurnSpeed)가 가장 작은 유닛이 다음 턴을 받고,
// 그만큼 모두의 수치가 줄며, 턴을 받은 유닛은 자기 TurnSpeed 로 다시 채운다.
public class TurnListManager : FFMonoBehaviour
{
	public UIGrid m_grid;

	List<TurnListInfo> m_turnList = new List<TurnListInfo>();
	bool m_checkNextTurn;
	int m_totalFrame;

	// 지금까지 진행된 턴 수
	public int totalFrame { get { return m_totalFrame; } }

	public void AddUnit(Unit unit)
	{
		TurnListInfo info = new TurnListInfo();
		info._unit = unit;

		GameObject buttonObject = ResourceManager.Instance.ClonePrefab("TurnListButton");
		Util.AddGridChild(buttonObject, m_grid);
		info._button = buttonObject.GetComponent<TurnListButton>();
		info._button.SetUnit(unit);

		unit.unitStatus._currTurnSpeed = GetTurnSpeed(unit);
		m_turnList.Add(info);
		RefreshList();
	}

	public void RemoveUnit(Unit unit)
	{
		for (int i = 0; i < m_turnList.Count; i++)
		{
			if (m_turnList[i]._unit != unit)
			{
				continue;
			}

			Destroy(m_turnList[i]._button.gameObject);
			m_turnList.RemoveAt(i);
			break;
		}
		RefreshList();
	}

	public void CheckNextTurn()
	{
		m_checkNextTurn = true;
	}

	public void UpdateFrame()
	{
		if (!m_checkNextTurn || BattleScene.Instance.turnUnit != null)
		{
			return;
		}

		TurnListInfo nextInfo = null;
		for (int i = 0; i < m_turnList.Count; i++)
		{
			if (!IsAlive(m_turnList[i]))
			{
				continue;
			}

			if (nextInfo == null || m_turnList[i]._unit.unitStatus._currTurnSpeed < nextInfo._unit.unitStatus._currTurnSpeed)
			{
				nextInfo = m_turnList[i];
			}
		}

		if (nextInfo == null)
		{
			return;
		}

		m_checkNextTurn = false;

		float elapsed = nextInfo._unit.unitStatus._currTurnSpeed;
		for (int i = 0; i < m_turnList.Count; i++)
		{
			if (IsAlive(m_turnList[i]))
			{
				m_turnList[i]._unit.unitStatus._currTurnSpeed -= elapsed;
			}
		}
		nextInfo._unit.unitStatus._currTurnSpeed = GetTurnSpeed(nextInfo._unit);

		m_totalFrame++;
		BattleScene.Instance.m_gameInfoPanel.SetTotalTurn(m_totalFrame);
		RefreshList();

		BattleScene.Instance.StartTurn(nextInfo._unit);
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (msg != ActionEventMessage.DeadEnd)
		{
			return;
		}

		int id = (int)paramList[0];
		for (int i = 0; i < m_turnList.Count; i++)
		{
			if (m_turnList[i]._unit.id != id)
			{
				continue;
			}

			m_turnList[i].dead = true;
			Destroy(m_turnList[i]._button.gameObject);
			m_turnList.RemoveAt(i);
			break;
		}
		RefreshList();
	}

	bool IsAlive(TurnListInfo info)
	{
		return info._unit.unitStatus != null && !info._unit.IsCurrState(UnitState.DEAD);
	}

	float GetSortValue(TurnListInfo info)
	{
		return IsAlive(info) ? info._unit.unitStatus._currTurnSpeed : float.MaxValue;
	}

	float GetTurnSpeed(Unit unit)
	{
		return Mathf.Max(1f, unit.unitStatus.GetStatusValue(StatusIndex.TurnSpeed));
	}

	// 턴이 빠른 순서로 버튼 정렬
	void RefreshList()
	{
		m_turnList.Sort((a, b) => GetSortValue(a).CompareTo(GetSortValue(b)));
		for (int i = 0; i < m_turnList.Count; i++)
		{
			m_turnList[i]._button.gameObject.name = string.Format("{0:D3}", i);
			if (IsAlive(m_turnList[i]))
			{
				m_turnList[i]._button.Refresh();
			}
		}
		m_grid.repositionNow = true;
	}
}
