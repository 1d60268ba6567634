/*
 * Defines the effects a Buff builds, each a BuffEffectBase subclass. Stat effects apply a change
 * in StartBuff through AddBuffStatus and take it back in EndBuff through EndBuffStatus with a
 * negated amount. Message effects act in OccurEventActionMessage, which Buff forwards only while
 * they are active; they react when the message equals the BuffData's message and the first
 * parameter is the owner's id. Most changes also show an up or down alarm and, while the battle is
 * in the Play state, a start or end popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccumPercentStatBuff : BuffEffectBase
{
	/// <summary>
	/// Current stacked percentage after clamping; for stats other than the two defences it is also
	/// the flat amount applied.
	/// </summary>
	private float m_accumPercent = 0f;

	/// <summary>
	/// Each call adds one stack: the previous contribution is removed, _value is added to the
	/// percentage, the result is clamped, and the new contribution is applied. Example for
	/// PhysicalDefence with GetStatusValue 200 and _value 10: the first call removes 0 and adds 20,
	/// the second removes 20 and adds 40.
	/// </summary>
	public override void StartBuff(bool effect=true )
	{
		base.StartBuff(effect);

		// 값이 존재 하고있고 최대값이랑 같으면
		if( m_buffData._maxValue > 0  && m_buffData._maxValue <= m_accumPercent )
		{
			return;
		}

		// A positive _maxValue already reached returns above, after the base activation but before
		// counting a stack.
		m_numAccum++;

		/************************************************************************/
		/* 방어, 마방만 예외 처리 나머지는 전체 캐릭터의 %                      */
		/************************************************************************/
		float statValue = 0;
		// Only PhysicalDefence and MagicalDefence are scaled by the stat's value; any other stat
		// takes the percentage as a flat amount, so 10 stacked adds exactly 10.
		switch( m_buffData._statIndex )
		{
			case StatusIndex.PhysicalDefence:
			case StatusIndex.MagicalDefence:
				// 기존 스텟 해제
				statValue = m_ownerStat.GetStatusValue( m_buffData._statIndex ) * m_accumPercent * 0.01f;
				break;

			default:
				statValue = m_accumPercent;
				break;
		}

		m_ownerStat.AddBuffStatus(m_buffData._statIndex, -statValue );

		// 버프 누적
		m_accumPercent += m_buffData._value;

		// 만약 최대값이 0 이상이면, 최대값보다 높으면 최대값으로 한다.
		if( m_buffData._maxValue > 0 )
		{
			if( m_accumPercent > m_buffData._maxValue  )
			{
				m_accumPercent = m_buffData._maxValue;
			}
		}
		// 만약 최대값이 0 이하면, 최대값보다 낮으면 최대값으로 한다.
		else if( m_buffData._maxValue < 0 )
		{
			// A negative _maxValue floors a falling percentage: _value -10 with _maxValue -25
			// gives -10, -20, -25, and later calls still count stacks while staying at -25. A zero
			// _maxValue sets no limit.
			if( m_accumPercent < m_buffData._maxValue  )
			{
				m_accumPercent = m_buffData._maxValue;
			}
		}

		switch( m_buffData._statIndex )
		{
			case StatusIndex.PhysicalDefence:
			case StatusIndex.MagicalDefence:
				// 버프 추가 
				statValue = m_ownerStat.GetStatusValue(m_buffData._statIndex) * m_accumPercent * 0.01f;
				break;

			default:
				statValue = m_accumPercent;
				break;
		}

		// 버프 추가 
		m_ownerStat.AddBuffStatus(m_buffData._statIndex, statValue );
		SetBuffAlarmEffect( m_buffData._statIndex, statValue );


		if( BattleScene.Instance && BattleScene.Instance.IsCurrState( GameState.Play ) )
		{
			BattlePopupInfo.Instance.SetTextIndexArgument( 
				"BattleBuffStart",
				m_owner.GetName(),  // 이름
				m_skillName	// 스킬 인덱스
				);
		}
	}


	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);

		// The amount removed is recomputed from the stat's value at end time, the same way
		// StartBuff computed it.
		float value = 0;
		switch( m_buffData._statIndex )
		{
			case StatusIndex.PhysicalDefence:
			case StatusIndex.MagicalDefence:
				// 기존 스텟 해제
				value = m_ownerStat.GetStatusValue( m_buffData._statIndex ) * m_accumPercent * 0.01f;
				break;

			default:
				value = m_accumPercent;
				break;
		}

		m_ownerStat.EndBuffStatus(m_buffData._statIndex, -value );
		SetBuffAlarmEffect( m_buffData._statIndex, -value );

		if( BattleScene.Instance && BattleScene.Instance.IsCurrState( GameState.Play ) )
		{
			BattlePopupInfo.Instance.SetTextIndexArgument( 
				"BattleBuffEnd",
				m_owner.GetName(),	// 유닛
				m_skillName	// 스킬 인덱스
				);
		}
	}

	public override string ExplainBuff()
	{
		// 8 스킬 이름 : {0}
		// 9 중첩횟수 : {1}
		// 10 영향을 주는 수치 : {2}
		// 11 현재 상승률(하락률) : {3}{4}
		// 12 기본 상승률(하락률) : {5}{6}
		string info = ScriptManager.Instance.GetText( "AccumStatByMessageBuffInfo" );
		// Fills {0} to {4} of the AccumStatByMessageBuffInfo text with skill name, stack count,
		// stat label, current percentage and a percent sign.
		return string.Format( info, m_skillName, m_numAccum, Util.StatusIndexToString( m_buffData._statIndex ), m_accumPercent, "%" );
	}
}


