/*
 * Shows a choice dialog built from XML and waits for it to end. ParseAction resolves each text
 * attribute through ScriptManager.GetText, and AddSelect packs them with the dialog index into one
 * SelectButtonInfo. StartAction opens SelectButtonPanel with it, and an EndSelectButton message
 * closes the panel and completes the action. In auto battle or automated testing the first button
 * is chosen right away.
 */
using UnityEngine;
using System.Xml;

public class SelectAction : QuestAction
{
    /// <summary>
    /// Built once at parse time and reused on every start.
    /// </summary>
    SelectButtonInfo m_buttonInfo;

    public SelectAction()
    {
    }

    public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
    {
        string title = string.Empty;
        string question = string.Empty;
        string select1 = string.Empty;
        string select2 = string.Empty;
        string select3 = string.Empty;
        string select4 = string.Empty;
        string select5 = string.Empty;
        // Missing attributes keep their defaults: None for the index and empty strings for the
        // texts.
        DialogSelectIndex index = DialogSelectIndex.None;
        foreach (XmlAttribute attribute in node.Attributes)
        {
            switch (attribute.Name)
            {
                case "Index":
                    // Enum.Parse takes a member name or a numeric string and throws on an unknown
                    // name.
                    index = (DialogSelectIndex)System.Enum.Parse(typeof(DialogSelectIndex), attribute.Value);
                    break;
                case "Title":
                    // Attribute values are text keys; the resolved text is stored, not the key.
                    title = ScriptManager.Instance.GetText(attribute.Value, false);
                    break;
                case "Question":
                    question = ScriptManager.Instance.GetText(attribute.Value, false);
                    break;
                case "Select1":
                    select1 = ScriptManager.Instance.GetText(attribute.Value, false);
                    break;
                case "Select2":
                    select2 = ScriptManager.Instance.GetText(attribute.Value, false);
                    break;
                case "Select3":
                    select3 = ScriptManager.Instance.GetText(attribute.Value, false);
                    break;
                case "Select4":
                    select4 = ScriptManager.Instance.GetText(attribute.Value, false);
                    break;
                case "Select5":
                    select5 = ScriptManager.Instance.GetText(attribute.Value, false);
                    break;
                default:
                    {
                        Debug.Log(string.Format("Invalid Parse Select Error! {0}", attribute.Name));
                        break;
                    }
            }
        }

        AddSelect(index, title, question,
            select1, select2, select3, select4, select5);
    }

    public override void StartAction()
    {
        SelectButtonPanel.Instance.OpenPanel(m_buttonInfo);

        // In auto battle, button 1 is chosen and the method returns, so the test hook below does
        // not select a second time.
        if(BattleScene.Instance != null && BattleScene.Instance.IsAutoBattle())
        {
            SelectButtonPanel.Instance.SelectButton1();
            return;
        }

        // Outside auto battle, automated tests also pick button 1.
        if(AutoTestManager.Instance)
            SelectButtonPanel.Instance.SelectButton1();

    }

    public void AddSelect(DialogSelectIndex index, string title, string question, string select1,
            string select2, string select3, string select4, string select5
        )
    {
        m_buttonInfo = new SelectButtonInfo();
        // Reset runs before the fields are set, so fields that AddSelect does not assign keep
        // their reset values.
        m_buttonInfo.Reset();
        m_buttonInfo._selectIndex = index;
        m_buttonInfo._title = title;
        m_buttonInfo._question = question;
        m_buttonInfo._buttonText1 = select1;
        m_buttonInfo._buttonText2 = select2;
        m_buttonInfo._buttonText3 = select3;
        m_buttonInfo._buttonText4 = select4;
        m_buttonInfo._buttonText5 = select5;
    }

    public override string GetDetailExplain()
    {
        return string.Format("대화가 끝나기를 기다리고 있습니다.");
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        if (msg != ActionEventMessage.EndSelectButton)
        {
            return;
        }
        // The panel is closed before CompleteAction starts the next action.
        SelectButtonPanel.Instance.ClosePanel();
        CompleteAction();
    }
}
