/*
 * Lifts the attacker, or every unit in the skill target list, and sets it back down on the same
 * spot along a Util.Bezier3 arc. Init reads the target side, duration and height from XML.
 * StartEffect builds one AirBoneInfo per unit and arms the event. UpateFrame advances one shared
 * progress value and moves all units together. SetEnd clears the list so the event can start
 * again.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.Globalization;
public class AirBoneEvent : BasicSkillEvent
{
    /// <summary>
    /// Start and target are both the unit's own position, so only the center point is raised.
    /// </summary>
    public class AirBoneInfo
    {
        public Unit _owner;
        public Vector3 _startPos;
        public Vector3 _centerPos;
        public Vector3 _targetPos;
    }

    private float m_currTime;
    private float m_frameTime;
    private float m_height;
    private string m_targetString;
    private List<AirBoneInfo> m_targetList = new List<AirBoneInfo>();
	public AirBoneEvent()
	{
	}
	public override void Init(XmlNode node)
	{
		foreach (XmlAttribute xmlAttribute in node.Attributes)
		{
			string name = xmlAttribute.Name;
			switch (name)
			{
			case "Target":
				this.m_targetString = xmlAttribute.Value;
				continue;
			case "Time":
            {
                float time = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
			    // Stored as a rate: progress gains deltaTime times this each frame and reaches 1
			    // after Time seconds. For example, Time 0.5 gives a rate of 2, so the arc takes
			    // 0.5 s.
			    this.m_frameTime = 1f / time;
			    continue;
            }
			case "Height":
				this.m_height = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
				continue;
			}
            // Reached only for unknown attribute names, because each known case continues the loop
            // first.
            Debug.Log(string.Format("{0} invalid Data!!", xmlAttribute.Name));
		}
	}

	public override void UpateFrame(float value)
    {
        if (this.m_endSkillAttributeEffect)
        {
            return;
        }

        // The value argument is ignored; progress is driven by Time.deltaTime.
        this.m_currTime += (Time.deltaTime * this.m_frameTime);

        for(int i = 0; i < m_targetList.Count; i++)
        {
            AirBoneInfo info = m_targetList[i];
            info._owner.transform.position = Util.Bezier3(info._startPos, info._centerPos, info._targetPos, m_currTime);
        }

        // The last step can carry progress past 1, so every unit is snapped exactly to its target
        // before SetEnd empties the list.
        if (this.m_currTime >= 1f)
        {
            for (int i = 0; i < m_targetList.Count; i++)
            {
                AirBoneInfo info = m_targetList[i];
                info._owner.transform.position = info._targetPos;
            }

            this.SetEnd();
        }
    }

    public override void StartEffect()
    {
        List<Unit> targetList = new List<Unit>();
        // Any string other than Defender or Attacker leaves the list empty, and the event stays
        // ended.
        if (this.m_targetString == "Defender")
        {
            targetList = SkillManager.Instance.GetTargetList();
        }
        else if (this.m_targetString == "Attacker")
        {
            targetList.Add(SkillManager.Instance.m_attacker);
        }

        for (int i = 0; i < targetList.Count; i++)
        {
            AirBoneInfo info = new AirBoneInfo();
            info._owner = targetList[i];
            info._startPos = info._owner.pos;
            info._targetPos = info._owner.pos;
            info._centerPos = (info._startPos + info._targetPos) * 0.5f;
            // The height is added to the landing y, so the apex sits m_height above the unit.
            info._centerPos.y = info._targetPos.y + this.m_height;
            info._owner.CancelCasting();
            this.m_targetList.Add(info);
        }

        if (this.m_targetList.Count != 0)
        {
            this.m_endSkillAttributeEffect = false;
        }
    }
    public override void SetEnd()
    {
        this.m_endSkillAttributeEffect = true;
        m_targetList.Clear();
        m_currTime = 0f;
    }
}