/// <summary>
/// 메세지기반으로 스텟에 영향을주고, 스텟퍼센트 증가 버프
/// </summary>
public class AccumPercentStatByMessageBuff : BuffEffectBase
{
	private float m_accumPercent = 0f;

	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);
		float value = m_ownerStat.GetStatusValue( m_buffData._statIndex ) * m_accumPercent * 0.01f;
		m_ownerStat.EndBuffStatus(m_buffData._statIndex, -value );
		SetBuffAlarmEffect( m_buffData._statIndex, -value );

		if( BattleScene.Instance && BattleScene.Instance.IsCurrState( GameState.Play ) )
		{
			BattlePopupInfo.Instance.SetTextIndexArgument( 
				"BattleBuffEnd",
				m_owner.GetName(),	// 유닛
				m_skillName	// 스킬 인덱스
				);
		}
	}

	/// <summary>
	/// No StartBuff override exists, so activation changes no stat; each matching message adds one
	/// stack instead. Every stat, defences included, is scaled by its value, and only a positive
	/// _maxValue limits the percentage, so a negative total has no floor.
	/// </summary>
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList )
	{
		if( msg != m_buffData._message )
			return;

		// 유닛 아이디
		if( paramList.Length == 0 )
		{
			Debug.Log(msg);
		}

		// The (int) cast unboxes, so senders must pass the unit id as a boxed int in the first
		// slot; messages about other units are ignored.
		int unitID = (int)paramList[0];
		if( m_owner.id != unitID )
			return;

		// 값이 존재 하고있고 최대값이랑 같으면
		if( m_buffData._maxValue > 0  && m_buffData._maxValue <= m_accumPercent )
		{
			return;
		}

		m_numAccum++;

		float statValue = m_ownerStat.GetStatusValue(m_buffData._statIndex) * m_accumPercent * 0.01f;

		m_ownerStat.AddBuffStatus(m_buffData._statIndex, -statValue );

		// 버프 누적
		m_accumPercent += m_buffData._value;

		// 만약 최대값이 0 이상이면, 최대값보다 높으면 최대값으로 한다.
		if( m_buffData._maxValue > 0 )
		{
			if( m_accumPercent > m_buffData._maxValue  )
			{
				m_accumPercent = m_buffData._maxValue;
			}
		}

		statValue = m_ownerStat.GetStatusValue(m_buffData._statIndex) * m_accumPercent * 0.01f;

		// 버프 추가 
		m_ownerStat.AddBuffStatus(m_buffData._statIndex, statValue );

		SetBuffAlarmEffect( m_buffData._statIndex, statValue );

		if( BattleScene.Instance && BattleScene.Instance.IsCurrState( GameState.Play ) )
		{
			BattlePopupInfo.Instance.SetTextIndexArgument( 
				"BattleBuffStart",
				m_owner.GetName(),	// 유닛
				m_skillName	// 스킬 인덱스
				);
		}
	}

	public override string ExplainBuff()
	{
		// 8 스킬 이름 : {0}
		// 9 중첩횟수 : {1}
		// 10 영향을 주는 수치 : {2}
		// 11 현재 상승률(하락률) : {3}{4}
		// 12 기본 상승률(하락률) : {5}{6}
		string info = ScriptManager.Instance.GetText( "AccumStatByMessageBuffInfo" );
		return string.Format( info, m_skillName, m_numAccum, Util.StatusIndexToString( m_buffData._statIndex ), m_accumPercent, "%" );
	}
}



