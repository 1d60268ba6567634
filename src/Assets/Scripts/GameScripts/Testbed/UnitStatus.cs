using UnityEngine;
using System.Collections.Generic;

// 유닛의 능력치, HP/MP, 스킬, 버프. Util.CalcStatus 가 만들어 Init 한다.
public class UnitStatus
{
    Unit m_owner;
    float[] m_baseStatus = new float[(int)StatusIndex.Max];
    float[] m_buffStatus = new float[(int)StatusIndex.Max];
    SkillInfo[] m_skillList = new SkillInfo[(int)SkillSlotIndex.__End];
    List<Buff> m_buffList = new List<Buff>();

    public UnitScript _unitScript;
    public int _unitLevel;
    public int _unitGrade;
    public float _currHp;
    public float _currMp;
    public float _shield;
    public int _unitEssence;
    public float _currTurnSpeed;
    public SkillSlotIndex _currSkillSlotIndex = SkillSlotIndex.Attack;

    /// <summary>
    /// 능력치(레벨, 등급, 룬을 더한 값)와 등급의 스킬, 플레이어 유닛은 배운 스킬 레벨을 갖는다.
    /// owner 가 있으면(전투) 패시브 스킬 버프를 건다.
    /// </summary>
    public void Init(Unit owner, TeamIndex teamIndex, UnitScript unitScript, int level, int grade, UnitStatusData statusData)
    {
        m_owner = owner;
        _unitScript = unitScript;
        _unitLevel = level;
        _unitGrade = grade;

        for (StatusIndex i = StatusIndex.MaxHealthPoint; i < StatusIndex.Max; ++i)
        {
            m_baseStatus[(int)i] = statusData.GetStatValue(i);
        }

        UnitGradeScript gradeScript = unitScript._gradeScript[Mathf.Clamp(grade, 1, unitScript._gradeScript.Length) - 1];
        if (gradeScript != null)
        {
            for (int slot = 0; slot < gradeScript._skillIndex.Length && slot < m_skillList.Length; slot++)
            {
                SetSkill((SkillSlotIndex)slot, gradeScript._skillIndex[slot], 1);
            }
        }

        // 플레이어 유닛이 배운 스킬
        UnitSaveData saveData = (teamIndex == TeamIndex.PLAYER) ? UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitScript._unitIndex) : null;
        for (int i = 0; saveData != null && i < saveData.skillListInfo.Length; i++)
        {
            SkillSaveData skillData = saveData.skillListInfo[i];
            if (skillData != null && skillData._skillIndex != 0 && (int)skillData._slotIndex < m_skillList.Length)
            {
                SetSkill(skillData._slotIndex, skillData._skillIndex, skillData._level);
            }
        }

        _currHp = GetStatusValue(StatusIndex.MaxHealthPoint);
        _currMp = GetStatusValue(StatusIndex.MaxManaPoint);
        _currTurnSpeed = GetStatusValue(StatusIndex.TurnSpeed);

        if (owner == null)
        {
            return;
        }

