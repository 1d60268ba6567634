/*
 * A panel that spends one of a chosen item to open an event dungeon. OpenPanel remembers which
 * inventory item to spend. EventDungeonFinish receives a stage index from one of the three dungeon
 * buttons, records that dungeon, consumes the item and hands off to the town's notice panel.
 * ResetEventDungeon clears the saved list and the three dungeons' entries.
 */
using UnityEngine;

public class EventDungeonPotalPanel : GuiPanel {
    private int m_itemIndex;

    public void OpenPanel(int itemIndex)
    {
        ShowPanel();
        // The index is kept until EventDungeonFinish spends one of this item, so OpenPanel must
        // run before any dungeon button.
        m_itemIndex = itemIndex;
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
        // Resetting to 0 means a finish call without a new OpenPanel spends item index 0.
        m_itemIndex = 0;
    }

    public void GoldDungeonOpen()
    {
        int stageIndex = Util.ChangeFromStageNameToStageIndex("GoldDungeon");
        EventDungeonFinish(stageIndex);
    }

    public void SoulDungeonOpen()
    {
        int stageIndex = Util.ChangeFromStageNameToStageIndex("SoulDungeon");
        EventDungeonFinish(stageIndex);
    }

    public void ItemDungeonOpen()
    {
        int stageIndex = Util.ChangeFromStageNameToStageIndex("ItemDungeon");
        EventDungeonFinish(stageIndex);
    }

    public void EventDungeonFinish(int stageIndex)
    {
        // Event data is refreshed before the new dungeon is added, so the addition works on
        // current state.
        UserInfo.Instance.dungeonData.RefreshEventDungeonData();

        UserInfo.Instance.dungeonData.AddEventDungeon(stageIndex);
        UserInfo.Instance.invenData.UseItem(m_itemIndex, 1);
        // The inventory view is refreshed here because it is already open and would otherwise
        // still show the spent item.
        TownScene.Instance.m_invenPanel.Refresh();

        SoundManager.Instance.PlayActionSound("LevelUp");
        UserInfo.Instance.playerData.numUseEventDungeon++;

        // Both this panel and the inventory close before the notice panel opens, so the notice is
        // not hidden behind them.
        ClosePanel();
        TownScene.Instance.m_invenPanel.ClosePanel();
        TownScene.Instance.m_emergencyNoticePanel.OpenPanel();
    }

    public void EventDungeonExit()
    {
        ClosePanel();
    }

    public void ResetEventDungeon()
    {
        //초기화
        System.Collections.Generic.List<int> saveEventDungeonList = new System.Collections.Generic.List<int>();
        // An empty list is saved first, then each of the three known dungeons is deleted by its
        // stage index.
        UserInfo.Instance.dungeonData.SaveEventDungeonList(saveEventDungeonList);

        //다 지워주고
        UserInfo.Instance.dungeonData.DeleteEventDungeonData(Util.ChangeFromStageNameToStageIndex("GoldDungeon"));
        UserInfo.Instance.dungeonData.DeleteEventDungeonData(Util.ChangeFromStageNameToStageIndex("SoulDungeon"));
        UserInfo.Instance.dungeonData.DeleteEventDungeonData(Util.ChangeFromStageNameToStageIndex("ItemDungeon"));

        SoundManager.Instance.PlayActionSound("LevelUp");
    }
}
