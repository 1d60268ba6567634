/*
 * Groups the effects that one skill cast puts on a unit and drives them together. Init stores the
 * owner, caster and skill index, AddBuff then builds one effect per BuffData, StartBuff activates
 * them, and the owner's turn, frame and message calls are passed on to each active effect. The
 * Buff is over once no effect is active: UpdateFrame notices this and calls Release, which ends
 * what is left and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// AddStatBuff through AddTargetStatByMessageBuff each match an effect class of the same name,
/// which Buff.AddBuff relies on. None is -1, so Max equals the count of real types, 12.
/// </summary>
public enum BuffType
{
	None = -1,
	AddStatBuff,
	AccumStatBuff,
	AccumPercentStatBuff,
	AddPercentStatBuff,
	AccumPercentStatByMessageBuff,
	AddHpByMessageBuff,
	AccumStatByMessageBuff,

	// Add at 151124
	AddMpByMessageBuff,
	AddStackBuff,
	AddBuffAroundUnitByMessageBuff,
	AddBuffByMessageBuff,
	AddTargetStatByMessageBuff,

	Max
}

public class Buff
{
    private Unit m_owner = null;
    private Unit m_caster = null;
    private UnitStatus m_stat = null;
	public int _castSkillIndex { get; set; }


	public bool _goodBuff { get; set; }
	public bool _noPurification { get; set; }

    List<BuffEffectBase> m_effectList = new List<BuffEffectBase>();

    public Buff()
    {
        
    }

    public void Init( Unit owner, UnitStatus stat, Unit castUnit, int castSkillIndex ,bool goodBuff, bool noPurification )
    {
        m_owner = owner;
        m_caster = castUnit;
        m_stat = stat;
		_castSkillIndex = castSkillIndex;
		_goodBuff = goodBuff;
		_noPurification = noPurification;
    }

    public void AddBuff(BuffData buffData, string skillName)
    {
		BuffEffectBase buffEffect = null;
		// The enum member's name, such as "AccumStatBuff", is the text handed to
		// Util.CreateInstanceToString to obtain buffEffect. Init must have run first, or the
		// effect receives a null owner and stat.
		string aa = string.Format("{0}", buffData._buffType);

		Util.CreateInstanceToString( ref buffEffect, aa );
        buffEffect.Init(m_owner, m_stat, m_caster, buffData, _castSkillIndex, skillName);
        m_effectList.Add(buffEffect);
    }

    /// <summary>
    /// While the app is quitting or no BattleScene exists, this returns with the effects neither
    /// ended nor removed. Otherwise each active effect ends without purification and the list is
    /// cleared.
    /// </summary>
    public void Release()
    {
		if (UserInfo.Instance._quitApp)
			return;


		if( BattleScene.Instance == null )
			return;

        for (int i = m_effectList.Count - 1; i >= 0; --i)
        {
            if (!m_effectList[i]._activate)
                continue;
            m_effectList[i].EndBuff(false);
        }
        m_effectList.Clear();
    }

    /// <summary>
    /// Returns true only when this call released the Buff. An empty list counts as ended, so a Buff
    /// with no effects is released on its first frame.
    /// </summary>
    public bool UpdateFrame()
    {
        for (int i = m_effectList.Count - 1; i >= 0; --i)
        {
            if (!m_effectList[i]._activate)
                continue;
            m_effectList[i].UpdateFrame();
        }

        if (CheckEndBuff())
        {
            Release();
            return true;
        }

        return false;
    }


	bool CheckEndBuff()
	{
		for( int i = m_effectList.Count-1; i >= 0; --i )
		{
			if( m_effectList[i]._activate )
				return false;
		}

		return true;
	}


    public void StartBuff()
    {
        for (int i = m_effectList.Count - 1; i >= 0; --i)
        {
            m_effectList[i].StartBuff();
        }
    }

    public void EndBuff(bool purification)
    {
        for (int i = m_effectList.Count - 1; i >= 0; --i)
        {
			if (! m_effectList[i]._activate)
                continue;
            m_effectList[i].EndBuff(purification);
        }
    }

    public void StartTurn()
    {
        for (int i = m_effectList.Count - 1; i >= 0; --i)
        {
			if( ! m_effectList[i]._activate )
				continue;

			m_effectList[i].StartTurn();
        }
    }

    public void EndTurn()
    {
        for (int i = m_effectList.Count - 1; i >= 0; --i)
        {
            if( !m_effectList[i]._activate )
                continue;

            // An effect returns true once its remaining turns reach zero. Example: keepTurn 2 set
            // while the owner is the turn unit becomes 3 in Init, so it ends on the third EndTurn;
            // keepTurn -1 never ends here.
            if( m_effectList[i].EndTurn() )
                m_effectList[i].EndBuff(false);
        }
    }


    /// <summary>
    /// One active effect that forbids action is enough for false; IsEnableControll, IsRestraint and
    /// IsFixDamage combine their effects the same way.
    /// </summary>
    public bool IsEnableAction()
    {
        for (int i = m_effectList.Count - 1; i >= 0; --i)
        {
            if( !m_effectList[i]._activate )
                continue;

            if (!m_effectList[i].IsEnabelAction())
                return false;
        }
        return true;
    }

    public bool IsEnableControll()
    {
        for (int i = m_effectList.Count - 1; i >= 0; --i)
        {
            if( !m_effectList[i]._activate )
                continue;

            if (!m_effectList[i].IsEnabelControll())
                return false;
        }
        return true;
    }

    public bool IsRestraint()
    {
        for (int i = m_effectList.Count - 1; i >= 0; --i)
        {
            if( !m_effectList[i]._activate )
                continue;

            if (m_effectList[i].IsRestraint())
                return true;
        }
        return false;
    }

    public bool IsFixDamage()
    {
        for (int i = m_effectList.Count - 1; i >= 0; --i)
        {
            if( !m_effectList[i]._activate )
                continue;

            if (m_effectList[i].IsFixDamage())
                return true;
        }
        return false;
    }

	// Add at 150930 중복 버프인지 아닌지 여부 판단
	public bool IsDuplicateBuff( int skillIndex )
	{
		if( skillIndex == _castSkillIndex )
			return true;
		return false;
	}

	// 중복성 버프 방식
	public void SetDuplicate( Unit caster )
	{
		// Every effect gets the new caster and its full turn count again; only an effect that had
		// ended is started again, with its visual.
		for (int i = m_effectList.Count - 1; i >= 0; --i)
		{
			m_effectList[i].SetDuplicate( caster );
		}
	}

	// 적법(?) 버프 방식(사명 참고)
	public void SetOverlap( Unit caster  )
	{
		// Unlike SetDuplicate, StartBuff(false) runs on each effect even while active, so
		// accumulating effects gain another stack without a new visual.
		for (int i = m_effectList.Count - 1; i >= 0; --i)
		{
			m_effectList[i].SetOverlap( caster );
		}
	}

	// Add at 151124
	public void OccurEventActionMessage( ActionEventMessage msg, params object[] paramList )
	{
		for (int i = m_effectList.Count - 1; i >= 0; --i)
		{
			if( ! m_effectList[i]._activate )
				continue;

			m_effectList[i].OccurEventActionMessage( msg, paramList );
		}
	}


	// Add at 151007
	// 해체 버프 추가
	public void Purification()
	{
		if( ! IsEnablePurification() )
			return;

		EndBuff( true );
	}

	// 해체 버프 해제 가능 여부?
	public bool IsEnablePurification()
	{
		// Only a bad buff without the no-purification flag can be cleared; Purification then ends
		// its effects with purification set to true.
		if( _noPurification )
			return false;

		if( _goodBuff )
			return false;

		return true;
	}


	// Add at 151126 이미 버프 캐스팅 되어있는지 여부
	public bool IsAlreadyBuff(BuffType type)
	{
		for (int i = m_effectList.Count - 1; i >= 0; --i)
		{
			if( !m_effectList[i]._activate )
				continue;

			if( m_effectList[i].IsAlreadyBuff( type ) )
			{
				return true;
			}
		}

		return false;
	}

	// Add at 151126 이미 버프 캐스팅 되어있는지 여부
	// 좋은 버프와 나쁜 버프를 같이 둘 수 없나 보다
	public bool IsAlreadyDeBuff()
	{
		if( _goodBuff )
			return false;

		return true;
	}


	/// <summary>
	/// The list itself is returned, not a copy.
	/// </summary>
	public List<BuffEffectBase> GetBuffEffectList()
	{
		return m_effectList;
	}
}
