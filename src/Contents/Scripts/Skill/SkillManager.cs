using UnityEngine;
using System.Collections.Generic;

// 스킬 사용: 대상 수집, 연출(SkillDirectionManager), 공격 태그 시점에 피해, 회복, 버프 적용.
public class SkillManager : FFMonoBehaviour
{
    const float MIN_TIME = 0.3f;
    const float EFFECT_TIME = 1f;
    const float MAX_TIME = 5f;

    static SkillManager instance;
    public static SkillManager Instance { get { return instance; } }

    public Unit m_attacker;
    public Unit m_defender;

    SkillInfo m_skillInfo;
    List<Unit> m_targetList = new List<Unit>();
    List<Tile> m_tileList = new List<Tile>();
    bool m_play;
    bool m_attackTag;
    bool m_forceEnd;
    float m_elapsedTime;
    float m_effectTime;

    public override void Awake()
    {
        base.Awake();
        instance = this;
    }

    /// <summary>
    /// 연출만 볼 때(SD 툴) 공격자와 방어자 지정
    /// </summary>
    public void SetSkill(Unit attacker, Unit defender)
    {
        m_attacker = attacker;
        m_defender = defender;
        m_skillInfo = null;
        m_targetList.Clear();
        if (defender != null)
        {
            m_targetList.Add(defender);
        }
    }

    public List<Unit> GetTargetList()
    {
        return m_targetList;
    }

    public bool IsPlaying()
    {
        return m_play;
    }

    public void StartSkill(Unit attacker, SkillInfo skillInfo, Tile skillTile)
    {
        m_attacker = attacker;
        m_skillInfo = skillInfo;
        m_defender = null;
        m_targetList.Clear();

        SkillScript skillScript = skillInfo.GetSkillScript();
        if (skillScript._skillTargetType == TargetType.GlobalEnemy || skillScript._skillTargetType == TargetType.GlobalFriendly)
        {
            List<Unit> unitList = ObjectManager.Instance.GetUnitList();
            for (int i = 0; i < unitList.Count; i++)
            {
                AddTarget(unitList[i]);
            }
        }
        else
        {
            m_tileList.Clear();
            TileManager.Instance.pathFinding.CollectTileListByRange(m_tileList, skillTile, attacker.GetCurrTile(), skillInfo.GetSkillLevelData()._radiusSize);
            for (int i = 0; i < m_tileList.Count; i++)
            {
                AddTarget(m_tileList[i].GetUseUnit());
            }
            m_tileList.Clear();
        }

        if (m_targetList.Contains(skillTile.GetUseUnit()))
        {
            m_defender = skillTile.GetUseUnit();
        }
        else if (m_targetList.Count != 0)
        {
            m_defender = m_targetList[0];
        }

        if (!attacker.IsCurrState(UnitState.COUNTER))
        {
            attacker.unitStatus.UseSkill(skillInfo);
            attacker.m_statusBar.Refresh();
            if (BattleInfoPanel.Instance != null && BattleScene.Instance.turnUnit == attacker)
            {
                BattleInfoPanel.Instance.UseMana();
            }
        }

        SendUnitMessage(ActionEventMessage.BeginAttack, attacker);
        if (!attacker._statusSwitch._duplicateAttack)
        {
            attacker._statusSwitch._duplicateAttack = true;
            SendUnitMessage(ActionEventMessage.FirstBeginAttack, attacker);
        }
        if (m_targetList.Count != 0)
        {
            SendUnitMessage(ActionEventMessage.AttackTarget, attacker);
        }

        m_play = true;
        m_attackTag = false;
        m_forceEnd = false;
        m_elapsedTime = 0f;
        m_effectTime = 0f;

        // 연출 파일 이름은 스킬 IndexName
        SkillDirectionManager.Instance.SetDirection(skillScript._skillIndexName);
    }

    void AddTarget(Unit unit)
    {
        if (unit == null || m_targetList.Contains(unit) || unit.unitStatus == null || unit.IsCurrState(UnitState.DEAD))
        {
            return;
        }

        if (m_skillInfo.IsTargetIsEnemy() == m_attacker.IsSameTeam(unit))
        {
            return;
        }

        m_targetList.Add(unit);
    }

