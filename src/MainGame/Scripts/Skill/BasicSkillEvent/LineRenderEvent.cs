/*
 * Draws one SkillLineRenderer from the attacker to each unit in the skill target list for Time
 * seconds. Init reads duration, widths, texture, UV and animation settings from XML. StartEffect
 * clones the prefab for each target and passes those settings in. UpateFrame moves each line's end
 * to its target every frame and destroys every line once the time is up.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.Globalization;
public class LineRenderEvent : BasicSkillEvent
{

    /// <summary>
    /// These defaults of 1 apply when the XML omits the UV and texture count attributes.
    /// </summary>
    private float m_uvAnimationX = 1f;
    private float m_uvAnimationY = 1f;
    private float m_texNumX = 1f;
    private float m_texNumY = 1f;
    private string m_textureName;
    private float m_height;
	private float m_startWidth;
	private float m_endWidth;
	private float m_aniSpped;
    /// <summary>
    /// Duration in seconds, from the Time attribute; m_currTime counts up to it.
    /// </summary>
    private float m_elapsedTime;
    private float m_currTime;
    private Unit m_owner;
    private List<LineRendererInfo> m_infoList = new List<LineRendererInfo>();
	
	public LineRenderEvent()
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
				this.m_elapsedTime = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
				continue;
			case "UVAnimationX":
				this.m_uvAnimationX = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
				continue;
			case "UVAnimationY":
				this.m_uvAnimationY = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
				continue;
			case "TexNumX":
				this.m_texNumX = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
				continue;
			case "TexNumY":
				this.m_texNumY = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
				continue;
			case "StartWidth":
				this.m_startWidth = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
				continue;
			case "EndWidth":
				this.m_endWidth = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
				continue;
			case "TextureName":
				this.m_textureName = xmlAttribute.Value;
				continue;
			case "Height":
				this.m_height = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
				continue;
			case "AniSpeed":
				this.m_aniSpped = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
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

        this.m_currTime += Time.deltaTime;
        
        for(int i = 0; i < m_infoList.Count; i++)
        {
            // Each line's end follows its target's current model position, while its start stays
            // where StartEffect set it.
            m_infoList[i]._line.ProcessEnd(m_infoList[i]._target.modelPos);
        }

        // With no targets the event still runs until this time passes.
        if (this.m_currTime >= this.m_elapsedTime)
        {
            this.m_endSkillAttributeEffect = true;

            for (int i = 0; i < m_infoList.Count; i++)
            {
                // The cloned objects belong to this event and are destroyed together; the list is
                // then emptied for the next start.
                GameObject.Destroy(m_infoList[i]._line.gameObject);
            }

            m_infoList.Clear();
        }
    }

    public override void StartEffect()
    {
        // Reset at start rather than at the end, so each start times a full Time seconds.
        this.m_currTime = 0f;
        this.m_endSkillAttributeEffect = false;
        m_owner = SkillManager.Instance.m_attacker;

        List<Unit> targetList = SkillManager.Instance.GetTargetList();
        for(int i = 0; i < targetList.Count; i++)
        {
            LineRendererInfo info;
            info = new LineRendererInfo();
            info._target = targetList[i];
            // Each target gets its own clone, given the same settings and started at the
            // attacker's model position.
            info._line = ResourceManager.Instance.ClonePrefab("SkillLineRenderer").GetComponent<SkillLineRenderer>();
            info._line.SetStart(m_owner.modelPos);
            info._line.SetHeight(this.m_height);
            info._line.SetWidth(m_startWidth, m_endWidth);
            info._line.SetTexture(this.m_textureName);
            info._line.SetAniSpeed(this.m_aniSpped);
            info._line.SetTexNum(this.m_texNumX, this.m_texNumY);
            info._line.SetUvAnimation(this.m_uvAnimationX, this.m_uvAnimationY);
            info._line.Show(true);

            m_infoList.Add(info);
        }        
    }
}
