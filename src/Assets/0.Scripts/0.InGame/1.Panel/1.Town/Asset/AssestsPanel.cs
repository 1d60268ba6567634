/*
 * Shows the player's currencies and action points and opens the detail and option panels. The
 * first instance to wake is kept in a static field so other code can reach it through Instance.
 * Labels are filled on Start and again every second from UserInfo's inventory and player data.
 */
using UnityEngine;

public class AssetsPanel : FFMonoBehaviour
{
    static AssetsPanel instance;
    public static AssetsPanel Instance{
        get
        {
            return instance;
        }
    }

    public CustomLabel m_goldLabel;
    public CustomLabel m_soulLabel;
    public CustomLabel m_trainingTokenLabel;
    public CustomLabel m_actionPointLabel;
    public CustomLabel m_crystalLabel;
    public CustomLabel m_cleanUpTokenLabel;
    public CustomButton m_optionButton;

    public AssetsDetailPanel m_detailPanel;
    public TownOptionPanel m_optionPanel;

    public override void Awake()
    {
        base.Awake();

        // A later instance leaves the static field unchanged, so Instance keeps pointing to the
        // first one.
        if (instance != null)
            return;

        instance = this;
    }

    public void Start()
    {
        Refresh();
    }

    public override void UpdateOneSecond()
    {
        Refresh();
    }

    public void Refresh()
    {
        m_goldLabel.SetTextArgument("{0}", UserInfo.Instance.invenData.gold);
        m_soulLabel.SetTextArgument("{0}", UserInfo.Instance.invenData.soul);
        m_trainingTokenLabel.SetTextArgument("{0}", UserInfo.Instance.invenData.trainingToken);
        // Shown as "current / max", e.g. "12 / 30".
        m_actionPointLabel.SetTextArgument("{0} / {1}", UserInfo.Instance.invenData.actionPoint, UserInfo.Instance.playerData.maxActionPoint);
        m_crystalLabel.SetTextArgument("{0}", UserInfo.Instance.invenData.crystal);
        m_cleanUpTokenLabel.SetTextArgument("{0}", UserInfo.Instance.invenData.cleanUpToken);
    }

    public void AssetDetailEnter()
    {
        m_detailPanel.OpenPanel();
    }


    public void AssetOption()
    {
        m_optionPanel.OpenPanel();
    }
}
