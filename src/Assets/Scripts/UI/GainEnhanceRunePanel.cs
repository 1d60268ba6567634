/*
 * Creates one rune, adds it to save data and shows it with its name and stats. m_arrayIndex
 * remembers that rune so the player can sell it right away. The rune comes from a weighted random
 * roll, from an evolution result given as statuses and a grade, or from a fully built merged rune.
 */
using UnityEngine;

public class GainEnhanceRunePanel : GuiPanel
{
    /// <summary>
    /// Save index of the rune added last; -1 until the first one is added.
    /// </summary>
    private int m_arrayIndex = -1;

    public EnhanceRuneIcon m_gainItem;
    public CustomLabel m_gainLabel;

    public EnhanceRuneStatusGrid m_enhanceInfoGrid;

    /// <summary>
    /// Uses the same weighted roll as the ten-rune panel; a support status and a Highest grade each
    /// play their own sound.
    /// </summary>
    public void OpenPanel(float normalChance, float highChance, float highestChance, float addSupport)
    {
        ShowPanel();

        EnhanceStatusIndex mainIndex = Util.GetRandomEnhanceStatus();

        EnhanceStatusIndex supportIndex = EnhanceStatusIndex.None;
        if (Util.IsSuccessChance(addSupport) == true)
        {
            supportIndex = Util.GetRandomEnhanceStatus();

            SoundManager.Instance.PlayActionSound("Evolution_1");
        }

        float rnd = Util.GetRandomFloatValue(0f, normalChance + highChance + highestChance);
        int itemIndex = 0;
        ItemGrade itemGrade = ItemGrade.None;
        if (rnd < normalChance)
        {
            itemIndex = Util.ChangeFromItemNameToItemIndex("EnhanceRune1");
            itemGrade = ItemGrade.Normal;
        }
        else if (rnd < normalChance + highChance)
        {
            itemIndex = Util.ChangeFromItemNameToItemIndex("EnhanceRune2");
            itemGrade = ItemGrade.High;
        }
        else
        {
            itemIndex = Util.ChangeFromItemNameToItemIndex("EnhanceRune3");
            itemGrade = ItemGrade.Highest;

            SoundManager.Instance.PlayActionSound("Evolution_0");
        }

        AddEnhanceRuneItem(itemIndex, mainIndex, supportIndex, itemGrade, 0);
    }
    /// <summary>
    /// Receives the evolution result. A Unique grade is not stored as such: it becomes a Highest
    /// rune at level 10 with a random support status. Any other rune without a support status gets
    /// one when IsSuccessChance(10f) succeeds.
    /// </summary>
    public void OpenPanel(EnhanceStatusIndex statIndex, EnhanceStatusIndex supportIndex, ItemGrade itemGrade)
    {
        ShowPanel();

        int itemIndex = 0;
        bool isUnique = false;
        int level = 0;
        if (itemGrade == ItemGrade.Unique)
        {
            itemGrade = ItemGrade.Highest;
            itemIndex = Util.GetEnhanceRuneItemIndexByGrade(ItemGrade.Highest);
            isUnique = true;
            level = 10;
        }
        else
        {
            itemIndex = Util.GetEnhanceRuneItemIndexByGrade(itemGrade);
        }

        if(isUnique == true)
        {
            supportIndex = Util.GetRandomEnhanceStatus();
            SoundManager.Instance.PlayActionSound("Evolution_1");
        }
        if(supportIndex == EnhanceStatusIndex.None)
        {
            if (Util.IsSuccessChance(10f) == true)
            {
                supportIndex = Util.GetRandomEnhanceStatus();
                SoundManager.Instance.PlayActionSound("Evolution_1");
            }
        }

        AddEnhanceRuneItem(itemIndex, statIndex, supportIndex, itemGrade, level);
    }

    /// <summary>
    /// Stores the merged rune as given, with no roll, and shows it.
    /// </summary>
    public void OpenPanel(EnhanceRuneSaveData saveData)
    {
        ShowPanel();

        m_arrayIndex = UserInfo.Instance.enhanceRuneData.AddEnhanceRune(saveData);
        SetInfo(saveData);
    }

    public void AddEnhanceRuneItem(int itemIndex, EnhanceStatusIndex mainStatus, EnhanceStatusIndex supportIndex, ItemGrade itemGrade, int level = 0)
    {
        // While a quest has started, every rune added here is forced to Normal grade and its item
        // index.
        if(QuestManager.Instance.IsStartQuest() == true)
        {
            itemGrade = ItemGrade.Normal;
            itemIndex = Util.GetEnhanceRuneItemIndexByGrade(itemGrade);
        }

        m_arrayIndex = UserInfo.Instance.enhanceRuneData.AddEnhanceRune(itemIndex, mainStatus, supportIndex, itemGrade, level);

        EnhanceRuneSaveData saveData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(m_arrayIndex);

        SetInfo(saveData);
    }

    public void SetInfo(EnhanceRuneSaveData runeData)
    {
        ItemScript itemScript = ScriptManager.Instance.GetItemScript(runeData._itemIndex);
        m_gainLabel.SetTextScriptArgument(itemScript._itemName);
        m_gainItem.SetIcon(runeData, null);
        m_enhanceInfoGrid.SetEnhanceStatus(runeData);

        SoundManager.Instance.PlayActionSound("QuestComplete");
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    public void GainEnhanceRuneOK()
    {
        ClosePanel();
    }

    /// <summary>
    /// Sells the rune added last. If UseItem fails, no gold is given; otherwise the script price of
    /// the shown item is added to gold.
    /// </summary>
    public void SellEnhanceRune()
    {
        ClosePanel();

        if (UserInfo.Instance.enhanceRuneData.UseItem(m_arrayIndex) == false)
        {
            return;
        }

        ItemScript itemScript = ScriptManager.Instance.GetItemScript(m_gainItem._itemIndex);
        UserInfo.Instance.invenData.gold += itemScript._price;
        PopupInfo.Instance.SetTextIndexArgument("SellEnhanceRune", itemScript._price);
        SoundManager.Instance.PlayActionSound("LevelUp");
    }
}
