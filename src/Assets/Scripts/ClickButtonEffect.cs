/*
 * Draws a highlight frame, with an optional effect sprite, that tracks one target each frame. The
 * target is a board tile, a registered label or a registered button. The Set methods choose the
 * target and which sprites show, and Update then places the frame on it. Update gives the tile
 * first priority, then the label, then the button. None of the setters clears another target's
 * fields, so a tile or label set earlier keeps priority over a button set later.
 */
using System;
using UnityEngine;

public class ClickButtonEffect : Prefab2D
{
    UnityEngine.Camera m_uiCamera = null;
    Tile m_targetTile = null;
    CustomLabel m_effectLabel = null;
    CustomButton m_effectButton = null;
    String m_buttonIndex = null;
    int m_arrayIndex = 0;
    String m_labelIndex = null;

    /// <summary>
    /// The UI camera is looked up once under the UI root's child named "Camera"; tile mode needs it
    /// to map board positions into UI space.
    /// </summary>
    override public void Awake()
    {
        base.Awake();
        UIRoot uiRoot = Util.GetUiRoot();
        Transform cameraTransform = uiRoot.transform.FindChild("Camera");
        m_uiCamera = cameraTransform.GetComponent<UnityEngine.Camera>();
    }

    public UISprite m_effect;
    public UISprite m_highlight;
    public UISprite m_left;
    public UISprite m_right;
    public UISprite m_top;
    public UISprite m_bottom;

    public void Update()
    {
        if (m_targetTile)
        {
            // The tile's world position goes through the main camera to viewport coordinates and
            // back out through the UI camera. Its z is zeroed so the frame lies on the UI plane.
            Vector3 pos = m_targetTile.pos;
            Vector3 worldPos = UnityEngine.Camera.main.WorldToViewportPoint(pos);
            worldPos.z = 0.0f;
            Vector3 screenPos = m_uiCamera.ViewportToWorldPoint(worldPos);
            transform.position = screenPos;

            // Tile mode uses a fixed 70 by 70 frame, so the four edge sprites sit 35 units from
            // the center, half the frame's size.
            m_top.transform.localPosition = new Vector3(0.0f, 35.0f, 0.0f);
            m_left.transform.localPosition = new Vector3(-35.0f, 0.0f, 0.0f);
            m_right.transform.localPosition = new Vector3(35.0f, 0.0f, 0.0f);
            m_bottom.transform.localPosition = new Vector3(0.0f, -35.0f, 0.0f);

            m_highlight.width = 70;
            m_highlight.height = 70;
        }
        else if (m_labelIndex != null)
        {
            // The label is looked up lazily by its index. If it is not registered yet, the frame
            // logs and retries on the next Update. Only the first successful lookup copies the
            // pivot and resets the highlight position; after that the label stays cached.
            if(m_effectLabel == null)
            {
                m_effectLabel = UIControllManager.Instance.GetCustomLabel(m_labelIndex);
                if (m_effectLabel == null)
                {
                    Debug.Log(string.Format("{0}m_effectLabel is not Found!!", m_labelIndex));
                    return;
                }

                m_highlight.pivot = m_effectLabel.m_text.pivot;
                m_highlight.transform.localPosition = Vector3.zero;
            }
            

            Vector3 worldPos = m_effectLabel.transform.position;
            Vector2 localSize = m_effectLabel.m_text.localSize;

            m_highlight.width = m_effectLabel.m_text.width;
            m_highlight.height = m_effectLabel.m_text.height;
            
            transform.position = worldPos;

            // The edges sit at half the label's local size from its position, so a 120 by 40 label
            // puts the top edge at y 20 and the left edge at x -60.
            m_top.transform.localPosition = new Vector3(0.0f, localSize.y / 2.0f, 0.0f);
            m_left.transform.localPosition = new Vector3(-localSize.x / 2.0f, 0.0f, 0.0f);
            m_right.transform.localPosition = new Vector3(localSize.x / 2.0f, 0.0f, 0.0f);
            m_bottom.transform.localPosition = new Vector3(0.0f, -localSize.y / 2.0f, 0.0f);
        }
        else
        {
            // Reached whenever no tile and no label are set. The button is found by its index and
            // array index, with the same lazy, retrying lookup as the label.
            if(m_effectButton == null)
            {
                m_effectButton = UIControllManager.Instance.GetCustomButton(m_buttonIndex, m_arrayIndex);
                if (m_effectButton == null)
                {
                    Debug.Log(string.Format("{0}button is not Found!!", m_buttonIndex));
                    return;
                }

                m_highlight.pivot = m_effectButton.m_background.pivot;
                m_highlight.transform.localPosition = Vector3.zero;
            }

            Vector3 worldPos = m_effectButton.transform.position;
            Vector2 localSize = m_effectButton.m_background.localSize;

            m_highlight.width = m_effectButton.m_background.width;
            m_highlight.height = m_effectButton.m_background.height;

            transform.position = worldPos;

            m_top.transform.localPosition = new Vector3(0.0f, localSize.y / 2.0f, 0.0f);
            m_left.transform.localPosition = new Vector3(-localSize.x / 2.0f, 0.0f, 0.0f);
            m_right.transform.localPosition = new Vector3(localSize.x / 2.0f, 0.0f, 0.0f);
            m_bottom.transform.localPosition = new Vector3(0.0f, -localSize.y / 2.0f, 0.0f);
        }
    }

    public void SetButton(String index, int arrayIndex)
    {
        m_buttonIndex = index;
        m_arrayIndex = arrayIndex;
        m_effect.gameObject.SetActive(true);
        m_highlight.gameObject.SetActive(true);
    }

    /// <summary>
    /// Targets the same button as SetButton but shows only the frame, without the effect sprite.
    /// </summary>
    public void SetHighlightButton(String index, int arrayIndex)
    {
        m_buttonIndex = index;
        m_arrayIndex = arrayIndex;
        m_effect.gameObject.SetActive(false);
        m_highlight.gameObject.SetActive(true);
    }

    public void SetLabel(String labelIndex)
    {
        m_labelIndex = labelIndex;
        m_effect.gameObject.SetActive(false);
        m_highlight.gameObject.SetActive(true);
    }

    /// <summary>
    /// A tile target centers the highlight pivot, matching the symmetric 35-unit edge layout that
    /// Update uses for tiles.
    /// </summary>
    public void SetButton(Tile targetTile)
    {
        m_targetTile = targetTile;
        m_effect.gameObject.SetActive(true);
        m_highlight.gameObject.SetActive(true);
        m_highlight.pivot = UIWidget.Pivot.Center;
        m_highlight.transform.localPosition = Vector3.zero;
    }
}
