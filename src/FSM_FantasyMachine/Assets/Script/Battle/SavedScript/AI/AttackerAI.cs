using UnityEngine;

public class AttackerAI : BaseAI
{
	public AttackerAI()
	{
	}

	public override void DicideAction(Tile bestSkillTile)
	{
		if (m_owner.unitStatus._currHpPercent < 0.2f)
			m_actionIndex = AIActionCheckIndex.Rest;
		else if (bestSkillTile == null)
			m_actionIndex = AIActionCheckIndex.Move;
		else
			m_actionIndex = AIActionCheckIndex.Battle;
	}

	public override void ProcessThinking()
	{
		SkillInfo skillInfo = GetSkillInfo();
		if (skillInfo == null)
		{
			m_checkScoreComplete = true;
			return;
		}

		this.m_range = m_owner.unitStatus.GetRangeSize(skillInfo.GetSlotIndex());
		AIManager.Instance.CheckStart(skillInfo, AIAgroIndex.LowHP);

		switch (m_actionIndex)
		{
			case AIActionCheckIndex.Rest:
				AIManager.Instance.AddTileCheck(AITileCheckIndex.StayCurrTile, 3);
				AIManager.Instance.AddTileCheck(AITileCheckIndex.DangerousTile, -5);
				break;
			case AIActionCheckIndex.Move:
				AIManager.Instance.AddTileCheck(AITileCheckIndex.DangerousTile, -1);
				AIManager.Instance.AddTileCheck(AITileCheckIndex.LowHpEnemyNearTile, 10);
			break;
			case AIActionCheckIndex.Battle:
				AIManager.Instance.AddTileCheck(AITileCheckIndex.DangerousTile, -10);
				AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestAttackSkillTile, 20);
				AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestMoveTileNumTarget, 10);
				break;
		}

		AIManager.Instance.CheckEnd();
	}
}
