/*
 * Asks whether to quit the battle: EndBattle calls BattleScene.EndBattle with false and closes,
 * while ContinueBattle only closes.
 */
using UnityEngine;

public class ConfirmBattleEndPanel : GuiPanel
{    
    public void OpenPanel()
    {
        ShowPanel ();
    }

    public override void ClosePanel()
    {
        base.ClosePanel ();
    }

    public void EndBattle()
    {
        BattleScene.Instance.EndBattle (false);
        
        ClosePanel ();
    }

    public void ContinueBattle()
    {
        ClosePanel ();
    }
}
