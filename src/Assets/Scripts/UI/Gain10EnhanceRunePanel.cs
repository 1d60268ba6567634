/*
 * Rolls ten new level-0 runes at once. Each gets a random main status, a support status by chance
 * and a weighted grade. Each rune is added to save data and shown in its own row, and selling
 * afterwards turns every unsold row into gold.
 */
using UnityEngine;

public class Gain10EnhanceRunePanel : GuiPanel
{
    public MakeRuneList[] m_makeRuneList = new MakeRuneList[10];
    
    public void OpenPanel(float normalChance, float highChance, float highestChance, float addSupport)
    {
        ShowPanel();

        for(int i = 0; i < m_makeRuneList.Length; i++)
        {
            EnhanceStatusIndex mainIndex = Util.GetRandomEnhanceStatus();

            EnhanceStatusIndex supportIndex = EnhanceStatusIndex.None;
            if (Util.IsSuccessChance(addSupport) == true)
            {
                supportIndex = Util.GetRandomEnhanceStatus();
            }

            // Draws a value in the range from 0 up to the sum of the weights and takes the first
            // band that contains it. With weights 70, 25 and 5, a draw of 80 is past 70 but under
            // 95, giving High.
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
            }

            int arrayIndex = UserInfo.Instance.enhanceRuneData.AddEnhanceRune(itemIndex, mainIndex, supportIndex, itemGrade, 0);
            m_makeRuneList[i].SetRuneIcon(i, arrayIndex);
        }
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
    /// Rows whose _sell flag is set are skipped. Every other row's rune is removed from save data,
    /// and its script price is added to one gold total shown in a single popup.
    /// </summary>
    public void AllSellEnhanceRune()
    {
        ClosePanel();
        int gold = 0;
        for(int i = 0; i < m_makeRuneList.Length; i++)
        {
            if (m_makeRuneList[i]._sell == true)
                continue;

            UserInfo.Instance.enhanceRuneData.UseItem(m_makeRuneList[i].m_runeIcon._arrayIndex);

            ItemScript itemScript = ScriptManager.Instance.GetItemScript(m_makeRuneList[i].m_runeIcon._itemIndex);
            gold += itemScript._price;

        }
        UserInfo.Instance.invenData.gold += gold;
        PopupInfo.Instance.SetTextIndexArgument("SellEnhanceRune", gold);
        SoundManager.Instance.PlayActionSound("LevelUp");
    }
}
