using UnityEngine;

/// <summary>
/// 웨이포인트를 순찰하는 시야 AI.
/// </summary>
public class PatrolSightAI : SightAI
{
    bool m_patrol;

    public override void StartTurn()
    {
        base.StartTurn();
        m_patrol = false;
    }

    public override void ProcessThinking()
    {
        base.ProcessThinking();
        if( m_readyAI || m_checkScoreComplete || m_patrol )
            return;

        m_patrol = true;
        if( m_nextWayPoint == null )
            m_nextWayPoint = TileManager.Instance.FindNearWayPoint( m_owner.GetCurrTile() );
        if( m_nextWayPoint != null && m_nextWayPoint._Tile == m_owner.GetCurrTile() )
            m_nextWayPoint = TileManager.Instance.FindNextWayPoint( m_nextWayPoint );
        if( m_nextWayPoint == null )
            return;

        m_range = m_owner.unitStatus.GetRangeSize( SkillSlotIndex.Attack );
        AIManager.Instance.CheckStart( m_owner.unitStatus.GetSkillInfoBySlotIndex( SkillSlotIndex.Attack ), AIAgroIndex.LowHP, false );
        AIManager.Instance.AddTileCheck( AITileCheckIndex.TargetWayPoint, 10 );
        AIManager.Instance.CheckEnd();
    }

    public override bool IsPatrolAI()
    {
        return true;
    }
}
