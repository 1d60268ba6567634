/*
 * Lets the player pick a language. Each Select method saves its LanguageIndex through
 * ScriptManager and calls SettingComplete. SettingComplete disables the buttons and hides the
 * panel, then either starts the game through LoginScene or, when no LoginScene exists, spawns the
 * Loading prefab pointed at TownScene and checks quests again.
 */
using UnityEngine;

public class ChangeLanguagePanel : GuiPanel
{
    public CustomButton m_koreanButton;
    public CustomButton m_japaneseButton;
    public CustomButton m_englishButton;
    public CustomButton m_chineseButton;

	/// <summary>
	/// The buttons are re-enabled on every open because SettingComplete leaves them disabled.
	/// </summary>
	public void OpenPanel()
    {
        this.ShowPanel();

        m_koreanButton.SetEnable(true);
        m_japaneseButton.SetEnable(true);
        m_englishButton.SetEnable(true);
        m_chineseButton.SetEnable(true);
	}

    public void SelectKorean()
    {
        ScriptManager.Instance.SaveLanguageData(LanguageIndex.Korean);
        SettingComplete();
    }

    public void SelectJapanese()
    {
        ScriptManager.Instance.SaveLanguageData(LanguageIndex.Japanese);
        SettingComplete();
    }

    public void SelectChineseCh()
    {
        ScriptManager.Instance.SaveLanguageData(LanguageIndex.Chinese_ch);
        SettingComplete();
    }

    public void SelectChineseTh()
    {
        ScriptManager.Instance.SaveLanguageData(LanguageIndex.Chinese_th);
        SettingComplete();
    }

    public void SelectEnglish()
    {
        ScriptManager.Instance.SaveLanguageData(LanguageIndex.English);
        SettingComplete();
    }

    public void SettingComplete()
    {
        // Disabling all four buttons blocks another choice from being saved after the first.
        m_koreanButton.SetEnable(false);
        m_japaneseButton.SetEnable(false);
        m_englishButton.SetEnable(false);
        m_chineseButton.SetEnable(false);

        this.gameObject.SetActive(false);

        // A live LoginScene continues into the game. Otherwise, the Loading prefab is spawned and
        // told to load TownScene, and quests are checked again.
        if (LoginScene.Instance)
        {
            LoginScene.Instance.StartGame();
        }
        else
        {
            ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
            Loading.Instance.loadingScene = "TownScene";
            QuestManager.Instance.CheckQuest();
        }
    }
}
