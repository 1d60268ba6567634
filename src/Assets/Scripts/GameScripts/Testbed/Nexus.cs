using UnityEngine;

// 건물 유닛(UnitType.Structure: 망루 등). ObjectManager 가 "Nexus" 프리팹 풀에서 꺼내 쓰고 돌려준다.
public class Nexus : Unit
{
    public override bool IsNexus()
    {
        return true;
    }
}
