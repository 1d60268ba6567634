/*
 * Guides the player to press the inventory row for one item and then waits for that press.
 * ParseAction stores the item index. StartAction finds the matching row in the inventory grid,
 * takes its button name and array index, spawns a click highlight and calls BlockClick with that
 * button name. OccurEventActionMessage only records a matching ClickButton message. The next
 * UpdateFrame lifts the block, releases the highlight and completes the action.
 */
using UnityEngine;
using System.Xml;

public class InvenButtonAction : QuestAction
{
    bool m_complete = false;
    bool m_end = false;
    /// <summary>
    /// Created in StartAction only once a matching row has supplied a button name, and released in
    /// UpdateFrame.
    /// </summary>
    ClickButtonEffect m_effect;
    int m_itemIndex;
    string m_buttonIndex;
    int m_arrayIndex;

    public InvenButtonAction()
    {
    }

    public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
    {
        int itemIndex = 0;
        foreach (XmlAttribute attribute in node.Attributes)
        {
            switch (attribute.Name)
            {
            case "ItemIndex":
                // The item name in the XML is turned into a numeric index here; without an
                // ItemIndex attribute the index stays 0.
                itemIndex = Util.ChangeFromItemNameToItemIndex(attribute.Value);
                break;
            default:
                {
                    Debug.Log(string.Format("Invalid Parse Button Error! {0}", attribute.Name));
                    break;
                }
            }
        }

        AddClick(itemIndex);
    }

    public override void UpdateFrame()
    {
        // Nothing happens until OccurEventActionMessage sets m_end, so unblocking and cleanup run
        // one frame after the click.
        if (!m_end)
        {
            return;
        }

        UIControllManager.Instance.BlockClick(false, string.Empty);
        m_effect.Release();
        CompleteAction();
    }

    public override void StartAction()
    {
        m_complete = false;
        m_end = false;

        TownScene.Instance.m_invenPanel.LineupDefaultItem();
        Transform invenGridTransform = TownScene.Instance.m_invenPanel.m_invenGrid.transform;
        // The first grid child whose item index matches supplies the button; any later duplicates
        // are ignored.
        for (int i = 0; i < invenGridTransform.childCount; ++i)
        {
            InvenList invenList = invenGridTransform.GetChild(i).GetComponent<InvenList>();
            if (invenList._itemIndex != m_itemIndex)
            {
                continue;
            }

            m_buttonIndex = invenList.m_selectButton.m_buttonIndex;
            m_arrayIndex = invenList.m_selectButton.m_sameButtonArrayIndex;
            break;
        }

        // 현재 가지고 있지 않으면 의미 없다. 
        if (m_buttonIndex == null)
        {
            CompleteAction();
            return;
        }

        GameObject effectObject = ResourceManager.Instance.ClonePrefab("ClickButtonEffect");
        m_effect = effectObject.GetComponent<ClickButtonEffect>();
        m_effect.SetButton(m_buttonIndex, m_arrayIndex);

        UIControllManager.Instance.BlockClick(true, m_buttonIndex);

        // Under automated testing the action sends the click to the resolved button itself, so the
        // wait ends without player input.
        if(AutoTestManager.Instance)
                UIControllManager.Instance.GetCustomButton(m_buttonIndex, m_arrayIndex).ClickButtonMsg (m_buttonIndex);
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        if (msg != ActionEventMessage.ClickButton)
        {
            return;
        }

        if (m_complete)
        {
            return;
        }

        string questIndexName = (string)paramList[0];
        int arrayIndex = (int)paramList[1];

        if (questIndexName != m_buttonIndex)
        {
            return;
        }

        // A stored array index of 0 accepts the button at any array position; otherwise the
        // positions must match, so a stored 2 accepts only 2.
        if (m_arrayIndex != 0 && arrayIndex != m_arrayIndex)
        {
            return;
        }

        m_end = true;
    }

    public override string GetDetailExplain()
    {
        // The text shows the numeric item index, not the item name.
        return string.Format("Button {0}을 누르기를 기다리고 있습니다.", m_itemIndex);
    }

    public void AddClick(int itemIndex)
    {
        m_itemIndex = itemIndex;
    }
}

/*
<?xml version="1.0" encoding="utf-8"?> 
<ROOT>
  <InvenButton ItemIndex="7003"/>
</ROOT>
*/
