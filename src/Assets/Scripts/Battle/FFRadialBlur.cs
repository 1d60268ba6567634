using UnityEngine;

// 카메라 방사형 블러. FFPostFxManager 가 켜고 머티리얼 값(_CenterX, _CenterY, _BlurWidth)을 준다.
public class FFRadialBlur : MonoBehaviour
{
    public Shader m_shader;

    private Material m_material;

    public Material materials
    {
        get
        {
            if (m_material == null)
            {
                m_material = new Material(m_shader);
            }
            return m_material;
        }
    }
}
