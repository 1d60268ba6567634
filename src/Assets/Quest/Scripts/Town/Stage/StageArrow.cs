/*
 * Arrow between map nodes. SetClear swaps in a chain texture and stops the motion; SetChallange
 * makes Update shift the texture's UV rectangle by half a unit per second.
 */
using UnityEngine;

public class StageArrow : MonoBehaviour
{
    public UITexture m_texture;

    bool m_uvAni = false;
    float m_fx = 0;

    public void SetChallange()
    {
        m_uvAni = true;
    }

    public void SetClear()
    {
        m_texture.mainTexture = (Texture)Resources.Load("Textures/World/Chain", typeof(Texture));
        m_uvAni = false;
    }

    void Update()
    {
        if (m_uvAni == false)
            return;

        float diff = 1.0f * 0.5f * Time.deltaTime;

        m_texture.uvRect = new Rect(m_fx, 0, 1, 1);
        m_fx -= diff;

        if (m_fx >= 1.0f)
        {
            m_fx = 0.0f;
        }
    }
}