/// <summary>
/// 
/// 단순 스텟 증가 양에 비례해서 정해진 값만큼 %로 증가한다.
/// 
/// </summary>
public class AccumStatBuff : BuffEffectBase
{
	private float m_accumValue = 0f;

	/// <summary>
	/// Only the step between the old and new total is applied, so a clamp shrinks the last step.
	/// Example: _value 10 and _maxValue 25 give totals 10, 20, 25 with steps 10, 10, 5; a fourth
	/// call returns early without a stack.
	/// </summary>
	public override void StartBuff(bool effect = true )
	{
		base.StartBuff(effect);

		// 값이 존재 하고있고 최대값이랑 같으면
		if( m_buffData._maxValue > 0  && m_buffData._maxValue <= m_accumValue )
		{
			return;
		}

		m_numAccum++;

		// 버프 누적
		float prevAccum = m_accumValue;
		m_accumValue += m_buffData._value;

		// 만약 최대값이 0 이상이면, 최대값보다 높으면 최대값으로 한다.
		if( m_buffData._maxValue > 0 )
		{
			if( m_accumValue > m_buffData._maxValue  )
			{
				m_accumValue = m_buffData._maxValue;
			}
		}
		// 만약 최대값이 0 이하면, 최대값보다 낮으면 최대값으로 한다.
		else if( m_buffData._maxValue < 0 )
		{
			if( m_accumValue < m_buffData._maxValue  )
			{
				m_accumValue = m_buffData._maxValue;
			}
		}

		// 버프 추가 
		m_ownerStat.AddBuffStatus(m_buffData._statIndex, m_accumValue - prevAccum );
		SetBuffAlarmEffect( m_buffData._statIndex, m_accumValue - prevAccum );

		if( BattleScene.Instance && BattleScene.Instance.IsCurrState( GameState.Play ) )
		{
			BattlePopupInfo.Instance.SetTextIndexArgument( 
				"BattleBuffStart",
				m_owner.GetName(),	// 이름
				m_skillName	// 스킬 인덱스
				);
		}
	}


	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);
		// Removes the whole running total at once, which equals the sum of all steps applied.
		m_ownerStat.EndBuffStatus(m_buffData._statIndex, -m_accumValue );
		SetBuffAlarmEffect( m_buffData._statIndex, -m_accumValue);

		if( BattleScene.Instance && BattleScene.Instance.IsCurrState( GameState.Play ) )
		{
			BattlePopupInfo.Instance.SetTextIndexArgument( 
				"BattleBuffEnd",
				m_owner.GetName(),	// 이름
				m_skillName	// 스킬 인덱스
				);
		}
	}

	public override string ExplainBuff()
	{
		// 8 스킬 이름 : {0}
		// 9 중첩횟수 : {1}
		// 10 영향을 주는 수치 : {2}
		// 11 현재 상승률(하락률) : {3}{4}
		// 12 기본 상승률(하락률) : {5}{6}
		string info = ScriptManager.Instance.GetText( "AccumStatByMessageBuffInfo" );
		// Defence stats are shown without a suffix; every other stat gets a percent sign.
		switch( m_buffData._statIndex )
		{
			case StatusIndex.PhysicalDefence:
			case StatusIndex.MagicalDefence:
				return string.Format( info, m_skillName, m_numAccum, Util.StatusIndexToString( m_buffData._statIndex ), m_accumValue, string.Empty );

			default:
				return string.Format( info, m_skillName, m_numAccum, Util.StatusIndexToString( m_buffData._statIndex ), m_accumValue, "%" );
		}
	}
}



