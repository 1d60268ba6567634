using UnityEngine;
using System.Collections.Generic;

// 이동 가능 타일, 스킬 사정거리, 이동 경로 계산. (TileManager.pathFinding)
public class PathFinding
{
    Dictionary<Tile, int> m_costList = new Dictionary<Tile, int>();
    Dictionary<Tile, int> m_searchCostList = new Dictionary<Tile, int>();
    Dictionary<Tile, Tile> m_searchParentList = new Dictionary<Tile, Tile>();

    List<Tile> m_enableMoveTileList = new List<Tile>();
    List<Tile> m_skillRangeTileList = new List<Tile>();
    List<Tile> m_enableSkillTileList = new List<Tile>();
    List<Tile> m_movingTrailList = new List<Tile>();
    List<Tile> m_trailTileList = new List<Tile>();
    List<Tile> m_tempList = new List<Tile>();

    Tile m_movingTile;
    Tile m_attackTile;

    static readonly int[] s_nearV = { 1, -1, 0, 0 };
    static readonly int[] s_nearH = { 0, 0, 1, -1 };

    public void Init()
    {
        Reset();
    }

    public void Reset()
    {
        ShowTiles(m_enableMoveTileList, false, false);
        ShowTiles(m_skillRangeTileList, false, false);
        m_enableMoveTileList.Clear();
        m_skillRangeTileList.Clear();
        m_enableSkillTileList.Clear();
        m_costList.Clear();
    }

    public void ResetTrail()
    {
        for (int i = 0; i < m_trailTileList.Count; i++)
        {
            m_trailTileList[i].m_showTrail = false;
            m_trailTileList[i].m_showTarget = false;
        }
        m_trailTileList.Clear();
        m_movingTile = null;
        m_attackTile = null;

        if (BattleScene.Instance != null && BattleScene.Instance.GetLineEffect() != null)
        {
            BattleScene.Instance.GetLineEffect().Show(false);
        }
    }

    /// <summary>
    /// 이동 가능한 타일과 그 타일들에서 스킬이 닿는 타일을 계산한다.
    /// </summary>
    public void SettingTile(Unit owner, Tile startTile, int move, TileSize range, SkillInfo skillInfo)
    {
        Reset();
        if (startTile == null)
        {
            return;
        }

        Search(owner, startTile, move, false, m_costList, m_searchParentList);
        foreach (Tile tile in m_costList.Keys)
        {
            if (tile == startTile || IsEnableStop(owner, tile))
            {
                m_enableMoveTileList.Add(tile);
            }
        }

        for (int i = 0; i < m_enableMoveTileList.Count; i++)
        {
            m_tempList.Clear();
            CollectTileListByRange(m_tempList, m_enableMoveTileList[i], null, range);
            for (int j = 0; j < m_tempList.Count; j++)
            {
                if (!m_skillRangeTileList.Contains(m_tempList[j]))
                {
                    m_skillRangeTileList.Add(m_tempList[j]);
                }
            }
        }
        m_tempList.Clear();

        if (skillInfo != null && ObjectManager.Instance != null)
        {
            TargetType targetType = skillInfo.GetSkillScript()._skillTargetType;
            bool global = targetType == TargetType.GlobalEnemy || targetType == TargetType.GlobalFriendly;
            List<Unit> unitList = ObjectManager.Instance.GetUnitList();
            for (int i = 0; i < unitList.Count; i++)
            {
                Tile unitTile = unitList[i].GetCurrTile();
                if (unitTile == null || !IsSkillTarget(owner, unitList[i], skillInfo))
                {
                    continue;
                }

                if (global || m_skillRangeTileList.Contains(unitTile))
                {
                    m_enableSkillTileList.Add(unitTile);
                }
            }
        }

        ShowTiles(m_skillRangeTileList, false, true);
        ShowTiles(m_enableMoveTileList, true, false);
    }

    public List<Tile> GetEnableMoveTileList()
    {
        return m_enableMoveTileList;
    }

    public List<Tile> GetEnableSkillTileList()
    {
        return m_enableSkillTileList;
    }

