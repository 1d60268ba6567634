/*
 * Shows the player's inventory as two grids: ordinary items, and enhance runes. Awake builds one
 * icon per saved entry. Refresh matches the icons to the current save data, then re-sorts both
 * grids. The Lineup methods filter which item icons are visible and switch between the two grids.
 * Clicks on either kind of icon open the shared detail panel. Other panels call Refresh and the
 * Lineup methods after they change the inventory.
 */
using System.Collections.Generic;
using UnityEngine;

public class InvenPanel : GuiPanel
{
    public SelectCustomButton m_defaultItemButton = null;
    public SelectCustomButton m_soulStoneItemButton = null;
    public SelectCustomButton m_skillBookItemButton = null;
    public SelectCustomButton m_enhanceRuneButton = null;
    public SelectCustomButton m_allItemButton = null;

    public DetailInvenPanel m_detailPanel = null;

    public UIPanel m_dragPanel = null;
    public UIGrid m_invenGrid = null;
    public UIGrid m_enhanceRuneGrid = null;
    public CustomLabel m_invenNumLabel = null;

    public CustomButton m_lumpSellButton = null;

    public GainSoulStonePanel m_gainSoulStonePanel = null;
    public ExpansionInvenPanel m_expansionInvenPanel = null;
    public LumpSellPanel m_lumpSellPanel = null;

    /// <summary>
    /// Holds one icon per item entry in the save data; CheckInvenData keeps its count equal to the
    /// number of saved entries.
    /// </summary>
    private List<InvenList> m_invenList = new List<InvenList>();
    /// <summary>
    /// Holds one icon per saved rune, matched by the rune's save key.
    /// </summary>
    private List<EnhanceRuneIcon> m_enhanceRuneList = new List<EnhanceRuneIcon>();

    /// <summary>
    /// Created once in Awake and handed to every rune icon, so that all rune clicks go to
    /// EnhanceRuneClick.
    /// </summary>
    private ClickEnhanceRuneIcon m_enhanceRuneClick = null;

    /// <summary>
    /// Reused scratch map for SortInvenItemByName; it is cleared after each sort so no entries
    /// carry over.
    /// </summary>
    SortedDictionary<string, InvenSaveData> m_sortedInvenList = new SortedDictionary<string, InvenSaveData>();

    public override void Awake()
    {
        base.Awake();

        // The delegate has to exist before the rune loop below, because each icon takes it in
        // SetIcon.
        m_enhanceRuneClick = new ClickEnhanceRuneIcon(EnhanceRuneClick);

        //설정에 맞게 설정
        foreach (KeyValuePair<int, InvenSaveData> saveData in UserInfo.Instance.invenData.GetInvenList())
        {
            InvenSaveData data = saveData.Value;

            GameObject createObject = ResourceManager.Instance.ClonePrefab("InvenList");
            InvenList invenList = createObject.GetComponent<InvenList>();
            // The item index is passed as both of SetIcon's first two arguments.
            invenList.SetIcon(data.itemIndex, data.itemIndex, data.num);
            m_invenList.Add(invenList);
        }

        foreach (KeyValuePair<int, EnhanceRuneSaveData> saveData in UserInfo.Instance.enhanceRuneData.GetEnhanceRuneList())
        {
            GameObject createObject = ResourceManager.Instance.ClonePrefab("EnhanceRuneIcon");
            EnhanceRuneIcon enhanceIcon = createObject.GetComponent<EnhanceRuneIcon>();
            // A rune icon is keyed by its save-data key, not by an item index, which is what
            // CheckEnhanceRuneData later compares against.
            enhanceIcon.SetIcon(saveData.Key, m_enhanceRuneClick);
            m_enhanceRuneList.Add(enhanceIcon);
        }
    }

    public void OpenPanel()
    {
        ShowPanel();
        // The scroll position is reset so that a reopened panel starts at the top.
        Util.ResetDragPanelPosition(m_dragPanel);

        Refresh();

        // After syncing, the default filter is applied, so the panel always opens on the default
        // tab.
        LineupDefaultItem();
    }

    public override void ClosePanel()
    {
        // The new-item flags are cleared before the panel closes, so items seen this time are not
        // marked as new the next time.
        UserInfo.Instance.invenData.ResetNewItem();
        base.ClosePanel();
    }

