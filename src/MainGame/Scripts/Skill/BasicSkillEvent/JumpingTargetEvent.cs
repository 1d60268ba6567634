/*
 * Makes the owner unit jump to the target unit's position along a Util.Bezier3 arc, then either
 * stay there or jump back to where it started. StartEffect resolves owner and target from
 * SkillManager, builds the arc, and sets m_return by searching for a free tile behind the target.
 * UpateFrame runs the outward arc and, when m_return is set, the return arc at the same rate. Once
 * the jump is over, FinalSetting moves tile ownership to the target's tile, but only when the
 * owner stays.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.Globalization;
public class JumpingTargetEvent : BasicSkillEvent
{
    /// <summary>
    /// True when the owner must come back after reaching the target.
    /// </summary>
    private bool m_return;
    private bool m_startReturn;
    /// <summary>
    /// m_moveTarget drives the outward arc and m_startReturn the return arc; SetEnd clears both.
    /// </summary>
    private bool m_moveTarget;
    private string m_ownerString;
    private string m_targetString;
    private Vector3 m_startPos;
    private Vector3 m_centerPos;
    private Vector3 m_targetPos;
    private List<Tile> m_nearTileList = new List<Tile>();
    private float m_currTime;
    private float m_frameTime;
    private float m_height;

    private Unit m_owner;
    private Unit m_target;
    /// <summary>
    /// The target's tile as captured at StartEffect; FinalSetting hands it to the owner when there
    /// is no return.
    /// </summary>
    private Tile m_jumpTile;
	public JumpingTargetEvent()
	{
	}
	public override void Init(XmlNode node)
	{
		foreach (XmlAttribute xmlAttribute in node.Attributes)
		{
			string name = xmlAttribute.Name;
			switch (name)
			{
			case "Owner":
				this.m_ownerString = xmlAttribute.Value;
				continue;
			case "Target":
				this.m_targetString = xmlAttribute.Value;
				continue;
			case "Time":
{
				float time = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
				// Rate per second, so each arc takes Time seconds and a jump with return takes
				// twice that. For example, Time 0.4 gives a rate of 2.5, so 0.4 s each way.
				this.m_frameTime = 1f / time;
				continue;
}
			case "Height":
				this.m_height = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
				continue;
			}
			Debug.Log(string.Format("{0} invalid Data!!", xmlAttribute.Name));
		}
	}
	
	public override void UpateFrame(float value)
    {
        if (this.m_endSkillAttributeEffect)
        {
            return;
        }

        if( m_moveTarget == true)
        {
            this.m_currTime += (Time.deltaTime * this.m_frameTime);
            m_owner.pos = Util.Bezier3(this.m_startPos, this.m_centerPos, this.m_targetPos, this.m_currTime);
            
            // 타겟에 도착했을 경우
            if(this.m_currTime >= 1f)
            {
                m_owner.pos = m_targetPos;
                m_moveTarget = false;
                this.m_currTime = 0f;
                
                // 원래 자리로 가는게 없을 경우
                if( m_return == false )
                {
                    this.SetEnd();
                    return;
                }
                else
                {
                    // 타겟이 죽었을 경우
                    if(m_target.IsCurrState( UnitState.DEAD) == true)
                    {
                        // On a dead target the owner ends at the target's spot without going back.
                        // Because m_return is true, FinalSetting leaves the tiles unchanged.
                        this.SetEnd();
                        return;
                    }

                    // 원래 자리로 돌아가야함
                    m_startReturn = true;
                    // Returning here means the return arc begins on the next frame, from progress
                    // 0.
                    return;
                }
            }
        }

        if( m_startReturn == true)
        {
            this.m_currTime += (Time.deltaTime * this.m_frameTime);
            // The same arc run backward, from the target to the start through the same center.
            m_owner.pos = Util.Bezier3(m_targetPos, m_centerPos, m_startPos, m_currTime);

            if( m_currTime >= 1f)
            {
                m_owner.pos = m_startPos;
                m_startReturn = false;
                SetEnd();
            }
        }
    }

    public override void StartEffect()
    {
        this.m_endSkillAttributeEffect = false;
        // Reset on every start so the outcome of an earlier jump does not carry over.
        m_return = false;

        // Owner and Target must each be Attacker or Defender. Otherwise m_owner or m_target keeps
        // its previous value, which is null on first use.
        if (this.m_ownerString == "Attacker")
        {
            m_owner = SkillManager.Instance.m_attacker;
        }
        else if (this.m_ownerString == "Defender")
        {
            m_owner = SkillManager.Instance.m_defender;
        }

        if (this.m_targetString == "Attacker")
        {
            m_target = SkillManager.Instance.m_attacker;
        }
        else if (this.m_targetString == "Defender")
        {
            m_target = SkillManager.Instance.m_defender;
        }

        m_startPos = m_owner.pos;
        m_targetPos = m_target.pos;
        m_centerPos = (m_startPos + m_targetPos) * 0.5f;
        // The apex is an absolute world height, not an offset from the endpoints.
        m_centerPos.y = m_height;
        m_jumpTile = m_target.GetCurrTile();

        Vector3 startVector = m_owner.pos;
        startVector.y = 0f;
        Vector3 endVector = m_target.GetCurrTile().pos;
        endVector.y = 0f;
        m_target.GetCurrTile().CollectNearTile(m_nearTileList, true);
        // dir1 points from the owner toward the target's tile on the ground plane, and dir2 points
        // from a candidate tile toward that same tile. A tile on the far side of the target gives
        // an angle near 180, so the 160 to 200 window keeps only such tiles. Blocked tiles and the
        // owner's own tile are skipped.
        Vector3 dir1 = endVector - startVector;
        dir1.Normalize();

        Tile tempTile = null;
        for( int i = 0; i < m_nearTileList.Count; i++)
        {
            Tile tile = m_nearTileList[i];
            if( tile.CheckEnableMoveMapType() == false)
            {
                continue;
            }

            if( tile == m_owner.GetCurrTile())
            {
                continue;
            }

            Vector3 targetVector = tile.pos;
            targetVector.y = 0f;
            Vector3 dir2 = endVector - targetVector;
            dir2.Normalize();

            double angle = Util.GetDegreeBetweenTwoVectors(dir1, dir2, false);
            if( angle > 200)
            {
                continue;
            }

            if( angle < 160)
            {
                continue;
            }

            tempTile = tile;
            break;
        }

        // The found tile only decides whether the owner returns: no tile, a tile held by another
        // unit, or a gigantic target all mean a return. The owner still lands on the target's
        // position, not on this tile.
        if (tempTile == null || (tempTile.GetUseUnit() != null && tempTile.GetUseUnit() != m_owner) || m_target.IsGigantic() == true)
        {
            m_return = true;
        }

        m_moveTarget = true;
    }
	public override void SetEnd()
	{
		this.m_currTime = 0f;
		this.m_endSkillAttributeEffect = true;
		this.m_startReturn = false;
		this.m_moveTarget = false;
        this.m_nearTileList.Clear();
	}
    public override void FinalSetting()
    {
        if (m_return == false && m_owner != null)
        {
            // Frees the owner's old tile, then points the owner at the target's tile and registers
            // the owner there.
            m_owner.GetCurrTile().UseTile(null, false);
            m_owner.SetCurrTile(m_jumpTile);
            m_jumpTile.UseTile(m_owner, false);
        }
    }
}
