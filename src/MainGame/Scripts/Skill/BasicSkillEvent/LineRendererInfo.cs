using UnityEngine;

// LineRenderEvent 가 대상마다 만드는 선.
public class LineRendererInfo
{
    public Unit _target;
    public SkillLineRenderer _line;
}
