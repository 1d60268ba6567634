/*
 * Stationary unit that scores no movement. It attacks from its tile only when the path finder
 * lists tiles the skill can reach. Otherwise it closes the check with no tile checks queued.
 */
using UnityEngine;

/// <summary>
/// 공격력이 높은 유닛으로 유니크 한 행동을 하는 유닛.
/// 공격력수치.
/// </summary>
public class HoldAI : BaseAI
{    
    /// <summary>
    /// 행동 정책을 결정하는 곳..
    /// </summary>
    public override void DicideAction ( Tile bestSkillTile )
    {
        // No target in reach gives Move, but ProcessThinking sets the move size to zero anyway.
        if( bestSkillTile == null )
        {
            m_actionIndex = AIActionCheckIndex.Move;
            return;
        }
        
        m_actionIndex = AIActionCheckIndex.Battle;        
    }

    public override void ProcessThinking()
    {
        SkillInfo usableSkillInfo = GetSkillInfo();
        
        // 이제는 스킬을 하나씩 체크해서 판단하자.
        if( usableSkillInfo == null )
        {
            m_checkScoreComplete = true;
            return;   
        }
        
        // Movement stays at zero for this unit on every thinking step.
        m_move = 0;
        m_range = m_owner.unitStatus.GetRangeSize( usableSkillInfo.GetSlotIndex() );
        AIManager.Instance.CheckStart( usableSkillInfo, AIAgroIndex.LowHP, true );
        
        // With no reachable skill tile no checks are queued, and CheckEnd runs on an empty set.
        if( TileManager.Instance.pathFinding.GetEnableSkillTileList().Count != 0 )
        {
            AIManager.Instance.AddTileCheck( AITileCheckIndex.StayCurrTile, 10 );            
            AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestAttackSkillTile, 30 );
        }

        AIManager.Instance.CheckEnd();
    }
}