        // 패시브 스킬 버프
        for (int i = 0; i < m_skillList.Length; i++)
        {
            SkillInfo skillInfo = m_skillList[i];
            if (skillInfo == null || !skillInfo.GetSkillScript()._passiveSkill)
            {
                continue;
            }

            List<BuffData> buffList = skillInfo.GetSkillLevelData()._buffList;
            if (buffList != null && buffList.Count != 0)
            {
                AddBuff(buffList, owner, true, skillInfo.GetSkillScript()._skillIndex, skillInfo.GetSkillName());
            }
        }
    }

    void SetSkill(SkillSlotIndex slotIndex, int skillIndex, int skillLevel)
    {
        SkillScript skillScript = ScriptManager.Instance.GetSkillScript(skillIndex);
        m_skillList[(int)slotIndex] = (skillScript == null) ? null : new SkillInfo(this, slotIndex, skillScript, skillLevel);
    }

    public float _currHpPercent
    {
        get { return Ratio(_currHp, StatusIndex.MaxHealthPoint); }
    }

    public float _currMpPercent
    {
        get { return Ratio(_currMp, StatusIndex.MaxManaPoint); }
    }

    public float _shieldPercent
    {
        get { return Ratio(_shield, StatusIndex.MaxHealthPoint); }
    }

    float Ratio(float value, StatusIndex maxIndex)
    {
        float max = GetStatusValue(maxIndex);
        return (max <= 0f) ? 0f : value / max;
    }

    public int GetLevel()
    {
        return _unitLevel;
    }

    public float GetStatusValue(StatusIndex statusIndex)
    {
        return m_baseStatus[(int)statusIndex] + m_buffStatus[(int)statusIndex];
    }

    public void AddBuffStatus(StatusIndex statusIndex, float value)
    {
        m_buffStatus[(int)statusIndex] += value;
    }

    // 버프가 끝나서 되돌린다. 최대치가 줄면 현재 HP, MP 도 맞춘다.
    public void EndBuffStatus(StatusIndex statusIndex, float value)
    {
        m_buffStatus[(int)statusIndex] += value;
        _currHp = Mathf.Min(_currHp, GetStatusValue(StatusIndex.MaxHealthPoint));
        _currMp = Mathf.Min(_currMp, GetStatusValue(StatusIndex.MaxManaPoint));
    }

    public int GetMoveSize()
    {
        if (IsRestraint())
        {
            return 0;
        }
        return Util.Lower(GetStatusValue(StatusIndex.Move));
    }

    public TileSize GetRangeSize()
    {
        return GetRangeSize(_currSkillSlotIndex);
    }

    // 스킬 데이터를 건드리지 않게 복사해서 준다.
    public TileSize GetRangeSize(SkillSlotIndex slotIndex)
    {
        TileSize rangeSize = new TileSize();
        SkillInfo skillInfo = GetSkillInfoBySlotIndex(slotIndex);
        if (skillInfo != null)
        {
            TileSize skillRange = skillInfo.GetSkillLevelData()._rangeSize;
            rangeSize.x = skillRange.x;
            rangeSize.z = skillRange.z;
            rangeSize.sizeIndex = skillRange.sizeIndex;
        }
        return rangeSize;
    }

    public SkillInfo GetSkillInfoBySlotIndex(SkillSlotIndex slotIndex)
    {
        if ((int)slotIndex < 0 || (int)slotIndex >= m_skillList.Length)
        {
            return null;
        }
        return m_skillList[(int)slotIndex];
    }

    public SkillInfo GetSkillInfoByCurrUse()
    {
        SkillInfo skillInfo = GetSkillInfoBySlotIndex(_currSkillSlotIndex);
        return (skillInfo != null) ? skillInfo : GetSkillInfoBySlotIndex(SkillSlotIndex.Attack);
    }

    public SkillScript GetSkillScriptBySlotIndex(SkillSlotIndex slotIndex)
    {
        SkillInfo skillInfo = GetSkillInfoBySlotIndex(slotIndex);
        return (skillInfo != null) ? skillInfo.GetSkillScript() : null;
    }

    /// <summary>
    /// 쿨타임, 마나(정기 스킬은 정기 20)가 되는지
    /// </summary>
    public bool IsEnableSkillBySlotIndex(SkillSlotIndex slotIndex)
    {
        SkillInfo skillInfo = GetSkillInfoBySlotIndex(slotIndex);
        if (skillInfo == null || skillInfo.GetSkillScript()._passiveSkill || !skillInfo.IsEnableSkillCoolTime())
        {
            return false;
        }

        SkillLevelData levelData = skillInfo.GetSkillLevelData();
        if (levelData._useEssence)
        {
            return _unitEssence >= 20;
        }
        return _currMp >= levelData._useMana;
    }

    // 스킬 사용 비용
    public void UseSkill(SkillInfo skillInfo)
    {
        SkillLevelData levelData = skillInfo.GetSkillLevelData();
        _currMp = Mathf.Max(0f, _currMp - levelData._useMana);
        if (levelData._useEssence)
        {
            _unitEssence = 0;
        }
        skillInfo.StartCoolTime();
    }

    public void SetDamage(int damage)
    {
        if (damage > 0)
        {
            float shieldDamage = Mathf.Min(_shield, damage);
            _shield -= shieldDamage;
            _currHp = Mathf.Max(0f, _currHp - (damage - shieldDamage));
            if (m_owner != null && _currHp > 1f)
            {
                m_owner._statusSwitch._oneKill = false;
            }
        }
        else
        {
            _currHp = Mathf.Min(GetStatusValue(StatusIndex.MaxHealthPoint), _currHp - damage);
        }
    }

    public void AddMp(float value)
    {
        _currMp = Mathf.Clamp(_currMp + value, 0f, GetStatusValue(StatusIndex.MaxManaPoint));
    }

    public bool IsEnableAction()
    {
        for (int i = 0; i < m_buffList.Count; i++)
        {
            if (!m_buffList[i].IsEnableAction())
            {
                return false;
            }
        }
        return true;
    }

    public bool IsEnableCounter()
    {
        for (int i = 0; i < m_buffList.Count; i++)
        {
            if (!m_buffList[i].IsEnableControll())
            {
                return false;
            }
        }
        return IsEnableAction();
    }

    public bool IsRestraint()
    {
        for (int i = 0; i < m_buffList.Count; i++)
        {
            if (m_buffList[i].IsRestraint())
            {
                return true;
            }
        }
        return false;
    }

    // 죽음을 피하는 효과는 없다.
    public bool IsEnableEvadeDeath()
    {
        return false;
    }

    public bool IsAlreadyDeBuff()
    {
        for (int i = 0; i < m_buffList.Count; i++)
        {
            if (m_buffList[i].IsAlreadyDeBuff())
            {
                return true;
            }
        }
        return false;
    }

    public List<Buff> GetBuffList()
    {
        return m_buffList;
    }

    public void AddBuff(BuffData buffData, Unit caster, bool goodBuff, int castSkillIndex, string skillName)
    {
        AddBuff(new List<BuffData> { buffData }, caster, goodBuff, castSkillIndex, skillName);
    }

    /// <summary>
    /// 같은 스킬의 버프가 있으면 중복 불가 스킬은 갱신, 아니면 누적한다.
    /// </summary>
    public void AddBuff(List<BuffData> buffDataList, Unit caster, bool goodBuff, int castSkillIndex, string skillName)
    {
        SkillScript skillScript = ScriptManager.Instance.GetSkillScript(castSkillIndex);
        for (int i = 0; i < m_buffList.Count; i++)
        {
            if (!m_buffList[i].IsDuplicateBuff(castSkillIndex))
            {
                continue;
            }

            if (skillScript != null && skillScript._noDuplicate)
            {
                m_buffList[i].SetDuplicate(caster);
            }
            else
            {
                m_buffList[i].SetOverlap(caster);
            }
            return;
        }

        Buff buff = new Buff();
        buff.Init(m_owner, this, caster, castSkillIndex, goodBuff, skillScript != null && skillScript._noPurification);
        for (int i = 0; i < buffDataList.Count; i++)
        {
            buff.AddBuff(buffDataList[i], skillName);
        }
        m_buffList.Add(buff);
        buff.StartBuff();
    }

    public void Purification()
    {
        for (int i = 0; i < m_buffList.Count; i++)
        {
            m_buffList[i].Purification();
        }
    }

    public void UpdateFrame()
    {
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            if (m_buffList[i].UpdateFrame())
            {
                m_buffList.RemoveAt(i);
            }
        }
    }

    public void StartTurn()
    {
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            m_buffList[i].StartTurn();
        }
    }

    /// <summary>
    /// 공격하지 않고 턴을 마치면 휴식(MP, 움직이지도 않았으면 HP 10% 회복)
    /// </summary>
    public void EndTurn()
    {
        for (int i = 0; i < m_skillList.Length; i++)
        {
            if (m_skillList[i] != null)
            {
                m_skillList[i].EndTurn();
            }
        }

        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            m_buffList[i].EndTurn();
        }

        if (m_owner == null || !m_owner._statusSwitch._notAttack || m_owner.IsCurrState(UnitState.DEAD))
        {
            return;
        }

        m_owner._statusSwitch._rest = true;
        AddMp(GetStatusValue(StatusIndex.MaxManaPoint) * 0.1f);
        if (m_owner._statusSwitch._notMove)
        {
            SetDamage(-Util.Lower(GetStatusValue(StatusIndex.MaxHealthPoint) * 0.1f));
        }
        m_owner.m_statusBar.Refresh();
        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.Rest, m_owner.id);
    }

    public void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            m_buffList[i].OccurEventActionMessage(msg, paramList);
        }
    }

    public void Release()
    {
        for (int i = 0; i < m_buffList.Count; i++)
        {
            m_buffList[i].Release();
        }
        m_buffList.Clear();
    }
}
