/*
 * Runs the town's option panel, keeping local music and sound flags in step with UserInfo's option
 * data. Each toggle writes its flag back and calls Refresh, which passes the flags to SoundManager
 * and relabels the buttons. Start loads the stored flags and hides the debug, save, load and
 * auto-test buttons. The other handlers open child panels (directors, language, coupon), close
 * this panel, or close it and spawn a game-end panel. GameDebugMode switches UserInfo to debug
 * mode and reloads the town through a Loading prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class TownOptionPanel : GuiPanel
{
	public InputCouponPanel m_couponInputPanel;
	public CustomButton m_autoTestButton;
	public CustomButton m_debugModeButton;
	public CustomButton m_saveButton;
	public CustomButton m_loadButton;
	public DirectorsPanel m_derectorPanel;
	public ChangeLanguagePanel m_changeLanguagePanel;

	// on off 버튼
	public CustomButton m_musicOnOffButton;
	public CustomButton m_soundOnOffButton;
	public CustomButton m_couponButton;
	public CustomButton m_changeLanguageButton;
	private bool m_musicOn = true;
	private bool m_soundOn = true;

	public CustomButton m_endButton;

	public void Start()
	{
		m_musicOn = UserInfo.Instance.optionData.onMusic;
		m_soundOn = UserInfo.Instance.optionData.onSound;
		Refresh();

		m_debugModeButton.SetActive(false);
		m_saveButton.SetActive(false);
		m_loadButton.SetActive(false);
		m_autoTestButton.SetActive(false);
	}

	public void AutoTestMode()
	{
		GameObject noRemoveManager = GameObject.Find("NoRemoveManager");
		noRemoveManager.AddComponent<AutoTestManager>();
	}

	public void GameDebugMode()
	{
		UserInfo.Instance.SetDebugMode();

		// The clone comes first because the next line writes the scene to load into
		// Loading.Instance.
		ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
		Loading.Instance.loadingScene = "TownScene";

		// 개발자용 쿠폰을 사용하면 퀘스트도 초기화한다.
		QuestManager.Instance.CheckQuest();

		// 타이머
		if(TimerManager.Instance)
		{
			TimerManager.Instance.SyncTimer();
		}
	}

	public void OpenPanel()
	{
		ShowPanel();
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public void GameEnd()
	{
		ClosePanel();

		// This panel is closed either way, but the end panel is spawned only while ResourceManager
		// exists.
		if(ResourceManager.Instance)
		{
			GameObject endPanel = ResourceManager.Instance.ClonePrefab("GameEndPanel");
			endPanel.GetComponent<GameEndPanel>().OpenPanel();
		}
	}

	public void GameContinue()
	{
		ClosePanel();
	}

	public void Directors()
	{
		m_derectorPanel.OpenPanel();
	}

	public void BgmOnOff()
	{
		m_musicOn = !m_musicOn;
		UserInfo.Instance.optionData.onMusic = m_musicOn;
		Refresh();
	}

	public void SoundOnOff()
	{
		m_soundOn = !m_soundOn;
		UserInfo.Instance.optionData.onSound = m_soundOn;
		Refresh();
	}

	public void SaveButton()
	{
	}

	public void LoadButton()
	{
	}

	// Debug Only.
	public void LoadData(byte[] loadData)
	{
		// Expects a serialized list of byte arrays whose first element is a serialized list of
		// ints. Only that list's Count is used, as the number of inventory records that follow,
		// and each record is removed from the front as it is read. With a count of 3, elements 1
		// to 3 are decoded, so the blob must hold at least that many after the header.
		List<byte[]> saveList = (List<byte[]>)Util.ByteToObject(loadData);
		List<int> listCount = (List<int>)Util.ByteToObject(saveList[0]);
		saveList.RemoveAt(0);
		for(int i = 0; i < listCount.Count; ++i)
		{
			InvenSaveData saveData = (InvenSaveData)Util.ByteToObject(saveList[0]);
			saveList.RemoveAt(0);
			ItemScript script = ScriptManager.Instance.GetItemScript(saveData.itemIndex);
			Debug.Log(string.Format("인벤 데이터 확인 인덱스[{0}], 이름[{1}], 갯수[{2}]", saveData.itemIndex, script._itemName, saveData.num));
		}
	}

	public void Refresh()
	{
		// Each label names the action the button will take, so with music on the button reads
		// MusicOff and with music off it reads MusicOn.
		SoundManager.Instance.MusicOnOff(m_musicOn);
		if(m_musicOn)
			m_musicOnOffButton.m_text.SetTextIndex("MusicOff");
		else
			m_musicOnOffButton.m_text.SetTextIndex("MusicOn");

		SoundManager.Instance.SoundOnOff(m_soundOn);
		if(m_soundOn)
			m_soundOnOffButton.m_text.SetTextIndex("SoundOff");
		else
			m_soundOnOffButton.m_text.SetTextIndex("SoundOn");
	}

	public void ChangeLanguage()
	{
		m_changeLanguagePanel.OpenPanel();
	}
	
	public void InputCoupon()
	{
		m_couponInputPanel.OpenPanel();
	}
}
