/*
 * Shows or hides a marker over a world position, placing it by converting the point through the
 * main camera's viewport into the UI camera's world space. Hiding leaves the position as it was.
 */
using UnityEngine;

public class FingerPanel : Prefab2D {
    Camera m_uiCamera;

    public void ShowPanel(bool show, Vector3 pos)
    {
        gameObject.SetActive (show);

        if (show) {
            Vector3 viewportPos = Camera.main.WorldToViewportPoint (pos);
            viewportPos.z = 0;

            UIRoot uiRoot = Util.GetUiRoot ();
            Transform cameraTransform = uiRoot.transform.FindChild ("Camera");
            m_uiCamera = cameraTransform.GetComponent<Camera> ();

            Vector3 uiPos = m_uiCamera.ViewportToWorldPoint (viewportPos);    
            transform.position = uiPos;
        }
        else {

        }
    }
}
