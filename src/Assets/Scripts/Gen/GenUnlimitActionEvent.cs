using UnityEngine;

// 특정 메세지가 발생했을 때 몹을 생성시킨다.
public class GenUnlimitActionEvent : GenBase
{
	ActionEventMessage m_msg;

	public override void Init()
	{
	}

	public override void Release()
	{
	}

	public void SetGenInfo(GenInfo info, ActionEventMessage msg)
	{
		m_genInfo = info;
		m_msg = msg;
	}
	
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{	// 모든 적이 죽었을 때.
		// AllEnemyTeamDead is not matched as a message. It is tested at each EndTurn against the
		// live enemy count, so it queues a spawn every turn while no enemies remain.
		if (m_msg == ActionEventMessage.AllEnemyTeamDead)
		{
			if (msg != ActionEventMessage.EndTurn)
			{	// 라운드가 끝났을 때 조건을 검사하고 있다.
				return;
			}

			if (ObjectManager.Instance.GetNumEvemyTeam() > 0)
			{
				return;
			}
		}
		else if (msg != m_msg)
		{
			return;
		}

		GenManager.Instance.AddActiveGen(m_genInfo);
	}
}
