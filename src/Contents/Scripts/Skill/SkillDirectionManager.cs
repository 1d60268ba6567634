using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Plays a skill direction: timed effects, sounds, events and trails read from an XML file. Update
/// advances them until every entry has finished.
/// </summary>
public class SkillDirectionManager : FFMonoBehaviour
{
    private static SkillDirectionManager instance;
    /// <summary>
    /// Set in Awake. If more than one instance exists, the last one to wake is the one returned.
    /// </summary>
    public static SkillDirectionManager Instance {
        get { return instance; }
    }

    private float m_endTime;
    private float m_currTime;
    private bool m_directionEnd;
    private Dictionary<string, TextAsset> m_skillDirectionInfoList = new Dictionary<string, TextAsset>();
    public List<DirectionBasic> m_directionList = new List<DirectionBasic>();

    public override void Awake()
    {
        base.Awake();
        instance = this;

        // Every asset in this folder must be a TextAsset, because the foreach casts each object
        // and a different type throws. Asset names are the keys, so two files with the same name
        // make Add throw.
        Object[] objs = Resources.LoadAll("GameData/Skill/SkillDirection");
        foreach(TextAsset tex in objs)
        {
            m_skillDirectionInfoList.Add(tex.name, tex);
        }
    }


    public  void Update()
    {
        if( m_directionList.Count == 0)
        {
            return;
        }
        if( m_directionEnd == true)
        {
            return;
        }

        // The end check runs only once progress reaches 1. A sequence therefore lasts at least
        // EndTime even if every entry finished earlier, and past 1 it keeps running until all
        // entries report IsEnd.
        if(m_currTime >= 1f)
        {
            bool tempEnd = true;
            for (int i = 0; i < m_directionList.Count; i++ )
            {
                if( m_directionList[i].IsEnd() == false)
                {
                    tempEnd = false;
                    break;
                }
            }

            if(tempEnd == true)
            {
                m_directionEnd = true;
                for (int i = 0; i < m_directionList.Count; i++)
                {
                    m_directionList[i].DirectionEnd();
                }
                m_directionList.Clear();
                // Progress is reset here rather than in SetDirection, so the next sequence relies
                // on this to start from 0.
                m_currTime = 0f;
                return;
            }
        }

        // IsStart and ProcessPlay receive normalized progress, not seconds.
        for (int i = 0; i < m_directionList.Count;i++ )
        {
            if( m_directionList[i].IsStart(m_currTime) == true)
            {
                m_directionList[i].ProcessPlay(m_currTime);
            }
        }

        // Progress is normalized to EndTime. With EndTime 2 and a frame of about 0.0167 s, each
        // frame adds about 0.0083, so progress reaches 1 after 2 seconds.
        m_currTime += ( UnityEngine.Time.deltaTime * (1f / m_endTime) );
    }

    public bool IsEnd()
    {
        return m_directionEnd;
    }

