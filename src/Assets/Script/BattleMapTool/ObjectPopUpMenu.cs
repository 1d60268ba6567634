/*
 * Context menu for a selected map object. Show places the menu over the object: the object's world
 * position is projected through the main camera to a viewport point, then back to world space
 * through the UI camera. A mouse click that hits no collider hides the menu. Each action hides the
 * menu first and then works on the tool's clicked object.
 */
using UnityEngine;

public class ObjectPopUpMenu : MonoBehaviour
{

	public Camera m_uiCam;

	public ObjectPopUpMenu()
	{
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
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
			// clickObject must be non-null when show is true. Setting Z to 0 carries over only the
			// screen position.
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

	public void RotateObject()
	{
		Show(false);
		// The cast assumes the clicked object is a BattleMapToolObject. The null check covers the
		// case where nothing is selected.
		BattleMapToolObject mapObject =(BattleMapToolObject)BattleMapTool.Instance.GetClickbject();
        if(mapObject == null)
        {
            return;
        }
        mapObject.RotateObject();
	}

	public void RemoveObject()
    {
		Show(false);
		BattleMapTool.Instance.RemoveObject();
    }
}
