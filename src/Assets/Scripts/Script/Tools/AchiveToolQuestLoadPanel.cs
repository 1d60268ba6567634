/*
 * Lists quest scripts as buttons, lets the user filter them by quest type, and passes the chosen
 * quest's index to a callback from the caller. OpenPanel stores the callback, gathers quests into
 * a dictionary sorted by name and creates one button per quest. ChangeType then shows only the
 * buttons whose quest matches the popup's type. Clicking a button hands its name back and closes
 * the panel, which drops the callback, empties the dictionary and removes the buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void DelegateSelectAchiveQuest(string questIndex);
public class AchiveToolQuestLoadPanel : GuiPanel {

    public UIPanel m_dragPanel;
    public UIGrid m_buttolList;
    public UIPopupList m_typeList;
    public SortedDictionary<string, QuestScript> m_list = new SortedDictionary<string, QuestScript>();
    private DelegateSelectAchiveQuest m_selectQuest = null;
	public void Start () 
    {
        // Fills the type popup with each QuestType from None up to, but not including, Max;
        // choosing None in the popup means no filtering.
        for( QuestType i= QuestType.None; i < QuestType.Max; ++i)
        {
            m_typeList.items.Add(string.Format("{0}",i));        
        }
	}
    public void OpenPanel(DelegateSelectAchiveQuest selectITem)
    {
        ShowPanel();

        m_selectQuest = selectITem;
        
        foreach( var questPair in ScriptManager.Instance.GetQuestScriptList() )
        {
            QuestScript script = questPair.Value;
            // The dictionary is keyed by name, so when several quests share a name only the first
            // one met is kept and the later ones are logged and skipped.
            if (m_list.ContainsKey(script._questName))
            {
                Debug.Log(string.Format("Quest Duplicate!! Name={0}", script._questName ));
            }
            else
            {
                m_list.Add(script._questName, script);
            }
        }
        foreach( var questPair in m_list )
        {
            QuestScript script = questPair.Value;
            GameObject buttonInfo = ResourceManager.Instance.ClonePrefab("CustomButton");
            // The button name carries the quest index so the click handler and ChangeType can
            // recover it, while the visible label shows the quest name.
            buttonInfo.name = script._questIndex.ToString();
            CustomButton customButton = buttonInfo.GetComponent<CustomButton>();
            customButton.m_text.SetText( script._questName );
            Util.AddGridChild(buttonInfo, m_buttolList);

            UIEventListener uiEvent = UIEventListener.Get(buttonInfo);
            uiEvent.onClick += UnitLoadButtonClick;
        }

        m_buttolList.repositionNow = true;
        
        ChangeType();
    }
    public override void ClosePanel()
    {        
        base.ClosePanel();

        m_selectQuest = null;

        m_list.Clear();
        Util.RemoveGridChild(m_buttolList);
    }
    private void UnitLoadButtonClick( GameObject clickObject)
    {
        // Must run before ClosePanel, which sets the callback to null.
        m_selectQuest(clickObject.name);

        ClosePanel();
    }
    public void ChangeType()
    {
        if (m_typeList.value == string.Empty)
            return;

        if (m_typeList.value == null)
            return;

        Util.ResetDragPanelPosition(m_dragPanel);

        // Every button is reactivated first so an earlier filter does not linger; with None all
        // stay visible, otherwise buttons whose quest type differs are hidden.
        QuestType type = (QuestType)System.Enum.Parse(typeof(QuestType), m_typeList.value);
        for (int i = 0; i < m_buttolList.transform.childCount; ++i)
        {
            m_buttolList.transform.GetChild(i).gameObject.SetActive(true);
        }
        if ( type != QuestType.None)
        {
            for (int i = 0; i < m_buttolList.transform.childCount; ++i)
            {
                GameObject button = m_buttolList.transform.GetChild(i).gameObject;
                // A button whose name does not resolve to a quest script is logged and left
                // visible.
                QuestScript script = ScriptManager.Instance.GetQuestScript(int.Parse(button.name));
                if( script == null )
                {
                    Debug.Log(string.Format("LoadButtonname is Invalid ={0}",button.name));
                    continue;
                }

                if ( script._type != type)
                    button.SetActive(false);
            }
        }
        m_buttolList.repositionNow = true;
    }
    void Exit()
    {
        ClosePanel();
    }
}
