/*
 * Asks whether to quit the game and offers a cloud backup first. Opening the panel pauses the
 * battle scene if one exists, and closing it resumes the battle. BackupData starts an asynchronous
 * save through GPGSManager and locks the three buttons and all clicks. SaveResult runs as the
 * save's callback and undoes that lock. The panel releases itself once both its appear and hide
 * effects report complete.
 */
using UnityEngine;

public class GameEndPanel : Prefab2D
{
    public CustomButton m_endButton;
    public CustomButton m_cancelButton;
    public CustomButton m_saveButton;

    private GameObject m_waitPanel;

    public GameObject m_andObject;
    public GameObject m_iosObject;

    GpgsResult m_saveResult = null;

    public void Update()
    {
        // Both checks must pass before Release, so the panel stays until the show and hide effects
        // have each finished.
        if (!IsCompleteAppearEffect())
        {
            return;
        }
        if (!IsCompleteHideEffect())
        {
            return;
        }

        Release();
    }

    public void OpenPanel()
    {
        ShowPanel();
        if (BattleScene.Instance)
        {
            BattleScene.Instance.pauseGame = true;
        }

        // The Android layout is always shown and the iOS one is always hidden.
        m_andObject.gameObject.SetActive(true);
        m_iosObject.gameObject.SetActive(false);
    }

    public override void ClosePanel()
    {
        base.ClosePanel();

        if (BattleScene.Instance)
        {
            BattleScene.Instance.pauseGame = false;
        }
    }

    public void GameEndYes()
    {
        Application.Quit();
    }

    public void GameEndNo()
    {
        ClosePanel();
    }

    public void BackupData()
    {
        if (!GPGSManager.Instance.isLogin)
        {
            ResourceManager.Instance.OpenMessageBox(ScriptManager.Instance.GetText("GoogleSaveFail2"));
            return;
        }

        // The callback wrapper is created once and reused for every later backup.
        if (m_saveResult == null)
        {
            m_saveResult = new GpgsResult(SaveResult);
        }        
        
        // The wait box is kept so that SaveResult can destroy it.
        m_waitPanel = ResourceManager.Instance.OpenWaitResponseBox();

        UIControllManager.Instance.BlockClick(true, string.Empty);

        GPGSManager.Instance.SaveGame("FirstTactics", m_saveResult);

        m_endButton.SetEnable(false);
        m_cancelButton.SetEnable(false);
        m_saveButton.SetEnable(false);
    }

    public void SaveResult(bool result)
    {
        Destroy(m_waitPanel);

        m_endButton.SetEnable(true);
        m_cancelButton.SetEnable(true);
        m_saveButton.SetEnable(true);

        UIControllManager.Instance.BlockClick(false, string.Empty);

        // On failure the login state is checked again, so a session lost during the save gets the
        // login message rather than the generic failure text.
        if (result)
        {
            ResourceManager.Instance.OpenMessageBox(ScriptManager.Instance.GetText("GoogleSaveSuccess"));
        }
        else
        {
            if (!GPGSManager.Instance.isLogin)
            {
                ResourceManager.Instance.OpenMessageBox(ScriptManager.Instance.GetText("GoogleSaveFail2"));
            }
            else
            {
                ResourceManager.Instance.OpenMessageBox(ScriptManager.Instance.GetText("GoogleSaveFail"));
            }
        }
    }
}
