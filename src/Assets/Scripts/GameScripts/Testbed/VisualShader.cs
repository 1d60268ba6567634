using UnityEngine;

// 유닛 모델의 강조 색(림 색). 턴 유닛 표시 등에 쓴다.
public class VisualShader : MonoBehaviour
{
    public Color m_color = Color.black;

    private Renderer[] m_renderers;

    public void SetOwner(Transform model)
    {
        m_renderers = model.GetComponentsInChildren<Renderer>();
    }

    public void SetVisual(Color color)
    {
        m_color = color;
        Apply();
    }

    public void ResetVisual()
    {
        m_color = Color.black;
        Apply();
    }

    void Apply()
    {
        if (m_renderers == null)
        {
            return;
        }

        for (int i = 0; i < m_renderers.Length; i++)
        {
            if (m_renderers[i] != null)
            {
                m_renderers[i].material.SetColor("_RimColor", m_color);
            }
        }
    }
}