/// <summary>
/// 메세지기반으로 스텟 증가 양에 비례해서 정해진 값만큼 %로 증가한다.
/// </summary>
public class AccumStatByMessageBuff : BuffEffectBase
{
	private float m_accumValue = 0f;

	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);
		m_ownerStat.EndBuffStatus(m_buffData._statIndex, -m_accumValue );
		SetBuffAlarmEffect( m_buffData._statIndex, -m_accumValue);

		if( BattleScene.Instance && BattleScene.Instance.IsCurrState( GameState.Play ) )
		{
			BattlePopupInfo.Instance.SetTextIndexArgument( 
				"BattleBuffEnd",
				m_owner.GetName(),	// 유닛
				m_skillName	// 스킬 인덱스
				);
		}
	}

	/// <summary>
	/// Message-driven form of AccumStatBuff's stacking: applies only the step between totals, and
	/// only a positive _maxValue limits growth, so negative values keep falling.
	/// </summary>
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList )
	{
		if( msg != m_buffData._message )
			return;

		// 유닛 아이디
		if( paramList.Length == 0 )
		{
			Debug.Log(msg);
		}

		int unitID = (int)paramList[0];
		if( m_owner.id != unitID )
			return;

		// 값이 존재 하고있고 최대값이랑 같으면
		if( m_buffData._maxValue > 0  && m_buffData._maxValue <= m_accumValue )
		{
			return;
		}

		m_numAccum++;

		// 버프 누적
		float prevAccum = m_accumValue;
		m_accumValue += m_buffData._value;

		// 만약 최대값이 0 이상이면, 최대값보다 높으면 최대값으로 한다.
		if( m_buffData._maxValue > 0 )
		{
			if( m_accumValue > m_buffData._maxValue  )
			{
				m_accumValue = m_buffData._maxValue;
			}
		}

		// 버프 추가 
		m_ownerStat.AddBuffStatus(m_buffData._statIndex, m_accumValue - prevAccum );
		SetBuffAlarmEffect( m_buffData._statIndex, m_accumValue - prevAccum );

		if( BattleScene.Instance && BattleScene.Instance.IsCurrState( GameState.Play ) )
		{
			BattlePopupInfo.Instance.SetTextIndexArgument( 
				"BattleBuffStart",
				m_owner.GetName(),	// 유닛
				m_skillName	// 스킬 인덱스
				);
		}
	}

	public override string ExplainBuff()
	{
		// 8 스킬 이름 : {0}
		// 9 중첩횟수 : {1}
		// 10 영향을 주는 수치 : {2}
		// 11 현재 상승률(하락률) : {3}{4}
		// 12 기본 상승률(하락률) : {5}{6}
		string info = ScriptManager.Instance.GetText( "AccumStatByMessageBuffInfo" );
		switch( m_buffData._statIndex )
		{
			case StatusIndex.PhysicalDefence:
			case StatusIndex.MagicalDefence:
				return string.Format( info, m_skillName, m_numAccum, Util.StatusIndexToString( m_buffData._statIndex ), m_accumValue, string.Empty );

			default:
				return string.Format( info, m_skillName, m_numAccum, Util.StatusIndexToString( m_buffData._statIndex ), m_accumValue, "%" );
		}
	}
}






