/*
 * Pushes units one tile away from a reference unit along a Util.Bezier3 arc, or makes them hop in
 * place when no tile is available. With Owner set to Attacker, the attacker is pushed away from
 * the defender. With Defender, each unit in the target list is pushed away from the attacker.
 * SettingKnockBack picks the landing tile and moves tile ownership at once; UpateFrame then
 * animates all units together until progress reaches 1.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.Globalization;
public class KnockBackEvent : BasicSkillEvent
{
    public class KnockBackInfo
    {
        public Unit _owner;
        public Vector3 _startPos;
        public Vector3 _centerPos;
        public Vector3 _targetPos;
        public Tile _backTile;
    }

    private string m_ownerString;
    private List<KnockBackInfo> m_targetList = new List<KnockBackInfo>();
    private List<Tile> m_nearTileList = new List<Tile>();
    private float m_currTime;
    private float m_frameTime;
    private float m_height;
	public KnockBackEvent()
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
			case "Time":
				{
					float time = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
					// Rate per second, so progress reaches 1 after Time seconds; for example, Time
					// 0.25 gives a rate of 4.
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

        this.m_currTime += (Time.deltaTime * this.m_frameTime);

        for (int i = 0; i < m_targetList.Count; i++)
        {
            KnockBackInfo info = m_targetList[i];
            info._owner.transform.position = Util.Bezier3(info._startPos, info._centerPos, info._targetPos, m_currTime);
        }

        // Snaps any overshoot to the exact landing points before SetEnd clears the list.
        if (this.m_currTime >= 1f)
        {
            for (int i = 0; i < m_targetList.Count; i++)
            {
                KnockBackInfo info = m_targetList[i];
                info._owner.transform.position = info._targetPos;
            }

            this.SetEnd();
        }
    }

    public override void StartEffect()
    {
        // Fetched in both branches, but only the Defender branch reads it.
        List<Unit> targetList = SkillManager.Instance.GetTargetList();

        if (this.m_ownerString == "Attacker")
        {
            SettingKnockBack(SkillManager.Instance.m_defender, SkillManager.Instance.m_attacker);
        }
        else if (this.m_ownerString == "Defender")
        {
            for(int i = 0; i < targetList.Count; i++)
            {
                SettingKnockBack(SkillManager.Instance.m_attacker, targetList[i]);
            }
        }

        if (this.m_targetList.Count != 0)
        {
            this.m_endSkillAttributeEffect = false;
        }
    }

    /// <summary>
    /// basis is the unit pushed away from and owner is the unit that moves; a null owner adds
    /// nothing.
    /// </summary>
    private void SettingKnockBack(Unit basis, Unit owner)
    {
        if (owner == null)
        {
            return;
        }

        owner.CancelCasting();
        KnockBackInfo info = new KnockBackInfo();
        info._owner = owner;
        info._startPos = owner.pos;

        Vector3 startVector = info._owner.pos;
        startVector.y = 0f;
        Vector3 endVector = basis._moveTile.pos;
        endVector.y = 0f;
        info._owner.GetCurrTile().CollectNearTile(m_nearTileList, true);
        // dir1 points from the basis's move tile to the owner, and dir2 points from a candidate
        // tile to the owner. A tile on the far side of the owner from the basis gives an angle
        // near 180, so only walkable tiles in the 160 to 200 window are taken.
        Vector3 dir1 = startVector - endVector;
        dir1.Normalize();
        

        for (int i = 0; i < m_nearTileList.Count; i++)
        {
            Tile tile = m_nearTileList[i];
            
            Vector3 targetVector = tile.pos;
            targetVector.y = 0f;
            Vector3 dir2 = startVector - targetVector;
            dir2.Normalize();

            // An exactly equal direction means the tile lies straight toward the basis, so it is
            // skipped before the angle test.
            if( dir1 == dir2)
            {
                continue;
            }

            double angle = Util.GetDegreeBetweenTwoVectors(dir1, dir2, false);
            if (angle > 200)
            {
                continue;
            }

            if (angle < 160)
            {
                continue;
            }

            if (tile.CheckEnableMoveMapType() == false)
            {
                continue;
            }

            info._backTile = tile;
            break;
        }


        // No tile, an occupied tile or a gigantic unit gives a zero-length path, so the unit only
        // rises by m_height and lands where it stood.
        if (info._backTile == null || info._backTile.GetUseUnit() != null || info._owner.IsGigantic() == true)
        {
            info._targetPos = info._startPos;
            info._centerPos = info._startPos;
        }
        else
        {
            info._targetPos = info._backTile.pos;
            info._centerPos = (info._startPos + info._targetPos) * 0.5f;
            // Occupancy moves now, before the animation. A later unit in the same Defender loop
            // therefore sees this tile as used and cannot take it.
            info._owner.GetCurrTile().UseTile(null, false);
            info._owner.SetCurrTile(info._backTile);
            info._backTile.UseTile(info._owner, false);
        }
        info._centerPos.y = info._targetPos.y + this.m_height;
        // Cleared for each unit so the next unit's candidates are not mixed with these.
        this.m_nearTileList.Clear();
        this.m_targetList.Add(info);
    }
    public override void SetEnd()
    {
        this.m_endSkillAttributeEffect = true;
        m_targetList.Clear();
        m_currTime = 0f;
        this.m_nearTileList.Clear();
    }
}
