using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AIManager : FFMonoBehaviour
{
	Dictionary<Tile, int> m_checkTileList = new Dictionary<Tile, int>();
	Tile m_bestSkillTile;
	SkillInfo m_skillInfo;
	Tile m_currTile;
	Unit m_owner;
	BaseAI m_ai;
	AIBestTileInfo m_bestInfo = new AIBestTileInfo();
	List<Tile> m_tempList1 = new List<Tile>();
	List<Tile> m_tempList2 = new List<Tile>();
	List<float> m_tempFloatList = new List<float>();

	static AIManager instance;
	public static AIManager Instance { get { return instance; } }

	public override void Awake()
	{
		base.Awake();

		instance = this;
	}

	public void StartTurn(Unit owner)
	{
		m_owner = owner;
		m_ai = owner.GetComponent<BaseAI>();
		m_bestInfo.Reset();
	}

	public AIBestTileInfo GetBestTile()
	{
		return m_bestInfo;
	}

	public void AddTileCheck(AITileCheckIndex index, int score)
	{
		object[] param = new object[1];
		param[0] = score;

		Type thisType = this.GetType();
		System.Reflection.MethodInfo theMethod = thisType.GetMethod(string.Format("{0}", index), System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
		theMethod.Invoke(this, param);
	}

	public void CheckStart(SkillInfo skillInfo, AIAgroIndex agroIndex, bool enableAttack = true)
	{
		m_checkTileList.Clear();

		m_currTile = m_owner.GetStartTile();
		m_skillInfo = skillInfo;
		m_bestInfo.Reset();
		m_bestSkillTile = null;

		TileManager.Instance.pathFinding.SettingTile(m_owner, m_currTile, m_ai.m_move, m_ai.m_range, skillInfo);
		var enableTileList = TileManager.Instance.pathFinding.GetEnableMoveTileList();
		for (int i = 0; i < enableTileList.Count; ++i)
		{
			if (enableTileList[i].IsFriendlyTile())
				continue;

			if (enableTileList[i].IsAlertRange() && !ObjectManager.Instance.IsEnableAlertAI())
				m_checkTileList.Add(enableTileList[i], -20);
			else if (enableTileList[i].IsSightRange() && !ObjectManager.Instance.IsEnableSightAI())
				m_checkTileList.Add(enableTileList[i], -10);
			else
				m_checkTileList.Add(enableTileList[i], 0);
		}

		if(BattleScene.Instance.aiLog)
			Debug.Log(string.Format("!!!! {0}Skill CheckStart!", skillInfo.GetSkillScript()._skillName));
		if (enableAttack)
		{
			if (skillInfo.GetSkillScript()._skillTargetType == TargetType.GlobalEnemy || skillInfo.GetSkillScript()._skillTargetType == TargetType.GlobalFriendly)
				m_bestSkillTile = m_currTile;
			else
			{
				switch (agroIndex)
				{
					case AIAgroIndex.LowHP:
						bool foundProvecationTarget = false;
						if(m_owner._statusSwitch._provocationTarget)
						{
							foundProvecationTarget = FindProvecationTarget();
						}
						if (!foundProvecationTarget)
						{
							FindLowHpUnitTile();
						}
						break;
					case AIAgroIndex.HighHP:
						FindHighHpUnitTile();
						break;
					case AIAgroIndex.HighMana:
						FindHighManaUnitTile();
						break;
					case AIAgroIndex.ManyTarget:
						FindManyTargetUnitTile();
						break;
					case AIAgroIndex.CurrTile:
						FindCurrTile();
						break;
					case AIAgroIndex.NoDebuff:
						FindNoDebuffUnitTile();
						break;
				}
			}
		}

		m_ai.DicideAction(m_bestSkillTile);
		m_owner.ClickSkill(m_skillInfo);
	}

	bool FindProvecationTarget()
	{
		var moveSkillRangeTileList = TileManager.Instance.pathFinding.GetEnableSkillTileList();
		for (int i = 0; i < moveSkillRangeTileList.Count; ++i)
		{
			Unit targetUnit = moveSkillRangeTileList[i].GetUseUnit();
			if (targetUnit == null)
				continue;
			if (targetUnit.id != m_owner._statusSwitch._provocationTarget.id)
				continue;

			m_bestSkillTile = moveSkillRangeTileList[i];
		}

		if (m_bestSkillTile == null) return false;

		return true;
	}

	void FindLowHpUnitTile()
	{
		if (m_ai.m_range.GetLongestSize() == 0)
		{
			int bestTileUnitNum = 0;
			foreach (var checkTile in m_checkTileList)
			{
				Tile tile = checkTile.Key;
				int targetUnitNum = 0;

				TileManager.Instance.pathFinding.CollectTileListByRange(m_tempList1, tile, m_currTile, m_skillInfo.GetSkillLevelData()._radiusSize);
				for (int i = 0; i < m_tempList1.Count; ++i)
				{
					Tile checkNextTile = m_tempList1[i];

					Unit targetUnit = checkNextTile.GetUseUnit();
					if (targetUnit == null)
						continue;
					if (targetUnit.GetAi() && targetUnit.GetAi().IsAlertAI() && !ObjectManager.Instance.IsEnableAlertAI())
						continue;
					if (!EnableAttack(targetUnit))
						continue;

					if (m_skillInfo.IsTargetIsEnemy())
					{
						if (m_owner.IsSameTeam(targetUnit))
							continue;

						targetUnitNum++;
					}
					else
					{
						if (!m_owner.IsSameTeam(targetUnit))
							continue;
						if (m_skillInfo.GetSkillScript()._skillActionType == SkillActionType.RecoveryHp && targetUnit.unitStatus._currHpPercent == 1.0f)
							continue;

						targetUnitNum++;
					}
				}

				if(targetUnitNum > bestTileUnitNum)
				{
					m_bestSkillTile = tile;
					bestTileUnitNum = targetUnitNum;
				}

				m_tempList1.Clear();
			}
		}
		else
		{
			float bestHpPercent = 1.2f;
			int bestSkillDamage = 0;
			var moveSkillRangeTileList = TileManager.Instance.pathFinding.GetEnableSkillTileList();
			for (int i = 0; i < moveSkillRangeTileList.Count; ++i)
			{
				Unit targetUnit = moveSkillRangeTileList[i].GetUseUnit();
				if (targetUnit == null)
					continue;
				if (!EnableAttack(targetUnit))
					continue;

				float currHp = targetUnit.unitStatus._currHpPercent;
				if (currHp <= bestHpPercent)
				{
					int resultDamage = m_skillInfo.CalcSkill(targetUnit);

					if (currHp < bestHpPercent)
					{
						bestHpPercent = currHp;
						m_bestSkillTile = moveSkillRangeTileList[i];
						bestSkillDamage = resultDamage;
					}
					else if (resultDamage > bestSkillDamage)
					{
						bestHpPercent = currHp;
						m_bestSkillTile = moveSkillRangeTileList[i];
						bestSkillDamage = resultDamage;
					}
				}
			}

			m_tempList1.Clear();
		}
	}

	void FindHighHpUnitTile()
	{
		float bestHpPercent = 0f;
		var moveSkillRangeTileList = TileManager.Instance.pathFinding.GetEnableSkillTileList();
		for (int i = 0; i < moveSkillRangeTileList.Count; ++i)
		{
			Unit targetUnit = moveSkillRangeTileList[i].GetUseUnit();
			if (!EnableAttack(targetUnit))
				continue;

			if (bestHpPercent < targetUnit.unitStatus._currHpPercent)
			{
				m_bestSkillTile = moveSkillRangeTileList[i];
				bestHpPercent = targetUnit.unitStatus._currHpPercent;
			}
		}

		m_tempList1.Clear();
	}

	void FindHighManaUnitTile()
	{
		float bestMpPercent = -1f;
		var moveSkillRangeTileList = TileManager.Instance.pathFinding.GetEnableSkillTileList();
		for (int i = 0; i < moveSkillRangeTileList.Count; ++i)
		{
			Unit targetUnit = moveSkillRangeTileList[i].GetUseUnit();
			if (!EnableAttack(targetUnit))
				continue;

			if(bestMpPercent < targetUnit.unitStatus._currMpPercent)
			{
				m_bestSkillTile = moveSkillRangeTileList[i];
				bestMpPercent = targetUnit.unitStatus._currMpPercent;
			}
		}

		m_tempList1.Clear();
	}

	void FindNoDebuffUnitTile()
	{
		float bestHpPercent = -1f;
		var moveSkillRangeTileList = TileManager.Instance.pathFinding.GetEnableSkillTileList();
		for (int i = 0; i < moveSkillRangeTileList.Count; ++i)
		{
			Unit targetUnit = moveSkillRangeTileList[i].GetUseUnit();
			if (!EnableAttack(targetUnit))
				continue;
			if (targetUnit.unitStatus.IsAlreadyDeBuff())
				continue;

			if (bestHpPercent < targetUnit.unitStatus._currHpPercent)
			{
				m_bestSkillTile = moveSkillRangeTileList[i];
				bestHpPercent = targetUnit.unitStatus._currHpPercent;
			}
		}

		m_tempList1.Clear();
	}

	void FindManyTargetUnitTile()
	{
		if (m_ai.m_range.GetLongestSize() == 0)
		{
			int bestTileUnitNum = 0;
			foreach (var checkTile in m_checkTileList)
			{
				Tile tile = checkTile.Key;
				int targetUnitNum = 0;

				TileManager.Instance.pathFinding.CollectTileListByRange(m_tempList1, tile, m_currTile, m_skillInfo.GetSkillLevelData()._radiusSize);
				for (int i = 0; i < m_tempList1.Count; ++i)
				{
					Tile checkNextTile = m_tempList1[i];

					Unit targetUnit = checkNextTile.GetUseUnit();
					if (targetUnit == null)
						continue;
					if (targetUnit.GetAi() && targetUnit.GetAi().IsAlertAI() && !ObjectManager.Instance.IsEnableAlertAI())
						continue;
					if (!EnableAttack(targetUnit))
						continue;

					if (m_skillInfo.IsTargetIsEnemy())
					{
						if (m_owner.IsSameTeam(targetUnit))
							continue;

						targetUnitNum++;
					}
					else
					{
						if (!m_owner.IsSameTeam(targetUnit))
							continue;
						if (m_skillInfo.GetSkillScript()._skillActionType == SkillActionType.RecoveryHp && targetUnit.unitStatus._currHpPercent == 1.0f)
							continue;

						targetUnitNum++;
					}
				}

				if(targetUnitNum > bestTileUnitNum)
				{
					m_bestSkillTile = tile;
					bestTileUnitNum = targetUnitNum;
				}

				m_tempList1.Clear();
			}
		}
		else
		{
			int bestTileUnitNum = 0;
			var moveSkillRangeTileList = TileManager.Instance.pathFinding.GetEnableSkillTileList();
			for (int i = 0; i < moveSkillRangeTileList.Count; ++i)
			{
				Tile tile = moveSkillRangeTileList[i];
				int targetUnitNum = 0;

				TileManager.Instance.pathFinding.CollectTileListByRange(m_tempList1, tile, m_currTile, m_skillInfo.GetSkillLevelData()._radiusSize);
				for (int j = 0; j < m_tempList1.Count; ++j)
				{
					Tile checkNextTile = m_tempList1[j];

					Unit targetUnit = checkNextTile.GetUseUnit();
					if (targetUnit == null)
						continue;
					if (!EnableAttack(targetUnit))
						continue;

					if (m_skillInfo.IsTargetIsEnemy())
					{
						if (m_owner.IsSameTeam(targetUnit))
							continue;

						targetUnitNum++;
					}
					else
					{
						if (!m_owner.IsSameTeam(targetUnit))
							continue;
						if (m_skillInfo.GetSkillScript()._skillActionType == SkillActionType.RecoveryHp && targetUnit.unitStatus._currHpPercent == 1.0f)
							continue;

						targetUnitNum++;
					}
				}

				if(targetUnitNum > bestTileUnitNum)
				{
					m_bestSkillTile = tile;
					bestTileUnitNum = targetUnitNum;
				}

				m_tempList1.Clear();
			}
		}

	}

	void FindCurrTile()
	{
		m_bestSkillTile = m_currTile;
	}
	
	bool EnableAttack(Unit unit)
	{
		BaseAI unitAI = unit.GetAi();
		if (unitAI == null)
			return true;

		if (unitAI.IsAlertAI() && !ObjectManager.Instance.IsEnableAlertAI())
			return false;
		if (unit.GetCurrTile().IsSightRange() && !ObjectManager.Instance.IsEnableSleepAI())
			return false;

		return true;
	}

	public void CheckEnd()
	{
		Tile bestTile = null;
		int bestScore = 0;
		foreach(var checkTile in m_checkTileList)
		{
			Tile tile = checkTile.Key;
			int score = checkTile.Value;

			if (bestTile == null)
			{
				bestTile = tile;
				bestScore = score;
			}
			else if (score > bestScore)
			{
				bestTile = tile;
				bestScore = score;
			}
		}

		if (bestTile == null)
			bestTile = m_currTile;

		m_bestInfo.Reset();
		m_bestInfo.moveTile = bestTile;
		m_bestInfo.useSkillSlotIndex = m_skillInfo.GetSlotIndex();
		m_bestInfo.score = bestScore;

		if(m_bestSkillTile != null)
		{
			TileManager.Instance.pathFinding.CollectTileListByRange(m_tempList1, m_bestSkillTile, null, m_ai.m_range);
			if (m_tempList1.Contains(bestTile))
			{
				m_bestInfo.skillTile = m_bestSkillTile;

				if(m_skillInfo.GetSkillLevelData()._radiusSize.GetLongestSize() == 0 && m_bestInfo.useSkillSlotIndex != SkillSlotIndex.Attack)
				{
					m_bestInfo.score += Util.GetRandomIntValue(0, 4);
				}
			}
		}

		m_tempList1.Clear();
	}

	public void LowHpEnemyNearTile(int score)
	{
		Unit targetUnit = FindBestTargetByAllUnit(false, true);
		if (targetUnit == null)
			return;

		FindTargetNearTile(targetUnit, score, false);
	}

	public void LowHpFriendlyNearTile(int score)
	{
		Unit targetUnit = FindBestTargetByAllUnit(true, true);
		if (targetUnit == null)
			return;

		FindTargetNearTile(targetUnit, score, true);
	}

	public void EnemyNearTile(int score)
	{
		Unit targetUnit = FindBestTargetByAllUnit(false, false);
		if (targetUnit == null)
			return;

		FindTargetNearTile(targetUnit, score, false);
	}

	public void FriendlyNearTile(int score)
	{
		Unit targetUnit = FindBestTargetByAllUnit(true, false);
		if (targetUnit == null)
			return;

		FindTargetNearTile(targetUnit, score, true);
	}

	Unit FindBestTargetByAllUnit(bool isSameTeam, bool lowHp)
	{
		var unitList = ObjectManager.Instance.GetUnitList();

		float bestHpPercent = 1.2f;
		float bestDist = 99999;
		Unit bestUnit = null;
		for (int i = 0; i < unitList.Count; ++i)
		{
			Unit unit = unitList[i];

			if (unit == m_owner)
				continue;
			if (m_owner.IsSameTeam(unit) != isSameTeam)
				continue;
			if (!EnableAttack(unit))
				continue;

			float maxHp = unit.unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint);
			float currHp = unit.unitStatus._currHp;
			float hpPercent = currHp / maxHp;
			if (!lowHp)
				hpPercent = 1.0f;

			if (hpPercent <= bestHpPercent)
			{
				float dist = Vector3.Distance(m_owner.pos, unit.pos);
				if(hpPercent < bestHpPercent)
				{
					bestHpPercent = hpPercent;
					bestUnit = unit;
					bestDist = dist;
				}
				else if(dist < bestDist)
				{
					bestHpPercent = hpPercent;
					bestUnit = unit;
					bestDist = dist;
				}
			}
		}

		return bestUnit;
	}

	public void FindTargetNearTile(Unit target, int score, bool isSameTeam)
	{
		m_tempFloatList.Clear();
		var targetTile = target.GetCurrTile();
		TileManager.Instance.pathFinding.CalcMoveTrail(target, m_currTile, targetTile);
		var movingTrailList = TileManager.Instance.pathFinding.GetMovingTrailList();

		m_tempList1.Clear();
		m_tempList2.Clear();
		var moveTileList = TileManager.Instance.pathFinding.GetEnableMoveTileList();

		int distIndex = -1;
		for (int i = 0; i < movingTrailList.Count; ++i)
		{
			Tile currTile = movingTrailList[i];
			if (!moveTileList.Contains(currTile))
				continue;

			++distIndex;
			if (!m_checkTileList.ContainsKey(currTile))
				continue;
			if (!currTile.CheckEnableMoveMapType())
				continue;
			if (m_tempList1.Contains(currTile))
				continue;

			int addScore = Util.Lower(score - (float)score * (float)distIndex * 0.1f);
			m_checkTileList[currTile] += addScore;
			if (BattleScene.Instance.aiLog)
				Debug.Log(string.Format("FindNextTargetTile! Target={0}, x={1}, z={2} Tile AddScore={3}", targetTile.GetUseUnit().unitStatus._unitScript._unitName, currTile.verticalIndex, currTile.horizonIndex, addScore));

			m_tempList1.Add(currTile);
		}


		distIndex = 0;
		for (int i = 0; i < movingTrailList.Count; ++i)
		{
			Tile currTile = movingTrailList[i];
			if (!moveTileList.Contains(currTile))
				continue;

			++distIndex;
			currTile.CollectNearTile(m_tempList2);
			for (int j = 0; j < m_tempList2.Count; ++j)
			{
				currTile = m_tempList2[j];

				if (!m_checkTileList.ContainsKey(currTile))
					continue;
				if (!currTile.CheckEnableMoveMapType())
					continue;
				if (m_tempList1.Contains(currTile))
					continue;

				int addScore = Util.Lower(score - (float)score * (float)distIndex * 0.1f);
				m_checkTileList[currTile] += addScore;
				if (BattleScene.Instance.aiLog)
					Debug.Log(string.Format("FindNextTargetTile! Target={0}, x={1}, z={2} Tile AddScore={3}", targetTile.GetUseUnit().unitStatus._unitScript._unitName, currTile.verticalIndex, currTile.horizonIndex, addScore));
				m_tempList1.Add(currTile);
			}

			m_tempList2.Clear();
		}

		m_tempList1.Clear();
		m_tempList2.Clear();
	}

	public void DangerousTile(int score)
	{
		m_tempList1.Clear();

		var unitList = ObjectManager.Instance.GetUnitList();
		for (int i = 0; i < unitList.Count; ++i)
		{
			Unit unit = unitList[i];
			if (m_owner.IsSameTeam(unit))
				continue;

			SkillInfo attackSkillInfo = unit.unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Attack);
			if (attackSkillInfo == null)
				continue;
			if (attackSkillInfo.GetSkillLevelData()._rangeSize.GetLongestSize() > 3)
				continue;

			TileManager.Instance.ResetTileProperty(unit);
			TileManager.Instance.pathFinding.SettingTile(unit, unit.GetCurrTile(), unit.unitStatus.GetMoveSize(), attackSkillInfo.GetSkillLevelData()._rangeSize, attackSkillInfo);

			var attackTileList = TileManager.Instance.pathFinding.GetSkillRangeTileList();
			for (int j = 0; j < attackTileList.Count; ++j)
			{
				if (!m_checkTileList.ContainsKey(attackTileList[j]))
					continue;
				if (m_tempList1.Contains(attackTileList[j]))
					continue;
				m_tempList1.Add(attackTileList[j]);
			}
		}

		for(int i = 0; i < m_tempList1.Count; ++i)
		{
			m_checkTileList[m_tempList1[i]] += score;
			if (BattleScene.Instance.aiLog)
				Debug.Log(string.Format("DangerousTile, x={0}, z={1} Tile AddScore={2}", m_tempList1[i].verticalIndex, m_tempList1[i].horizonIndex, score));
		}

		m_tempList1.Clear();

		TileManager.Instance.ResetTileProperty(m_owner);
		TileManager.Instance.pathFinding.SettingTile(m_owner, m_currTile, m_ai.m_move, m_ai.m_range, m_skillInfo);
	}


	public void MarchNexus(int score)
	{
		float bestDist = 99999;
		Tile nexusTile = null;

		var unitList = ObjectManager.Instance.GetUnitList();
		for (int i = 0; i < unitList.Count; ++i)
		{
			Unit unit = unitList[i];
			if (!unit.IsNexus())
				continue;

			float dist = Vector3.Distance(m_currTile.pos, unit.pos);
			if (dist < bestDist)
			{
				bestDist = dist;
				nexusTile = unit.GetCurrTile();
			}
		}

		Tile nearNexusTile = null;
		bestDist = 99999;
		foreach(var checkTile in m_checkTileList)
		{
			Tile tile = checkTile.Key;

			float dist = Vector3.Distance(nexusTile.pos, tile.pos);
			if (dist < bestDist)
			{
				bestDist = dist;
				nearNexusTile = tile;
			}
		}

		if (nearNexusTile == null)
			return;

		m_checkTileList[nearNexusTile] += score;
	}

	public void TargetWayPoint(int score)
	{
		if (m_ai.nextWayPointInfo == null)
			return;

		Tile nextTile = null;
		float bestDist = 99999;
		foreach (var checkTile in m_checkTileList)
		{
			Tile tile = checkTile.Key;

			float dist = Vector3.Distance(m_ai.nextWayPointInfo._Tile.pos, tile.pos);
			if (dist < bestDist)
			{
				bestDist = dist;
				nextTile = tile;
			}
		}

		if (nextTile == null)
			return;

		m_checkTileList[nextTile] += score;
	}

	public void StayCurrTile(int score)
	{
		if(m_owner.GetCurrTile() == null || !m_checkTileList.ContainsKey(m_owner.GetCurrTile()))
		{
			Debug.Log("AAAAA");
			return;
		}
		
		m_checkTileList[m_owner.GetCurrTile()] += score;
		if (BattleScene.Instance.aiLog)
			Debug.Log(string.Format("StayCurrTile, x={0}, z={1} Tile AddScore={2}", m_owner.GetCurrTile().verticalIndex, m_owner.GetCurrTile().horizonIndex, score));
	}


	public void FindBestAttackSkillTile(int score)
	{
		if (m_bestSkillTile == null)
			return;

		m_tempList2.Clear();
		if (m_ai.m_range.GetLongestSize() != 0)
		{
			Unit targetUnit = m_bestSkillTile.GetUseUnit();
			if (targetUnit == null)
			{
				LogSystem.Instance.Log("FindBestAttackSkillTile targetUnit is null!");
				return;
			}
			if (targetUnit.unitStatus == null)
			{
				LogSystem.Instance.Log("FindBestAttackSkillTile targetUnitstatus is null!");
				return;
			}

			SkillInfo targetUnitAttackSkillInfo = targetUnit.unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Start);
			if (targetUnitAttackSkillInfo != null)
				TileManager.Instance.pathFinding.CollectTileListByRange(m_tempList2, m_bestSkillTile, null, targetUnitAttackSkillInfo.GetSkillLevelData()._rangeSize);
		}

		TileManager.Instance.pathFinding.CollectTileListByRange(m_tempList1, m_bestSkillTile, null, m_ai.m_range);
		for(int i = 0; i < m_tempList1.Count; ++i)
		{
			if(!m_checkTileList.ContainsKey(m_tempList1[i]))
				continue;

			if(m_tempList2.Contains(m_tempList1[i]))
				m_checkTileList[m_tempList1[i]] += score / 3;
			else
				m_checkTileList[m_tempList1[i]] += score;

			if (BattleScene.Instance.aiLog)
				Debug.Log(string.Format("FindBestAttackSkillTile, x={0}, z={1} Tile AddScore={2}", m_tempList1[i].verticalIndex, m_tempList1[i].horizonIndex, score));
		}

		m_tempList1.Clear();
	}

	public void FindBestMoveTileNumTarget(int score)
	{
		if (m_bestSkillTile == null)
			return;

		TileManager.Instance.pathFinding.CollectTileListByRange(m_tempList1, m_bestSkillTile, null, m_ai.m_range);
		for (int i = 0; i < m_tempList1.Count; ++i)
		{
			if (!m_checkTileList.ContainsKey(m_tempList1[i]))
				continue;

			int targetNum = 0;

			TileManager.Instance.pathFinding.CollectTileListByRange(m_tempList2, m_bestSkillTile, m_tempList1[i], m_skillInfo.GetSkillLevelData()._radiusSize);
			for (int j = 0; j < m_tempList2.Count; ++j)
			{
				Tile checkNextTile = m_tempList2[j];

				Unit targetUnit = checkNextTile.GetUseUnit();
				if (targetUnit == null)
					continue;

				if (m_skillInfo.IsTargetIsEnemy())
				{
					if (m_owner.IsSameTeam(targetUnit))
						continue;

					targetNum++;
				}
				else
				{
					if (!m_owner.IsSameTeam(targetUnit))
						continue;
					if (m_skillInfo.GetSkillScript()._skillActionType == SkillActionType.RecoveryHp && targetUnit.unitStatus._currHpPercent == 1.0f)
						continue;

					targetNum++;
				}
			}

			m_tempList2.Clear();

			int resultScore = score * targetNum;
			m_checkTileList[m_tempList1[i]] += resultScore;
			if (BattleScene.Instance.aiLog)
				Debug.Log(string.Format("FindBestMoveTileNumTarget, x={0}, z={1} Tile AddScore={2}", m_tempList1[i].verticalIndex, m_tempList1[i].horizonIndex, resultScore));
		}

		m_tempList1.Clear();
		
	}
}
