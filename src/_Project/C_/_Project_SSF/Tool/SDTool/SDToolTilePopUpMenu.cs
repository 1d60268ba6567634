/*
 * Popup menu that positions itself over a clicked object and hides on any mouse button press that
 * is not over UI.
 */
using UnityEngine;

public class SDToolTilePopUpMenu : MonoBehaviour 
{
    public UIImageButton m_levelUp;

	public Camera m_uiCam;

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
        // A hit through the UI camera means the press landed on UI, such as this menu's own
        // buttons, so the menu stays open.
        if (Physics.Raycast(ray, out hit))
        {
            return;
        }

        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
        {
            Show(false);
        }
    }

	public void Show(bool show, GameObject clickObject = null)
	{
		if(show)
		{
			gameObject.SetActive(true);

			// Show(true) requires clickObject; its position becomes main-camera viewport
			// coordinates, z is zeroed so the UI camera maps the point onto its own plane, and the
			// menu moves there.
			Vector3 worldPos = Camera.main.WorldToViewportPoint(clickObject.transform.position);
			worldPos.z = 0;
			Vector3 uiPos = m_uiCam.ViewportToWorldPoint(worldPos);
			transform.position = uiPos;
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
