/*
 * Handles the Yes and No answers on the duplicate quest panel; both go through RemoveQuest and
 * then close it. RemoveQuest takes every quest in questData.m_duplicateQuestReward out of the
 * saved remove list, and on Yes it also calls UseItem for each item of those quests' clear rewards
 * and adds 300 of the item named "Crystal". Both answers save the list and clear
 * m_duplicateQuestReward.
 */
using UnityEngine;
using System.Collections.Generic;

public class DuplicateQuestPanel : GuiPanel
{
    public void OpenPanel()
    {
        ShowPanel();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    public void Yes()
    {
        RemoveQuest(true);
        ClosePanel();
    }

    public void No()
    {
        RemoveQuest(false);
        ClosePanel();
    }

    void RemoveQuest(bool reward)
    {
        var removeQuestList = UserInfo.Instance.questData.LoadRemoveQuestList();
        for (int i = 0; i < UserInfo.Instance.questData.m_duplicateQuestReward.Count; i++)
        {
            var questIndex = UserInfo.Instance.questData.m_duplicateQuestReward[i];
            // Only quests that are in both lists are handled; the rest are skipped.
            if (removeQuestList.Contains(questIndex) == false)
                continue;

            removeQuestList.Remove(questIndex);

            QuestScript questScript = ScriptManager.Instance.GetQuestScript(questIndex);
            if (questScript._clearReward.setting == true)
            {
                if (reward == true)
                {
                    foreach (var item in questScript._clearReward._itemList)
                    {
                        // Called with each reward item's key and count, only on Yes and only when
                        // the quest has a clear reward set.
                        UserInfo.Instance.invenData.UseItem(item.Key, item.Value._num);
                        Debug.Log(string.Format("UseItem = {0}, {1}", item.Key, item.Value._num));
                    }
                }
            }
        }

        if (reward == true)
        {
            // Added once per Yes, however many quests were handled, even when none matched.
            UserInfo.Instance.invenData.AddItem(Util.ChangeFromItemNameToItemIndex("Crystal"), 300);
        }

        // Saved before the pending list is cleared, so the removals persist whichever answer was
        // given.
        UserInfo.Instance.questData.SaveRemoveQuestList(removeQuestList);
        UserInfo.Instance.questData.m_duplicateQuestReward.Clear();
    }
}