/// <summary>
/// Add Buff Around unit by message.
/// </summary>
public class AddBuffAroundUnitByMessageBuff : BuffEffectBase
{
	/// <summary>
	/// Counts qualifying units near the owner and, if the count passes the threshold, grants the
	/// owner a separate stat buff through AddBuff.
	/// </summary>
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList )
	{
		if( msg != m_buffData._message )
			return;

		// 유닛 아이디
		int unitID = (int)paramList[0];
		if( unitID != m_owner.id )
			return;

		// 범위 내에 있는 몬스터 인지 체크

		List<Tile> checkTileList = new List<Tile>();
		// checkTileList starts empty on every message and is then read, so CollectTileListByRange
		// supplies the tiles within _checkTileSize of the owner's tile.
		TileManager.Instance.pathFinding.CollectTileListByRange( checkTileList, m_owner.GetCurrTile(), null, m_buffData._checkTileSize );

		int checkCount = 0;
		// 1. 해당 조건에 맞는 유닛의 숫자가 적다면 리턴
		for( int i=0; i<checkTileList.Count; ++i )
		{
			Unit checkUnit = checkTileList[i].GetUseUnit();
			if( checkUnit == null )
				continue;

			// ~ 내 유닛인지 체크하는 구간
			if( checkTileList[i].IsTurnUnitTile() )
				continue;

			// Tiles of the current turn unit are already skipped; _checkOurTeam then keeps allies
			// only, otherwise enemies only.
			if( m_buffData._checkOurTeam )
			{
				// 내 유닛이 아니면 컨티뉴
				if( !m_owner.IsSameTeam( checkTileList[i].GetUseUnit() ) )
					continue;
			}
			else
			{
				if( m_owner.IsSameTeam( checkTileList[i].GetUseUnit() ) )
					continue;
			}


			// 수치 기반일때
			if( m_buffData._targetStatIndex != StatusIndex.None )
			{
				// With a target stat, a unit counts by its HP or MP percentage: HP 300 of max 1000
				// gives 30. With _targetValueUp it must exceed _targetValue, where 0 accepts any
				// unit; otherwise it must be at most _targetValue. Other target stats log and skip
				// the unit.
				float ownerValue = 0f;
				if( m_buffData._targetStatIndex == StatusIndex.MaxHealthPoint )
				{
					ownerValue = checkUnit.unitStatus._currHp / checkUnit.unitStatus.GetStatusValue( StatusIndex.MaxHealthPoint ) * 100f;
				}
				else if( m_buffData._targetStatIndex == StatusIndex.MaxManaPoint )
				{
					ownerValue = checkUnit.unitStatus._currMp / checkUnit.unitStatus.GetStatusValue( StatusIndex.MaxManaPoint ) * 100f;
				}
				else
				{
					Debug.Log("진정 이것을 쓸것이냐...????...");
					continue;
				}

				// 이 이상이어야한다.
				if( m_buffData._targetValueUp )
				{
					// 상승 비교 체크
					if( m_buffData._targetValue != 0 && ownerValue <= m_buffData._targetValue )
						continue;
				}
				// 이 이하여야한다.
				else
				{
					// 상승 비교 체크
					if( ownerValue > m_buffData._targetValue )
						continue;
				}
			}



			// After the loop, _targetNumUp needs at least _targetNum units, with 0 turning the
			// check off; otherwise more than _targetNum units block the buff. Example: 3 units
			// with _targetNum 2 pass the first rule and fail the second.
			checkCount++;
		}

		// 이 이상이어야한다.
		if( m_buffData._targetNumUp )
		{
			// 적합한 유닛의 숫자가 m_buffData._targetNum값보다 적다면
			if( m_buffData._targetNum != 0 && checkCount < m_buffData._targetNum )
				return;
		}
		// 이 이하여야한다.
		else
		{
			if( checkCount > m_buffData._targetNum )
				return;
		}

		// AddBuff builds an AddStatBuff from this data's stat, value and _addBuffKeepTurn and adds
		// it to the owner's status, where it runs on its own turn count.
		AddBuff();
	}
}




