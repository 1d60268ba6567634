using UnityEngine;
using System.Collections.Generic;

// 유닛의 상태(대기, 이동, 공격, 시전, 피격, 반격, 사망, 행동 끝) 처리.
public class StateMachineManager
{
    const float MOVE_SPEED = 4f;      // 초당 타일
    const float DAMAGE_TIME = 0.3f;
    const float DEAD_TIME = 1f;

    Unit m_owner;
    UnitState m_currState;
    UnitState m_prevState;
    float m_elapsedTime;

    List<Tile> m_movePath = new List<Tile>();
    int m_castTurn;
    SkillSlotIndex m_castSlotIndex;
    Tile m_castTile;
    bool m_checkCounter;
    bool m_deadComplete;

    public void Init(Unit owner)
    {
        m_owner = owner;
    }

    public void SetState(UnitState state)
    {
        // 사망 연출 중에는 바뀌지 않는다.
        if (m_currState == UnitState.DEAD && !m_deadComplete)
        {
            return;
        }

        m_deadComplete = false;
        m_prevState = m_currState;
        m_currState = state;
        m_elapsedTime = 0f;

        switch (state)
        {
            case UnitState.MOVE:
                TileManager.Instance.pathFinding.CollectMovePath(m_movePath, m_owner, m_owner.GetCurrTile(), m_owner._moveTile);
                break;
            case UnitState.ATTACK:
                EnterAttack();
                break;
            case UnitState.CASTING:
                EnterCasting();
                break;
            case UnitState.COUNTER:
                m_owner.unitStatus._currSkillSlotIndex = SkillSlotIndex.Attack;
                EnterAttack();
                break;
            case UnitState.DEAD:
                if (BattleScene.Instance != null && BattleScene.Instance.turnUnit == m_owner)
                {
                    BattleScene.Instance.m_deadTurnUnit = true;
                }
                break;
        }
    }

    public bool IsCurrState(UnitState state)
    {
        return m_currState == state;
    }

    public bool IsPrevState(UnitState state)
    {
        return m_prevState == state;
    }

    public void StartTurn()
    {
        if (m_currState == UnitState.CASTING)
        {
            m_castTurn--;
        }
    }

    public void UpdateFrame()
    {
        m_elapsedTime += Time.deltaTime;

        switch (m_currState)
        {
            case UnitState.MOVE:
                UpdateMove();
                break;
            case UnitState.ATTACK:
            case UnitState.COUNTER:
                UpdateAttack();
                break;
            case UnitState.DAMAGE:
                // 피격 후 이전 상태로 (다시 시작하지 않는다)
                if (m_elapsedTime >= DAMAGE_TIME)
                {
                    m_currState = (m_prevState == UnitState.DAMAGE) ? UnitState.ACTION_END : m_prevState;
                    m_prevState = UnitState.DAMAGE;
                }
                break;
            case UnitState.DEAD:
                UpdateDead();
                break;
        }
    }

    /// <summary>
    /// 시전 중인 턴 유닛은 AI 를 멈추고, 시전이 끝났으면 스킬을 쓴다.
    /// </summary>
    public void AfterUpdateFrame()
    {
        if (m_currState != UnitState.CASTING || BattleScene.Instance == null || BattleScene.Instance.turnUnit != m_owner)
        {
            return;
        }

        if (m_owner.GetAi() != null)
        {
            m_owner.GetAi().EndTurn();
        }

        if (m_castTurn > 0)
        {
            return;
        }

        m_owner.unitStatus._currSkillSlotIndex = m_castSlotIndex;
        m_owner._moveTile = m_owner.GetCurrTile();
        m_owner._skillTile = m_castTile;
        SetState(UnitState.ATTACK);
    }

    public void FixedUpdate()
    {
    }

