using UnityEngine;

/// <summary>
/// 전갈왕 AI (다른 전갈왕과 같은 행동).
/// </summary>
public class KingScorpion_sAI : KingScorpionAI
{
}
