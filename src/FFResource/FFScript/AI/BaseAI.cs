/*
 * Runs one unit's AI decision for a turn as a loop paced by frame time. StartTurn resets the
 * per-turn state and registers the owner with AIManager. UpdateFrame then calls ProcessAI, which
 * waits m_thinkingTime between steps. Each step asks ProcessThinking to queue the next usable
 * skill for scoring, then reads AIManager's best tile and keeps it if it beats the stored best.
 * When no skill is left to check, the following step runs CompleteJudge once, which either ends
 * the turn or shows the chosen path and makes the unit act. Subclasses change behaviour by
 * overriding the hooks and the Is...AI queries.
 */
using UnityEngine;

public class BaseAI : FFMonoBehaviour
{
    protected Unit m_owner = null;
    protected bool m_readyAI = false;
    protected bool m_enableAI = false;
    protected bool m_completeJudge = false;
    protected float m_currTime = 0f;
    protected float m_thinkingTime = 0f;
    /// <summary>
    /// Best candidate found so far this turn. StartTurn resets it and sets its score to -9999 so
    /// that any real result from AIManager replaces it.
    /// </summary>
    protected AIBestTileInfo m_bestTarget = new AIBestTileInfo();
    protected bool m_checkScoreComplete = false;
    /// <summary>
    /// Cursor over skill slots. StartTurn sets it to Attack and GetSkillInfo moves it forward, so
    /// each skill is checked at most once per turn.
    /// </summary>
    protected SkillSlotIndex m_currCheckSkillArrayIndex;
    /// <summary>
    /// Set by StartTurn and cleared by EndTurn. It is private, so subclasses can only read it
    /// through IsStartAI.
    /// </summary>
    private bool m_startAI = false;
    protected WayPointInfo m_nextWayPoint = null;
    public TileSize m_range;
    public int m_move = 0;
    
    public AIActionCheckIndex m_actionIndex;
    
    #region upate모듈
    
    /// <summary>
    /// 업데이트 프레임 갱신.
    /// </summary>
    public virtual void UpdateFrame()
    {
        // All four gates must pass. Once CompleteJudge has run, m_completeJudge stays true and
        // blocks further steps until the next StartTurn clears it.
        if( m_enableAI == false )
            return;

        if( m_readyAI == true )
            return;

        if( m_startAI == false )
            return;

        if(m_completeJudge == true )
            return;

        ProcessAI();
    }

    // <summary>
    // 시간값을 받아서 AI가 판단하는 함수.
    // </summary>
    public void ProcessAI()
    {
        // Time builds up across frames and resets after each step. With m_thinkingTime at 0, a
        // step runs on every call.
        m_currTime += Time.deltaTime;
        if( m_currTime < m_thinkingTime )
            return;

        m_currTime = 0f;
        
        // ProcessThinking sets this flag when it finds no skill left. The judge therefore runs on
        // the next step after that, not on the same one.
        if( m_checkScoreComplete == true )
        {
            m_completeJudge = true;
            CompleteJudge();

            return;
        }
        
        ProcessThinking();
        // No new skill was queued, so there is no fresh result to read this step.
        if( m_checkScoreComplete == true )
            return;
        
        // 쿼리.            
        AIBestTileInfo biTileInfo = AIManager.Instance.GetBestTile();
        
        // AI 계산하느라 바빠서 못했다. 데이터가 비어 있다.
        if( biTileInfo.moveTile == null )
            return;
        
        // 정상적으로 데이터가 있는 경우
        
        if( m_bestTarget.score < biTileInfo.score )
        {
            if( BattleScene.Instance.aiLog == true )
            {
                if( m_bestTarget.moveTile == null )
                {
                    SkillScript skillScript = m_owner.unitStatus.GetSkillScriptBySlotIndex( biTileInfo.useSkillSlotIndex );
                    Debug.Log( string.Format( "======{0}Skill Score {1} 로 갱신", skillScript._skillName, biTileInfo.score ) );
                }
                else
                {
                    SkillScript beforeSkillScript = m_owner.unitStatus.GetSkillScriptBySlotIndex( m_bestTarget.useSkillSlotIndex );
                    SkillScript nextSkillScript = m_owner.unitStatus.GetSkillScriptBySlotIndex( biTileInfo.useSkillSlotIndex );
                    Debug.Log( string.Format( "======{0}Skill Score {1}에서 {2}Skill Score {3}으로 갱신.", beforeSkillScript._skillName, m_bestTarget.score, nextSkillScript._skillName, biTileInfo.score ) );
                }
            }
            
            // The comparison is strict, so a tie keeps the earlier candidate. For example, a
            // stored score of 40 and a new score of 40 leaves the stored entry in place.
            m_bestTarget.SetData( biTileInfo );
            
        }
        else
        {            
            if( BattleScene.Instance.aiLog == true )
            {
                SkillScript beforeSkillScript = m_owner.unitStatus.GetSkillScriptBySlotIndex( m_bestTarget.useSkillSlotIndex );
                SkillScript nextSkillScript = m_owner.unitStatus.GetSkillScriptBySlotIndex( biTileInfo.useSkillSlotIndex );
                Debug.Log( string.Format( "======{0}Skill Score {1}에 못미쳐서 {2}Skill Score {3}으로 갱신 실패.", beforeSkillScript._skillName, m_bestTarget.score, nextSkillScript._skillName, biTileInfo.score ) );
            }
            
        }
        
    }
    #endregion
    