    public void Refresh()
    {
        int maxInvenNum = UserInfo.Instance.invenData.LoadInvenNum();
        // Runes count toward the same capacity as items. For example, with a capacity of 60, 50
        // items and 10 runes give 60 of 60, and the label turns red.
        int totalInvenNum = UserInfo.Instance.invenData.GetTotalNum() + UserInfo.Instance.enhanceRuneData.GetTotalNum();
        m_invenNumLabel.SetTextScriptArgument(totalInvenNum.ToString(),maxInvenNum.ToString());
        if (totalInvenNum >= maxInvenNum)
        {
            m_invenNumLabel.color = Color.red;
        }
        else
        {
            m_invenNumLabel.color = Color.white;
        }

        //획득, 사용하여 아이템 갱신
        CheckInvenData();
        // Items are synced before runes, and each sync rebuilds and sorts only its own grid.
        CheckEnhanceRuneData();
    }

    private void CheckInvenData()
    {
        // The sync works in three steps: drop icons whose entry is gone, update counts on icons
        // that remain, then create icons for keys that had no icon.
        Dictionary<int, InvenSaveData> saveData = UserInfo.Instance.invenData.GetInvenList();
        // This starts as every saved key. Keys that already have an icon are removed from it, so
        // whatever is left is new.
        List<int> trueInvenIndex = new List<int>();
        foreach (KeyValuePair<int, InvenSaveData> keydata in saveData)
        {
            trueInvenIndex.Add(keydata.Key);
        }

        // The loop runs backwards so that RemoveAt does not shift the icons that have not been
        // visited yet.
        for (int i = m_invenList.Count - 1; i >= 0; --i)
        {
            InvenList invenData = m_invenList[i].GetComponent<InvenList>();
            if (!saveData.ContainsKey(invenData._itemIndex))
            {
                Object.Destroy(m_invenList[i].gameObject);
                m_invenList.RemoveAt(i);
            }
            else
            {
                // The entry still exists, so only its count is updated and its key is struck from
                // the list of new keys.
                invenData.SetNum(saveData[invenData._itemIndex].num);
                trueInvenIndex.Remove(invenData._itemIndex);
            }
        }

        for (int i = 0; i < trueInvenIndex.Count; ++i)
        {
            InvenSaveData data = saveData[trueInvenIndex[i]];

            GameObject createObject = ResourceManager.Instance.ClonePrefab("InvenList");
            InvenList invenList = createObject.GetComponent<InvenList>();
            invenList.SetIcon(data.itemIndex, data.itemIndex, data.num);
            m_invenList.Add(invenList);
        }

        trueInvenIndex.Clear();
        trueInvenIndex = null;

        // All children are detached and then added back in list order, so the grid's child order
        // matches m_invenList.
        m_invenGrid.transform.DetachChildren();
        for (int i = 0; i < m_invenList.Count; ++i)
        {
            Util.AddGridChild(m_invenList[i].gameObject, m_invenGrid);
        }
        m_invenGrid.repositionNow = true;

        // The sort runs after the rebuild because it rewrites the icons by their position in
        // m_invenList.
        SortInvenItemByName();
    }

    private void CheckEnhanceRuneData()
    {
        Dictionary<int, EnhanceRuneSaveData> saveData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneList();
        List<int> trueEnhanceRuneIndex = new List<int>();
        foreach (KeyValuePair<int, EnhanceRuneSaveData> keydata in saveData)
        {
            trueEnhanceRuneIndex.Add(keydata.Key);
        }

        //있는데이터와 저장된 데이터 비교
        for (int i = m_enhanceRuneList.Count - 1; i >= 0; --i)
        {
            // Same three-step sync as CheckInvenData, with the rune's save key as the match. Runes
            // have no count to update.
            EnhanceRuneIcon enhanceRuneIcon = m_enhanceRuneList[i].GetComponent<EnhanceRuneIcon>();
            if (!saveData.ContainsKey(enhanceRuneIcon._arrayIndex))
            {
                Object.Destroy(m_enhanceRuneList[i].gameObject);
                m_enhanceRuneList.RemoveAt(i);
            }
            else
            {
                trueEnhanceRuneIndex.Remove(enhanceRuneIcon._arrayIndex);
            }
        }

        //아직 없었던 아이템들 추가.
        for (int i = 0; i < trueEnhanceRuneIndex.Count; ++i)
        {
            GameObject createObject = ResourceManager.Instance.ClonePrefab("EnhanceRuneIcon");
            EnhanceRuneIcon enhanceIcon = createObject.GetComponent<EnhanceRuneIcon>();
            enhanceIcon.SetIcon(trueEnhanceRuneIndex[i], m_enhanceRuneClick);
            m_enhanceRuneList.Add(enhanceIcon);
        }

        trueEnhanceRuneIndex.Clear();
        trueEnhanceRuneIndex = null;

        m_enhanceRuneGrid.transform.DetachChildren();
        for (int i = 0; i < m_enhanceRuneList.Count; ++i)
        {
            Util.AddGridChild(m_enhanceRuneList[i].gameObject, m_enhanceRuneGrid);
        }
        // Unlike the item grid, the sort runs before repositioning here; both happen after the
        // children are re-added.
        SortEnhanceRuneItemByGrade();
        m_enhanceRuneGrid.repositionNow = true;
    }