    public void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
    }

    void UpdateMove()
    {
        if (m_movePath.Count != 0)
        {
            Vector3 targetPos = m_movePath[0].pos;
            m_owner.SetRotate(targetPos);
            m_owner.pos = Vector3.MoveTowards(m_owner.pos, targetPos, MOVE_SPEED * TileManager.Instance.m_tileSize * Time.deltaTime);
            if (m_owner.pos != targetPos)
            {
                return;
            }
            m_movePath.RemoveAt(0);
            if (m_movePath.Count != 0)
            {
                return;
            }
        }

        Tile moveTile = m_owner._moveTile;
        m_owner.GetCurrTile().UseTile(null);
        moveTile.UseTile(m_owner);
        m_owner.SetCurrTile(moveTile);
        m_owner.pos = moveTile.pos;
        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.MoveComplete, m_owner.id);

        SetState((m_owner._skillTile != null) ? UnitState.ATTACK : UnitState.ACTION_END);
    }

    void EnterAttack()
    {
        Tile skillTile = m_owner._skillTile;
        SkillInfo skillInfo = (m_owner.unitStatus != null) ? m_owner.unitStatus.GetSkillInfoByCurrUse() : null;
        if (skillTile == null || skillInfo == null)
        {
            SetState(UnitState.ACTION_END);
            return;
        }

        // 연결 턴 스킬은 시전부터
        if (m_currState == UnitState.ATTACK && m_prevState != UnitState.CASTING && skillInfo.GetSkillLevelData()._connectionTurn != 0)
        {
            SetState(UnitState.CASTING);
            return;
        }

        if (skillTile != m_owner.GetCurrTile())
        {
            m_owner.SetRotate(skillTile.pos);
        }

        m_checkCounter = false;
        SkillManager.Instance.StartSkill(m_owner, skillInfo, skillTile);
    }

    void EnterCasting()
    {
        SkillInfo skillInfo = m_owner.unitStatus.GetSkillInfoByCurrUse();
        m_castTurn = skillInfo.GetSkillLevelData()._connectionTurn;
        if (m_castTurn == 0 || m_owner._skillTile == null)
        {
            SetState(UnitState.ATTACK);
            return;
        }

        m_castSlotIndex = m_owner.unitStatus._currSkillSlotIndex;
        m_castTile = m_owner._skillTile;
    }

    void UpdateAttack()
    {
        if (SkillManager.Instance.IsPlaying())
        {
            return;
        }

        if (!m_checkCounter)
        {
            m_checkCounter = true;
            if (m_currState == UnitState.ATTACK && StartCounter())
            {
                return;
            }
        }

        SetState(UnitState.ACTION_END);
    }

    /// <summary>
    /// 기본 공격을 받은 적이 사정거리 안이면 반격한다.
    /// </summary>
    bool StartCounter()
    {
        Unit defender = SkillManager.Instance.m_defender;
        SkillInfo useSkill = m_owner.unitStatus.GetSkillInfoByCurrUse();
        if (defender == null || defender == m_owner || useSkill.GetSlotIndex() != SkillSlotIndex.Attack || !useSkill.IsTargetIsEnemy())
        {
            return false;
        }

        if (defender.IsCurrState(UnitState.DEAD) || defender.unitStatus == null || m_owner.IsSameTeam(defender) || !defender.IsEnableCounter())
        {
            return false;
        }

        SkillInfo counterSkill = defender.unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Attack);
        if (counterSkill == null)
        {
            return false;
        }

        List<Tile> rangeList = new List<Tile>();
        TileManager.Instance.pathFinding.CollectTileListByRange(rangeList, defender.GetCurrTile(), null, counterSkill.GetSkillLevelData()._rangeSize);
        if (!rangeList.Contains(m_owner.GetCurrTile()))
        {
            return false;
        }

        defender._moveTile = defender.GetCurrTile();
        defender._skillTile = m_owner.GetCurrTile();
        defender.SetState(UnitState.COUNTER);
        return defender.IsCurrState(UnitState.COUNTER) || SkillManager.Instance.IsPlaying();
    }

    void UpdateDead()
    {
        if (m_deadComplete || m_elapsedTime < DEAD_TIME)
        {
            return;
        }

        m_deadComplete = true;
        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.DeadEnd, m_owner.id, (int)m_owner.GetTeamIndex(), m_owner.unitStatus._unitScript._unitIndex);
        ObjectManager.Instance.RemoveObject(m_owner);
    }
}
