using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 시야 AI. 제자리에서 기다리다 시야(이동 + 공격 사정거리) 안에 적이 오거나 맞으면 깨어나 원래 AI 로 싸운다.
/// </summary>
public class SightAI : BaseAI
{
    protected List<Tile> m_sightTileList = new List<Tile>();

    public int GetSightRange()
    {
        SkillInfo attackSkill = m_owner.unitStatus.GetSkillInfoBySlotIndex( SkillSlotIndex.Attack );
        int range = m_owner.unitStatus.GetMoveSize();
        if( attackSkill != null )
            range += (int)attackSkill.GetSkillLevelData()._rangeSize.GetLongestSize();
        return range;
    }

    public override void ProcessThinking()
    {
        SkillInfo usableSkillInfo = GetSkillInfo();
        if( usableSkillInfo == null )
        {
            m_checkScoreComplete = true;
            return;
        }

        TileManager.Instance.pathFinding.CollectTileListByRange( m_sightTileList, m_owner.GetCurrTile(), null, GetSightRange() );
        for( int i = 0; i < m_sightTileList.Count; ++i )
        {
            Unit unit = m_sightTileList[i].GetUseUnit();
            if( unit == null || m_owner.IsSameTeam( unit ) )
                continue;

            m_sightTileList.Clear();
            WakeUp( true );
            return;
        }
        m_sightTileList.Clear();
    }

    /// <summary>
    /// 원래 AI 로 바꾼다. 자기 턴이면 바로 생각을 시작.
    /// </summary>
    protected void WakeUp( bool startTurn )
    {
        m_readyAI = true;
        Unit owner = m_owner;
        owner.ResetAI();
        if( startTurn )
            owner.GetAi().StartTurn();
    }

    public override void SetDamage( int damage, Unit attacker )
    {
        WakeUp( false );
    }

    public override bool IsSightAI()
    {
        return true;
    }
}
