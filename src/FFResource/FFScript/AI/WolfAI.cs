using UnityEngine;

/// <summary>
/// 늑대 AI. 무리 가까이에서 약한 적을 노리고, 다치면 무리 쪽으로 물러난다.
/// </summary>
public class WolfAI : BaseAI
{
    public override void DicideAction( Tile bestSkillTile )
    {
        if( m_owner.unitStatus._currHpPercent < 0.3f )
            m_actionIndex = AIActionCheckIndex.Rest;
        else if( bestSkillTile == null )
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

        m_range = m_owner.unitStatus.GetRangeSize( usableSkillInfo.GetSlotIndex() );
        AIManager.Instance.CheckStart( usableSkillInfo, AIAgroIndex.LowHP, true );

        switch( m_actionIndex )
        {
            case AIActionCheckIndex.Rest:
                AIManager.Instance.AddTileCheck( AITileCheckIndex.DangerousTile, -10 );
                AIManager.Instance.AddTileCheck( AITileCheckIndex.FriendlyNearTile, 5 );
                break;
            case AIActionCheckIndex.Move:
                AIManager.Instance.AddTileCheck( AITileCheckIndex.LowHpEnemyNearTile, 10 );
                AIManager.Instance.AddTileCheck( AITileCheckIndex.FriendlyNearTile, 3 );
                break;
            case AIActionCheckIndex.Battle:
                AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestAttackSkillTile, 20 );
                AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestMoveTileNumTarget, 10 );
                break;
        }

        AIManager.Instance.CheckEnd();
    }
}
