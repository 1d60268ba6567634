/*
 * Keeps a skill event running for Time seconds, read from XML, and then ends without acting on any
 * unit.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;
public class BlurEvent : BasicSkillEvent
{
    private float m_time;
    private float m_currTime;
	public BlurEvent()
	{
	}
	public override void Init(XmlNode node)
	{
        foreach (XmlAttribute xmlAttribute in node.Attributes)
		{
			string name = xmlAttribute.Name;
			switch (name)
			{
			    case "Time":
				{
					this.m_time = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
				    continue;
				}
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

        // Counted in real seconds from Time.deltaTime; the value argument is ignored.
        m_currTime += Time.deltaTime;

        if (m_currTime >= m_time)
        {
            // Reset here so a later StartEffect times a fresh Time seconds.
            m_currTime = 0f;
            m_endSkillAttributeEffect = true;
            return;
        }
    }

    public override void StartEffect()
    {
        this.m_endSkillAttributeEffect = false;
    }
}
