/*
 * Panel for picking two event names, one per side, from the text assets under
 * GameData/Skill/SkillEvent/. Opening it clears both names. Either select method records which
 * side is being chosen and fills a grid with one button per asset; a click stores that button's
 * name for the side, clears the grid and hides the list. Closing the panel passes both names and
 * the controller's effect slider value to SDToolControllerPanel.AddEventDirection.
 */
using UnityEngine;

public class SDToolEventPanel : FFMonoBehaviour
{
    /// <summary>
    /// True while the list is choosing the first label's event, false for the second;
    /// EventButtonClick reads it to decide which name to set.
    /// </summary>
    private bool m_attacker;

    private string m_attackerEvent;
    private string m_defenderEvent;

    public UILabel m_attackerLabel;
    public UILabel m_defenderLabel;

    public UIPanel m_eventListPanel;
    public UIGrid m_eventListGrid;
	
    public void ShowPanel(bool show)
    {
        gameObject.SetActive(show);

        if (show)
        {
            m_attackerEvent = string.Empty;
            m_defenderEvent = string.Empty;
            RefreshLabel();
        }
        else
        {
            // Closing always submits, so a side that was never chosen is passed as an empty
            // string.
            SDToolControllerPanel.Instance.AddEventDirection(m_attackerEvent, m_defenderEvent, SDToolControllerPanel.Instance.m_effectSlider.value);
        }
    }

    public void SelectAttackerEvent()
    {
        m_attacker = true;
        m_eventListPanel.gameObject.SetActive(true);
        SetEventButton();
    }
    public void SelectDefenderEvent()
    {
        m_attacker = false;
        m_eventListPanel.gameObject.SetActive(true);
        SetEventButton();
    }

    private void SetEventButton()
    {
        var soundList = Resources.LoadAll("GameData/Skill/SkillEvent/");

        foreach (TextAsset soundClip in soundList)
        {
            var obj = ResourceManager.Instance.ClonePrefab("ToolButton");
            // The button's object name carries the asset name, and EventButtonClick reads it back
            // from clickObject.name.
            obj.name = soundClip.name;

            // Only the first child that has a UILabel gets the text.
            for (int i = 0; i < obj.transform.childCount; ++i)
            {
                var param = obj.transform.GetChild(i);

                if (param.GetComponent<UILabel>() != null)
                {
                    UILabel label = param.GetComponent<UILabel>();
                    label.text = soundClip.name;
                    break;
                }
            }

            // Local scale, position and rotation are reset after reparenting so the grid lays the
            // buttons out unscaled from its own origin.
            obj.transform.parent = m_eventListGrid.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;

            var btnListener = UIEventListener.Get(obj);
            btnListener.onClick += EventButtonClick;
        }

        m_eventListGrid.repositionNow = true;
    }

    private void EventButtonClick(GameObject clickObject)
    {
        if(m_attacker)
        {
            m_attackerEvent = clickObject.name;
        }
        else
        {
            m_defenderEvent = clickObject.name;
        }
        RefreshLabel();

        for (int i = 0; i < m_eventListGrid.transform.childCount; ++i)
        {
            // Destroy only takes effect at the end of the frame, so DetachChildren next removes
            // the buttons from the grid at once.
            Destroy(m_eventListGrid.transform.GetChild(i).gameObject);
        }
        m_eventListGrid.transform.DetachChildren();

        m_eventListPanel.gameObject.SetActive(false);
    }

    private void RefreshLabel()
    {
        m_attackerLabel.text = string.Format("AttackerEvent : {0}", m_attackerEvent);
        m_defenderLabel.text = string.Format("DefenderEvent : {0}", m_defenderEvent);
    }
}
