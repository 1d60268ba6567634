/*
 * Queues its spawn info when the battle's total turn reaches the target. It then removes itself or
 * repeats every _nextFrame turns; for example, start 3 and step 2 queue at turns 3, 5 and 7.
 */
using UnityEngine;

// 특정 턴일 떄 몬스터를 소환한다.
public class GenTurn : GenBase
{
	int m_targetTurn;

	public override void Init()
	{
	}

	public override void Release()
	{
	}

	public override void UpdateFrame()
	{
		if (m_targetTurn > BattleScene.Instance.totalTurn)
		{
			return;
		}
		
		GenManager.Instance.AddActiveGen(m_genInfo);

		if (m_genInfo._nextFrame == 0)
		{
			GenManager.Instance.RemoveGenBase(this);
		}
		else
		{
			m_targetTurn += m_genInfo._nextFrame;
            m_genInfo._throphy = false;
		}
	}

	public void SetGenInfo(GenInfo info)
	{
		m_targetTurn = info._startFrame;
		m_genInfo = info;
	}
}
