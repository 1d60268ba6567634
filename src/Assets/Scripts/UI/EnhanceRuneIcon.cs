/*
 * Shows one rune in a list or a slot: its icon, its name, its summed level, and lock and plus
 * marks. Clicks are forwarded to whichever delegate the owning panel supplied. A save index kept
 * in _arrayIndex ties the icon to its save entry. Reset sets that index to -1, which IsSetting
 * reads as an empty slot.
 */
using UnityEngine;

public class EnhanceRuneIcon : FFMonoBehaviour
{
    public int _itemIndex { get; set; }
    public int _arrayIndex { get; set; }

    private bool m_select = false;
    /// <summary>
    /// Marks a list rune that currently sits in a slot; the setter also shows or hides the select
    /// sprite. Reset leaves this flag unchanged.
    /// </summary>
    public bool _select
    {
        get
        {
            return m_select;
        }
        set
        {
            m_select = value;
            if (value == true)
            {
                m_selectSprite.gameObject.SetActive(true);
            }
            else
            {
                m_selectSprite.gameObject.SetActive(false);
            }
        }
    }
    private ClickEnhanceRuneIcon m_clickIcon;

    public CustomButton m_clickButton;
    public UISprite m_itemIconSprite;
    public UISprite m_plusSprite;
    public UISprite m_lockSprite;
    public UISprite m_maxSprite;
    public UISprite m_selectSprite;

    public CustomLabel m_nameLabel;
    public CustomLabel m_levelLabel;
    
    /// <summary>
    /// Loads the rune by save index and records that index, so the owning panel can match slots and
    /// list icons by _arrayIndex.
    /// </summary>
    public void SetIcon(int arrayIndex, ClickEnhanceRuneIcon clickIcon)
    {
        m_clickIcon = clickIcon;
        _arrayIndex = arrayIndex;

        EnhanceRuneSaveData saveData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(arrayIndex);
        _itemIndex = saveData._itemIndex;

        ItemScript itemScript = ScriptManager.Instance.GetItemScript(saveData._itemIndex);

        m_itemIconSprite.spriteName = string.Format("{0}", itemScript._icon);
        // A second main status marks a composite rune, shown with the lock sprite; a support
        // status shows the plus sprite.
        if(saveData._mainStatus[1] != null)
        {
            m_lockSprite.gameObject.SetActive(true);
        }
        else
        {
            m_lockSprite.gameObject.SetActive(false);
        }
        if (saveData._supportStatus[0] != null)
        {
            m_plusSprite.gameObject.SetActive(true);
        }
        else
        {
            m_plusSprite.gameObject.SetActive(false);
        }

        // The level shown is the sum over every main status that is present, so a composite with
        // levels 2 and 5 shows "+7".
        int level = 0;
        for (int i = 0; i < saveData._mainStatus.Length; i++)
        {
            if (saveData._mainStatus[i] == null)
            {
                continue;
            }

            level += saveData._mainStatus[i]._level;
        }
        m_levelLabel.SetText(string.Format("+{0}", level.ToString()));

        m_nameLabel.SetText(Util.StatusIndexToString(saveData._mainStatus[0]._status));
        
        m_clickButton.m_text.SetText(string.Empty);
    }

    /// <summary>
    /// Shows a rune held only in memory, such as the merge preview. _arrayIndex is left as it was,
    /// so after Reset the icon still counts as empty.
    /// </summary>
    public void SetIcon(EnhanceRuneSaveData runeData, ClickEnhanceRuneIcon clickIcon)
    {
        m_clickIcon = clickIcon;

        _itemIndex = runeData._itemIndex;

        ItemScript itemScript = ScriptManager.Instance.GetItemScript(runeData._itemIndex);

        m_itemIconSprite.spriteName = string.Format("{0}", itemScript._icon);
        if (runeData._mainStatus[1] != null)
        {
            m_lockSprite.gameObject.SetActive(true);
        }
        else
        {
            m_lockSprite.gameObject.SetActive(false);
        }
        if (runeData._supportStatus[0] != null)
        {
            m_plusSprite.gameObject.SetActive(true);
        }
        else
        {
            m_plusSprite.gameObject.SetActive(false);
        }

        int level = 0;
        for (int i = 0; i < runeData._mainStatus.Length; i++)
        {
            if (runeData._mainStatus[i] == null)
            {
                continue;
            }

            level += runeData._mainStatus[i]._level;
        }
        m_levelLabel.SetText(string.Format("+{0}", level.ToString()));

        m_nameLabel.SetText(Util.StatusIndexToString(runeData._mainStatus[0]._status));

        m_clickButton.m_text.SetText(string.Empty);
    }

    /// <summary>
    /// Returns the icon to an empty "Plus" slot. Clearing the delegate makes later clicks do
    /// nothing.
    /// </summary>
    public void Reset()
    {
        m_clickIcon = null;
        _arrayIndex = -1;

        _itemIndex = 0;
        m_itemIconSprite.spriteName = "Plus";

        m_lockSprite.gameObject.SetActive(false);
        m_plusSprite.gameObject.SetActive(false);

        m_nameLabel.SetText(string.Empty);
        m_clickButton.m_text.SetText(string.Empty);
        m_levelLabel.SetText(string.Empty);
    }
    
    public void EnhanceRuneIconClick()
    {
        if (m_clickIcon == null)
        {
            return;
        }

        // Passes both the icon and its save index, so one handler can serve every icon in a panel.
        m_clickIcon(this, this._arrayIndex);
    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }

    public bool IsSetting()
    {
        if (_arrayIndex == -1)
            return false;

        return true;
    }
}
