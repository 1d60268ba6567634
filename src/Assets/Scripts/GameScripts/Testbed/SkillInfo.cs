using UnityEngine;

// 유닛이 가진 스킬 하나. (스킬 슬롯, 레벨, 쿨타임)
public class SkillInfo
{
    UnitStatus m_ownerStatus;
    SkillSlotIndex m_slotIndex;
    SkillScript m_skillScript;
    int m_skillLevel;
    int m_coolTime;

    public SkillInfo(UnitStatus ownerStatus, SkillSlotIndex slotIndex, SkillScript skillScript, int skillLevel)
    {
        m_ownerStatus = ownerStatus;
        m_slotIndex = slotIndex;
        m_skillScript = skillScript;
        m_skillLevel = skillLevel;
    }

    public SkillSlotIndex GetSlotIndex()
    {
        return m_slotIndex;
    }

    public SkillScript GetSkillScript()
    {
        return m_skillScript;
    }

    public string GetSkillName()
    {
        return m_skillScript._skillName;
    }

    public int GetSkillLevel()
    {
        return m_skillLevel;
    }

    public SkillLevelData GetSkillLevelData()
    {
        int level = Mathf.Clamp(m_skillLevel, 1, m_skillScript._skillLevelData.Length);
        return m_skillScript._skillLevelData[level - 1];
    }

    public int GetCoolTime()
    {
        return m_coolTime;
    }

    public bool IsEnableSkillCoolTime()
    {
        return m_coolTime <= 0;
    }

    // 사용한 턴이 끝날 때 한번 줄어든다.
    public void StartCoolTime()
    {
        m_coolTime = GetSkillLevelData()._coolTime + 1;
    }

    public void EndTurn()
    {
        if (m_coolTime > 0)
        {
            m_coolTime--;
        }
    }

    /// <summary>
    /// 적에게 쓰는 스킬인지
    /// </summary>
    public bool IsTargetIsEnemy()
    {
        switch (m_skillScript._skillTargetType)
        {
            case TargetType.EnemyTarget:
            case TargetType.GlobalEnemy:
                return true;
            case TargetType.TileTarget:
                return m_skillScript._skillActionType == SkillActionType.NormalAttack || m_skillScript._skillActionType == SkillActionType.Debuff;
        }
        return false;
    }

    /// <summary>
    /// 시전자 주변, 전체 스킬처럼 대상을 고를 필요 없이 서 있는 타일에 쓰는 스킬
    /// </summary>
    public bool IsEnableClickTile()
    {
        if (m_skillScript._skillTargetType == TargetType.GlobalEnemy || m_skillScript._skillTargetType == TargetType.GlobalFriendly)
        {
            return true;
        }
        return GetSkillLevelData()._rangeSize.GetLongestSize() == 0;
    }

    /// <summary>
    /// 대상에게 주는 피해(회복)량. random 이면 치명, 막기, 회피를 굴려 target._damageType 에 남긴다.
    /// </summary>
    public int CalcSkill(Unit target, bool random = false)
    {
        SkillLevelData levelData = GetSkillLevelData();
        UnitStatus targetStatus = target.unitStatus;

        float physical = m_ownerStatus.GetStatusValue(StatusIndex.PhysicalAttack) * levelData._pAtkPercent * 0.01f;
        float magical = m_ownerStatus.GetStatusValue(StatusIndex.MagicalAttack) * levelData._mAtkPercent * 0.01f;
        float statusValue = 0f;
        if (levelData._applyStatus != StatusIndex.None)
        {
            UnitStatus applyStatus = levelData._attackerStatus ? m_ownerStatus : targetStatus;
            statusValue = applyStatus.GetStatusValue(levelData._applyStatus) * levelData._applyStatusValue * 0.01f;
        }

        if (m_skillScript._skillActionType != SkillActionType.NormalAttack)
        {
            return Util.Lower(physical + magical + statusValue);
        }

        // 방어력은 레벨에 따른 감소율(%)
        physical *= 1f - Mathf.Clamp01(Util.CalcDefense(targetStatus.GetStatusValue(StatusIndex.PhysicalDefence), targetStatus._unitLevel) * 0.01f);
        magical *= 1f - Mathf.Clamp01(Util.CalcDefense(targetStatus.GetStatusValue(StatusIndex.MagicalDefence), targetStatus._unitLevel) * 0.01f);

        float damage = (physical + magical + statusValue)
            * (1f + m_ownerStatus.GetStatusValue(StatusIndex.AddDamage) * 0.01f)
            * (1f - Mathf.Clamp01(targetStatus.GetStatusValue(StatusIndex.ReduceDamage) * 0.01f));

        if (random)
        {
            target._damageType = DamageType.None;
            if (Util.IsSuccessChance(targetStatus.GetStatusValue(StatusIndex.Evade)))
            {
                target._damageType = DamageType.Evade;
                damage = 0f;
            }
            else if (Util.IsSuccessChance(m_ownerStatus.GetStatusValue(StatusIndex.Critical)))
            {
                target._damageType = DamageType.Critical;
                damage *= m_ownerStatus.GetStatusValue(StatusIndex.CriticalDamage) * 0.01f;
            }
            else if (Util.IsSuccessChance(targetStatus.GetStatusValue(StatusIndex.Block)))
            {
                target._damageType = DamageType.Block;
                damage *= 0.5f;
            }
        }

        return Mathf.Max(0, Util.Lower(damage));
    }
}