/// <summary>
/// Add Buff by message.
/// </summary>
public class AddBuffByMessageBuff : BuffEffectBase
{
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList )
	{
		if( msg != m_buffData._message )
			return;

		// 유닛 아이디
		int unitID = (int)paramList[0];
		if( m_owner.id != unitID )
			return;

		// No unit check here: every matching message grants another such stat buff.
		AddBuff();
	}
}



/// <summary>
/// Add Green Buff by message.
/// </summary>
public class AddHpByMessageBuff : BuffEffectBase
{
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList )
	{
		if( msg != m_buffData._message )
			return;

		// 유닛 아이디
		int unitID = (int)paramList[0];
		if( m_owner.id != unitID )
			return;


		// The amount is _targetValue percent of the owner's own _targetStatIndex value; stat 1000
		// with _targetValue -20 gives -200, a negative amount meaning damage.
		float totalDamage = m_ownerStat.GetStatusValue(m_buffData._targetStatIndex) * m_buffData._targetValue * 0.01f;
		
		// 기간틱유닛 int.maxvalue보다 큰 대미지 방지
		if( m_owner.IsGigantic() )
		{
			// For a gigantic owner damage is cut to a tenth and floored at -1500: -20000 becomes
			// -2000, then -1500. Healing is not scaled.
			if( totalDamage < 0 )	// 데미지일때.....
			{
				totalDamage *= 0.1f;
				if( totalDamage < -1500 )
				{
					totalDamage = -1500;
				}
			}
		}


		// The value is truncated toward zero and its sign flipped, so -200 goes in as 200 and
		// 150.7 as -150. Nothing is kept, so there is nothing to undo at end.
		m_owner.SetDamage( -(int)totalDamage, m_caster );

		if( BattleScene.Instance && BattleScene.Instance.IsCurrState( GameState.Play ) )
		{
			BattlePopupInfo.Instance.SetTextIndexArgument( 
				"BattleBuffStart",
				m_owner.GetName(),	// 이름
				m_skillName	// 스킬 인덱스
				);
		}
	}


	public override string ExplainBuff()
	{
		// 8 스킬 발동 메세지 : {0}
		// 9 영향을 주는 수치 : {1}
		// 10 상승률(하락률) : {2}
		string info = ScriptManager.Instance.GetText( "AddHpByMessageBuffInfo" );
		return string.Format( info, Util.EventMsgToString(m_buffData._message), Util.StatusIndexToString(m_buffData._targetStatIndex), m_buffData._targetValue );
	}
}



/// <summary>
/// Add Green Buff by message.
/// </summary>
public class AddMpByMessageBuff : BuffEffectBase
{
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList )
	{
		if( msg != m_buffData._message )
			return;

		// 유닛 아이디
		int unitID = (int)paramList[0];
		if( m_owner.id != unitID )
			return;

		// Adds _targetValue percent of the owner's _targetStatIndex value to current MP on each
		// matching message; the alarm always uses the MaxManaPoint icon. With no EndBuff override,
		// added MP stays.
		float applyVelue = m_ownerStat.GetStatusValue(m_buffData._targetStatIndex) * m_buffData._targetValue * 0.01f;
		m_ownerStat.AddMp( applyVelue );
		SetBuffAlarmEffect( StatusIndex.MaxManaPoint, applyVelue );

		if( BattleScene.Instance && BattleScene.Instance.IsCurrState( GameState.Play ) )
		{
			BattlePopupInfo.Instance.SetTextIndexArgument( 
				"BattleBuffStart",
				m_owner.GetName(),	// 이름
				m_skillName	// 스킬 인덱스
				);
		}
	}


	public override string ExplainBuff()
	{
		// 8 스킬 발동 메세지 : {0}
		// 9 영향을 주는 수치 : {1}
		// 10 상승률(하락률) : {2}
		string info = ScriptManager.Instance.GetText( "AddMpByMessageBuffInfo" );
		return string.Format( info, Util.EventMsgToString(m_buffData._message), Util.StatusIndexToString(m_buffData._targetStatIndex), m_buffData._targetValue );
	}
}




