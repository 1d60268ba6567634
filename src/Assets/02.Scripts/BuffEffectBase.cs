using UnityEngine;

/// <summary>
/// One effect inside a Buff. _activate is set by StartBuff and cleared by EndBuff, and Buff skips
/// inactive effects in every per-turn or message call.
/// </summary>
public class BuffEffectBase
{
	protected int m_keepTurn = 0;
	bool m_notEndBuff = false;

	protected Unit m_owner = null;
	protected UnitStatus m_ownerStat = null;
	protected Unit m_caster = null;

	protected BuffData m_buffData = null;

	public bool _activate {get; set;}
	protected int m_castSkillIndex = 0;
	protected string m_skillName;

	protected int m_numAccum = 0;

	GameObject m_buffEffect = null;



	public BuffEffectBase()
	{

	}

	public virtual void Init( Unit owner, UnitStatus unitStat, Unit caster, BuffData buffData, int castSkillIndex, string skillName )
	{
		m_owner = owner;
		m_ownerStat = unitStat;
		m_caster = caster;
		m_buffData = buffData;
		m_castSkillIndex = castSkillIndex;
		m_skillName = skillName;

		m_keepTurn = buffData._keepTurn;

		// A _keepTurn of -1 makes the effect permanent. EndTurn then never counts down.
		if( buffData._keepTurn == -1 )
			m_notEndBuff = true;

		// 시전자가 공격을 실행 할 경우 +1로 들어온다..
		if( BattleScene.Instance && owner == BattleScene.Instance.turnUnit )
		{
			m_keepTurn += 1;
		}
	}

	public virtual void UpdateFrame()
	{

	}

	/// <summary>
	/// Starts the buff.
	/// </summary>
	/// <param name="effect">판별은 들어온 직후부터 들어오면 이팩트 틀어준다.</param>
	public virtual void StartBuff(bool effect=true)
	{
		_activate = true;

		// An empty _effectName spawns no prefab.
		if( effect && m_buffData._effectName != string.Empty )
		{
			m_buffEffect = ResourceManager.Instance.ClonePrefab( m_buffData._effectName );
			m_buffEffect.transform.parent = m_owner.m_transform.transform;
			m_buffEffect.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Ends the buff.
	/// </summary>
	/// <param name="purification">Purification.(해체 여부)</param>
	public virtual void EndBuff(bool purification)
	{
		_activate = false;

		Object.Destroy( m_buffEffect );
	}

	public virtual void StartTurn()
	{

	}


	/// <summary>
	/// Returns true once the count reaches 0 or below. A _keepTurn of 0 or 1 ends at the first
	/// EndTurn.
	/// </summary>
	public virtual bool EndTurn()
	{
		// keep Turn이 -1츠면...
		if( !m_notEndBuff )
		{
			m_keepTurn--;
			if( m_keepTurn <= 0 )
				return true;
		}
		
		return false;
	}

	public virtual bool IsFixDamage()
	{
		return false;
	}

	public virtual bool IsEnabelAction()
	{
		return true;
	}

	public virtual bool IsEnabelControll()
	{
		return true;
	}

	public virtual bool IsRestraint()
	{
		return false;
	}

	public virtual void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList )
	{

	}

	/// <summary>
	/// Sets the buff alarm effect.
	/// </summary>
	/// <param name="statusIndex">Status index.</param>
	/// <param name="value">Value.텍스쳐에 상승과 하락을 넣어준다.</param>
	public virtual void SetBuffAlarmEffect( StatusIndex statusIndex, float value )
	{
		string status = string.Empty;

		// 속도의 경우는 반대로
		if( statusIndex == StatusIndex.TurnSpeed )
		{
			if( value >= 0 )
				status = "Down";
			else
				status = "Up";
		}
		else
		{
			if( value >= 0 )
				status = "Up";
			else
				status = "Down";
		}

		// The path is the enum name plus Up or Down, such as "Textures/Buff/PhysicalDefenceUp". If
		// no texture exists, no alarm is shown.
		Texture buffTexture = (Texture)Resources.Load( 
			string.Format( "Textures/Buff/{0}{1}", statusIndex, status ),
			typeof( Texture ) );

		if( buffTexture == null )
			return;

		GameObject go = ResourceManager.Instance.ClonePrefab( "BuffAlarm" );
		go.transform.parent = m_owner.m_transform.transform;
		go.transform.localPosition = Vector3.zero;

		Material mat = Util.GetMaterialByName( go, "BuffAlarm" );
		if( mat != null )
			mat.mainTexture = buffTexture;
	}




	/// <summary>
	/// Builds an AddStatBuff from this effect's stat and value, lasting _addBuffKeepTurn, and adds
	/// it to the owner under the same skill index.
	/// </summary>
	public void AddBuff()
	{
		// 버프
		BuffData buff;
		buff = new BuffData();
		buff.Reset();
		buff._buffType = BuffType.AddStatBuff;
		buff._statIndex = m_buffData._statIndex;
		buff._value = m_buffData._value;
		buff._keepTurn = m_buffData._addBuffKeepTurn;

		SkillScript script = ScriptManager.Instance.GetSkillScript( m_castSkillIndex );

		// 버프를 추가시킨다.
		m_ownerStat.AddBuff(buff, m_owner, m_buffData._addBuffGood, m_castSkillIndex, script._skillName );
	}

	/// <summary>
	/// 중첩성 버프 방식
	/// </summary>
	/// <param name="caster">Caster.</param>
	public virtual void SetDuplicate( Unit caster )
	{
		// 버프 시전자 교체
		m_caster = caster;

		// 지속 시간 변경
		m_keepTurn = m_buffData._keepTurn;

		// 버프 시작해버려
		if( !_activate )
		{
			StartBuff(true);
		}
	}

	/// <summary>
	/// 적법(?) 버프 방식(사명 참고)
	/// </summary>
	/// <param name="caster">Caster.</param>
	public virtual void SetOverlap( Unit caster  )
	{
		// 버프 시전자 교체
		m_caster = caster;

		// 지속 시간 변경
		m_keepTurn = m_buffData._keepTurn;

		// 버프 시작해버려 // 이펙트는 필요 없어..
		StartBuff(false);
	}

	public virtual string ExplainBuff()
	{
		// 8 스킬 이름 : {0}
		// 9 남은 지속 턴 : {1}
		string info = ScriptManager.Instance.GetText( "BuffInfo" );
		return string.Format( info, m_skillName, m_keepTurn );
	}


	public string GetSkillName()
	{
		return m_skillName;
	}

	public int GetKeepTurn()
	{
		return m_keepTurn;
	}

	public int GetOverlapNum()
	{
		return m_numAccum;
	}

	public bool IsAlreadyBuff(BuffType type )
	{
		if( m_buffData._buffType != type )
			return false;

		return true;
	}
}
