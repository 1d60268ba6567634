using UnityEngine;

/// <summary>
/// 공격력이 높은 유닛으로 유니크 한 행동을 하는 유닛.
/// 공격력수치.
/// </summary>
public class DrakeAI : BaseAI
{    
    private int m_turn = 1;
    
    /// <summary>
    /// 행동 정책을 결정하는 곳..
    /// </summary>
    public override void DicideAction ( Tile bestSkillTile )
    {
        // Always battles, whatever the skill tile.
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
        
        // The Attack slot is never scored, so only the other usable skills compete.
        if( usableSkillInfo.GetSlotIndex() == SkillSlotIndex.Attack )
        {
            return;
        }
        
        m_range = m_owner.unitStatus.GetRangeSize( usableSkillInfo.GetSlotIndex() );
        AIManager.Instance.CheckStart( usableSkillInfo, AIAgroIndex.LowHP, true );        
        AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestAttackSkillTile, 20 );
        AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestMoveTileNumTarget, 10 );
        AIManager.Instance.CheckEnd();
    }
    
    public override void CompleteJudge()
    {
        m_turn++;
        
        // With no skill tile kept, the unit falls back to Select2 aimed at its start tile for both
        // move and target, and the counter resets to 1.
        if( m_bestTarget.skillTile == null )
        {
            // AI 안보는 스킬을 공격이 아닌 애네가 컨트롤한다.
            SkillInfo tileCheckSkill = m_owner.unitStatus.GetSkillInfoBySlotIndex( SkillSlotIndex.Select2 );
            // Unlike the base, tiles and trail here are prepared from the current tile rather than
            // the start tile.
            TileManager.Instance.pathFinding.SettingTile( m_owner, m_owner.GetCurrTile(), m_move, m_range, tileCheckSkill ); // 타일을 미리 준비한다.        
            SkillInfo moveSkill = m_owner.unitStatus.GetSkillInfoBySlotIndex( SkillSlotIndex.Select2 );
            // Select2's button is pressed before the trail is shown, so the panel shows its range.
            BattleInfoPanel.Instance.ClickSkillButton( SkillSlotIndex.Select2 );
        
            TileManager.Instance.pathFinding.ShowAITrail( m_owner, m_owner.GetCurrTile(), m_bestTarget.moveTile, m_bestTarget.skillTile, moveSkill );
        
            // 종료. 이동만...
            m_owner.ActiveActionByAI( m_owner.GetStartTile(), m_owner.GetStartTile(), SkillSlotIndex.Select2 );
            m_turn = 1;
            return;
            
        }
        
        
        SkillInfo skillInfo = m_owner.unitStatus.GetSkillInfoBySlotIndex( m_bestTarget.useSkillSlotIndex );
        // Same order as the base: prepare tiles, press the skill button, show the trail, then act.
        TileManager.Instance.pathFinding.SettingTile( m_owner, m_owner.GetCurrTile(), m_move, m_range, skillInfo ); // 타일을 미리 준비한다.        
        
        // 탄환을 보여주는 것과 관련된 곳은 UI기준이 된다. UI기준으로 체크하는 곳은 패널이 되는 것이고 결과물은 UI패널과 연동해서 공격 범위를 보여주게 된다.
        SkillInfo targetSkill = m_owner.unitStatus.GetSkillInfoBySlotIndex( m_bestTarget.useSkillSlotIndex );
        BattleInfoPanel.Instance.ClickSkillButton( targetSkill.GetSlotIndex() );
        
        TileManager.Instance.pathFinding.ShowAITrail( m_owner, m_owner.GetCurrTile(), m_bestTarget.moveTile, m_bestTarget.skillTile, targetSkill );
        
        m_owner.ActiveActionByAI( m_bestTarget.moveTile, m_bestTarget.skillTile, m_bestTarget.useSkillSlotIndex );
    }
}
