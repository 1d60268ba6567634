/*
 * Palette button for one terrain type. Clicking it toggles selection: selecting sends its terrain
 * to BattleMapTool.ChangeTile, and deselecting sends MapTerrain.None. The button's selected look
 * follows each click.
 */
using UnityEngine;

public class TileListButton : MonoBehaviour
{
	
    public SelectCustomButton m_button;
	
    MapTerrain m_terrain;
    
	public TileListButton()
	{
	}

    public MapTerrain terrainType
    {
        get { return m_terrain; }
        set
        {
            m_terrain = value;
			// Setting the terrain also labels the button with the enum name.
			m_button.m_text.SetText(m_terrain.ToString());
        }
    }
	public void ButtonClick()
    {
        if(m_button.select)
        {
            BattleMapTool.Instance.ChangeTile(MapTerrain.None);
			m_button.ShowSelect(false);
        }
        else
        {
            BattleMapTool.Instance.ChangeTile(m_terrain);
			m_button.ShowSelect(true);
        }
    }
}
