/*
 * Fills one row of the buff list from a buff effect, and on click sends that effect's explanation
 * to PopupInfo.
 */
using UnityEngine;

public class BuffInfo : MonoBehaviour
{
    public CustomLabel m_skillNameLabel;
    public CustomLabel m_keepTurnLabel;
    public CustomLabel m_overlapLabel;

    private BuffEffectBase m_buffEffect;

    public void SetBuffInfo (BuffEffectBase buffEffect) {
        m_buffEffect = buffEffect;
        m_skillNameLabel.SetText (buffEffect.GetSkillName ());                    
        m_keepTurnLabel.SetTextScriptArgument (buffEffect.GetKeepTurn ().ToString ());
        
        // A count of 1 or less leaves the overlap label empty, so only stacked effects show a
        // number.
        if (buffEffect.GetOverlapNum () > 1) {
            m_overlapLabel.SetText (buffEffect.GetOverlapNum ().ToString ());
        }
        else {
            m_overlapLabel.SetText ( string.Empty );
        }
    }

    void ClickBuffInfo()
    {
        PopupInfo.Instance.SetText (m_buffEffect.ExplainBuff());
    }
}
