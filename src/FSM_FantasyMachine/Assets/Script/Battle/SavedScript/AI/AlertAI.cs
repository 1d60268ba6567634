using System.Collections.Generic;

using UnityEngine;

public class AlertAI : BaseAI 
{
	protected List<Tile> m_alertTileList = new List<Tile>();
	protected GameObject m_alertEffect;
	protected int m_alertRange;
	int m_maxAlertRange;

	protected bool m_changeRange = true;
	bool m_rangeUp;
	bool m_damage;

	public AlertAI()
	{
	}

	public override void SetOwner(Unit owner)
	{
		m_owner = owner;
		m_move = 0;
		m_maxAlertRange = 6;

		m_alertRange = ChanceManager.Instance.GetAlertRange(m_maxAlertRange);

		m_alertEffect = m_owner.PlayEffect("BorderAlert");
	}

	public override void EndTurn()
	{
		base.EndTurn();
		if (!m_changeRange)
			return;

		if (m_rangeUp)
		{
			m_alertRange++;
			if (m_alertRange >= m_maxAlertRange)
				m_rangeUp = false;
		}
		else
		{
			m_alertRange--;
			if (m_alertRange <= m_maxAlertRange / 3)
				m_rangeUp = true;
		}
	}

	public override void ProcessThinking()
	{
		SkillInfo skillInfo = GetSkillInfo();
		if (skillInfo == null)
		{
			m_checkScoreComplete = true;
			return;
		}

		TileManager.Instance.pathFinding.CollectTileListByRange(m_alertTileList, m_owner.GetCurrTile(), null, m_alertRange);
		for(int i = 0; i < m_alertTileList.Count; ++i)
		{
			if (m_alertTileList[i].GetUseUnit() == null)
				continue;

			if (m_owner.IsSameTeam(m_alertTileList[i].GetUseUnit()))
				continue;

			object[] parameters = new object[1];
			parameters[0] = m_owner.id;
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.AlertStart, parameters);

		}
		m_alertTileList.Clear();
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if(msg == ActionEventMessage.AlertStart)
		{
			m_readyAI = true;
			GameObject.Destroy(m_alertEffect);

			m_owner.ResetAI();

			if(paramList != null && paramList.Length != 0)
			{
				int id = (int)paramList[0];
				if(id == m_owner.id)
				{
					m_owner.GetAi().StartTurn();
				}
			}
		}
		else if(msg == ActionEventMessage.EndTurn)
		{
			if (m_damage)
			{
				if (m_owner.IsCurrState(UnitState.DEAD))
					return;

				object[] parameters = new object[1];
				parameters[0] = 0;
				FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.AlertStart, parameters);
			}
		}

	}

	public override bool IsAlertAI()
	{
		return true;
	}


	public int GetAlertRange()
	{
		return m_alertRange;
	}

	public override void SetDamage(int damage, Unit attacker)
	{
		m_damage = true;
	}
}
