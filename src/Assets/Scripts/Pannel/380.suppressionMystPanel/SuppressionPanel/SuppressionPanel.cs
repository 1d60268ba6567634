/*
 * Lists one entry per non-zero myst stage of the player's dungeon data and shows the cleanup
 * timer's remaining seconds. ShowPanel(true) builds the list and sets the label, and
 * UpdateOneSecond refreshes the label and calls Refresh on every tick. Refresh rebuilds the grid
 * only when currNumMyst differs from the cached m_numStage. ShowPanel(false) empties the grid and
 * resets the cache to 0, so a later Refresh rebuilds whenever currNumMyst is non-zero.
 */
using UnityEngine;

public class SuppressionPanel : FFMonoBehaviour {
    public int m_numStage; 

    public CustomLabel m_nextTimeLabel;
    public UIGrid m_listGrid;
  
    public override void UpdateOneSecond()
    {
        m_nextTimeLabel.SetTextScriptArgument(TimerManager.Instance.cleanupTimer.GetCurrTime().totalSeconds);
        Refresh();
    }
    public void ShowPanel(bool show)
    {
        if (show)
        {
            Refresh();
            m_nextTimeLabel.SetTextScriptArgument(TimerManager.Instance.cleanupTimer.GetCurrTime().totalSeconds);
        }
        else
        {
            m_numStage = 0;
            Util.RemoveGridChild(m_listGrid);
          
        }
    }
   
    private void Refresh()
    {
        // Cheap guard for the per-second call: the grid is destroyed and rebuilt only when the
        // myst count changed since the last build.
        if (m_numStage != UserInfo.Instance.dungeonData.currNumMyst)
        {
            Util.RemoveGridChild(m_listGrid);
           

        for (int i = 0; i < UserInfo.Instance.dungeonData.mystStageList.Length; i++)
        {
           
            // Zero entries are skipped, but i is still passed on, so each row keeps the index of
            // its slot in mystStageList.
            if (UserInfo.Instance.dungeonData.mystStageList[i] == 0)
            {
                continue;
            }
        

            GameObject g_list = ResourceManager.Instance.ClonePrefab("SuppressionMystInfoList");
            SuppressionMystInfoList suppressionMystInfoList = g_list.GetComponent <SuppressionMystInfoList>();
            suppressionMystInfoList.SetStageScript(i, ScriptManager.Instance.GetStageScript(UserInfo.Instance.dungeonData.mystStageList[i]));
 Util.AddGridChild(g_list, m_listGrid);
        }

        m_listGrid.repositionNow = true;
        // Caching the count makes later ticks skip the rebuild until currNumMyst changes again.
        m_numStage = UserInfo.Instance.dungeonData.currNumMyst;
        }

    }
}
