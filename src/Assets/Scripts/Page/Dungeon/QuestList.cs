/*
 * Shows one row of the quest list. SetQuestList stores the click callback and quest index, sets
 * the new and complete badges from the user's quest data, and writes the quest name with a
 * localized type tag in front. Clicking the row passes the row itself to the stored callback, so
 * the owning panel can read m_questIndex and move the highlight with ShowSelect.
 */
using UnityEngine;

public class QuestList : MonoBehaviour
{
    /// <summary>
    /// Set by SetQuestList and invoked by QuestListClick, so SetQuestList must run before any
    /// click.
    /// </summary>
    private DelegateClickQuestList m_clickList;
    public int m_questIndex;
    public SelectCustomButton m_selectButton;
    public CustomLabel m_questNameLabel;
    public UISprite m_newSprite;
    public UISprite m_completeSprite;

    public void SetQuestList(DelegateClickQuestList clickQuestList, int questIndex)
    {
        this.m_clickList = clickQuestList;
        this.m_questIndex = questIndex;

        // Both badges start hidden so that a reused row carries no old badge, and a removed quest
        // shows neither. An unconfirmed quest gets the new badge, a confirmed and complete one
        // gets the complete badge, and a confirmed but incomplete one stays plain.
        m_newSprite.gameObject.SetActive(false);
        m_completeSprite.gameObject.SetActive(false);
        if (!UserInfo.Instance.questData.IsRemoveQuest(m_questIndex))
        {
            if (!UserInfo.Instance.questData.IsConfirmQuest(questIndex))
            {
                m_newSprite.gameObject.SetActive(true);
                m_completeSprite.gameObject.SetActive(false);
            }
            else
            {
                if (UserInfo.Instance.questData.IsCompleteQuest(questIndex))
                {
                    m_newSprite.gameObject.SetActive(false);
                    m_completeSprite.gameObject.SetActive(true);
                }
            }
        }

        QuestScript script = ScriptManager.Instance.GetQuestScript(questIndex);

        string name = string.Empty;
        // Daily, Explain, Story, Unit and Achive quests get a localized tag before the name. For
        // example, a daily quest reads as the DailyQuest text, a space, then the quest name; any
        // other type shows the bare name.
        if (script._type == QuestType.Daily)
        {
            name = string.Format("{0} {1}", ScriptManager.Instance.GetText("DailyQuest"), script._questName);
        }
        else if (script._type == QuestType.Explain)
        {
            name = string.Format("{0} {1}", ScriptManager.Instance.GetText("ExplainQuest"), script._questName);
        }
        else if (script._type == QuestType.Story)
        {
            name = string.Format("{0} {1}", ScriptManager.Instance.GetText("StoryQuest"), script._questName);
        }
        else if (script._type == QuestType.Unit)
        {
            name = string.Format("{0} {1}", ScriptManager.Instance.GetText("UnitStoryQuest"), script._questName);
        }
        else if (script._type == QuestType.Achive)
        {
            name = string.Format("{0} {1}", ScriptManager.Instance.GetText("Achive"), script._questName);
        }
        else
        {
            name = script._questName;
        }

        m_questNameLabel.SetText(name);       
    }

    public void QuestListClick()
    {
        this.m_clickList(this);
    }

    public void ShowSelect(bool select)
    {
        this.m_selectButton.ShowSelect(select);
    }

    /// <summary>
    /// Write-only; it forwards enabling or disabling to the row's select button.
    /// </summary>
    public bool buttonEnable
    {
        set
        {
            this.m_selectButton.SetEnable(value);
        }
    }
}
