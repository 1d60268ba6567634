/*
 * A panel for selling many enhance runes at once. Six toggles decide which runes qualify.
 * CheckSellCondition rebuilds the list of save keys to sell and enables the sell button only when
 * that list has entries. LumpSellOK sells every key in the list for its script price and refreshes
 * the inventory panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class LumpSellPanel : GuiPanel
{
    public UIToggle m_highestToggle = null;
    public UIToggle m_highToggle = null;
    public UIToggle m_normalToggle = null;
    public UIToggle m_includeSupprotToggle = null;
    public UIToggle m_includeStrengthenToggle = null;
    public UIToggle m_includeFullStrengthenToggle = null;

    public CustomLabel m_numRuneLabel = null;
    public CustomButton m_sellButton = null;

    List<int> m_sellList = new List<int>();

    public void OpenPanel()
    {
        ShowPanel();
        // By default only Normal-grade runes with no enhancement and no support status qualify.
        m_highestToggle.value = false;
        m_highToggle.value = false;
        m_normalToggle.value = true;
        m_includeSupprotToggle.value = false;
        m_includeStrengthenToggle.value = false;
        m_includeFullStrengthenToggle.value = false;
        // The list is built at once so the count label and button match the default toggles.
        CheckSellCondition();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    public void CheckSellCondition()
    {
        m_sellList.Clear();
        foreach (KeyValuePair<int, EnhanceRuneSaveData> saveData in UserInfo.Instance.enhanceRuneData.GetEnhanceRuneList())
        {
            EnhanceRuneSaveData data = saveData.Value;
            // Each grade passes only when its own toggle is on.
            if (data._itemGrade == ItemGrade.Highest && !m_highestToggle.value)
                continue;
            if (data._itemGrade == ItemGrade.High && !m_highToggle.value)
                continue;
            if (data._itemGrade == ItemGrade.Normal && !m_normalToggle.value)
                continue;

            // A main-status level of 1 to 9 needs the strengthen toggle, and a level of 10 needs
            // the full-strengthen toggle. Level 0 passes both checks.
            if ((data._mainStatus[0]._level != 0 && data._mainStatus[0]._level != 10) && !m_includeStrengthenToggle.value)
                continue;
            if (data._mainStatus[0]._level == 10 && !m_includeFullStrengthenToggle.value)
                continue;
            // A rune with a first support status needs the support toggle.
            if (data._supportStatus[0] != null && !m_includeSupprotToggle.value)
                continue;

            m_sellList.Add(saveData.Key);
        }

        // The label shows how many runes qualify. An empty list disables the sell button.
        m_numRuneLabel.SetTextScriptArgument(m_sellList.Count);

        if (m_sellList.Count == 0)
            m_sellButton.SetEnable(false);
        else
            m_sellButton.SetEnable(true);
    }

    public void LumpSellCancel()
    {
        ClosePanel();
    }

    public void LumpSellOK()
    {
        int getGold = 0;
        for (int i = 0; i < m_sellList.Count; ++i)
        {
            // The rune's data is read before UseItem removes it, because the price comes from the
            // rune's item script.
            EnhanceRuneSaveData data = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(m_sellList[i]);
            ItemScript itemScript = ScriptManager.Instance.GetItemScript(data._itemIndex);
            // For example, three runes priced 100, 100 and 250 give 450 gold in one payout.
            getGold += itemScript._price;
            UserInfo.Instance.enhanceRuneData.UseItem(m_sellList[i]);
        }
        m_sellList.Clear();

        UserInfo.Instance.invenData.gold += getGold;

        PopupInfo.Instance.SetTextIndexArgument("GainGoldLumpSell", getGold);

        SoundManager.Instance.PlayActionSound("LevelUp");

        // The inventory panel re-syncs so the sold runes' icons disappear.
        TownScene.Instance.m_invenPanel.Refresh();

        ClosePanel();
    }
}
