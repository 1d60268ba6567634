/*
 * Lets the player pick two refined, non-composite runes of one grade from a scrolling list, prices
 * the merge in gold and soul, previews the merged rune and, on confirm, consumes the inputs and
 * hands the result to the gain panel. List icons call EnhanceClickMaterial through one delegate,
 * and the two slot icons call EnhanceCancelMaterial through another. Picks and removals therefore
 * share m_compositeGrade, the slot save indices and the preview m_compositeRune. OpenPanel must
 * run first, because it creates both delegates and builds the list. ClosePanel and RuneCompositeOK
 * clear the shared state again.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompositeRunePanel : GuiPanel
{
    /// <summary>
    /// The grade shared by both chosen runes. It is None while no slot is filled, and the first
    /// pick sets it, so a second pick of another grade is refused.
    /// </summary>
    ItemGrade m_compositeGrade;

    public ItemIcon m_goldIcon;
    public ItemIcon m_soulIcon;
    public CustomButton m_compositeButton;

    /// <summary>
    /// Given to list icons, so a click on one routes to EnhanceClickMaterial. It is created once in
    /// OpenPanel and reused when RuneCompositeOK rebuilds the list.
    /// </summary>
    private ClickEnhanceRuneIcon m_clickMaterialIcon;
    /// <summary>
    /// Given to the two slot icons, so clicking a filled slot removes that rune through
    /// EnhanceCancelMaterial.
    /// </summary>
    private ClickEnhanceRuneIcon m_cancelMaterialIcon;

    /// <summary>
    /// Slot 0 holds the main rune and slot 1 the material; after Reset an empty slot has
    /// _arrayIndex -1.
    /// </summary>
    public EnhanceRuneIcon[] m_materialList = new EnhanceRuneIcon[2];
    public EnhanceRuneStatusGrid[] m_materialStatList = new EnhanceRuneStatusGrid[2];

    public EnhanceRuneIcon m_resultIcon;
    public EnhanceRuneStatusGrid m_resultRuneStat;
    /// <summary>
    /// Preview of the merged rune. It is refilled each time both slots are set, and reset when
    /// either rune is removed or the merge is confirmed.
    /// </summary>
    private EnhanceRuneSaveData m_compositeRune= new EnhanceRuneSaveData();

    public UIGrid m_enhanceRuneGrid;
    public UIPanel m_dragPanel;

    public void OpenPanel()
    {
        ShowPanel();
        if(m_clickMaterialIcon == null)
        {
            m_clickMaterialIcon = new ClickEnhanceRuneIcon(EnhanceClickMaterial);
        }
        if(m_cancelMaterialIcon == null)
        {
            m_cancelMaterialIcon = new ClickEnhanceRuneIcon(EnhanceCancelMaterial);
        }

        //Init
        m_materialList[0].Reset();
        m_materialStatList[0].SetActive(false);
        m_materialList[1].Reset();
        m_materialStatList[1].SetActive(false);
        m_resultIcon.Reset();
        m_resultRuneStat.SetActive(false);

        // Both cost icons start at an amount of 0; EnhanceClickMaterial sets the real amounts from
        // the grade.
        m_goldIcon.SetIcon(Util.ChangeFromItemNameToItemIndex("Gold"), 0);
        m_soulIcon.SetIcon(Util.ChangeFromItemNameToItemIndex("Soul"), 0);

        Util.ResetDragPanelPosition(m_dragPanel);

        SettingEnhanceRuneList(m_enhanceRuneGrid, m_clickMaterialIcon);

        // The merge button stays disabled until both slots hold runes and both costs can be paid.
        m_compositeButton.SetEnable(false);
    }
    public override void ClosePanel()
    {
        base.ClosePanel();

        // Destroys the list icons so the next OpenPanel rebuilds them from current save data.
        Util.RemoveGridChild(m_enhanceRuneGrid);

        //Init
        m_compositeGrade = ItemGrade.None;
        m_compositeRune.Reset();
    }

    /// <summary>
    /// Handles a click on a list icon. An already selected icon is a second click, so its rune is
    /// removed from its slot instead. Otherwise the rune must pass the composite, level and grade
    /// checks before it fills the lowest empty slot. When that fills the second slot, the merged
    /// rune is built from slot 0's main status, slot 1's main status and slot 0's support status.
    /// Slot 1's level is capped at 5 and subtracted from slot 0's level, with a floor of 0: levels
    /// 7 and 8 give 7 − 5 = 2.
    /// </summary>
    public void EnhanceClickMaterial(EnhanceRuneIcon currIcon, int arrayIndex)
    {
        EnhanceRuneSaveData currSaveData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(arrayIndex);
        // A list icon is marked selected exactly while its rune sits in a slot, so this finds the
        // slot with the same save index and cancels it.
        if (currIcon._select == true)
        {
            EnhanceRuneIcon materialIcon = null;
            for (int i = 0; i < m_materialList.Length; i++)
            {
                if (m_materialList[i]._arrayIndex != arrayIndex)
                {
                    continue;
                }
                else
                {
                    materialIcon =  m_materialList[i];
                    break;
                }
            }
            EnhanceCancelMaterial(materialIcon, materialIcon._arrayIndex);
            return;
        }

        // Both slots are full, so further picks are ignored until one rune is removed.
        if (IsCompleteSetting() == true)
        {
            //wait
            return;
        }

        //합성 강화석, 레벨0(재련이 안된) 강화석 조합 못하게(합성 강화석은 MainStat[1] = Not None)
        if (currSaveData._mainStatus[1] != null)
        {
            PopupInfo.Instance.SetTextIndex("EnhanceError1");
            return;
        }
        if (currSaveData._mainStatus[0]._level == 0)
        {
            PopupInfo.Instance.SetTextIndex("EnhanceError4");
            return;
        }

        //합성하려는 강화석 둘의 등급이 다를 경우 조합하지 못함
        if (m_compositeGrade == ItemGrade.None)
        {
            // The first pick fixes the grade that the second pick must match.
            m_compositeGrade = currSaveData._itemGrade;
        }
        else
        {
            if (m_compositeGrade != currSaveData._itemGrade)
            {
                PopupInfo.Instance.SetTextIndex("EnhanceError2");
                return;
            }
        }

        // Fills the lowest empty slot, so after slot 0 is emptied the next pick becomes the main
        // rune.
        for (int i = 0; i < m_materialList.Length; i++)
        {
            if (m_materialList[i].IsSetting() == true)
            {
                continue;
            }
            m_materialList[i].SetIcon(arrayIndex, m_cancelMaterialIcon);
            m_materialStatList[i].SetActive(true);
            m_materialStatList[i].SetEnhanceStatus(currSaveData);
            break;
        }

        // Marks the list icon so that clicking it again cancels the pick instead of adding the
        // rune twice.
        currIcon._select = true;

        // Costs depend only on the grade and are set on each pick; for example, High costs 100000
        // gold and 40000 soul. Any other grade leaves the amounts unchanged.
        switch (m_compositeGrade)
        {
            case ItemGrade.Normal:
                m_goldIcon.SetNum(10000);
                m_soulIcon.SetNum(4000);
                break;
            case ItemGrade.High:
                m_goldIcon.SetNum(100000);
                m_soulIcon.SetNum(40000);
                break;
            case ItemGrade.Highest:
                m_goldIcon.SetNum(200000);
                m_soulIcon.SetNum(80000);
                break;
            default:
                break;
        }

        if (IsCompleteSetting() == true)
        {
            // Set when either cost cannot be paid from inventory, and each short asset is flagged
            // on its icon. The button is enabled only when the flag stays false.
            bool possibleComposite = false;
            if (UserInfo.Instance.invenData.IsHaveItem(m_goldIcon._itemIndex, m_goldIcon._itemNum) == false)
            {
                m_goldIcon.LackAsset(true);
                possibleComposite = true;
            }
            else
            {
                m_goldIcon.LackAsset(false);
            }

            if (UserInfo.Instance.invenData.IsHaveItem(m_soulIcon._itemIndex, m_soulIcon._itemNum) == false)
            {
                m_soulIcon.LackAsset(true);
                possibleComposite = true;
            }
            else
            {
                m_soulIcon.LackAsset(false);
            }
            if (possibleComposite == false)
            {
                m_compositeButton.SetEnable(true);
            }
            else
            {
                m_compositeButton.SetEnable(false);
            }

            // The merged rune keeps the inputs' grade and takes the item index that belongs to
            // that grade.
            m_compositeRune._itemIndex = Util.GetEnhanceRuneItemIndexByGrade(m_compositeGrade);
            m_compositeRune._itemGrade = m_compositeGrade;
            
            //main
            EnhanceRuneSaveData mainData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(m_materialList[0]._arrayIndex);
            // Slot 0's main status is copied field by field into a new status object for the
            // preview.
            EnhanceRuneStatusData mainStatus = new EnhanceRuneStatusData();
            mainStatus._status = mainData._mainStatus[0]._status;
            mainStatus._level = mainData._mainStatus[0]._level;
            m_compositeRune._mainStatus[0] = mainStatus;

            //material
            EnhanceRuneSaveData materialData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(m_materialList[1]._arrayIndex);
            EnhanceRuneStatusData materialStatus = new EnhanceRuneStatusData();
            materialStatus._status = materialData._mainStatus[0]._status;
            materialStatus._level = materialData._mainStatus[0]._level;
            // Slot 1's main status becomes the second main status, which is what marks a rune as
            // composite elsewhere in the list and icon code.
            m_compositeRune._mainStatus[1] = materialStatus;

            if (materialStatus._level > 5)
            {
                materialStatus._level = 5;
            }

            mainStatus._level -= materialStatus._level;
            if(mainStatus._level < 0)
            {
                mainStatus._level = 0;
            }

            // Only slot 0's support status is carried over; slot 1's support status is not used.
            if (mainData._supportStatus[0] != null)
            {
                EnhanceRuneStatusData supportStatus = new EnhanceRuneStatusData();
                supportStatus._status = mainData._supportStatus[0]._status;
                supportStatus._level = mainData._supportStatus[0]._level;
                m_compositeRune._supportStatus[0] = supportStatus;
            }
            
            // The result icon gets no delegate, so clicking the preview does nothing.
            m_resultIcon.SetIcon(m_compositeRune, null);
            m_resultRuneStat.SetActive(true);
            m_resultRuneStat.SetEnhanceStatus(m_compositeRune);
        }
    }
    /// <summary>
    /// Empties every slot holding this save index and clears the list icon's selected mark. It then
    /// zeroes both costs, disables the button and clears the preview; the next pick sets the costs
    /// again. Index -1 comes from clicking an empty slot, and nothing happens.
    /// </summary>
    public void EnhanceCancelMaterial(EnhanceRuneIcon currIcon, int arrayIndex)
    {
        if(arrayIndex == -1)
        {
            return;
        }

        for(int i = 0; i < m_materialList.Length; i++)
        {
            if (m_materialList[i]._arrayIndex != arrayIndex)
                continue;

            m_materialList[i].Reset();
            m_materialStatList[i].SetActive(false);
        }

        // With no rune left, the grade lock is lifted so any grade can be picked next.
        if(GetNumSetting() == 0)
        {
            m_compositeGrade = ItemGrade.None;
            m_goldIcon.SetNum(0);
            m_soulIcon.SetNum(0);
        }

        // Finds the list icon by save index to clear its selected mark.
        for(int i = 0; i < m_enhanceRuneGrid.transform.childCount; i++)
        {
            EnhanceRuneIcon runeIcon = m_enhanceRuneGrid.GetChild(i).GetComponent<EnhanceRuneIcon>();
            if(runeIcon._arrayIndex == arrayIndex)
            {
                runeIcon._select = false;
                break;
            }
        }

        m_goldIcon.SetNum(0);
        m_soulIcon.SetNum(0);
        m_compositeButton.SetEnable(false);

        m_resultIcon.Reset();
        m_resultRuneStat.SetActive(false);

        m_compositeRune.Reset();
    }
    
    /// <summary>
    /// Consumes both input runes and the gold and soul amounts shown on the cost icons. It then
    /// opens the gain panel with m_compositeRune, and that panel adds the rune to save data. The
    /// gain panel is opened before m_compositeRune.Reset, so it receives the filled preview. The
    /// list is then rebuilt so the consumed runes disappear.
    /// </summary>
    public void RuneCompositeOK()
    {
        for(int i = 0; i < m_materialList.Length; i++)
        {
            UserInfo.Instance.enhanceRuneData.UseItem(m_materialList[i]._arrayIndex);
        }

        UserInfo.Instance.invenData.UseItem(m_goldIcon._itemIndex, m_goldIcon._itemNum);
        UserInfo.Instance.invenData.UseItem(m_soulIcon._itemIndex, m_soulIcon._itemNum);

        LaboratoryPanel.Instance.m_gainEnhanceRunePanel.OpenPanel(m_compositeRune);

        //Init
        for (int i = 0; i < m_materialList.Length; i++)
        {
            m_materialList[i].Reset();
        }

        Util.RemoveGridChild(m_enhanceRuneGrid);
        Util.ResetDragPanelPosition(m_dragPanel);
        SettingEnhanceRuneList(m_enhanceRuneGrid, m_clickMaterialIcon);

        m_resultIcon.Reset();
        m_resultRuneStat.SetActive(false);
        m_compositeRune.Reset();
        m_compositeButton.SetEnable(false);

        m_compositeGrade = ItemGrade.None;
    }

    /// <summary>
    /// Builds list icons for runes that can be merged, skipping composite runes and level-zero
    /// runes. Runes are bucketed by grade, using the grade's integer value minus one, so only grade
    /// values 1 to 3 fit. Within a bucket they are grouped by main-status name, which the
    /// SortedDictionary keeps in order. Buckets are added from index 2 down to 0, so higher grade
    /// values come first in the grid.
    /// </summary>
    public void SettingEnhanceRuneList(UIGrid grid, ClickEnhanceRuneIcon delegateClickIcon)
    {
        SortedDictionary<string, List<int>>[] arraySortedDictionary = new SortedDictionary<string, List<int>>[3];
        for (int i = 0; i < arraySortedDictionary.Length; i++)
        {
            if (arraySortedDictionary[i] == null)
            {
                arraySortedDictionary[i] = new SortedDictionary<string, List<int>>();
            }
        }

        foreach (var data in UserInfo.Instance.enhanceRuneData.GetEnhanceRuneList())
        {
            EnhanceRuneSaveData getEnhanceRune = data.Value;
            if (getEnhanceRune.IsComposite() == true)
                continue;
            if (getEnhanceRune.IsLevelZero() == true)
                continue;

            string typeString = Util.StatusIndexToString(getEnhanceRune._mainStatus[0]._status);
            if (arraySortedDictionary[(int)getEnhanceRune._itemGrade - 1].ContainsKey(typeString) == false)
            {
                List<int> newList = new List<int>();
                arraySortedDictionary[(int)getEnhanceRune._itemGrade - 1].Add(typeString, newList);
            }

            arraySortedDictionary[(int)getEnhanceRune._itemGrade - 1][typeString].Add(data.Key);
        }

        for (int i = arraySortedDictionary.Length - 1; i >= 0; i--)
        {
            foreach (var data in arraySortedDictionary[i])
            {
                for (int j = 0; j < data.Value.Count; j++)
                {
                    GameObject newObject = ResourceManager.Instance.ClonePrefab("EnhanceRuneIcon");
                    EnhanceRuneIcon runeIcon = newObject.GetComponent<EnhanceRuneIcon>();

                    runeIcon.SetIcon(data.Value[j], delegateClickIcon);
                    newObject.name = "Rune" + data.Value[j];	// the rune's entry is found by its save index

                    Util.AddGridChild(newObject, grid);
                    
                }
            }
        }

        // The temporary buckets are emptied and released once the icons exist; each icon keeps
        // only its save index.
        for (int i = 0; i < arraySortedDictionary.Length; i++)
        {
            foreach (var data in arraySortedDictionary[i])
            {
                for(int j = 0; j < data.Value.Count; j++)
                {
                    data.Value.Clear();
                }
            }
            arraySortedDictionary[i].Clear();
            arraySortedDictionary[i] = null;
        }
        arraySortedDictionary = null;

        // Asks the grid to lay out the newly added children.
        grid.repositionNow = true;
    }

    /// <summary>
    /// Counts filled slots, meaning those whose _arrayIndex is not -1.
    /// </summary>
    private int GetNumSetting()
    {
        int num = 0;
        for(int i = 0; i < m_materialList.Length; i++)
        {
            if(m_materialList[i].IsSetting() == true)
            {
                num += 1;
            }
        }

        return num;
    }

    /// <summary>
    /// True only when both slots are filled.
    /// </summary>
    private bool IsCompleteSetting()
    {
        if(GetNumSetting() == 2)
        {
            return true;
        }

        return false;
    }
}