public class AddPercentStatBuff : BuffEffectBase
{
	private float m_value = 0f;

	public override void StartBuff(bool effect=true )
	{
		base.StartBuff(effect);
		// The amount is fixed once at start, e.g. stat 500 with _value 20 gives 100, and kept in
		// m_value so EndBuff removes exactly that amount even if the stat changes.
		m_value = m_ownerStat.GetStatusValue( m_buffData._statIndex ) * m_buffData._value * 0.01f;
		m_ownerStat.AddBuffStatus(m_buffData._statIndex, m_value );
		SetBuffAlarmEffect( m_buffData._statIndex, m_value );

		if( BattleScene.Instance && BattleScene.Instance.IsCurrState( GameState.Play ) )
		{
			BattlePopupInfo.Instance.SetTextIndexArgument( 
				"BattleBuffStart",
				m_owner.GetName(),	// 이름
				m_skillName	// 스킬 인덱스
				);
		}
	}


	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);

		m_ownerStat.EndBuffStatus(m_buffData._statIndex, -m_value );

		SetBuffAlarmEffect( m_buffData._statIndex, -m_value );

		if( BattleScene.Instance && BattleScene.Instance.IsCurrState( GameState.Play ) )
		{
			BattlePopupInfo.Instance.SetTextIndexArgument( 
				"BattleBuffEnd",
				m_owner.GetName(),	// 이름
				m_skillName	// 스킬 인덱스
				);
		}
	}
}


/// <summary>
/// Add Blue Buff by message.
/// </summary>
public class AddStackBuff : BuffEffectBase
{
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList )
	{
		if( msg != m_buffData._message )
			return;

		// 유닛 아이디
		int unitID = (int)paramList[0];
		if( m_owner.id != unitID )
			return;

		// 공격 시 진영 체크
		if( msg == ActionEventMessage.AttackTarget )
		{
			// On AttackTarget a stack is gained only when the skill in use does not itself use
			// essence and targets enemies.
			if( m_owner.unitStatus.GetSkillInfoByCurrUse().GetSkillLevelData()._useEssence )
				return;

			if( !m_owner.unitStatus.GetSkillInfoByCurrUse().IsTargetIsEnemy() )
				return;
		}

		// Essence rises by _value truncated to int, up to _maxValue: 8 plus 3 with _maxValue 10
		// gives 11, clamped to 10; at 10 further messages return at once.
		if( m_owner.unitStatus._unitEssence >= m_buffData._maxValue )
			return;

		// 본질 지원 처리
		m_owner.unitStatus._unitEssence += (int)m_buffData._value;
		if( m_owner.unitStatus._unitEssence >= m_buffData._maxValue )
		{
			m_owner.unitStatus._unitEssence = (int)m_buffData._maxValue;
		}

		// HUD 갱신
		m_owner.m_statusBar.Refresh();

		//본질 MAX 달성 이벤트 호출 ★
		object[] param = { m_owner.id };
		// ChangeEssence carries the owner's id as its first parameter, the form every message
		// handler here reads.
		FFMonoBehaviourManager.Instance.SendEventActionMessage( ActionEventMessage.ChangeEssence, param );
	}
}





