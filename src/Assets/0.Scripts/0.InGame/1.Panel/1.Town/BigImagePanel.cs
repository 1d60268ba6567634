/*
 * Shows a unit's full picture for a given grade, loaded from Resources under "Textures/Chat/" with
 * the name Util.FindEvolutionImage returns; clicking the panel closes it.
 */
using UnityEngine;

public class BigImagePanel : GuiPanel
{
    public UITexture m_image;

    public void OpenPanel(int unitIndex, int grade)
    {
        ShowPanel();

        UnitScript unitScript = ScriptManager.Instance.GetUnitScript(unitIndex);

        string imageName = Util.FindEvolutionImage(unitScript, grade);
        string path = "Textures/Chat/" + imageName;
        // Resources.Load returns null when nothing is at that path, which leaves the texture
        // empty.
        m_image.mainTexture = (Texture)Resources.Load(path, typeof(Texture));
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    void OnClick()
    {
        ClosePanel();
    }
}
