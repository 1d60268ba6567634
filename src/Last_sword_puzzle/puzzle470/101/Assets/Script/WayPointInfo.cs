using UnityEngine;

// 순찰 AI 가 차례로 도는 지점. (맵의 TILE waypoint 속성)
public class WayPointInfo
{
    public Tile _Tile;
    public int _wayPointIndex;
}
