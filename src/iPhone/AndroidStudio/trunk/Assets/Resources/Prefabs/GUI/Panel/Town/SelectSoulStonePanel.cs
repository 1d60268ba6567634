/*
 * Lets the player spend one soul-stone-exchange item to pick a soul stone. OpenPanel reads a grade
 * from the used item and fills a grid with the soul stones allowed for that grade. Clicking an
 * icon stores the choice and enables OK. SelectSoulStoneOK swaps one used item for one chosen
 * stone and opens the gain panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectSoulStonePanel : GuiPanel
{
    private int m_useItemIndex;
    /// <summary>
    /// Created once on the first open and reused, since every icon's click goes to ClickItemIcon.
    /// </summary>
    private ClickItemIcon m_clickItemIcon = null;

    public CustomButton m_selectOkButton = null;

    public UIGrid m_soulStoneListGrid = null;

    public ItemIcon m_selectSoulStoneIcon = null;
    public CustomLabel m_selectSoulStoneLabel = null;

    public void OpenPanel(int useItemIndex)
    {
        ShowPanel();

        m_useItemIndex = useItemIndex;
        
        if (m_clickItemIcon == null)
        {
            m_clickItemIcon = new ClickItemIcon(ClickItemIcon);
        }

        ItemScript selectSoulStone = ScriptManager.Instance.GetItemScript(useItemIndex);
        //사용아이템의 뒤에서 마지막 숫자로 등급체크
        int itemGrade = int.Parse(selectSoulStone._itemIndexName.Substring(selectSoulStone._itemIndexName.Length - 1, 1));

        List<ItemScript> soulStoneList = ScriptManager.Instance.GetItemListByType(ItemType.SoulStone);
        for (int i = 0; i < soulStoneList.Count; ++i)
        {
            // Grade 3 allows only Grade1 drops, grade 4 allows HighSoulStone or Grade3 drops, and
            // grade 5 allows only UniqueSoulStone drops. Any other grade shows every soul stone.
            if (itemGrade == 3 && soulStoneList[i]._dropType != ItemDropType.Grade1)
                continue;
            if (itemGrade == 4 && soulStoneList[i]._dropType != ItemDropType.HighSoulStone && soulStoneList[i]._dropType != ItemDropType.Grade3)
                continue;
            if (itemGrade == 5 && soulStoneList[i]._dropType != ItemDropType.UniqueSoulStone)
                continue;

            GameObject createObject = ResourceManager.Instance.ClonePrefab("ItemIcon");
            ItemIcon itemIcon = createObject.GetComponent<ItemIcon>();
            // Each icon is cloned with a count of 0 and the shared click delegate.
            itemIcon.SetIcon(soulStoneList[i]._itemIndex, 0, m_clickItemIcon);
            createObject.name = soulStoneList[i]._itemIndexName;	// the stone's entry is found by its item

            Util.AddGridChild(createObject, m_soulStoneListGrid);
        }
        m_soulStoneListGrid.repositionNow = true;

        // OK stays disabled, and the selection preview stays hidden, until ClickItemIcon runs.
        m_selectOkButton.SetEnable(false);
        //미리 숨겨놓기
        m_selectSoulStoneIcon.SetActive(false);
        m_selectSoulStoneLabel.SetActive(false);
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
        // The grid's icons are removed on close so the next OpenPanel does not add a second copy.
        Util.RemoveGridChild(m_soulStoneListGrid);
    }

    public void SelectSoulStoneOK()
    {
        SoundManager.Instance.PlayActionSound("LevelUp");
        ClosePanel();
        // The chosen stone's index is still read from the preview icon after ClosePanel, which
        // clears only the grid.
        UserInfo.Instance.invenData.UseItem(m_useItemIndex, 1);
        UserInfo.Instance.invenData.AddItem(m_selectSoulStoneIcon._itemIndex, 1);
        // Only the detail panel is refreshed here. The inventory grid is left as it is.
        TownScene.Instance.m_invenPanel.m_detailPanel.Refresh();

        TownScene.Instance.m_invenPanel.m_gainSoulStonePanel.OpenPanel(m_selectSoulStoneIcon._itemIndex);
    }

    public void SelectSoulStoneCancel()
    {
        ClosePanel();
    }

    public void ClickItemIcon(int itemIndex)
    {
        // The preview icon is set with no click handler, so clicking it does nothing.
        m_selectSoulStoneIcon.SetIcon(itemIndex, 0 , null);
        m_selectOkButton.SetEnable(true);
        m_selectSoulStoneIcon.SetActive(true);
        m_selectSoulStoneLabel.SetActive(true);
        ItemScript script = ScriptManager.Instance.GetItemScript(itemIndex);
        // The label shows the chosen stone's name and how many the player already owns.
        m_selectSoulStoneLabel.SetTextScriptArgument(script._itemName, UserInfo.Instance.invenData.GetNumItem(itemIndex), script._itemName);
    }
}
