/*
 * Sentry AI that never moves and watches an alert radius around its tile. SetOwner takes the
 * largest radius from the attack skill range, gets a starting radius from ChanceManager and
 * attaches a border effect to the unit. Each EndTurn moves the radius by one, bouncing between 4
 * and 7. Each thinking step broadcasts AlertStart with the owner's id for every enemy found in the
 * radius. Receiving AlertStart removes the effect and resets the owner's AI, and the sender starts
 * a new turn at once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 인셉션 AI.
/// </summary>
public class ChangeRangeAlertAI : BaseAI
{
    /// <summary>
    /// Current alert radius in tiles, changed by one every EndTurn.
    /// </summary>
    int m_alertRange = 0;
    int m_maxAlertRange = 0;
    /// <summary>
    /// Direction of the next change; it starts false, so the first EndTurn shrinks the radius.
    /// </summary>
    bool m_rangeUp = false;
    GameObject m_alertEffect = null;
    
    /// <summary>
    /// Reused buffer for the tiles in the radius; it is cleared after every scan.
    /// </summary>
    List<Tile> m_alertTileList = new List<Tile>();

    /// <summary>
    /// 인셉션 AI 세팅.
    /// </summary>
    public override void SetOwner( Unit owner )
    {
        m_owner = owner;
        m_move = 0;
        // Largest extent of the attack skill's range, used as the limit passed to ChanceManager.
        m_maxAlertRange = m_owner.unitStatus.GetSkillInfoBySlotIndex( SkillSlotIndex.Attack ).GetSkillLevelData()._rangeSize.GetLongestSize();
        m_alertRange = ChanceManager.Instance.GetAlertRange( m_maxAlertRange );
        m_alertEffect = ResourceManager.Instance.ClonePrefab( "BorderAlert" );
        m_alertEffect.transform.parent = m_owner.transform;
        m_alertEffect.transform.localPosition = Vector3.zero;
    }
    
    public override void EndTurn ()
    {
        base.EndTurn ();
        
        // For example, rising from 6 gives 7 and turns to falling, then 6, 5 and 4, where it turns
        // to rising again. A falling start of 2 drops to 1, then climbs to 7.
        if( m_rangeUp == true )
        {
            // 공격 사정거리와 관련 연산이 같이 가야한다.
            m_alertRange = m_alertRange + 1;
            
            if( m_alertRange >= 7 )
                m_rangeUp = false;
        }
        else
        {
            // 공격 사정거리와 관련 연산이 같이 가야한다.
            m_alertRange = m_alertRange - 1;
            
            if( m_alertRange <= 4 )
                m_rangeUp = true;
        }
        
        
    }
    
    /// <summary>
    /// 인셉션 체크 스킬은 스타트 턴 단위로 가야한다.
    /// </summary>
    public override void ProcessThinking ()
    {
        SkillInfo usableSkillInfo = GetSkillInfo();
        
        // 이제는 스킬을 하나씩 체크해서 판단하자.
        if( usableSkillInfo == null )
        {
            m_checkScoreComplete = true;
            return;   
        }

        // Gathers every tile within the alert radius of the current tile.
        TileManager.Instance.pathFinding.CollectTileListByRange( m_alertTileList
                                                                , m_owner.GetCurrTile()
                                                                , null
                                                                , m_alertRange );
        
        
        for( int index = 0 ; index < m_alertTileList.Count ; ++index )
        {
            if( m_alertTileList[index].GetUseUnit() != null )
            {
                // Only units of another team trigger an alert; one message is sent per enemy tile,
                // so several can go out in one scan.
                if( m_owner.IsSameTeam( m_alertTileList[index].GetUseUnit() ) == false )
                {
                    object[] paramList = { m_owner.id, }; 
                    FFMonoBehaviourManager.Instance.SendEventActionMessage( ActionEventMessage.AlertStart, paramList );
                }
            }
        }
        
        m_alertTileList.Clear();
    }
    
    /// <summary>
    /// 이벤트 메세지 처리
    /// </summary>
    public override void OccurEventActionMessage( ActionEventMessage msg, params object[] paramList )
    {
        // 다른 AI 를 깨우고 순서를 다시 조정하고
        if( msg != ActionEventMessage.AlertStart )
            return;
        
        // Every alert AI that gets AlertStart, from any sender, removes its effect and resets its
        // owner's AI.
        Destroy( m_alertEffect );
        m_owner.ResetAI();        
        if( paramList != null && paramList.Length > 0 )
        {
            // Only the unit whose id was sent starts a turn, on whatever AI GetAi returns after
            // the reset.
            if( (int)paramList[0] == m_owner.id )
                m_owner.GetAi().StartTurn();
        }
    }
    
    public override bool IsAlertAI()
    {
        return true;
    }
    
    public int GetAlertRange()
    {
        return m_alertRange;
    }
}
