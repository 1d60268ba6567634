/*
 * Fills one stat row with an icon named "Stat_" plus the stat name, a localized name, a value, and
 * a localized explanation keyed "<name>Explain". The stat decides the value format. HP, MP,
 * attacks and move go through Util.Lower. The two defences also pass Util.CalcDefense(value,
 * level) into the explanation. Turn speed goes through Util.Upper, and any other stat prints as a
 * percentage with two decimals.
 */
using System;
using UnityEngine;

public class DetailStatList : MonoBehaviour
{
    public UISprite m_statSprite;
    public CustomLabel m_statLabel;
    public CustomLabel m_statKoreanLabel;
    public CustomLabel m_statExplainLabel;

    public void SetStat(StatusIndex statIndex, float statValue, int level)
    {
        String statString = statIndex.ToString();

        m_statSprite.spriteName = String.Format("Stat_{0}", statString);
        m_statKoreanLabel.SetText(ScriptManager.Instance.GetText(statString));

        if (statIndex == StatusIndex.MaxHealthPoint ||
            statIndex == StatusIndex.MaxManaPoint ||
            statIndex == StatusIndex.PhysicalAttack ||
            statIndex == StatusIndex.MagicalAttack ||
            statIndex == StatusIndex.Move)
        {
            m_statLabel.SetTextArgument("{0}", Util.Lower(statValue));
            m_statExplainLabel.SetText(ScriptManager.Instance.GetText(String.Format("{0}Explain", statString)));
        }
        else if (statIndex == StatusIndex.PhysicalDefence ||
                 statIndex == StatusIndex.MagicalDefence)
        {
            m_statLabel.SetTextArgument("{0}", Util.Lower(statValue));

            // The level is used only here: the computed defense becomes the format argument of the
            // explanation text.
            float defenseValue = Util.CalcDefense(statValue, level);
            m_statExplainLabel.SetTextArgument(ScriptManager.Instance.GetText(String.Format("{0}Explain", statString)),
                                               defenseValue);
        }
        else if (statIndex == StatusIndex.TurnSpeed)
        {
            m_statLabel.SetTextArgument("{0}", Util.Upper(statValue));
            m_statExplainLabel.SetText(ScriptManager.Instance.GetText(String.Format("{0}Explain", statString)));
        }
        else
        {
            // For example, 12.5 prints as "12.50%".
            m_statLabel.SetTextArgument("{0:F2}%", statValue);
            m_statExplainLabel.SetText(ScriptManager.Instance.GetText(String.Format("{0}Explain", statString)));
        }
    }
}
