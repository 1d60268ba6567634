using UnityEngine;

/// <summary>
/// 구조물 AI. 움직이지 않고 사정거리 안의 적만 공격한다.
/// </summary>
public class StructureAI : HoldAI
{
}
