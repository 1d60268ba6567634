/*
 * Counts its own turns and always picks Battle. On every third turn it scores only the Select2
 * skill, weighted toward staying on the current tile. On the other turns it scores only Select1
 * against the lowest-HP target.
 */
using UnityEngine;

/// <summary>
/// 해골 드레이크 AI
/// </summary>
public class BoneDrakeAI : BaseAI
{
    /// <summary>
    /// 턴수
    /// </summary>
    private int m_turn = 0;
        
    public override void StartTurn()
    {
        // m_turn goes up even when the base returns early without starting the AI.
        base.StartTurn();

        // 시작시 턴수 증가..
        m_turn++;
    }

    /// <summary>
    /// 행동 정책을 결정하는 곳..
    /// </summary>
    public override void DicideAction ( Tile bestSkillTile )
    {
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

        // 턴에 따라서 다른 스킬을 판단한다.
        if( m_turn % 3 == 0 )
        {
            // For example, turns 3 and 6 give 3 % 3 == 0 and use Select2, while turns 1, 2 and 4
            // use Select1. Any other skill returns with no checks queued, and the next step moves
            // on to the next slot.
            if( usableSkillInfo.GetSlotIndex() != SkillSlotIndex.Select2 )
                return;
            
            m_range = m_owner.unitStatus.GetRangeSize( usableSkillInfo.GetSlotIndex() );
            AIManager.Instance.CheckStart( usableSkillInfo, AIAgroIndex.CurrTile, true );
            // Weight 20 on the current tile makes the Select2 turn favour staying in place.
            AIManager.Instance.AddTileCheck( AITileCheckIndex.StayCurrTile, 20 );            
        }
        else
        {
            if( usableSkillInfo.GetSlotIndex() != SkillSlotIndex.Select1 )
                return;
            
            m_range = m_owner.unitStatus.GetRangeSize( usableSkillInfo.GetSlotIndex() );
            AIManager.Instance.CheckStart( usableSkillInfo, AIAgroIndex.LowHP, true );
            AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestAttackSkillTile, 20 );
            // Lower weight than the attack-tile check, so tiles reaching more targets only add to
            // the score.
            AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestMoveTileNumTarget, 10 );
        }
        // Reached only after checks were queued; skipped skills return before this.
        AIManager.Instance.CheckEnd();        
    }
    
    
}
