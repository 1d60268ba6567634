using UnityEngine;

// 전투 씬의 셰이더 관리자. (BattleScene 이 붙인다)
public class ShaderManager : MonoBehaviour
{
}