    /// <summary>
    /// 공격 태그: 스킬 효과를 대상(target 이 null 이면 모든 대상)에게 한번 적용한다.
    /// </summary>
    public void SetAttackTag(Unit target)
    {
        if (m_skillInfo == null || m_attackTag)
        {
            return;
        }

        m_attackTag = true;

        bool allEvade = m_targetList.Count != 0 && m_skillInfo.GetSkillScript()._skillActionType == SkillActionType.NormalAttack;
        DamageType damageType = DamageType.None;
        for (int i = 0; i < m_targetList.Count; i++)
        {
            if (target != null && m_targetList[i] != target)
            {
                continue;
            }

            ApplySkill(m_targetList[i]);
            if (m_targetList[i]._damageType != DamageType.Evade)
            {
                allEvade = false;
                damageType = m_targetList[i]._damageType;
            }
        }

        m_attacker._damageType = allEvade ? DamageType.Evade : damageType;
    }

    void ApplySkill(Unit target)
    {
        if (target.IsCurrState(UnitState.DEAD) || target.unitStatus == null)
        {
            return;
        }

        SkillScript skillScript = m_skillInfo.GetSkillScript();
        target._damageType = DamageType.None;
        switch (skillScript._skillActionType)
        {
            case SkillActionType.NormalAttack:
                {
                    int damage = m_skillInfo.CalcSkill(target, true);
                    if (target._damageType == DamageType.Critical)
                    {
                        SendUnitMessage(ActionEventMessage.CriticalAttack, m_attacker);
                    }

                    SendUnitMessage(ActionEventMessage.DamageStart, target);
                    if (!target._statusSwitch._duplicateDamage)
                    {
                        target._statusSwitch._duplicateDamage = true;
                        SendUnitMessage(ActionEventMessage.FirstDamage, target);
                    }

                    ShowDamage(target, damage);
                    target.SetDamage(damage, m_attacker, true);
                    if (target._damageType == DamageType.Evade)
                    {
                        return;
                    }
                }
                break;

            case SkillActionType.RecoveryHp:
                {
                    int heal = m_skillInfo.CalcSkill(target, false);
                    ShowDamage(target, -heal);
                    target.SetDamage(-heal, m_attacker);
                }
                break;

            case SkillActionType.RecoveryMp:
                target.unitStatus.AddMp(m_skillInfo.CalcSkill(target, false));
                target.m_statusBar.Refresh();
                break;

            case SkillActionType.Purification:
                target.unitStatus.Purification();
                break;
        }

        List<BuffData> buffList = m_skillInfo.GetSkillLevelData()._buffList;
        if (buffList != null && buffList.Count != 0 && !target.IsCurrState(UnitState.DEAD))
        {
            target.unitStatus.AddBuff(buffList, m_attacker, !m_skillInfo.IsTargetIsEnemy(), skillScript._skillIndex, skillScript._skillName);
        }
    }

    void ShowDamage(Unit target, int damage)
    {
        GameObject damageObject = ResourceManager.Instance.ClonePrefab("DamagePanel");
        DamagePanel damagePanel = (damageObject != null) ? damageObject.GetComponent<DamagePanel>() : null;
        if (damagePanel != null)
        {
            damagePanel.Damage(target, damage);
        }
    }

    void SendUnitMessage(ActionEventMessage msg, Unit unit)
    {
        FFMonoBehaviourManager.Instance.SendEventActionMessage(msg, unit.id);
    }

    public void Update()
    {
        if (!m_play)
        {
            return;
        }

        m_elapsedTime += Time.deltaTime;

        List<DirectionBasic> directionList = SkillDirectionManager.Instance.m_directionList;
        if (directionList.Count != 0)
        {
            // 시작한 이펙트만 남으면 잠시 뒤 정리해서 연출이 끝나게 한다. (스스로 사라지지 않는 이펙트)
            bool onlyEffect = true;
            for (int i = 0; i < directionList.Count; i++)
            {
                if (directionList[i] is EffectDirection ? !directionList[i].IsPlay() : !directionList[i].IsEnd())
                {
                    onlyEffect = false;
                }
            }

            m_effectTime = onlyEffect ? m_effectTime + Time.deltaTime : 0f;
            if (!m_forceEnd && (m_effectTime >= EFFECT_TIME || m_elapsedTime >= MAX_TIME))
            {
                m_forceEnd = true;
                for (int i = 0; i < directionList.Count; i++)
                {
                    if (directionList[i] is EffectDirection)
                    {
                        directionList[i].DirectionEnd();
                    }
                }
            }
            return;
        }

        if (m_elapsedTime < MIN_TIME)
        {
            return;
        }

        // 연출에 공격 태그가 없으면 끝날 때 적용
        if (!m_attackTag)
        {
            m_attacker.StartAttackTag(null);
        }

        m_play = false;
        m_attacker.ResetTrail();
        for (int i = 0; i < m_targetList.Count; i++)
        {
            SendUnitMessage(ActionEventMessage.DamageEnd, m_targetList[i]);
        }
        SendUnitMessage(ActionEventMessage.ActionEnd, m_attacker);
    }
}
