/*
 * Boss AI that always picks Battle. It scores every usable skill against the spot with the most
 * targets, weighting the skill tile above the number of targets reached.
 */
using UnityEngine;

/// <summary>
/// 전갈왕 AI
/// </summary>
public class KingScorpionAI : BaseAI
{
    /// <summary>
    /// 행동 정책을 결정하는 곳..
    /// </summary>
    public override void DicideAction ( Tile bestSkillTile )
    {
        // No rest or move-only policy; the other checks still run every turn.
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
        // Many-target aggro prefers tiles where one skill reaches the most enemies.
        AIManager.Instance.CheckStart( usableSkillInfo, AIAgroIndex.ManyTarget, true );
        AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestAttackSkillTile, 20 );
        AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestMoveTileNumTarget, 10 );
        AIManager.Instance.CheckEnd();
    }
}
