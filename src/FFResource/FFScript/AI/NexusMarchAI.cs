using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 넥서스로 진군하는 AI. 가는 길에 닿는 적은 공격한다.
/// </summary>
public class NexusMarchAI : BaseAI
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
            case AIActionCheckIndex.Move:
                AIManager.Instance.AddTileCheck( IsEnemyNexus() ? AITileCheckIndex.MarchNexus : AITileCheckIndex.EnemyNearTile, 10 );
                break;
            case AIActionCheckIndex.Battle:
                AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestAttackSkillTile, 20 );
                AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestMoveTileNumTarget, 10 );
                break;
        }

        AIManager.Instance.CheckEnd();
    }

    bool IsEnemyNexus()
    {
        List<Unit> unitList = ObjectManager.Instance.GetUnitList();
        for( int i = 0; i < unitList.Count; ++i )
        {
            if( unitList[i].IsNexus() && !m_owner.IsSameTeam( unitList[i] ) )
                return true;
        }
        return false;
    }

    public override bool IsMarchAI()
    {
        return true;
    }
}
