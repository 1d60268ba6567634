/*
 * Fills the skill detail card for one skill at a given level. The card shows title color and type,
 * mana cost, cooldown, range, special flags, damage or heal text, the explanation, and the skill's
 * area drawn on a 7 by 7 grid of cells. Grid cell (x, z) is child 7 * z + x, so the origin is cell
 * (3, 3), index 24. Each call first strips the UISprite from every cell. GetTileSprite then
 * restores a sprite on each cell that a shape marks, the caller tints it red, and the origin is
 * tinted orange last. Passive skills show zeros and draw no area.
 */
using System;
using UnityEngine;

public class DetailSkillInfo : MonoBehaviour
{
    public UISprite m_titleSprite;
    public UISprite m_levelSprite;
    public CustomLabel m_nameLabel;
    public CustomLabel m_enableUseTypeLabel;
    public CustomLabel m_skillTypeLabel;
    public CustomLabel m_useMpLabel;
    public CustomLabel m_coolTimeLabel;
    public CustomLabel m_rangeLabel;
    public CustomLabel m_characterLabel;
    public CustomLabel m_damageInfoLabel;
    public CustomLabel m_explainLabel;

    public UIGrid m_tileRadiusGrid;


    /// <summary>
    /// Cached grid transform; it is null until the first SetSkillInfo call, which also makes sure
    /// the grid has 49 children.
    /// </summary>
    private Transform m_tileRadiusTransform;