    public List<Tile> GetSkillRangeTileList()
    {
        return m_skillRangeTileList;
    }

    public List<Tile> GetMovingTrailList()
    {
        return m_movingTrailList;
    }

    public Tile GetMovingTile()
    {
        return m_movingTile;
    }

    public Tile GetAttackTile()
    {
        return m_attackTile;
    }

    /// <summary>
    /// 유닛을 무시한 from -> to 경로. 목적지부터 출발지 순서로 담는다.
    /// </summary>
    public void CalcMoveTrail(Unit unit, Tile from, Tile to)
    {
        m_movingTrailList.Clear();
        if (from == null || to == null)
        {
            return;
        }

        Search(unit, from, int.MaxValue, true, m_searchCostList, m_searchParentList);
        if (!m_searchCostList.ContainsKey(to))
        {
            return;
        }

        for (Tile tile = to; tile != null; tile = m_searchParentList.ContainsKey(tile) ? m_searchParentList[tile] : null)
        {
            m_movingTrailList.Add(tile);
        }
    }

    /// <summary>
    /// owner 가 지나갈 수 있는 from -> to 이동 경로. (from 제외, 출발 순서)
    /// </summary>
    public void CollectMovePath(List<Tile> list, Unit owner, Tile from, Tile to)
    {
        list.Clear();
        if (from == null || to == null || from == to)
        {
            return;
        }

        Search(owner, from, int.MaxValue, false, m_searchCostList, m_searchParentList);
        if (!m_searchCostList.ContainsKey(to))
        {
            list.Add(to);
            return;
        }

        for (Tile tile = to; tile != from; tile = m_searchParentList[tile])
        {
            list.Insert(0, tile);
        }
    }

    /// <summary>
    /// 플레이어가 누른 타일로 이동/스킬 대상을 정한다. 쓸 수 없는 타일이면 false.
    /// </summary>
    public bool ShowTrail(Unit owner, Tile currTile, Tile targetTile, SkillInfo skillInfo)
    {
        ResetTrail();

        if (skillInfo != null && skillInfo.IsEnableClickTile())
        {
            if (!m_enableMoveTileList.Contains(targetTile))
            {
                return false;
            }
            m_movingTile = targetTile;
            m_attackTile = targetTile;
        }
        else if (skillInfo != null && (m_enableSkillTileList.Contains(targetTile)
            || (skillInfo.GetSkillScript()._skillTargetType == TargetType.TileTarget && m_skillRangeTileList.Contains(targetTile))))
        {
            m_movingTile = FindSkillMoveTile(targetTile, currTile, skillInfo);
            if (m_movingTile == null)
            {
                return false;
            }
            m_attackTile = targetTile;
        }
        else if (m_enableMoveTileList.Contains(targetTile))
        {
            m_movingTile = targetTile;
        }
        else
        {
            return false;
        }

        ShowMoveTrail(owner, currTile, skillInfo);
        return true;
    }

    public void ShowAITrail(Unit owner, Tile currTile, Tile moveTile, Tile skillTile, SkillInfo skillInfo)
    {
        ResetTrail();
        m_movingTile = (moveTile != null) ? moveTile : currTile;
        m_attackTile = skillTile;
        ShowMoveTrail(owner, currTile, skillInfo);
    }

    public void CollectTileListByRange(List<Tile> list, Tile centerTile, Tile fromTile, int range)
    {
        if (centerTile == null)
        {
            return;
        }

        for (int v = -range; v <= range; v++)
        {
            for (int h = -range; h <= range; h++)
            {
                if (Mathf.Abs(v) + Mathf.Abs(h) <= range)
                {
                    AddRangeTile(list, centerTile, v, h);
                }
            }
        }
    }

