using UnityEngine;
using System.Collections.Generic;

// 필드의 한 칸. TileManager.SetTile 이 BoxCollider 와 함께 붙인다.
public class Tile : MonoBehaviour
{
    // 층 하나의 높이
    public float m_levelHeight = 0.3f;

    TileManager m_tileManager;
    int m_verticalIndex;
    int m_horizonIndex;
    int m_level;
    Unit m_useUnit;

    // 턴 유닛 기준 속성
    bool m_turnUnitTile;
    bool m_friendlyTile;
    bool m_alertRange;
    bool m_sightRange;

    // 표시
    public bool m_showMove;
    public bool m_showSkill;
    public bool m_showTrail;
    public bool m_showTarget;
    public bool m_select;

    public MapTerrain terrain { get; set; }
    public bool enableDisposition { get; private set; }

    public Vector3 pos
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public int verticalIndex { get { return m_verticalIndex; } }
    public int horizonIndex { get { return m_horizonIndex; } }
    public int level { get { return m_level; } }

    public void SetTileIndex(TileManager tileManager, int verticalIndex, int horizonIndex)
    {
        m_tileManager = tileManager;
        m_verticalIndex = verticalIndex;
        m_horizonIndex = horizonIndex;
        gameObject.name = string.Format("Tile_{0}_{1}", verticalIndex, horizonIndex);
    }

    public void AddLevel()
    {
        m_level++;
        Vector3 tilePos = pos;
        tilePos.y += m_levelHeight;
        pos = tilePos;
    }

    public bool CheckEnableMoveMapType()
    {
        return terrain != MapTerrain.None && terrain != MapTerrain.Water01;
    }

    /// <summary>
    /// 주변 8칸 타일 수집
    /// </summary>
    public void CollectNearTile(List<Tile> list, bool includeSelf = false)
    {
        if (includeSelf)
        {
            list.Add(this);
        }

        for (int v = -1; v <= 1; v++)
        {
            for (int h = -1; h <= 1; h++)
            {
                if (v == 0 && h == 0)
                {
                    continue;
                }

                Tile tile = m_tileManager.GetTile(m_verticalIndex + v, m_horizonIndex + h);
                if (tile != null)
                {
                    list.Add(tile);
                }
            }
        }
    }

    public Unit GetUseUnit()
    {
        return m_useUnit;
    }

    /// <summary>
    /// 타일 점유. 대형 유닛은 주변 타일까지 차지한다.
    /// </summary>
    public void UseTile(Unit unit, bool applyNear = true)
    {
        Unit prevUnit = m_useUnit;
        m_useUnit = unit;

        Unit gigantic = (unit != null) ? unit : prevUnit;
        if (gigantic == null || !gigantic.IsGigantic() || (unit != null && !applyNear))
        {
            return;
        }

        List<Tile> nearList = new List<Tile>();
        CollectNearTile(nearList);
        for (int i = 0; i < nearList.Count; i++)
        {
            if (unit != null && nearList[i].m_useUnit == null)
            {
                nearList[i].m_useUnit = unit;
            }
            else if (unit == null && nearList[i].m_useUnit == prevUnit)
            {
                nearList[i].m_useUnit = null;
            }
        }
    }

    /// <summary>
    /// 턴 유닛 기준으로 이 타일에 선 유닛의 속성을 표시한다. (경계, 시야 범위 포함)
    /// </summary>
    public void SetProperty(Unit turnUnit)
    {
        if (m_useUnit == null || turnUnit == null)
        {
            return;
        }

        if (m_useUnit == turnUnit)
        {
            m_turnUnitTile = true;
            return;
        }

        if (turnUnit.IsSameTeam(m_useUnit))
        {
            m_friendlyTile = true;
            return;
        }

        BaseAI ai = m_useUnit.GetAi();
        if (ai == null || m_useUnit.GetCurrTile() != this)
        {
            return;
        }

        int alertRange = -1;
        if (ai is AlertAI)
        {
            alertRange = ((AlertAI)ai).GetAlertRange();
        }
        else if (ai is ChangeRangeAlertAI)
        {
            alertRange = ((ChangeRangeAlertAI)ai).GetAlertRange();
        }

        List<Tile> rangeList = new List<Tile>();
        if (alertRange >= 0)
        {
            TileManager.Instance.pathFinding.CollectTileListByRange(rangeList, this, null, alertRange);
            for (int i = 0; i < rangeList.Count; i++)
            {
                rangeList[i].m_alertRange = true;
            }
        }
        else if (ai is SightAI)
        {
            TileManager.Instance.pathFinding.CollectTileListByRange(rangeList, this, null, ((SightAI)ai).GetSightRange());
            for (int i = 0; i < rangeList.Count; i++)
            {
                rangeList[i].m_sightRange = true;
            }
        }
    }

    public void ReSetProperty()
    {
        m_turnUnitTile = false;
        m_friendlyTile = false;
        m_alertRange = false;
        m_sightRange = false;
    }

    public bool IsTurnUnitTile()
    {
        return m_turnUnitTile;
    }

    public bool IsFriendlyTile()
    {
        return m_friendlyTile;
    }

    public bool IsAlertRange()
    {
        return m_alertRange;
    }

    public bool IsSightRange()
    {
        return m_sightRange;
    }

    public void SetDispositionTile(bool enable)
    {
        enableDisposition = enable;
    }

    public void VisualEnableMove(bool show)
    {
        m_select = show;
    }

    public override string ScreenText()
    {
        string text = string.Empty;
        if (enableDisposition) text += " disposition";
        if (m_select) text += " select";
        if (m_showMove) text += " move";
        if (m_showSkill) text += " skill";
        if (m_showTrail) text += " trail";
        if (m_showTarget) text += " target";
        if (m_useUnit != null) text += " " + (m_useUnit.GetName() ?? m_useUnit.name);
        return text.Length == 0 ? null : text.Trim();
    }
}
