/*
 * Lists the battle's victory and lose conditions each time it opens, and closes on the next click.
 * Condition i is written into child i of its grid, so each grid needs at least as many labels as
 * there are conditions. addCondition swaps the title label for the refresh label.
 */
using UnityEngine;

public class EndConditionPanel : GuiPanel {
    public UIGrid m_victoryGrid;
    public UIGrid m_loseGrid;

    public CustomLabel m_titleLabel;
    public CustomLabel m_refreshLabel;
    
    public void OpenPanel(bool addCondition)
    {
        ShowPanel ();
        
        for (int i=0; i<BattleScene.Instance.m_victoryConditionList.Count; ++i) {
            m_victoryGrid.transform.GetChild(i).GetComponent<CustomLabel>().SetText(
                BattleScene.Instance.m_victoryConditionList[i].GetExplain());
        }
        
        for (int i=0; i<BattleScene.Instance.m_loseConditionList.Count; ++i) {
            m_loseGrid.transform.GetChild(i).GetComponent<CustomLabel>().SetText(
                BattleScene.Instance.m_loseConditionList[i].GetExplain());
        }

        if (addCondition) {
            m_refreshLabel.SetActive (true);
            m_titleLabel.SetActive (false);
        } else {
            m_refreshLabel.SetActive (false);
            m_titleLabel.SetActive (true);
        }
    }
    
    public override void ClosePanel()
    {
        base.ClosePanel ();
    }

    public void Update()
    {
        // Clicks are ignored while hidden and until the appear effect finishes, so the panel
        // cannot close before it has fully appeared.
        if (!m_show) {
            return;
        }

        if (!IsCompleteAppearEffect ()) {
            return;
        }

        if (Input.GetMouseButtonDown (0)) {
            ClosePanel ();
        }
    }
}