    /// <summary>
    /// TileSize 모양에 따른 범위. x 는 세로 인덱스, z 는 가로 인덱스 방향.
    /// HalfLine 은 fromTile 에서 centerTile 로 향하는 방향으로 뻗는다.
    /// </summary>
    public void CollectTileListByRange(List<Tile> list, Tile centerTile, Tile fromTile, TileSize size)
    {
        if (centerTile == null)
        {
            return;
        }

        if (size == null)
        {
            AddRangeTile(list, centerTile, 0, 0);
            return;
        }

        int sizeX = (int)size.x;
        int sizeZ = (int)size.z;
        switch (size.sizeIndex)
        {
            case TileSizeIndex.Quadrangle:
                for (int v = -Mathf.Abs(sizeX); v <= Mathf.Abs(sizeX); v++)
                {
                    for (int h = -Mathf.Abs(sizeZ); h <= Mathf.Abs(sizeZ); h++)
                    {
                        AddRangeTile(list, centerTile, v, h);
                    }
                }
                break;

            case TileSizeIndex.Rhomboidal:
                CollectTileListByRange(list, centerTile, fromTile, Mathf.Abs(sizeX));
                break;

            case TileSizeIndex.Line:
                AddRangeTile(list, centerTile, 0, 0);
                for (int i = 1; i <= Mathf.Abs(sizeX); i++)
                {
                    AddRangeTile(list, centerTile, i, 0);
                    AddRangeTile(list, centerTile, -i, 0);
                }
                for (int j = 1; j <= Mathf.Abs(sizeZ); j++)
                {
                    AddRangeTile(list, centerTile, 0, j);
                    AddRangeTile(list, centerTile, 0, -j);
                }
                break;

            case TileSizeIndex.HalfLine:
                {
                    int dirV = 1;
                    int dirH = 0;
                    if (fromTile != null && fromTile != centerTile)
                    {
                        int dv = centerTile.verticalIndex - fromTile.verticalIndex;
                        int dh = centerTile.horizonIndex - fromTile.horizonIndex;
                        if (Mathf.Abs(dv) >= Mathf.Abs(dh))
                        {
                            dirV = dv > 0 ? 1 : -1;
                        }
                        else
                        {
                            dirV = 0;
                            dirH = dh > 0 ? 1 : -1;
                        }
                    }

                    AddRangeTile(list, centerTile, 0, 0);
                    for (int i = 1; i <= Mathf.Abs(sizeX); i++)
                    {
                        int a = sizeX < 0 ? -i : i;
                        AddRangeTile(list, centerTile, a * dirV, a * dirH);
                    }
                    for (int j = 1; j <= Mathf.Abs(sizeZ); j++)
                    {
                        int b = sizeZ < 0 ? j : -j;
                        AddRangeTile(list, centerTile, -b * dirH, b * dirV);
                    }
                }
                break;

            case TileSizeIndex.Box:
                {
                    int boxSize = Mathf.Max(Mathf.Abs(sizeX), Mathf.Abs(sizeZ));
                    for (int v = -boxSize; v <= boxSize; v++)
                    {
                        for (int h = -boxSize; h <= boxSize; h++)
                        {
                            AddRangeTile(list, centerTile, v, h);
                        }
                    }
                }
                break;

            default:
                AddRangeTile(list, centerTile, 0, 0);
                break;
        }
    }

    void AddRangeTile(List<Tile> list, Tile centerTile, int v, int h)
    {
        Tile tile = TileManager.Instance.GetTile(centerTile.verticalIndex + v, centerTile.horizonIndex + h);
        if (tile != null && !list.Contains(tile))
        {
            list.Add(tile);
        }
    }

    /// <summary>
    /// 너비 우선 탐색. ignoreUnit 이면 유닛을 무시한다.
    /// </summary>
    void Search(Unit owner, Tile startTile, int move, bool ignoreUnit, Dictionary<Tile, int> costList, Dictionary<Tile, Tile> parentList)
    {
        costList.Clear();
        parentList.Clear();

        Queue<Tile> queue = new Queue<Tile>();
        costList.Add(startTile, 0);
        queue.Enqueue(startTile);
        while (queue.Count != 0)
        {
            Tile tile = queue.Dequeue();
            int cost = costList[tile];
            if (cost >= move)
            {
                continue;
            }

            for (int i = 0; i < s_nearV.Length; i++)
            {
                Tile nearTile = TileManager.Instance.GetTile(tile.verticalIndex + s_nearV[i], tile.horizonIndex + s_nearH[i]);
                if (nearTile == null || costList.ContainsKey(nearTile))
                {
                    continue;
                }

                if (!nearTile.CheckEnableMoveMapType())
                {
                    continue;
                }

                if (!ignoreUnit && !IsEnablePass(owner, nearTile))
                {
                    continue;
                }

                costList.Add(nearTile, cost + 1);
                parentList.Add(nearTile, tile);
                queue.Enqueue(nearTile);
            }
        }
    }

