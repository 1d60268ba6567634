/*
 * Wraps up to two skill event scripts, one for the attacker and one for the defender, which
 * ScriptManager looks up by name during setup. Play starts each script that was found, and
 * ProcessPlay advances both with the same value until each reports its end. DirectionEnd runs
 * their final settings after the base end handling.
 */
using UnityEngine;

public class EventDirection : DirectionBasic
{
    public string   m_attackerEventName;
    public string   m_defenderEventName;

    private BasicSkillEvent m_attackerEvent;
    private BasicSkillEvent m_defenderEvent;

    public void SetEventDirection( string attackerEventName, string defenderEventName )
    {
        m_attackerEventName = attackerEventName;

        // An empty name means no event for that side, leaving the field null so every later step
        // skips it.
        if ( m_attackerEventName != string.Empty )
        {
              m_attackerEvent = ScriptManager.Instance.GetSkillEventScript( m_attackerEventName );
        }
        
        m_defenderEventName = defenderEventName;
        if ( m_defenderEventName != string.Empty )
        {
              m_defenderEvent = ScriptManager.Instance.GetSkillEventScript( m_defenderEventName );
        }
    }

    public override void ShowInfo()
    {
        Debug.Log( string.Format( "Attacker Event : {0}", m_attackerEventName ) );
        Debug.Log( string.Format( "Defender Event : {0}", m_defenderEventName ) );
    }

    public override void Play()
    {
        if ( m_attackerEvent != null )
        {
            m_attackerEvent.StartEffect();
        }

        if ( m_defenderEvent != null )
        {
            m_defenderEvent.StartEffect();
        }
    }

    public override void ProcessPlay(float value)
    {
        if ( m_end )
            return;

        // A side without an event counts as finished; with neither set, the direction ends on its
        // first update.
        bool attackerEnd = true;
        bool defenderEnd = true;

        if ( m_attackerEvent != null )
        {
            m_attackerEvent.UpateFrame(value);
            attackerEnd = m_attackerEvent.IsEnd();
        }

        if ( m_defenderEvent != null )
        {
            m_defenderEvent.UpateFrame(value);
            defenderEnd = m_defenderEvent.IsEnd();
        }

        if ( attackerEnd == true && defenderEnd == true )
        {
            m_end = true;
        }
    }

    public override void DirectionEnd()
    {
        base.DirectionEnd();

        if ( m_attackerEvent != null )
        {
            m_attackerEvent.FinalSetting();
        }

        if ( m_defenderEvent != null )
        {
            m_defenderEvent.FinalSetting();
        }
    }
}
