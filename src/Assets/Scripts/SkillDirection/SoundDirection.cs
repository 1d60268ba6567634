/*
 * Plays a named action sound once through SoundManager when the direction plays, and marks itself
 * finished on its first update.
 */
using UnityEngine;

public class SoundDirection : DirectionBasic
{
    public string   m_soundName;

    public void SetSoundDirection( string soundName )
    {
        m_soundName = soundName;
    }

    public override void ShowInfo()
    {
        Debug.Log( string.Format( "Sound Name : {0}", m_soundName ) );
    }

    public override void Play()
    {
        SoundManager.Instance.PlayActionSound( m_soundName );
    }

    public override void ProcessPlay(float value)
    {
        if ( m_end )
            return;

        m_end = true;
    }
}
