/*
 * Shows the detail popup for one inventory item. OpenPanel shows the panel and then calls Refresh,
 * which fills it from the player's inventory count and the item's script data. Refresh switches
 * the icon atlas and the soul stone overlay by item type, and shows the skill block only for items
 * with a nonzero skill index. Any left click while the panel is up closes it, and once the hide
 * effect ends the panel releases itself.
 */
using System;
using UnityEngine;

public class DetailItemIconPanel : Prefab2D
{
    private int m_numItem = 0;
    private ItemScript m_script;

    public UISprite m_itemIconSprite;
    public UISprite m_soulStoneSprite;
    public CustomLabel m_nameLabel;
    public CustomLabel m_numLabel;
    public CustomLabel m_priceLabel;
    public CustomLabel m_explain;

    public DetailSkillInfo m_skillInfo;
    public GameObject m_skillInfoObject;

    /// <summary>
    /// Any left mouse press anywhere closes the panel, including a press on the panel itself.
    /// </summary>
    public void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ClosePanel();
        }
    }

    public override void EffectHideEnd()
    {
        base.EffectHideEnd();

        Release();
    }

    public void OpenPanel(int itemIndex)
    {
        ShowPanel();

        Refresh(itemIndex);
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    public void Refresh(int itemIndex)
    {
        // An item the player does not own has no inventory entry, so its count shows as 0.
        InvenSaveData info = UserInfo.Instance.invenData.GetInvenInfoByItemIndex(itemIndex);
        if(info != null)
        {
            m_numItem = info.num;
        }
        else
        {
            m_numItem = 0;
        }
        m_script = ScriptManager.Instance.GetItemScript(itemIndex);

        if(m_script._itemType == ItemType.SoulStone)
        {
            // The soul stone level is the single character after the first underscore of the index
            // name, so "Stone_3" gives level 3 and sprite SoulStone3. With no underscore, IndexOf
            // returns -1 and the first character is parsed instead.
            int idx = m_script._itemIndexName.IndexOf("_");
            int level = int.Parse(m_script._itemIndexName.Substring(idx + 1, 1));

            m_soulStoneSprite.gameObject.SetActive(true);
            m_soulStoneSprite.spriteName = String.Format("SoulStone{0}", level);

            m_itemIconSprite.atlas = ResourceManager.Instance.GetAtlas("CharacterIcon_Atlas");
        }
        else
        {
            m_soulStoneSprite.gameObject.SetActive(false);
            m_itemIconSprite.atlas = ResourceManager.Instance.GetAtlas("Icon_Atlas");
        }

        m_itemIconSprite.spriteName = String.Format("{0}", m_script._icon);
        m_nameLabel.SetText(m_script._itemName);
        m_numLabel.SetTextScriptArgument(m_numItem);
        m_priceLabel.SetTextScriptArgument(m_script._price);
        m_explain.SetText(m_script._explain);

        // A skill index of 0 means the item has no skill; otherwise the skill card is filled at
        // level 1.
        if(m_script._skillIndex == 0)
        {
            m_skillInfoObject.SetActive(false);
        }
        else
        {
            m_skillInfoObject.SetActive(true);
            m_skillInfoObject.gameObject.SetActive(true);
            m_skillInfo.SetSkillInfo(m_script._skillIndex, 1);
        }
        
    }
}
