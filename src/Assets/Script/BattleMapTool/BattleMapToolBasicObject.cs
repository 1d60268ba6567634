/*
 * Base component for editable map pieces. It holds a name and a running rotation angle, and it
 * exposes the transform position. Subclasses override its virtual hooks: Click selects, Reset
 * deselects, and the Is* tests let callers tell a tile, a map object, a spawn marker and a
 * waypoint apart.
 */
using UnityEngine;

public class BattleMapToolBasicObject : MonoBehaviour
{
	string m_name;
	int m_angle;

	protected Color m_originColor = new Color();

	public BattleMapToolBasicObject()
	{
	}

	public int angle{get{return m_angle;}}

	public virtual void Reset()
	{
	}

	public virtual void Click()
	{
	}

	/// <summary>
	/// With no argument the object turns 90 degrees about Z. With an argument it turns by that
	/// amount. The stored angle resets to 0 once it reaches 360 rather than wrapping by modulo, so
	/// 270 plus 90 gives 0 and 270 plus 180 also gives 0.
	/// </summary>
	public virtual void RotateObject(int angle = 0)
    {
		int changeAngle = 0;
        if (angle == 0)
        {
			changeAngle = 90;// 기본회전 90도
            
        }
        else // 회전각을 고정 시킬때
        {
			changeAngle = angle;
        }
		
		m_angle += changeAngle;
		if(m_angle >= 360)
		{
			m_angle = 0;
		}

		transform.Rotate(new Vector3(0f, 0f, (float)(changeAngle)));
    }

	public Vector3 pos
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

	public string mapObjectName
    {
        get { return m_name; }
        set
        {
            m_name = value;
        }
    }

	public virtual bool IsTile()
	{
		return false;
	}

	public virtual bool IsMapObject()
	{
		return false;
	}

	public virtual bool IsGenObject()
	{
		return false;
	}

 	public virtual bool IsWayPoint()
	{
		return false;
	}
}