    /// <summary>
    /// 최종 결정이 끝났을 때 행동하기 전에 처리한다.
    /// </summary>
    public virtual void CompleteJudge()
    {
        // Neither a move tile nor a skill tile was ever recorded, so the unit has nothing to do
        // and the turn is ended through the scene.
        if( m_bestTarget.moveTile == null && m_bestTarget.skillTile == null )
        {
            BattleScene.Instance.ClickTurnEnd();
            return;
        }
        
        SkillInfo skillInfo = m_owner.unitStatus.GetSkillInfoBySlotIndex( m_bestTarget.useSkillSlotIndex );
        TileManager.Instance.pathFinding.SettingTile( m_owner, m_owner.GetStartTile(), m_move, m_range, skillInfo ); // 타일을 미리 준비한다.
        
        // 탄환을 보여주는 것과 관련된 곳은 UI기준이 된다. UI기준으로 체크하는 곳은 패널이 되는 것이고 결과물은 UI패널과 연동해서 공격 범위를 보여주게 된다.
        SkillInfo targetSkill = m_owner.unitStatus.GetSkillInfoBySlotIndex( m_bestTarget.useSkillSlotIndex );
        // Steps run in this order: prepare the tiles, select the skill on the panel, show the
        // trail, then make the owner act with the same tiles and slot.
        BattleInfoPanel.Instance.ClickSkillButton( targetSkill.GetSlotIndex() );        
        TileManager.Instance.pathFinding.ShowAITrail( m_owner, m_owner.GetStartTile(), m_bestTarget.moveTile, m_bestTarget.skillTile, targetSkill );
        
        m_owner.ActiveActionByAI( m_bestTarget.moveTile, m_bestTarget.skillTile, m_bestTarget.useSkillSlotIndex );
        
    }

