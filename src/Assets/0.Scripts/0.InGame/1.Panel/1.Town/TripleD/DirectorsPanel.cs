/*
 * A GuiPanel that OpenPanel shows and the OK button closes.
 */
using UnityEngine;

public class DirectorsPanel : GuiPanel
{
    public void OpenPanel()
    {
        ShowPanel();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    public void OKButton()
    {
        ClosePanel();
    }
}