    /// <summary>
    /// Parses the named file, appends its entries to m_directionList and starts them. An unknown
    /// name only logs, leaving m_directionEnd as it was.
    /// </summary>
    public void SetDirection(string directionName)
    {
        if(m_skillDirectionInfoList.ContainsKey(directionName) == false)
        {
            Debug.Log(string.Format("{0} File not Found!", directionName));
            return;
        }

        m_directionEnd = false;

        TextAsset textAsset = m_skillDirectionInfoList[directionName];
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        // The file needs a ROOT element, and entries are appended in document order. The list is
        // not cleared here, so entries left over from an unfinished sequence stay in it.
        XmlNode root = xmlDoc.SelectSingleNode("ROOT");

        for( int i = 0; i < root.ChildNodes.Count; i++)
        {
            XmlNode node = root.ChildNodes[i];
            switch(node.Name)
            {
                // If a file has no Info node, m_endTime keeps the value from the previous file.
                case "Info": ParseInfo(node); 
                    break;
                case "Effect": ParseEffect(node); 
                    break;
                case "Sound": ParseSound(node); 
                    break;
                case "Event": ParseEvent(node); 
                    break;
                case "LTrail": ParseLTrail(node); 
                    break;
                case "RTrail": ParseRTrail(node); 
                    break;
                default: Debug.Log(string.Format("알수없는 Direction!{0}", node.Name));
                    break;
            }

        }

        // Entries are started only after the whole file has been parsed.
        for( int i = 0; i < m_directionList.Count; i++)
        {
            m_directionList[i].DirectionStart();
        }

        // AutoTestManager가 존재하면 바로 스킵
        if (AutoTestManager.Instance)
        {
            // Setting progress to 1 makes the next Update go straight to the end check, which runs
            // before any ProcessPlay. If every entry already reports IsEnd, none of them is
            // played.
            m_currTime = 1f;
        }
        else if (UserInfo.Instance.optionData.skipEnemyBattle || UserInfo.Instance.stageData.autoBattleSystem)
        {
            // Under the skip or auto battle options, only a non-player unit's turn is skipped.
            // Without a BattleScene or turn unit, nothing is skipped.
            if (BattleScene.Instance && BattleScene.Instance.turnUnit && BattleScene.Instance.turnUnit.GetTeamIndex() != TeamIndex.PLAYER)
            {
                m_currTime = 1f;
            }
        }

        // Update returns early on an empty list and would never set m_directionEnd, so a file with
        // no entries is marked finished here.
        if (m_directionList.Count == 0)
        {
            m_directionEnd = true;
            m_currTime = 0f;
        }
    }

    /// <summary>
    /// A missing EndTime sets m_endTime to 0. Values use the invariant culture, so the decimal
    /// separator is always '.'.
    /// </summary>
    private void ParseInfo(XmlNode node)
    {
        float endTime = 0f;
        foreach(XmlAttribute attr in node.Attributes)
        {
            switch(attr.Name)
            {
                case "EndTime": endTime = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                default: Debug.Log(string.Format("알수 없는 attr{0}", attr.Name));
                    break;
            }
        }
        m_endTime = endTime;
    }

    private void ParseEffect(XmlNode node)
    {
        // When enemy battles are skipped, effects on a non-player turn are not added at all, while
        // sounds and events still are.
        if (UserInfo.Instance.optionData.skipEnemyBattle && BattleScene.Instance && BattleScene.Instance.turnUnit && BattleScene.Instance.turnUnit.GetTeamIndex() != TeamIndex.PLAYER)
        {
            return;
        }

        float time = 0f;
        string effectName = string.Empty;
        string attackerName = string.Empty;
        string defenderName = string.Empty;
        EffectAttachIndex attachIndex = EffectAttachIndex.None;
        Vector3 pos = Vector3.zero;

        foreach (XmlAttribute attr in node.Attributes)
        {
            switch (attr.Name)
            {
                case "Value": time = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                // Enum.Parse is case sensitive and throws on a name that is not an
                // EffectAttachIndex member.
                case "AttachIndex": attachIndex = (EffectAttachIndex)System.Enum.Parse(typeof(EffectAttachIndex) , attr.Value);
                    break;
                case "EffectName": effectName = attr.Value;
                    break;
                case "AttackerEffect": attackerName = attr.Value;
                    break;
                case "DefenderEffect": defenderName = attr.Value;
                    break;
                case "PosX": pos.x = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "PosY": pos.y = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "PosZ": pos.z = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                default: Debug.Log(string.Format("알수 없는 attr{0}", attr.Name));
                    break;
            }
        }

        // EffectName wins, otherwise AttackerEffect, then DefenderEffect. The attach side follows
        // the attribute used, but only when AttachIndex was not given.
        if(effectName == string.Empty)
        {
            if (attackerName != string.Empty)
            {
                effectName = attackerName;

                if (attachIndex == EffectAttachIndex.None)
                {
                    attachIndex = EffectAttachIndex.Attacker;
                }
            }
            else if( defenderName != string.Empty)
            {
                effectName = defenderName;

                if (attachIndex == EffectAttachIndex.None)
                {
                    attachIndex = EffectAttachIndex.Defender;
                }
            }
        }

        EffectDirection effectDictection = new EffectDirection();
        effectDictection.Init(DirectionIndex.Effect, time);
        effectDictection.SetEffectDirection(attachIndex ,effectName, pos);
        m_directionList.Add(effectDictection);
    }

