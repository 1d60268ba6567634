/*
 * Lets the player choose level-10, non-composite runes of one grade as evolution materials. It
 * then consumes them and has the gain panel create a rune of the next grade value. The first pick
 * fixes the grade and so decides how many of the five slots are shown and required: four for
 * Normal, five for High and three for Highest. List icons and slot icons call EnhanceClickMaterial
 * and EnhanceCancelMaterial through two delegates built in OpenPanel. Both handlers share
 * m_evolutionGrade and the slot save indices, and the result's statuses come from slot 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvolutionRunePanel : GuiPanel
{
    /// <summary>
    /// None until the first pick. It then sets the required slot count in IsCompleteSetting, and
    /// every later pick must match it.
    /// </summary>
    ItemGrade m_evolutionGrade;

    private ClickEnhanceRuneIcon m_clickMaterialIcon;
    private ClickEnhanceRuneIcon m_cancelMaterialIcon;

    public UIGrid m_materialGrid;

    /// <summary>
    /// Only slot 0 is visible while nothing is picked; the first pick reveals the slots its grade
    /// needs.
    /// </summary>
    public EnhanceRuneIcon[] m_materialList = new EnhanceRuneIcon[5];

    public UIGrid m_enhanceRuneGrid;
    public UIPanel m_dragPanel;

    public CustomButton m_evolutionButton;

    public void OpenPanel()
    {
        ShowPanel();
        if (m_clickMaterialIcon == null)
        {
            m_clickMaterialIcon = new ClickEnhanceRuneIcon(EnhanceClickMaterial);
        }
        if (m_cancelMaterialIcon == null)
        {
            m_cancelMaterialIcon = new ClickEnhanceRuneIcon(EnhanceCancelMaterial);
        }

        //Init
        for (int i = 0; i < m_materialList.Length; i++)
        {
            // Empties every slot and hides all but the first, because the needed count is unknown
            // until a grade is chosen.
            m_materialList[i].Reset();
            if(i != 0)
            {
                m_materialList[i].SetActive(false);
            }
        }

        Util.ResetDragPanelPosition(m_dragPanel);

        SettingEnhanceRuneList(m_enhanceRuneGrid, m_clickMaterialIcon);

        m_evolutionButton.SetEnable(false);

        m_evolutionGrade = ItemGrade.None;
    }
    public override void ClosePanel()
    {
        base.ClosePanel();

        // Only the list is destroyed here; slots and grade are reset by the next OpenPanel.
        Util.RemoveGridChild(m_enhanceRuneGrid);
    }

    /// <summary>
    /// Clicking a selected list rune removes it from its slot. Otherwise the rune must be
    /// non-composite, exactly level 10 and of the locked grade, and it then fills the lowest empty
    /// slot. Picks stop once the grade's count is reached, so hidden slots stay empty.
    /// </summary>
    public void EnhanceClickMaterial(EnhanceRuneIcon currIcon, int arrayIndex)
    {
        EnhanceRuneSaveData currSaveData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(arrayIndex);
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
                    materialIcon = m_materialList[i];
                    break;
                }
            }
            EnhanceCancelMaterial(materialIcon, materialIcon._arrayIndex);
            return;
        }
        
        // Once the grade's slot count is reached, further picks are ignored until one rune is
        // removed.
        if (IsCompleteSetting() == true)
        {
            //wait
            return;
        }

        //합성 강화석 조합 못하게(합성 강화석은 MainStat[1] = Not None)
        if (currSaveData._mainStatus[1] != null)
        {
            PopupInfo.Instance.SetTextIndex("EnhanceError1");
            return;
        }
        // Only runes whose main level is exactly 10 can evolve.
        if (currSaveData._mainStatus[0]._level != 10)
        {
            PopupInfo.Instance.SetTextIndex("EnhanceError3");
            return;
        }

        //합성하려는 강화석 둘의 등급이 다를 경우 조합하지 못함
        if (m_evolutionGrade == ItemGrade.None)
        {
            m_evolutionGrade = currSaveData._itemGrade;
            // Shows all five slots, then hides the ones the grade does not need. Normal hides slot
            // 4, Highest hides slots 3 and 4, and High uses all five.
            for (int i = 0; i < m_materialList.Length; i++)
            {
                m_materialList[i].SetActive(true);
            }
            switch (m_evolutionGrade)
            {
                case ItemGrade.Normal:
                    m_materialList[4].SetActive(false);
                    break;
                case ItemGrade.High:
                    break;
                case ItemGrade.Highest:
                    m_materialList[3].SetActive(false);
                    m_materialList[4].SetActive(false);
                    break;
                default:
                    break;
            }
        }
        else
        {
            if (m_evolutionGrade != currSaveData._itemGrade)
            {
                PopupInfo.Instance.SetTextIndex("EnhanceError2");
                return;
            }
        }

        // Fills the lowest empty slot, so an emptied middle slot is refilled before any later one.
        for (int i = 0; i < m_materialList.Length; i++)
        {
            if (m_materialList[i].IsSetting() == true)
            {
                continue;
            }
            m_materialList[i].SetIcon(arrayIndex, m_cancelMaterialIcon);
            break;
        }

        currIcon._select = true;
        
        // Enables the button once the last needed slot is filled; any removal disables it again.
        if (IsCompleteSetting() == true)
        {
            m_evolutionButton.SetEnable(true);
        }
        
    }

    /// <summary>
    /// currIcon is the slot being emptied. The grade lock is lifted when no slot is filled. Slots
    /// revealed for the old grade stay as they are until the next first pick sets their visibility
    /// again.
    /// </summary>
    public void EnhanceCancelMaterial(EnhanceRuneIcon currIcon, int arrayIndex)
    {
        if (arrayIndex == -1)
        {
            return;
        }

        currIcon.Reset();

        if (GetNumSetting() == 0)
        {
            m_evolutionGrade = ItemGrade.None;
        }

        // Clears the selected mark on the list icon with the same save index.
        for (int i = 0; i < m_enhanceRuneGrid.transform.childCount; i++)
        {
            EnhanceRuneIcon runeIcon = m_enhanceRuneGrid.GetChild(i).GetComponent<EnhanceRuneIcon>();
            if (runeIcon._arrayIndex == arrayIndex)
            {
                runeIcon._select = false;
                break;
            }
        }

        m_evolutionButton.SetEnable(false);
    }

    private int GetNumSetting()
    {
        int num = 0;
        for (int i = 0; i < m_materialList.Length; i++)
        {
            if (m_materialList[i].IsSetting() == true)
            {
                num += 1;
            }
        }

        return num;
    }
    /// <summary>
    /// Compares filled slots with the count for the locked grade; with no grade it never reports
    /// complete.
    /// </summary>
    private bool IsCompleteSetting()
    {
        switch (m_evolutionGrade)
        {
            case ItemGrade.Normal:
                if (GetNumSetting() == 4)
                {
                    return true;
                }
                break;
            case ItemGrade.High:
                if (GetNumSetting() == 5)
                {
                    return true;
                }
                break;
            case ItemGrade.Highest:
                if (GetNumSetting() == 3)
                {
                    return true;
                }
                break;
            default:
                break;
        }

        return false;
    }

    /// <summary>
    /// Slot 0's main and support statuses are read before any material is consumed, and they are
    /// passed on to the new rune. The new grade is the next integer grade value.
    /// GainEnhanceRunePanel turns a Unique grade into a Highest rune at level 10.
    /// </summary>
    public void RuneEvolutionOK()
    {
        //진화된 강화석 생성시 서브옵션 확률로
        EnhanceRuneSaveData mainData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(m_materialList[0]._arrayIndex);
        EnhanceStatusIndex mainStatus = mainData._mainStatus[0]._status;
        EnhanceStatusIndex supportStatus = EnhanceStatusIndex.None;
        if (mainData._supportStatus[0] != null)
        {
            supportStatus = mainData._supportStatus[0]._status;
        }
        
        for (int i = 0; i < m_materialList.Length; i++)
        {
            UserInfo.Instance.enhanceRuneData.UseItem(m_materialList[i]._arrayIndex);
        }

        LaboratoryPanel.Instance.m_gainEnhanceRunePanel.OpenPanel(mainStatus, supportStatus, (ItemGrade)((int)m_evolutionGrade + 1));

        //Init
        for (int i = 0; i < m_materialList.Length; i++)
        {
            m_materialList[i].Reset();
        }

        // Rebuilds the list so the consumed runes disappear and the grade lock starts over.
        Util.RemoveGridChild(m_enhanceRuneGrid);
        Util.ResetDragPanelPosition(m_dragPanel);
        SettingEnhanceRuneList(m_enhanceRuneGrid, m_clickMaterialIcon);

        m_evolutionButton.SetEnable(false);

        m_evolutionGrade = ItemGrade.None;
    }

    /// <summary>
    /// Groups runes the same way as the merge panel's list, by grade value minus one and then by
    /// main-status name, with higher grade values first. Here only non-composite runes at level 10
    /// are listed.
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
            if (getEnhanceRune.IsLevelTen() == false)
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

        for (int i = 0; i < arraySortedDictionary.Length; i++)
        {
            foreach (var data in arraySortedDictionary[i])
            {
                for (int j = 0; j < data.Value.Count; j++)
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
}
