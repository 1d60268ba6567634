/*
 * Stacks short battle messages in a fading popup. Each SetText variant appends one string to a
 * shared list and calls LastSetting, which rebuilds the labels and frame height from the whole
 * list and restarts the fade tween. EndAlpha hides the panel and clears the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattlePopupInfo : FFMonoBehaviour
{
    static BattlePopupInfo instance;

    public static BattlePopupInfo Instance {
        get {
            return instance;
        }
    }

    public UIPanel m_panel;
    public TweenAlpha m_alpha;

    public UISprite m_frame;

    public UIGrid m_textGrid;
    private List<string> m_textList = new List<string>();

    // max 5
    public CustomLabel[] m_customLabelList = new CustomLabel[5];

    public override void Awake ()
    {
        base.Awake ();

        instance = this;
    }

    public void SetText(string text)
    {
        m_textList.Add (text);

        LastSetting ();
    }

    public void SetTextIndex(string textIndex)
    {                
        m_textList.Add (ScriptManager.Instance.GetText (textIndex, false));

        LastSetting ();
    }

    public void SetTextIndexArgument(string textIndex, params object[] args)
    {
        string text = ScriptManager.Instance.GetText (textIndex, false);
        if (text == null || text == string.Empty) {
            return;
        }
        
        m_textList.Add (string.Format (ScriptManager.Instance.GetText (textIndex, false), args));

        LastSetting ();
    }

    void LastSetting()
    {
        for (int i = 0; i < m_customLabelList.Length; ++i) {
            m_customLabelList[i].SetActive (false);
        }

        m_frame.height = 15;

        // Walks from newest to oldest, and num starts at 1, so the newest text lands in label 1
        // and label 0 stays hidden. The loop stops at num 5, so at most four texts show. With
        // three texts, i=2,1,0 map to labels 1,2,3 and the frame grows from 15 to 90.
        for (int i = m_textList.Count-1; i >= 0; --i) {
            int num = m_textList.Count - i;
            if (num >= m_customLabelList.Length) {
                break;
            }

            m_customLabelList[num].SetActive (true);
            m_customLabelList[num].SetText (m_textList[i]);

            m_frame.height += 25;
        }
        
        m_textGrid.repositionNow = true;

        m_panel.gameObject.SetActive (true);

        m_alpha.ResetToBeginning ();
        m_alpha.PlayForward ();
    }

    public void EndAlpha()
    {
        m_panel.gameObject.SetActive (false);
        m_textList.Clear ();
    }
}
