/*
 * Keeps the sound, music, battle-speed and enemy-battle-skip settings in one OptionSaveData
 * object, stored under the "OptionSaveData" key through Util's binary save helpers.
 * FirstSettingAfterPlay must run before any property is used, because the constructor leaves
 * m_saveData unset. It loads the object, or on first launch saves defaults, and passes both audio
 * flags to SoundManager. Every setter changes one field and writes the whole object back at once.
 */
using UnityEngine;
using System.Xml;

public class OptionData
{
    private OptionSaveData	m_saveData;

    public OptionData()
    {

    }

    public void FirstSettingAfterPlay()
    {
        // The saved copy wins. A missing save, as on first launch, gets both audio flags on. The
        // other fields keep OptionSaveData's own defaults.
        m_saveData = LoadOptionData();
        if (m_saveData == null)
        {
            m_saveData = new OptionSaveData();
            m_saveData._onMusic = true;
            m_saveData._onSound = true;
            SaveOptionData(m_saveData);
        }

        // This runs on every start, not only the first, so SoundManager matches the stored flags.
        SoundManager.Instance.SoundOnOff(m_saveData._onSound);
        SoundManager.Instance.MusicOnOff(m_saveData._onMusic);
    }

    public void GoogleSaveData(ref XmlDocument doc, ref XmlNode rootNode)
    {
    }

    public void GoogleLoadData(XmlNode rootNode)
    {
    }

    public void SaveOptionData(OptionSaveData saveData)
    {
        Util.SaveBinaryFormat("OptionSaveData", saveData);
    }
    public OptionSaveData LoadOptionData()
    {
        object obj = Util.LoadBinaryFormat("OptionSaveData");
        if (obj == null)
            return null;

        return (OptionSaveData)obj;
    }

    public bool onSound
    {
        get { return m_saveData._onSound; }
        set {
            m_saveData._onSound = value;
            SaveOptionData(m_saveData);
        }
    }

    public bool onMusic
    {
        get { return m_saveData._onMusic; }
        set
        {
            m_saveData._onMusic = value;
            SaveOptionData(m_saveData);
        }
    }

    public BattleSpeed battleSpeed
    {
        get { return m_saveData._battleSpeed; }
        set
        {
            m_saveData._battleSpeed = value;
            SaveOptionData(m_saveData);
        }
    }
    public bool skipEnemyBattle
    {
        get { return m_saveData._skipEnemyBattle; }
        set
        {
            m_saveData._skipEnemyBattle = value;
            SaveOptionData(m_saveData);
        }
    }

}
