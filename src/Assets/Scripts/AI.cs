/*
 * Plain data holders for the battle AI. GenInfo describes one unit to spawn: its frames, unit,
 * categories, team, level, grade and AI kind. AIBestTileInfo holds the best candidate action found
 * so far, which is a score with its move tile, skill target tile and skill slot.
 */
using UnityEngine;

public class GenInfo
{
    public int _startFrame = 0;
    public int _nextFrame = 0;
    public int _unitIndex = 0;
    public UnitCategory1 _unitcategory1;
    public UnitCategory1 _unitcategory2;
    public UnitCategory1 _unitcategory3;
    public TeamIndex _teamIndex;
    public int _level = 10;
    public int _grade = 0;
    public int _genIndex = -1;

    public bool _throphy = true;

    public bool _auto = false;
    public AiType _aiKind;
}

public class AIBestTileInfo
{
    public int score { get; set; }
    public Tile skillTile { get; set; }
    public Tile moveTile { get; set; }
    public SkillSlotIndex useSkillSlotIndex { get; set; }

    public void Reset()
    {
        score = 0;

        // 스킬 타일 초기화
        moveTile = null;
        skillTile = null;

        useSkillSlotIndex = SkillSlotIndex.Attack;
    }

    /// <summary>
    /// Copies the four fields, so both objects then refer to the same Tile instances.
    /// </summary>
    public void SetData(AIBestTileInfo info)
    {
        score = info.score;
        moveTile = info.moveTile;
        skillTile = info.skillTile;
        useSkillSlotIndex = info.useSkillSlotIndex;
    }
}