    // 아군은 지나갈 수 있고 적은 막는다.
    bool IsEnablePass(Unit owner, Tile tile)
    {
        Unit unit = tile.GetUseUnit();
        if (unit == null || unit == owner || owner == null)
        {
            return true;
        }

        return owner.IsSameTeam(unit);
    }

    bool IsEnableStop(Unit owner, Tile tile)
    {
        Unit unit = tile.GetUseUnit();
        return unit == null || unit == owner;
    }

    bool IsSkillTarget(Unit owner, Unit target, SkillInfo skillInfo)
    {
        if (owner == null || target.IsCurrState(UnitState.DEAD) || target.unitStatus == null)
        {
            return false;
        }

        if (skillInfo.IsTargetIsEnemy())
        {
            return !owner.IsSameTeam(target);
        }

        return owner.IsSameTeam(target);
    }

    // 대상 타일을 사정거리에 두는 이동 타일 중 가장 가까운 곳
    Tile FindSkillMoveTile(Tile targetTile, Tile currTile, SkillInfo skillInfo)
    {
        TargetType targetType = skillInfo.GetSkillScript()._skillTargetType;
        if (targetType == TargetType.GlobalEnemy || targetType == TargetType.GlobalFriendly)
        {
            return currTile;
        }

        TileSize range = skillInfo.GetSkillLevelData()._rangeSize;
        Tile bestTile = null;
        int bestCost = int.MaxValue;
        for (int i = 0; i < m_enableMoveTileList.Count; i++)
        {
            Tile moveTile = m_enableMoveTileList[i];
            m_tempList.Clear();
            CollectTileListByRange(m_tempList, moveTile, null, range);
            if (!m_tempList.Contains(targetTile))
            {
                continue;
            }

            int cost = (moveTile == currTile) ? -1 : m_costList[moveTile];
            if (cost < bestCost)
            {
                bestTile = moveTile;
                bestCost = cost;
            }
        }
        m_tempList.Clear();

        return bestTile;
    }

    void ShowMoveTrail(Unit owner, Tile currTile, SkillInfo skillInfo)
    {
        CollectMovePath(m_trailTileList, owner, currTile, m_movingTile);
        for (int i = 0; i < m_trailTileList.Count; i++)
        {
            m_trailTileList[i].m_showTrail = true;
        }

        if (m_attackTile == null || skillInfo == null)
        {
            return;
        }

        m_tempList.Clear();
        CollectTileListByRange(m_tempList, m_attackTile, m_movingTile, skillInfo.GetSkillLevelData()._radiusSize);
        for (int i = 0; i < m_tempList.Count; i++)
        {
            m_tempList[i].m_showTarget = true;
            if (!m_trailTileList.Contains(m_tempList[i]))
            {
                m_trailTileList.Add(m_tempList[i]);
            }
        }
        m_tempList.Clear();

        if (m_attackTile != m_movingTile && BattleScene.Instance != null && BattleScene.Instance.GetLineEffect() != null)
        {
            LineEffect lineEffect = BattleScene.Instance.GetLineEffect();
            lineEffect.SetStart(m_movingTile.pos);
            lineEffect.ProcessLine(m_attackTile.pos);
            lineEffect.Show(true, skillInfo);
        }
    }

    void ShowTiles(List<Tile> list, bool move, bool skill)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                continue;
            }
            list[i].m_showMove = move;
            list[i].m_showSkill = skill;
        }
    }
}