    public void InvenIconClick(InvenList clickInvenList)
    {
        // The detail panel receives both indices the icon holds.
        m_detailPanel.OpenPanel(clickInvenList._arrayIndex, clickInvenList._itemIndex);
    }

    public void EnhanceRuneClick(EnhanceRuneIcon selectIcon ,int arrayIndex)
    {
        // A rune icon carries only its save key, so the item index is read from the save data.
        EnhanceRuneSaveData data = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(arrayIndex);
        m_detailPanel.OpenPanel(arrayIndex, data._itemIndex);
    }

    public void LineupDefaultItem()
    {
        // Exactly one tab button is shown as selected in each Lineup method.
        m_defaultItemButton.ShowSelect(true);
        m_soulStoneItemButton.ShowSelect(false);
        m_skillBookItemButton.ShowSelect(false);
        m_enhanceRuneButton.ShowSelect(false);
        m_allItemButton.ShowSelect(false);

        Util.ResetDragPanelPosition(m_dragPanel);

        m_enhanceRuneGrid.gameObject.SetActive(false);
        m_invenGrid.gameObject.SetActive(true);

        // Every child is hidden first, then the second pass shows only those that pass the filter.
        for (int i = 0; i < m_invenGrid.transform.childCount; ++i)
        {
            m_invenGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < m_invenGrid.transform.childCount; ++i)
        {
            GameObject invenList = m_invenGrid.transform.GetChild(i).gameObject;

            InvenList listScript = invenList.GetComponent<InvenList>();
            // The default tab shows every item type except soul stones and skill books, which have
            // their own tabs.
            if (listScript._itemScript._itemType == ItemType.SoulStone || listScript._itemScript._itemType == ItemType.SkillBook)
                continue;

            invenList.SetActive(true);
        }

        m_invenGrid.repositionNow = true;
    }

    public void LineupSoulStoneItem()
    {
        m_defaultItemButton.ShowSelect(false);
        m_soulStoneItemButton.ShowSelect(true);
        m_skillBookItemButton.ShowSelect(false);
        m_enhanceRuneButton.ShowSelect(false);
        m_allItemButton.ShowSelect(false);

        Util.ResetDragPanelPosition(m_dragPanel);

        m_enhanceRuneGrid.gameObject.SetActive(false);
        m_invenGrid.gameObject.SetActive(true);

        for (int i = 0; i < m_invenGrid.transform.childCount; ++i)
        {
            m_invenGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < m_invenGrid.transform.childCount; ++i)
        {
            GameObject invenList = m_invenGrid.transform.GetChild(i).gameObject;

            InvenList listScript = invenList.GetComponent<InvenList>();
            // Only soul stones stay visible.
            if (listScript._itemScript._itemType != ItemType.SoulStone)
                continue;

            invenList.SetActive(true);
        }

        m_invenGrid.repositionNow = true;
    }

    public void LineUpSkillBookItem()
    {
        m_defaultItemButton.ShowSelect(false);
        m_soulStoneItemButton.ShowSelect(false);
        m_skillBookItemButton.ShowSelect(true);
        m_enhanceRuneButton.ShowSelect(false);
        m_allItemButton.ShowSelect(false);

        Util.ResetDragPanelPosition(m_dragPanel);

        m_enhanceRuneGrid.gameObject.SetActive(false);
        m_invenGrid.gameObject.SetActive(true);

        for (int i = 0; i < m_invenGrid.transform.childCount; ++i)
        {
            m_invenGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < m_invenGrid.transform.childCount; ++i)
        {
            GameObject invenList = m_invenGrid.transform.GetChild(i).gameObject;

            InvenList listScript = invenList.GetComponent<InvenList>();
            // Only skill books stay visible.
            if (listScript._itemScript._itemType != ItemType.SkillBook)
                continue;

            invenList.SetActive(true);
        }

        m_invenGrid.repositionNow = true;
    }

    public void LineupEnhanceRuneItem()
    {
        m_defaultItemButton.ShowSelect(false);
        m_soulStoneItemButton.ShowSelect(false);
        m_skillBookItemButton.ShowSelect(false);
        m_enhanceRuneButton.ShowSelect(true);
        m_allItemButton.ShowSelect(false);

        Util.ResetDragPanelPosition(m_dragPanel);

        // Runes live in their own grid, so this tab swaps which grid is active instead of
        // filtering children.
        m_enhanceRuneGrid.gameObject.SetActive(true);
        m_invenGrid.gameObject.SetActive(false);
    }

