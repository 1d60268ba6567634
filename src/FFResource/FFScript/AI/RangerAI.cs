using UnityEngine;

/// <summary>
/// 궁수 AI. 약한 적을 노리되 대상의 사정거리 밖에서 쏜다.
/// </summary>
public class RangerAI : BaseAI
{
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
                AIManager.Instance.AddTileCheck( AITileCheckIndex.StayCurrTile, 3 );
                AIManager.Instance.AddTileCheck( AITileCheckIndex.DangerousTile, -5 );
                break;
            case AIActionCheckIndex.Move:
                AIManager.Instance.AddTileCheck( AITileCheckIndex.DangerousTile, -5 );
                AIManager.Instance.AddTileCheck( AITileCheckIndex.LowHpEnemyNearTile, 10 );
                break;
            case AIActionCheckIndex.Battle:
                AIManager.Instance.AddTileCheck( AITileCheckIndex.DangerousTile, -10 );
                AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestAttackSkillTile, 30 );
                break;
        }

        AIManager.Instance.CheckEnd();
    }
}
