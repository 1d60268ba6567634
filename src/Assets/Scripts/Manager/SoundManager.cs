using UnityEngine;
using System.Collections.Generic;

// 효과음과 배경음. 옵션(OptionData)의 소리, 음악 켜기/끄기를 따른다.
// 효과음은 Sound/Action/, 배경음은 Sound/Bgm/Town, Sound/Bgm/Battle 폴더.
public class SoundManager : FFMonoBehaviour
{
	private static SoundManager instance;

	const string ACTION_SOUND_PATH = "Sound/Action/";
	const string TOWN_BGM_PATH = "Sound/Bgm/Town";
	const string BATTLE_BGM_PATH = "Sound/Bgm/Battle";

	private AudioSource m_actionSource;
	private AudioSource m_bgmSource;

	private Dictionary<string, AudioClip> m_clipList = new Dictionary<string, AudioClip>();

	private bool m_onSound = true;
	private bool m_onMusic = true;

	// 배경음을 시작한 전투 씬.
	private BattleScene m_bgmBattleScene;

	public static SoundManager Instance
	{
		get
		{
			return instance;
		}
	}

	public override void Awake()
	{
		base.Awake();
		instance = this;

		m_actionSource = gameObject.AddComponent<AudioSource>();
		m_bgmSource = gameObject.AddComponent<AudioSource>();
		m_bgmSource.loop = true;
	}

	public void Update()
	{
		// 전투 씬이 시작되면 전투 배경음.
		if (BattleScene.Instance != null && BattleScene.Instance != m_bgmBattleScene)
		{
			m_bgmBattleScene = BattleScene.Instance;
			PlayBgm(GetRandomClip(BATTLE_BGM_PATH));
		}
	}

	public void PlayActionSound(string soundName)
	{
		if (!m_onSound || string.IsNullOrEmpty(soundName))
			return;

		AudioClip clip;
		if (!m_clipList.TryGetValue(soundName, out clip))
		{
			clip = Resources.Load<AudioClip>(ACTION_SOUND_PATH + soundName);
			m_clipList.Add(soundName, clip);
		}

		if (clip == null)
		{
			Debug.Log(string.Format("{0} sound is not found!", soundName));
			return;
		}

		m_actionSource.PlayOneShot(clip);
	}

	public void SoundOnOff(bool on)
	{
		m_onSound = on;
		m_actionSource.mute = !on;
	}

	public void MusicOnOff(bool on)
	{
		m_onMusic = on;
		m_bgmSource.mute = !on;

		if (on && m_bgmSource.clip != null && !m_bgmSource.isPlaying)
			m_bgmSource.Play();
	}

	public void PlayTownBgmRandom()
	{
		PlayBgm(GetRandomClip(TOWN_BGM_PATH));
	}

	public void StopTownBgm()
	{
		StopBgm();
	}

	public void StopBattleBgm()
	{
		StopBgm();
	}

	AudioClip GetRandomClip(string folder)
	{
		AudioClip[] list = Resources.LoadAll<AudioClip>(folder);
		if (list.Length > 0)
			return list[Random.Range(0, list.Length)];

		return Resources.Load<AudioClip>(folder);
	}

	void PlayBgm(AudioClip clip)
	{
		m_bgmSource.Stop();
		m_bgmSource.clip = clip;

		if (clip != null && m_onMusic)
			m_bgmSource.Play();
	}

	void StopBgm()
	{
		m_bgmSource.Stop();
		m_bgmSource.clip = null;
	}
}
