/*
 * Context menu for a selected tile, placed over the tile in the same way as the object menu. A
 * mouse click that hits no collider hides it. Its buttons hide the menu and then raise or lower
 * the clicked tile's level.
 */
using UnityEngine;

public class TilePopUpMenu : MonoBehaviour
{
	public Camera m_uiCam;

	public TilePopUpMenu()
	{
	}

	void Start () 
	{
		
	}
	
	void Update () 
	{
		if (UICamera.currentCamera == null)
		{
			return;
		}

		Ray ray = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit))
		{
			return;
		}

		if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
		{
			Show(false);
		}
	}
    public void Show(bool show, BattleMapToolBasicObject clickObject = null)
    {
		if(show)
		{
			gameObject.SetActive(true);
			// clickObject must be non-null when show is true. Z is zeroed so only the screen
			// position carries over to the UI camera.
			Vector3 viewPos = Camera.main.WorldToViewportPoint(clickObject.pos);
			viewPos.z = 0.0f;
			Vector3 wp = m_uiCam.ViewportToWorldPoint(viewPos);
			transform.position = wp;
		}
		else
		{
			gameObject.SetActive(false);
		}
    }
	
	public void AddLevel()
	{
		Show(false);
		// The cast assumes the clicked object is a tile. The null check covers the case where
		// nothing is selected.
		BattleMapToolTile tile =(BattleMapToolTile)BattleMapTool.Instance.GetClickbject();
        if(tile == null)
        {
            return;
        }
        tile.AddLevel();
	}

	public void RemoveLevel()
	{
		Show(false);
		BattleMapToolTile tile = (BattleMapToolTile)BattleMapTool.Instance.GetClickbject();
        if (tile == null)
        {
            return;
        }
        tile.RemoveLevel();
		
	}

}
