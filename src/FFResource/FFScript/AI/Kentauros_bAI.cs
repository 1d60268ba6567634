/*
 * Centaur that moves toward weak enemies when nothing is in reach. When a target is in reach it
 * attacks the highest-HP enemy, favouring hits, then more targets, then staying put.
 */
using UnityEngine;

/// <summary>
/// 칼을 쓰는 켄타우로스...
/// </summary>
public class Kentauros_bAI : BaseAI
{
    /// <summary>
    /// 행동 정책을 결정하는 곳..
    /// </summary>
    public override void DicideAction ( Tile bestSkillTile )
    {
        // No Rest case here, so low HP never makes this unit rest.
        if( bestSkillTile == null )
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
        // Aggro targets the highest-HP enemy, unlike the base's lowest-HP choice.
        AIManager.Instance.CheckStart( usableSkillInfo, AIAgroIndex.HighHP, true );

        switch( m_actionIndex )
        {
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
