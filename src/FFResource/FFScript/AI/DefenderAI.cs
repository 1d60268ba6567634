/*
 * Sturdy melee unit. Below 20% HP it rests, scoring its current tile and avoiding dangerous tiles.
 * With no skill tile it moves toward weak enemies. Otherwise it attacks, scoring a hit most,
 * reaching more targets next and staying in place least.
 */
using UnityEngine;

/// <summary>
/// 두꺼운 유닛으로 유니크 한 행동을 하는 유닛.
/// </summary>
public class DefenderAI : BaseAI
{
    /// <summary>
    /// 행동 정책을 결정하는 곳..
    /// </summary>
    public override void DicideAction ( Tile bestSkillTile )
    {
        // Same rule as the base: under 20% HP gives Rest; for example 0.1 gives Rest even with a
        // target in reach.
        if( m_owner.unitStatus._currHpPercent < 0.2f )
            m_actionIndex = AIActionCheckIndex.Rest;
        else if( bestSkillTile == null )
            m_actionIndex = AIActionCheckIndex.Move;
        else
            m_actionIndex = AIActionCheckIndex.Battle;
    }

    public override void ProcessThinking ()
    {
        SkillInfo usableSkillInfo = GetSkillInfo();
        
        // 이제는 스킬을 하나씩 체크해서 판단하자.
        if( usableSkillInfo == null )
        {
            m_checkScoreComplete = true;
            return;   
        }

        m_range = m_owner.unitStatus.GetRangeSize( usableSkillInfo.GetSlotIndex() );
        AIManager.Instance.CheckStart( usableSkillInfo, AIAgroIndex.LowHP, true );

        // The checks depend on the policy DicideAction set earlier; every branch ends in CheckEnd.
        switch( m_actionIndex )
        {
            case AIActionCheckIndex.Rest:
                AIManager.Instance.AddTileCheck( AITileCheckIndex.StayCurrTile, 3 );
                // A negative weight lowers the score of dangerous tiles, so resting stays away
                // from them.
                AIManager.Instance.AddTileCheck( AITileCheckIndex.DangerousTile, -5 );
                break;
            case AIActionCheckIndex.Move:
                AIManager.Instance.AddTileCheck( AITileCheckIndex.LowHpEnemyNearTile, 5 );
                break;
            case AIActionCheckIndex.Battle:
                AIManager.Instance.AddTileCheck( AITileCheckIndex.StayCurrTile, 5 );
                AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestAttackSkillTile, 20 );
                AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestMoveTileNumTarget, 10 );
                break;
        }        
        
        AIManager.Instance.CheckEnd();
    }
    
    
}
