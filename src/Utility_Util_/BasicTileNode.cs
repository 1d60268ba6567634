/*
 * Marks one point on a path for a mover: nodes chain together through pathChild, and IsReaching
 * tells the mover when it has arrived on the ground plane.
 */
using UnityEngine;

//--------------------------------------------------------------------------------------
public class BasicTileNode : FFMonoBehaviour
{
    /// <summary>
    /// 자식 트랜스폼
    /// </summary>
    protected BasicTileNode m_child = null;

    //----------------------------------------------------------
    /// <summary>
    /// pos
    /// </summary>
    public virtual Vector3 pos
    {
        set
        {
            transform.position = value;
        }
        get
        {
            return transform.position;
        }
    }

    //----------------------------------------------------------
    /// <summary>
    /// 도달했는가
    /// </summary>
    /// <param name="speed"></param>
    /// <param name="currPos"></param>
    /// <returns></returns>
    public bool IsReaching(float speed, Vector3 currPos)
    {
        // Heights are dropped so only ground distance counts, and arrival means being within one
        // step of speed. Example: a node at (3,5,4) and a mover at (0,0,0) are 5 apart, so the
        // node counts as reached once speed is at least 5.
        Vector3 childPos = transform.position;
        childPos.y = 0.0f;

        Vector3 thisPos = currPos;
        thisPos.y = 0.0f;

        float distance = Vector3.Distance(childPos, thisPos);
        if (distance <= speed)
        {
            return true;
        }
        return false;
    }

    //----------------------------------------------------------
    /// <summary>
    /// 자식 타일노드
    /// </summary>
    public BasicTileNode pathChild
    {
        set
        {
            m_child = value;
        }
        get
        {
            return m_child;
        }
    }
}
