using UnityEngine;

/// <summary>
/// 웨어베어 AI. 쉬지 않고 가까운 적에게 달려들고, 체력이 반 아래면 여럿을 휩쓴다.
/// </summary>
public class WereBearAI : BaseAI
{
    public override void DicideAction( Tile bestSkillTile )
    {
        if( bestSkillTile == null )
            m_actionIndex = AIActionCheckIndex.Move;
        else
            m_actionIndex = AIActionCheckIndex.Battle;
    }

    public override void ProcessThinking()
    {
        SkillInfo usableSkillInfo = GetSkillInfo();
        if( usableSkillInfo == null )
        {
            m_checkScoreComplete = true;
            return;
        }

        AIAgroIndex agroIndex = AIAgroIndex.LowHP;
        if( m_owner.unitStatus._currHpPercent < 0.5f )
            agroIndex = AIAgroIndex.ManyTarget;

        m_range = m_owner.unitStatus.GetRangeSize( usableSkillInfo.GetSlotIndex() );
        AIManager.Instance.CheckStart( usableSkillInfo, agroIndex, true );

        if( m_actionIndex == AIActionCheckIndex.Move )
        {
            AIManager.Instance.AddTileCheck( AITileCheckIndex.EnemyNearTile, 10 );
        }
        else
        {
            AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestAttackSkillTile, 20 );
            AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestMoveTileNumTarget, 10 );
        }

        AIManager.Instance.CheckEnd();
    }
}
