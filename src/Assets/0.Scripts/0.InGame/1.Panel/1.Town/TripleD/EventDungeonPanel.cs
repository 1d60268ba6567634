/*
 * Lists the current event dungeons and keeps their timers running. Refresh asks dungeonData to
 * update, then clones one EventDungeonInfoList row per dungeon; UpdateOneSecond ticks each row and
 * rebuilds the whole list once a row reports that its dungeon has ended.
 */
using UnityEngine;

public class EventDungeonPanel : FFMonoBehaviour
{
    public UIGrid m_listGrid;

    public override void UpdateOneSecond()
    {
        for (int i = 0; i < m_listGrid.transform.childCount; i++)
        {
            var infoList = m_listGrid.transform.GetChild(i).GetComponent<EventDungeonInfoList>();
            // The first ended dungeon rebuilds the list, and the break stops the walk over the
            // grid it has just replaced.
            if (infoList.IsEndDungeon())
            {
                Refresh();
                break;
            }

            infoList.UpdateOneSecond();
        }
    }

    /// <summary>
    /// Only showing does anything: show rebuilds the list, while hide leaves the rows in place.
    /// </summary>
    public void ShowPanel(bool show)
    {
        if (show == true)
            Refresh();
    }

    public void Refresh()
    {
        Util.RemoveGridChild(m_listGrid);

        UserInfo.Instance.dungeonData.RefreshEventDungeonData();
        var dungeonList = UserInfo.Instance.dungeonData.GetEventDungeonList();
        // Walks the list from the end, so rows are added in the reverse of GetEventDungeonList
        // order.
        for (int i = dungeonList.Count - 1; i >= 0; i--)
        {
            var saveData = UserInfo.Instance.dungeonData.LoadEventDungeonData(dungeonList[i]);

            var obj = ResourceManager.Instance.ClonePrefab("EventDungeonInfoList");
            var dungeonInfo = obj.GetComponent<EventDungeonInfoList>();
            dungeonInfo.SetDungenInfo(saveData);

            Util.AddGridChild(obj, m_listGrid);
        }

        m_listGrid.repositionNow = true;
    }
}