public class AddStatBuff : BuffEffectBase
{
	public override void StartBuff(bool effect=true )
	{
		base.StartBuff(effect);

		// Adds _value as it is; EndBuff subtracts the same _value from the same BuffData, so the
		// pair cancels.
		m_ownerStat.AddBuffStatus(m_buffData._statIndex, m_buffData._value );
		SetBuffAlarmEffect( m_buffData._statIndex, m_buffData._value );

		if( BattleScene.Instance && BattleScene.Instance.IsCurrState( GameState.Play ) )
		{
			BattlePopupInfo.Instance.SetTextIndexArgument( 
				"BattleBuffStart",
				m_owner.GetName(),	// 이름
				m_skillName	// 스킬 인덱스
				);
		}
	}


	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);

		m_ownerStat.EndBuffStatus(m_buffData._statIndex, -m_buffData._value );

		SetBuffAlarmEffect( m_buffData._statIndex, -m_buffData._value );

		if( BattleScene.Instance && BattleScene.Instance.IsCurrState( GameState.Play ) )
		{
			BattlePopupInfo.Instance.SetTextIndexArgument( 
				"BattleBuffEnd",
				m_owner.GetName(),	// 이름
				m_skillName	// 스킬 인덱스
				);
		}
	}


	public override string ExplainBuff()
	{
		// 8 영향을 주는 수치 : {0}
		// 9 상승률(하락률) : {1}
		string info = ScriptManager.Instance.GetText( "AddStatBuffInfo" );
		return string.Format( info, Util.StatusIndexToString(m_buffData._statIndex), m_buffData._value );
	}
}




public class AddTargetStatByMessageBuff : BuffEffectBase
{
	private float m_applyValue = 0f;

	/// <summary>
	/// Removes the amount the last message applied, 0 if none came.
	/// </summary>
	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);

		m_ownerStat.EndBuffStatus(m_buffData._statIndex, -m_applyValue );

		SetBuffAlarmEffect( m_buffData._statIndex, -m_applyValue );

		if( BattleScene.Instance && BattleScene.Instance.IsCurrState( GameState.Play ) )
		{
			BattlePopupInfo.Instance.SetTextIndexArgument( 
				"BattleBuffEnd",
				m_owner.GetName(),	// 이름
				m_skillName	// 스킬 인덱스
				);
		}
	}

	/// <summary>
	/// Each matching message first removes the previous amount so that only one amount is applied
	/// at a time, then recomputes and applies it.
	/// </summary>
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList )
	{
		if( msg != m_buffData._message )
			return;

		// 유닛 아이디
		int unitID = (int)paramList[0];
		if( m_owner.id != unitID )
			return;

		// 이전 버프를 푼다.
		m_ownerStat.EndBuffStatus(m_buffData._statIndex, -m_applyValue );

		// 수치에 의해서..
		if( m_buffData._targetStatIndex == StatusIndex.MaxHealthPoint )
		{
			// The bonus grows with the missing share: HP 250 of max 1000 with _value 40 gives 0.75
			// * 40 = 30, and full HP gives 0.
			m_applyValue = (1f - m_ownerStat._currHp / m_ownerStat.GetStatusValue( StatusIndex.MaxHealthPoint ))  * m_buffData._value;
		}
		else if( m_buffData._targetStatIndex == StatusIndex.MaxManaPoint )
		{
			m_applyValue = (1f - m_ownerStat._currMp / m_ownerStat.GetStatusValue( StatusIndex.MaxManaPoint ))  * m_buffData._value;
		}
		else
		{
			Debug.Log("여기 들어 오냐? 여기 들어 오면 확인 해봐야 한다.");
			// Any other target stat uses that stat's value times _value directly, with no percent
			// factor.
			m_applyValue = m_ownerStat.GetStatusValue( m_buffData._targetStatIndex ) * m_buffData._value;
		}

		// 버프 추가 
		m_ownerStat.AddBuffStatus(m_buffData._statIndex, m_applyValue );

		SetBuffAlarmEffect( m_buffData._statIndex, m_applyValue );

		if( BattleScene.Instance && BattleScene.Instance.IsCurrState( GameState.Play ) )
		{
			BattlePopupInfo.Instance.SetTextIndexArgument( 
				"BattleBuffStart",
				m_owner.GetName(),	// 이름
				m_skillName	// 스킬 인덱스
				);
		}
	}


}
