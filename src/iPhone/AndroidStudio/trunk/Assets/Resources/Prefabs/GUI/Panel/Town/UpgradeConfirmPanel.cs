/*
 * A confirm panel that upgrades an item into its next-grade item at a fixed ratio. OpenPanel sets
 * the ratio, rounds the owned count down to whole batches and sets up the slider. SliderChange
 * turns the slider position into a batch count, and Refresh shows it. UpgradeConfirmOK swaps the
 * items and relists the inventory.
 */
using UnityEngine;

public class UpgradeConfirmPanel : GuiPanel
{
    public CustomButton m_okButton = null;
    public UISlider m_slider = null;
    public CustomLabel m_sliderLabel = null;

    public CustomLabel m_prevItemLabel = null;
    public CustomLabel m_nextItemLabel = null;

    public ItemIcon m_prevItem = null;
    public ItemIcon m_nextItem = null;

    private int m_prevItemIndex;
    private int m_nextItemIndex;
    private int m_numPrevItem;
    private int m_numUsePrevItem;
    private int m_numGainNextItem;
    /// <summary>
    /// The number of the current item per next-grade item: 3 by default, 5 for Grade1 soul stones
    /// and rebirth stones.
    /// </summary>
    private int m_numRequire = 3;

    public void OpenPanel(int prevItemIndex)
    {
        ShowPanel();

        m_prevItemIndex = prevItemIndex;
        ItemScript script = ScriptManager.Instance.GetItemScript(m_prevItemIndex);
        m_nextItemIndex = script._nextGradeItem;

        m_numRequire = 3;
        if (script._itemType == ItemType.SoulStone && script._dropType == ItemDropType.Grade1)
            m_numRequire = 5;
        else if (script._itemType == ItemType.RebirthStone)
            m_numRequire = 5;

        m_numPrevItem = UserInfo.Instance.invenData.GetNumItem(m_prevItemIndex);
        // The owned count is rounded down to a multiple of the ratio. For example, 17 owned at a
        // ratio of 5 gives 15.
        m_numPrevItem = m_numPrevItem - m_numPrevItem % m_numRequire;

        m_numUsePrevItem = m_numRequire;
        m_numGainNextItem = 1;
        // One slider step per batch. For example, 15 owned at a ratio of 5 gives 3 steps, and the
        // start value of 5/15 selects one batch.
        m_slider.numberOfSteps = m_numPrevItem / m_numRequire;
        m_slider.value = ( (float)m_numUsePrevItem / (float) m_numPrevItem);

        Refresh();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    public void UpgradeConfirmOK()
    {
        // The amounts come from the last SliderChange or OpenPanel, so they are always whole
        // batches.
        UserInfo.Instance.invenData.UseItem(m_prevItemIndex, m_numUsePrevItem);
        UserInfo.Instance.invenData.AddItem(m_nextItemIndex, m_numGainNextItem);

        ItemScript script = ScriptManager.Instance.GetItemScript(m_prevItemIndex);

        TownScene.Instance.m_invenPanel.m_detailPanel.Refresh();

        // Runes go back to the default tab, and everything else goes to the soul-stone tab.
        if (script._itemType == ItemType.Rune)
        {
            TownScene.Instance.m_invenPanel.LineupDefaultItem();
        }
        else
        {
            TownScene.Instance.m_invenPanel.LineupSoulStoneItem();
        }

        SoundManager.Instance.PlayActionSound("LevelUp");

        ClosePanel();
    }

    public void UpgradeConfirmCancel()
    {
        ClosePanel();
    }

    public void SliderChange()
    {
        // The slider position times the step count, passed through Util.Lower, gives the number of
        // batches.
        m_numUsePrevItem = m_numRequire * Util.Lower(m_slider.numberOfSteps * m_slider.value);
        m_numGainNextItem = m_numUsePrevItem / m_numRequire;

        Refresh();
    }

    void Refresh()
    {
        m_prevItem.SetIcon(m_prevItemIndex, m_numUsePrevItem, null);
        m_nextItem.SetIcon(m_nextItemIndex, m_numGainNextItem, null);

        m_prevItemLabel.SetTextScriptArgument(m_numUsePrevItem);
        m_nextItemLabel.SetTextScriptArgument(m_numGainNextItem);

        m_sliderLabel.SetText(m_numUsePrevItem.ToString());

        // With zero items to use, OK is disabled.
        if (m_numUsePrevItem == 0)
            m_okButton.SetEnable(false);
        else
            m_okButton.SetEnable(true);
    }
}
