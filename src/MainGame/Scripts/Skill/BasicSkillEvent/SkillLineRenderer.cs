using UnityEngine;

// 시전자에서 대상까지 이어지는 스킬 선. 텍스쳐는 TexNumX x TexNumY 프레임 시트, UVAnimation 은 초당 흐름.
public class SkillLineRenderer : MonoBehaviour
{
    public LineRenderer m_lineRenderer;

    private int m_numLineVertex = 20;
    private Vector3 m_start;
    private float m_height;
    private float m_aniSpeed;
    private float m_aniTime;
    private Vector2 m_texNum = Vector2.one;
    private Vector2 m_uvAnimation = Vector2.zero;

    public void SetStart(Vector3 pos)
    {
        m_start = pos;
    }

    public void SetHeight(float height)
    {
        m_height = height;
    }

    public void SetWidth(float startWidth, float endWidth)
    {
        m_lineRenderer.startWidth = startWidth;
        m_lineRenderer.endWidth = endWidth;
    }

    public void SetTexture(string textureName)
    {
        m_lineRenderer.material.mainTexture = (Texture)Resources.Load(string.Format("Textures/World/{0}", textureName), typeof(Texture));
    }

    public void SetAniSpeed(float aniSpeed)
    {
        m_aniSpeed = aniSpeed;
    }

    public void SetTexNum(float x, float y)
    {
        m_texNum = new Vector2(Mathf.Max(1f, x), Mathf.Max(1f, y));
    }

    public void SetUvAnimation(float x, float y)
    {
        m_uvAnimation = new Vector2(x, y);
    }

    public void Show(bool show)
    {
        m_aniTime = 0f;
        m_lineRenderer.enabled = show;
    }

    // 끝점(대상)을 따라가며 곡선과 텍스쳐 프레임 갱신
    public void ProcessEnd(Vector3 end)
    {
        Vector3 center = (m_start + end) * 0.5f;
        center.y += m_height;

        m_lineRenderer.SetVertexCount(m_numLineVertex);
        for (int i = 0; i < m_numLineVertex; i++)
        {
            m_lineRenderer.SetPosition(i, Util.Bezier3(m_start, center, end, (float)i / (m_numLineVertex - 1)));
        }

        // 프레임 시트 애니메이션 + UV 흐름
        m_aniTime += Time.deltaTime;
        int numX = (int)m_texNum.x;
        int frame = (int)(m_aniTime * m_aniSpeed) % (numX * (int)m_texNum.y);
        Vector2 offset = new Vector2((frame % numX) / m_texNum.x, (frame / numX) / m_texNum.y);
        m_lineRenderer.material.SetTextureOffset("_MainTex", offset + m_uvAnimation * m_aniTime);
    }
}