    private void ParseSound(XmlNode node)
    {
        float time = 0f;
        string soundName = string.Empty;

        foreach (XmlAttribute attr in node.Attributes)
        {
            switch (attr.Name)
            {
                case "Value": time = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "SoundName": soundName = attr.Value;
                    break;
                default: Debug.Log(string.Format("알수 없는 attr{0}", attr.Name));
                    break;
            }
        }
        SoundDirection soundDictection = new SoundDirection();
        soundDictection.Init(DirectionIndex.Sound, time);
        soundDictection.SetSoundDirection(soundName);
        m_directionList.Add(soundDictection);
    }

    private void ParseEvent(XmlNode node)
    {
        float time = 0f;
        string attackerSkillEvent = string.Empty;
        string defenderSkillEvent = string.Empty;

        foreach (XmlAttribute attr in node.Attributes)
        {
            switch (attr.Name)
            {
                case "Value": time = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "AttackerEvent": attackerSkillEvent = attr.Value;
                    break;
                case "DefenderEvent": defenderSkillEvent = attr.Value;
                    break;
                default: Debug.Log(string.Format("알수 없는 attr{0}", attr.Name));
                    break;
            }
        }
        EventDirection eventDictection = new EventDirection();
        eventDictection.Init(DirectionIndex.Event, time);
        eventDictection.SetEventDirection(attackerSkillEvent, defenderSkillEvent);
        m_directionList.Add(eventDictection);
    }

    private void ParseLTrail(XmlNode node)
    {
        float time = 0f;
        Vector3 pos = Vector3.zero;
        Vector3 scale = Vector3.one;
        Quaternion rotate = Quaternion.identity;

        foreach (XmlAttribute attr in node.Attributes)
        {
            switch (attr.Name)
            {
                case "Value": time = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "PosX": pos.x = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "PosY": pos.y = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "PosZ": pos.z = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "ScaleX": scale.x = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "ScaleY": scale.y = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "ScaleZ": scale.z = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                // Rot values are quaternion components, not Euler angles, and are used as given
                // without normalizing.
                case "RotX": rotate.x = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "RotY": rotate.y = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "RotZ": rotate.z = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "RotW": rotate.w = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                default: Debug.Log(string.Format("알수 없는 attr{0}", attr.Name));
                    break;
            }
        }

        // The temporary object carries the parsed transform into SetTrailDirection. Unity defers
        // Destroy to the end of the frame, so the object is valid during that call but not
        // afterward.
        GameObject owner = new GameObject();
        owner.transform.localPosition = pos;
        owner.transform.localScale = scale;
        owner.transform.localRotation = rotate;

        TrailDirection trailDictection = new TrailDirection();
        trailDictection.Init(DirectionIndex.LTrail, time);
        // true here, false in ParseRTrail.
        trailDictection.SetTrailDirection(true, owner);
        m_directionList.Add(trailDictection);

        Destroy(owner);
    }

    private void ParseRTrail(XmlNode node)
    {
        float time = 0f;
        Vector3 pos = Vector3.zero;
        Vector3 scale = Vector3.one;
        Quaternion rotate = Quaternion.identity;

        foreach (XmlAttribute attr in node.Attributes)
        {
            switch (attr.Name)
            {
                case "Value": time = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "PosX": pos.x = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "PosY": pos.y = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "PosZ": pos.z = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "ScaleX": scale.x = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "ScaleY": scale.y = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "ScaleZ": scale.z = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "RotX": rotate.x = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "RotY": rotate.y = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "RotZ": rotate.z = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                case "RotW": rotate.w = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                    break;
                default: Debug.Log(string.Format("알수 없는 attr{0}", attr.Name));
                    break;
            }
        }

        // Same as ParseLTrail except for DirectionIndex.RTrail and the false flag.
        GameObject owner = new GameObject();
        owner.transform.localPosition = pos;
        owner.transform.localScale = scale;
        owner.transform.localRotation = rotate;

        TrailDirection trailDictection = new TrailDirection();
        trailDictection.Init(DirectionIndex.RTrail, time);
        trailDictection.SetTrailDirection(false, owner);
        m_directionList.Add(trailDictection);

        Destroy(owner);
    }
}
