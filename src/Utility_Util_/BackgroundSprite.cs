/*
 * When Util.IsOverResoultion is false, shrinks the background texture by Util.GetResolutionValue,
 * truncating width and height to whole pixels.
 */
using UnityEngine;

public class BackgroundSprite : MonoBehaviour
{
    public UITexture m_background = null;

    void Awake()
    {
        if (!Util.IsOverResoultion())
        {
            float reduce = Util.GetResolutionValue();
            m_background.width = (int)(m_background.width * reduce);
            m_background.height = (int)(m_background.height * reduce);
        }
    }
}
