using UnityEngine;

/// <summary>
/// 마법사 AI. 범위 마법은 많이 맞히는 곳, 단일 마법은 약한 적을 노리고 위험한 타일은 피한다.
/// </summary>
public class MagicianAI : BaseAI
{
    public override void ProcessThinking()
    {
        SkillInfo usableSkillInfo = GetSkillInfo();
        if( usableSkillInfo == null )
        {
            m_checkScoreComplete = true;
            return;
        }

        AIAgroIndex agroIndex = AIAgroIndex.LowHP;
        if( usableSkillInfo.GetSkillLevelData()._radiusSize.GetLongestSize() != 0 )
            agroIndex = AIAgroIndex.ManyTarget;

        m_range = m_owner.unitStatus.GetRangeSize( usableSkillInfo.GetSlotIndex() );
        AIManager.Instance.CheckStart( usableSkillInfo, agroIndex, true );

        switch( m_actionIndex )
        {
            case AIActionCheckIndex.Rest:
                AIManager.Instance.AddTileCheck( AITileCheckIndex.StayCurrTile, 3 );
                AIManager.Instance.AddTileCheck( AITileCheckIndex.DangerousTile, -5 );
                break;
            case AIActionCheckIndex.Move:
                AIManager.Instance.AddTileCheck( AITileCheckIndex.DangerousTile, -3 );
                AIManager.Instance.AddTileCheck( AITileCheckIndex.LowHpEnemyNearTile, 10 );
                break;
            case AIActionCheckIndex.Battle:
                AIManager.Instance.AddTileCheck( AITileCheckIndex.DangerousTile, -10 );
                AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestAttackSkillTile, 20 );
                AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestMoveTileNumTarget, 10 );
                break;
        }

        AIManager.Instance.CheckEnd();
    }
}