    public virtual void ProcessThinking()
    {
        SkillInfo usableSkillInfo = GetSkillInfo();
        
        // 이제는 스킬을 하나씩 체크해서 판단하자.
        if( usableSkillInfo == null )
        {
            m_checkScoreComplete = true;
            return;   
        }
        
        // m_range is overwritten with the range of the skill now being scored. After the loop it
        // holds the range of the last skill checked.
        m_range = m_owner.unitStatus.GetRangeSize( usableSkillInfo.GetSlotIndex() );
        AIManager.Instance.CheckStart( usableSkillInfo, AIAgroIndex.LowHP, true );
        AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestAttackSkillTile, 10 );
    }
    
    /// <summary>
    /// Walks slots from the cursor up to 15 (exclusive). It skips slots that are empty, Unknown,
    /// Recovery, passive, or not enabled by IsEnableSkillBySlotIndex. It returns the first usable
    /// skill, or null once the slots run out or unitStatus is null.
    /// </summary>
    protected SkillInfo GetSkillInfo()
    {
        // 심각한 버그 가능성이 있어서 체크.
        if( m_owner.unitStatus == null )
            return null;
        
        SkillInfo usableSkillInfo = null;
        
        // 사용되지 않은 스킬인지 체크해서 실행되는지 확인한다.,
        while( (int)m_currCheckSkillArrayIndex < 15 )
        {
            usableSkillInfo = m_owner.unitStatus.GetSkillInfoBySlotIndex( m_currCheckSkillArrayIndex );
            // The cursor moves forward before any check, so the next call starts after a slot that
            // was skipped or returned and never repeats it.
            m_currCheckSkillArrayIndex = m_currCheckSkillArrayIndex + 1;
            if( usableSkillInfo == null )
                continue;
            
            if( usableSkillInfo.GetSlotIndex() == SkillSlotIndex.Unknown )
                continue;
            
            if( usableSkillInfo.GetSlotIndex() == SkillSlotIndex.Recovery )
                continue;
            
            if( usableSkillInfo.GetSkillScript()._passiveSkill == true )
                continue;            
            
            if( m_owner.unitStatus.IsEnableSkillBySlotIndex( usableSkillInfo.GetSlotIndex() ) == false )
            {
                if( BattleScene.Instance.aiLog == true )
                    Debug.Log( string.Format( "mp가 부족해서 {0}Skill Pass!!!", usableSkillInfo.GetSkillName() ) );
                
                continue;
            }
            
            if( usableSkillInfo != null )
                return usableSkillInfo;
        }
        
        return null;
    }
    
    #region computeModule
    /// <summary>
    /// AI의 지능을 가진 유닛 실제 조작하는 사람.
    /// </summary>
    /// <param name="owner">
    /// A <see cref="Unit"/>
    /// </param>
    public virtual void SetOwner( Unit owner )
    {
        m_owner = owner;
    }
    
    /// <summary>
    /// Turns the start.
    /// </summary>
    public virtual void StartTurn()
    {
        // If the AI is disabled or the owner cannot act, nothing is reset and m_startAI keeps its
        // previous value.
        if( m_enableAI == false )
            return;
        
        if( m_owner.IsEnableAction() == false )
            return;
        
        m_currCheckSkillArrayIndex = SkillSlotIndex.Attack;
        
        m_startAI = true;
        m_readyAI = false;
        m_completeJudge = false;
        m_checkScoreComplete = false;        
        m_currTime = 0f;
        
        m_bestTarget.Reset();
        m_bestTarget.score = -9999;
        m_move = m_owner.unitStatus.GetMoveSize();
        
        if( BattleScene.Instance.aiLog == true )
            Debug.Log( string.Format( "******** {0} AI Start**********", m_owner.unitStatus._unitScript._unitName ) );
        // Registers the owner with AIManager before any skill is queued, since ProcessThinking
        // relies on that manager's per-turn state.
        AIManager.Instance.StartTurn( m_owner );
    }
    
    public virtual void DicideAction( Tile bestSkillTile )
    {
        // Low HP wins over everything else. At 0.15 the result is Rest even when a skill tile
        // exists. Otherwise a null tile gives Move and a non-null tile gives Battle.
        if( m_owner.unitStatus._currHpPercent < 0.2f )
            m_actionIndex = AIActionCheckIndex.Rest;
        else if( bestSkillTile == null )
            m_actionIndex = AIActionCheckIndex.Move;
        else
            m_actionIndex = AIActionCheckIndex.Battle;
    }
    
    public virtual void EndTurn()
    {
        // Only stops further steps. Every other flag keeps its value until StartTurn resets it.
        m_startAI = false;
    }
    #endregion
    
    #region messageModule
    /// <summary>
    /// 공격을 받은 시점에 호출된다.
    /// </summary>
    /// <param name="damage">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name="attacker">
    /// A <see cref="Unit"/>
    /// </param>
    public virtual void SetDamage( int damage, Unit attacker )
    {
    }
    
    public virtual bool IsAlertAI()
    {
        return false;
    }
    
    public virtual bool IsMarchAI()
    {
        return false;
    }
    
    public virtual bool IsDummyAI()
    {
        return false;
    }
    
    public virtual bool IsSightAI()
    {
        return false;
    }
    
    public virtual bool IsSleepAI()
    {
        return false;
    }
    
    public virtual bool IsPatrolAI()
    {
        return false;
    }
    
    /// <summary>
    /// Only the alert, sight and patrol queries are checked. A dummy, march or sleep AI still
    /// counts as normal unless it also reports one of those three.
    /// </summary>
    public virtual bool IsNormalAI()
    {
        if( IsAlertAI() == true ) return false;
        if( IsSightAI() == true ) return false;
        if( IsPatrolAI() == true ) return false;
        
        return true;
    }
    #endregion
    
    #region access
    public bool enableAI
    {
        get { return m_enableAI; } 
        set { m_enableAI = value; }
    }

    
    public bool IsStartAI
    {
        get { return m_startAI; }        
    }
    
    public Unit targetUnit { get; set; }

    public WayPointInfo nextWayPointInfo
    {
        get { return m_nextWayPoint; }
    }
    
    #endregion
    
}
