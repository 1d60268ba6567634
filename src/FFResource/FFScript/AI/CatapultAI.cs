/*
 * Siege unit that never rests. If the path finder already lists tiles the skill can reach, it
 * scores staying put and attacking with no movement. Otherwise it uses its full move with no range
 * and scores only moving toward enemies.
 */
using UnityEngine;

/// <summary>
/// 투석기 AI
/// </summary>
public class CatapultAI : BaseAI
{
    /// <summary>
    /// 행동 정책을 결정하는 곳..
    /// </summary>
    public override void DicideAction ( Tile bestSkillTile )
    {
        // No HP check, so this unit is never set to Rest.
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

        // Scoring starts with no movement, so only attacks from the current tile are considered
        // first.
        m_move = 0;
        
        m_range = m_owner.unitStatus.GetRangeSize( usableSkillInfo.GetSlotIndex() );
        AIManager.Instance.CheckStart( usableSkillInfo, AIAgroIndex.LowHP, true );

        // A non-empty list of enabled skill tiles means an attack is possible without moving.
        if( TileManager.Instance.pathFinding.GetEnableSkillTileList().Count != 0 )
        {
            AIManager.Instance.AddTileCheck( AITileCheckIndex.StayCurrTile, 10 );            
            // Attack tile weight 30 against stay weight 10, so the hit decides most of the score.
            AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestAttackSkillTile, 30 );
        }
        else
        {
            // Nothing is in reach: movement is restored, range cleared and the check restarted to
            // score only closeness to enemies.
            m_move = m_owner.unitStatus.GetMoveSize();
            m_range.Reset();            
            AIManager.Instance.CheckStart( usableSkillInfo, AIAgroIndex.LowHP, true );
            AIManager.Instance.AddTileCheck( AITileCheckIndex.EnemyNearTile, 5 );            
        }
        
        AIManager.Instance.CheckEnd();
    }
    
    
}