    public void SetSkillInfo(int skillIndex, int level)
    {
        // The padding runs only on the first call, and it adds only as many empty cells as are
        // missing below 49.
        if (m_tileRadiusTransform == null)
        {
            m_tileRadiusTransform = m_tileRadiusGrid.transform;
            for (int i = m_tileRadiusTransform.childCount; i < 7 * 7; ++i)    // the prefab's 7x7 tile cells, shown when marked
            {
                GameObject cell = new GameObject("Tile");
                cell.transform.parent = m_tileRadiusTransform;
                cell.SetActive(false);
            }
        }

        SkillScript script = ScriptManager.Instance.GetSkillScript(skillIndex);

        // The level sprite name is "Num" followed by the level, for example Num1.
        m_levelSprite.spriteName = String.Format("Num{0}", level);
        m_nameLabel.SetTextArgument("{0}", script._skillName);

        // Levels are 1-based, so level 1 reads element 0 of the level data.
        SkillLevelData levelData = script._skillLevelData[level - 1];

        // The use-type label shows the localized text looked up by the name of the skill type enum
        // value.
        m_enableUseTypeLabel.SetTextScriptArgument(ScriptManager.Instance.GetText(script._skillType.ToString()));
        
        //범위 제거
        for (int i = 0; i < m_tileRadiusGrid.transform.childCount; ++i)
        {
            //Tile표시 제거
            UISprite tileSprite = m_tileRadiusGrid.transform.GetChild(i).GetComponent<UISprite>();
            // Cells without a sprite, such as those left unmarked on an earlier call, are skipped.
            // DestroyImmediate removes the component at once, so GetTileSprite later in this same
            // call sees it missing and adds a fresh one.
            if (tileSprite == null)
            {
                continue;
            }

            DestroyImmediate(tileSprite);
        }

        // Passive skills have no cost, cooldown or range, so those labels show 0 and the flag and
        // damage labels are cleared.
        if (script._passiveSkill)
        {
            m_titleSprite.color = new Color(0.31f, 0.76f, 0.9f);
            m_skillTypeLabel.SetTextScriptArgument(ScriptManager.Instance.GetText("PassiveSkill"));

            m_useMpLabel.SetTextScriptArgument(0);

            m_coolTimeLabel.SetTextScriptArgument(0);

            m_rangeLabel.SetTextScriptArgument(0, 0);

            m_characterLabel.SetText(string.Empty);

            m_damageInfoLabel.SetText(string.Empty);
        }
        else
        {
            // Active skills take their mana cost and cooldown from the level data, and the range
            // label shows the range size's x and z.
            m_titleSprite.color = new Color(0.84f, 0.47f, 0.18f);
            m_skillTypeLabel.SetTextScriptArgument(ScriptManager.Instance.GetText("ActiveSkill"));

            m_useMpLabel.SetTextScriptArgument(levelData._useMana);

            m_coolTimeLabel.SetTextScriptArgument(levelData._coolTime);

            m_rangeLabel.SetTextScriptArgument(levelData._rangeSize.x, levelData._rangeSize.z);

            // Each set flag appends its localized text followed by ", ". With NoDuplicate and
            // NoRegist both set, the label gets both texts, each ending in a comma and space.
            string typeString = string.Empty;
            if(script._noDuplicate)
            {
                typeString += String.Format("{0}, ", ScriptManager.Instance.GetText("NoDuplicate"));
            }
            if (script._noRegist)
            {
                typeString += String.Format("{0}, ", ScriptManager.Instance.GetText("NoRegist"));
            }
            if (script._noPurification)
            {
                typeString += String.Format("{0}, ", ScriptManager.Instance.GetText("NoPurification"));
            }

            
            m_characterLabel.SetTextScriptArgument(typeString);

            // Cleared first, so essence skills and action types with no text below show nothing.
            m_damageInfoLabel.SetText(string.Empty);

            // Only the first nonzero source is described: the physical attack percent, else the
            // magical attack percent, else the applied status. For a status, the text key depends
            // on whether it goes to the attacker or the defender, and the status name is localized
            // from its enum name.
            if (levelData._useEssence == false)
            {
                switch (script._skillActionType)
                {
                    case SkillActionType.NormalAttack:
                        {
                            if (levelData._pAtkPercent != 0)
                            {
                                m_damageInfoLabel.SetTextIndexArgument("SkillPDVanishHealInfo", levelData._pAtkPercent);
                            }
                            else if (levelData._mAtkPercent != 0)
                            {
                                m_damageInfoLabel.SetTextIndexArgument("SkillMDVanishHealInfo", levelData._mAtkPercent);
                            }
                            else if (levelData._applyStatus != StatusIndex.None)
                            {
                                if (levelData._attackerStatus == true)
                                {
                                    m_damageInfoLabel.SetTextIndexArgument("SkillStatusAttackerVanishHealInfo", ScriptManager.Instance.GetText(levelData._applyStatus.ToString()), levelData._applyStatusValue);
                                }
                                else
                                {
                                    m_damageInfoLabel.SetTextIndexArgument("SkillStatusDefenderVanishHealInfo", ScriptManager.Instance.GetText(levelData._applyStatus.ToString()), levelData._applyStatusValue);
                                }
                            }
                        }
                        break;

                    case SkillActionType.RecoveryHp:
                        {
                            if (levelData._pAtkPercent != 0)
                            {
                                m_damageInfoLabel.SetTextIndexArgument("SkillPDRecoveryHealInfo", levelData._pAtkPercent);
                            }
                            else if (levelData._mAtkPercent != 0)
                            {
                                m_damageInfoLabel.SetTextIndexArgument("SkillMDRecoveryHealInfo", levelData._mAtkPercent);
                            }
                            else if (levelData._applyStatus != StatusIndex.None)
                            {
                                if (levelData._attackerStatus == true)
                                {
                                    m_damageInfoLabel.SetTextIndexArgument("SkillStatusAttackerRecoveryHealInfo", ScriptManager.Instance.GetText(levelData._applyStatus.ToString()), levelData._applyStatusValue);
                                }
                                else
                                {
                                    m_damageInfoLabel.SetTextIndexArgument("SkillStatusDefenderRecoveryHealInfo", ScriptManager.Instance.GetText(levelData._applyStatus.ToString()), levelData._applyStatusValue);
                                }
                            }
                        }
                        break;

                    case SkillActionType.RecoveryMp:
                        {
                            if (levelData._pAtkPercent != 0)
                            {
                                m_damageInfoLabel.SetTextIndexArgument("SkillPDRecoveryManaInfo", levelData._pAtkPercent);
                            }
                            else if (levelData._mAtkPercent != 0)
                            {
                                m_damageInfoLabel.SetTextIndexArgument("SkillMDRecoveryManaInfo", levelData._mAtkPercent);
                            }
                            else if (levelData._applyStatus != StatusIndex.None)
                            {
                                if (levelData._attackerStatus == true)
                                {
                                    m_damageInfoLabel.SetTextIndexArgument("SkillStatusAttackerRecoveryManaInfo", ScriptManager.Instance.GetText(levelData._applyStatus.ToString()), levelData._applyStatusValue);
                                }
                                else
                                {
                                    m_damageInfoLabel.SetTextIndexArgument("SkillStatusDefenderRecoveryManaInfo", ScriptManager.Instance.GetText(levelData._applyStatus.ToString()), levelData._applyStatusValue);
                                }
                            }
                        }
                        break;

                    // Buff, debuff, purification and summon skills leave the damage text empty.
                    case SkillActionType.Buff:
                        break;

                    case SkillActionType.Debuff:
                        break;

                    case SkillActionType.Purification:
                        break;

                    case SkillActionType.Summon:
                        break;
                }
            }
            else
            {
                //정기 사용
                m_damageInfoLabel.SetText(string.Empty);
            }

            // Shapes are drawn around the origin (3, 3) from the level's radius size. None and Box
            // call Debug.Break, which pauses the editor, and they mark nothing besides the origin.
            switch (levelData._radiusSize.sizeIndex)
            {
                case TileSizeIndex.None:
                    {
                        Debug.Break();
                    }
                    break;

                case TileSizeIndex.Quadrangle:
                    {
                        // Quadrangle fills every cell within x columns and z rows of the origin; x
                        // 1 and z 1 give the 3 by 3 block from (2, 2) to (4, 4).
                        for (int x = (int)-levelData._radiusSize.x; x <= (int)levelData._radiusSize.x; ++x)
                        {
                            for (int z = (int)-levelData._radiusSize.z; z <= (int)levelData._radiusSize.z; ++z)
                            {
                                UISprite tileSprite = GetTileSprite(3 + x, 3 + z);
                                if(tileSprite == null)
                                {
                                    continue;   
                                }
                                tileSprite.color = Color.red;
                            }
                        }
                    }
                    break;

                case TileSizeIndex.Rhomboidal:
                    {
                        // Rhomboidal draws a diamond of radius x and ignores z. Row n = 0 is
                        // column 3 spanning z 3 - x to 3 + x. Each n > 0 adds cells (3 + n, 3 + m)
                        // and (3 - n, 3 - m) for every m with |m| at most x - n. For x 2 that
                        // gives 5 + 6 + 2 = 13 cells.
                        for (int n = 0; n <= levelData._radiusSize.x; ++n)
                        {
                            for (int m = (int)-levelData._radiusSize.x + n; m <= (int)levelData._radiusSize.x - n; ++m)
                            {
                                if (n == 0)
                                {
                                    UISprite tileSprite = GetTileSprite(3, 3 + m);
                                    if (tileSprite == null)
                                    {
                                        continue;
                                    }
                                    tileSprite.color = Color.red;
                                }
                                else
                                {
                                    UISprite tileSpriteL = GetTileSprite(3 + n, 3 + m);
                                    UISprite tileSpriteR = GetTileSprite(3 - n, 3 - m);
                                    if(tileSpriteL)
                                    {
                                        tileSpriteL.color = Color.red;
                                    }
                                    if(tileSpriteR)
                                    {
                                        tileSpriteR.color = Color.red;
                                    }
                                }
                            }
                        }
                    }
                    break;

                case TileSizeIndex.Line:
                    {
                        // Line draws a cross with x cells left and right of the origin and z cells
                        // above and below it. The origin itself is left for the final orange tint.
                        for (int i = 1; i <= levelData._radiusSize.x; ++i)
                        {
                            UISprite tileSpriteL = GetTileSprite(3 + i, 3);
                            UISprite tileSpriteR = GetTileSprite(3 - i, 3);
                            if(tileSpriteL)
                            {
                                tileSpriteL.color = Color.red; 
                            }
                            if(tileSpriteR)
                            {
                                tileSpriteR.color = Color.red;
                            }
                        }
                        for (int j = 1; j <= levelData._radiusSize.z; ++j)
                        {
                            UISprite tileSpriteL = GetTileSprite(3, 3 + j);
                            UISprite tileSpriteR = GetTileSprite(3, 3 - j);
                            if(tileSpriteL)
                            {
                                tileSpriteL.color = Color.red;
                            }
                            if(tileSpriteR)
                            {
                                tileSpriteR.color = Color.red;
                            }
                        }
                    }
                    break;

                case TileSizeIndex.HalfLine:
                    {
                        // HalfLine draws one arm per axis, and the sign sets its direction: x -2
                        // marks (2, 3) and (1, 3), while x 2 marks (4, 3) and (5, 3).
                        if (levelData._radiusSize.x < 0)
                        {
                            for (int i = -1; i >= levelData._radiusSize.x; --i)
                            {
                                UISprite tileSprite = GetTileSprite(3 + i, 3);
                                if(tileSprite == null)
                                {
                                    continue;
                                }
                                tileSprite.color = Color.red;
                            }
                        }
                        else
                        {
                            for (int i = 1; i <= levelData._radiusSize.x; ++i)
                            {
                                UISprite tileSprite = GetTileSprite(3 + i, 3);
                                if(tileSprite == null)
                                {
                                    continue;
                                }
                                tileSprite.color = Color.red;
                            }
                        }
                        // Unlike the x arm, the z arm uses 3 - j, so z -2 marks (3, 4) and (3, 5)
                        // while z 2 marks (3, 2) and (3, 1).
                        if (levelData._radiusSize.z < 0)
                        {
                            for (int j = -1; j >= levelData._radiusSize.z; --j)
                            {
                                UISprite tileSprite = GetTileSprite(3, 3 - j);
                                if(tileSprite == null)
                                {
                                    continue;
                                }
                                tileSprite.color = Color.red;
                            }
                        }
                        else
                        {
                            for (int j = 1; j <= levelData._radiusSize.z; ++j)
                            {
                                UISprite tileSprite = GetTileSprite(3, 3 - j);
                                if(tileSprite == null)
                                {
                                    continue;
                                }
                                tileSprite.color = Color.red;
                            }
                        }

                    }
                    break;

                case TileSizeIndex.Box:
                    {
                        Debug.Break();
                    }
                    break;
            }

            //중심 타일
            GetTileSprite(3, 3).color = new Color(0.9f, 0.5f, 0.0f);
        }

        // Set for passive and active skills alike.
        m_explainLabel.SetText(levelData._explain);
    }

    /// <summary>
    /// Returns the cell's sprite after activating the cell and adding and restyling its UISprite.
    /// Every marked cell renders as a 14 by 14 "Tile" sprite at depth 4, and callers then set its
    /// color. Returns null when the flat index falls outside the grid's children.
    /// </summary>
    private UISprite GetTileSprite(int x, int z)
    {
        int index = 7 * z + x;

        // Only the flat index is range-checked, so an x outside 0..6 lands in a neighboring row:
        // (7, 3) gives index 28, which is the cell at (0, 4).
        if (index >= m_tileRadiusTransform.childCount)
        {
            return null;
        }
        if (index < 0)
        {
            return null;
        }

        GameObject obj = m_tileRadiusTransform.GetChild(index).gameObject;
        obj.SetActive(true);
        UISprite sprite = obj.GetComponent<UISprite>();
        if (sprite == null)
        {
            sprite = obj.AddComponent<UISprite>();
        }
        sprite.atlas = ResourceManager.Instance.GetAtlas("GUI_Atlas");
        sprite.spriteName = "Tile";
        sprite.width = 14;
        sprite.height = 14;
        sprite.depth = 4;

        return sprite;
    }
}
