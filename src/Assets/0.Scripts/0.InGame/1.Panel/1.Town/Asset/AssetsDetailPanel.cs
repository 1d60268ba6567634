/*
 * Shows action point details, including the recovery timer and the number of action point potions,
 * and lets the player use a potion. RefreshInfo fills the labels when the panel opens and again
 * every second.
 */
using UnityEngine;

public class AssetsDetailPanel : GuiPanel
{
    public CustomLabel m_actionPointGainLabel;
    public CustomLabel m_maxActionPointGainLabel;
	public CustomLabel m_calcuActionInfoLabel;
    public CustomLabel m_actionPointPotionLabel;
    public CustomButton m_recoveryActionPointButton;

    public void OpenPanel()
    {
        ShowPanel();

        RefreshInfo();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    /// <summary>
    /// Clicking the panel itself closes it.
    /// </summary>
    void OnClick()
    {
        ClosePanel();
    }


    public override void UpdateOneSecond()
    {
        RefreshInfo();
    }

    void RefreshInfo()
    {
        m_actionPointGainLabel.SetTextScriptArgument(UserInfo.Instance.invenData.actionPoint);
        m_maxActionPointGainLabel.SetTextScriptArgument(UserInfo.Instance.playerData.maxActionPoint);
		// Both timer values are given as total seconds: the current time first, then the maximum.
		m_calcuActionInfoLabel.SetTextScriptArgument(TimerManager.Instance.actionPointTimer.GetCurrTime().totalSeconds, TimerManager.Instance.actionPointTimer.GetMaxTime().totalSeconds);
        m_actionPointPotionLabel.SetTextScriptArgument(UserInfo.Instance.invenData.actionPointPotion);

        // The recovery button is enabled only while at least one potion is held.
        if(UserInfo.Instance.invenData.actionPointPotion <= 0)
        {
            m_recoveryActionPointButton.SetEnable(false);
        }
        else
        {
            m_recoveryActionPointButton.SetEnable(true);
        }
    }


    /// <summary>
    /// Calls RecoveryActionPoint on the inventory, then closes the panel.
    /// </summary>
    public void AssetRecoveryActionPoint()
    {
        UserInfo.Instance.invenData.RecoveryActionPoint();
        ClosePanel();
    }

    
}