    public void LineupAllItem()
    {
        m_defaultItemButton.ShowSelect(false);
        m_soulStoneItemButton.ShowSelect(false);
        m_skillBookItemButton.ShowSelect(false);
        m_enhanceRuneButton.ShowSelect(false);
        m_allItemButton.ShowSelect(true);

        Util.ResetDragPanelPosition(m_dragPanel);

        m_enhanceRuneGrid.gameObject.SetActive(false);
        m_invenGrid.gameObject.SetActive(true);

        for (int i = 0; i < m_invenGrid.transform.childCount; ++i)
        {
            m_invenGrid.transform.GetChild(i).gameObject.SetActive(true);
        }

        m_invenGrid.repositionNow = true;
    }

    public void ExpansionInven()
    {
        int num = UserInfo.Instance.invenData.LoadInvenNum();
        // Expansion is refused when one more step of 12 would reach 1000. For example, 987 gives
        // 999 and opens the expansion panel, while 988 gives 1000 and shows the notice instead.
        if (num + 12 >= 1000)
        {
            PopupInfo.Instance.SetTextIndex("NoExpansionInven");
            return;
        }
        m_expansionInvenPanel.OpenPanel();
    }

    public void LumpSell()
    {
        m_lumpSellPanel.OpenPanel();
    }

    public void SortInvenItemByName()
    {
        // Entries are keyed by item name, and the SortedDictionary keeps them in string order.
        // Only the first entry with a given name is kept.
        foreach (KeyValuePair<int, InvenSaveData> invens in UserInfo.Instance.invenData.GetInvenList())
        {
            InvenSaveData invenData = invens.Value;
            ItemScript data = ScriptManager.Instance.GetItemScript(invenData.itemIndex);
            if (m_sortedInvenList.ContainsKey(data._itemName))
                continue;

            m_sortedInvenList.Add(data._itemName, invenData);
        }

        int iter = 0;
        foreach (KeyValuePair<string, InvenSaveData> invens in m_sortedInvenList)
        {
            InvenSaveData data = invens.Value;
            // The existing icons are rewritten in name order rather than moved. Icon number iter
            // takes the data of the iter-th name.
            m_invenList[iter].SetIcon(data.itemIndex, data.itemIndex, data.num);
            ++iter;
        }
        m_sortedInvenList.Clear();

    }

    public void SortEnhanceRuneItemByGrade()
    {
        // One bucket per grade, indexed by _itemGrade - 1, so grades 1 to 3 fill slots 0 to 2.
        // Inside a bucket, rune keys are grouped under the name of their first main status.
        SortedDictionary<string, List<int>>[] sortedList = new SortedDictionary<string, List<int>>[3];
        for (int i = 0; i < sortedList.Length; ++i)
        {
            if(sortedList[i] == null)
                sortedList[i] = new SortedDictionary<string, List<int>>();
        }

        foreach (KeyValuePair<int, EnhanceRuneSaveData> enhanceIcon in UserInfo.Instance.enhanceRuneData.GetEnhanceRuneList())
        {
            EnhanceRuneSaveData data = enhanceIcon.Value;
            string status = Util.StatusIndexToString(data._mainStatus[0]._status);
            if (!sortedList[(int)data._itemGrade-1].ContainsKey(status))
            {
                List<int> arrayIndex = new List<int>();
                sortedList[(int)data._itemGrade-1].Add(status,arrayIndex);
            }
            
            // Rune keys keep the order of the save data within one status group.
            sortedList[(int)data._itemGrade-1][status].Add(enhanceIcon.Key);
        }

        int iter = 0;
        // The highest slot is walked first, then each status name in sorted order, and the icons
        // are rewritten in that order. For example, two grade-3 runes come before any grade-1
        // rune.
        for (int i = sortedList.Length - 1; i >= 0; --i)
            foreach (KeyValuePair<string, List<int>> arrayIndex in sortedList[i])
                for (int j = 0; j < arrayIndex.Value.Count; ++j)
                {
                    m_enhanceRuneList[iter].SetIcon(arrayIndex.Value[j], m_enhanceRuneClick);
                    m_enhanceRuneList[iter].name = "Rune" + arrayIndex.Value[j];	// the rune's entry is found by its save index
                    ++iter;
                }

        //메모리해제
        for (int i = 0; i < sortedList.Length; ++i)
        {
            foreach (KeyValuePair<string, List<int>> arrayIndex in sortedList[i])
                for (int j = 0; j < arrayIndex.Value.Count; ++j)
                    arrayIndex.Value.Clear();
            sortedList[i].Clear();
            sortedList[i] = null;
        }
        sortedList = null;
    }
}
