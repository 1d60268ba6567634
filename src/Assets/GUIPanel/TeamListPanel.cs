/*
 * Roster panel that lists owned units and met units that can be combined, with a menu of unit
 * actions. m_teamList maps each unit index to its TeamList entry and is filled by CheckTeammate.
 * TeammateSort re-parents the entries into the grid: owned units in the saved lineup order, then
 * unowned units by name. TeamSelect highlights one entry and shows the menu buttons that fit its
 * state. AddNaby and RemoveNaby swap the roster for a single quest entry and back, and m_isQuest
 * blocks sorting in between.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamListPanel : GuiPanel
{
    public UIPanel m_dragPanel;
    
    /// <summary>
    /// Highlighted entry; ClosePanel clears it, so OpenPanel reselects it only when no close came
    /// in between.
    /// </summary>
    private TeamList m_selectTeamMateButton;
    
    public UIGrid m_teamListGrid;
    
    public CustomButton       m_strengthenButton;
    public CustomButton		  m_skillButton;
    public CustomButton		  m_enhanceButton;
    public CustomButton		  m_combinationButton;
    public CustomButton       m_evolutionButton;
    public CustomButton       m_rebirthButton;
    public UIGrid			  m_menuButtonList;
    
    /// <summary>
    /// Keyed by unit index; entries survive across sorts and are removed only by RemoveNaby.
    /// </summary>
    private Dictionary<int, TeamList> m_teamList = new Dictionary<int, TeamList>();
    
    private TeamLineupIndex m_lineupIndex;
    /// <summary>
    /// True while the AddNaby entry replaces the roster; TeammateSort does nothing then.
    /// </summary>
    private bool m_isQuest = false;
    
    public void Start()
	{
	    // The lineup is loaded before the first sort, which also creates the entries.
	    m_lineupIndex = UserInfo.Instance.teamData.LoadTeamListLineup();
		TeammateSort();
	}
    
    public void OpenPanel()
    {
        ShowPanel();
        
        Util.ResetDragPanelPosition(m_dragPanel);
        
        Refresh();
        
        if(m_selectTeamMateButton != null)
        {
            TeamSelect(m_selectTeamMateButton.unitScript._unitIndex);
        }
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
        
        if(m_selectTeamMateButton != null)
        {
            m_selectTeamMateButton.ShowSelect(false);
            
            m_selectTeamMateButton = null;
        }
    }
    
    public void LockPanel()
    {
        m_strengthenButton.SetActive(false);
		m_skillButton.SetActive(false);
		m_enhanceButton.SetActive(false);
		m_combinationButton.SetActive (false);
		m_evolutionButton.SetActive(false);
        m_rebirthButton.SetActive(false);
    }
    
    public void Refresh()
    {
		// Every refresh hides the menu; TeamSelect calls this and then shows the buttons again for
		// its selection.
		m_strengthenButton.SetActive(false);
		m_skillButton.SetActive(false);
		m_enhanceButton.SetActive(false);
		m_combinationButton.SetActive (false);
		m_evolutionButton.SetActive(false);
        m_rebirthButton.SetActive(false);
        
        Dictionary<int, TeamList>.Enumerator itr = m_teamList.GetEnumerator();
        
        while(itr.MoveNext())
        {
            itr.Current.Value.RefreshInfo();
        }
    }
    
    public void TeamSelect(int unitIndex)
    {
        TeamList select = GetTeamButton(unitIndex);
        
        // An unknown unit leaves the current selection unchanged.
        if(select == null)
        {
            return;
        }
        
        if(m_selectTeamMateButton != null)
        {
            m_selectTeamMateButton.ShowSelect(false);
        }
        
        m_selectTeamMateButton = select;
        m_selectTeamMateButton.ShowSelect(true);
        
        // Refresh runs after the highlight moves and hides the menu, so the button states below
        // are set last.
        Refresh();
        
        UnitSaveData data = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);
        
        UnitScript script = ScriptManager.Instance.GetUnitScript(unitIndex);
        
        int unitLevel = 1;
        int unitGrade = 1;
        
        if(data != null)
        {
            unitLevel = data.level;
            unitGrade = data.grade;
        }
		
		// All six buttons are activated, then reduced below according to the unit's state.
		m_strengthenButton.SetActive(true);
	    m_skillButton.SetActive(true);
		m_enhanceButton.SetActive(true);
		m_combinationButton.SetActive (true);
		m_evolutionButton.SetActive(true);
		m_rebirthButton.SetActive(true);

        if (data != null)
        {
            // Rebirth needs the grade at its current max, the level at its max, and the grade
            // still below the potential grade; grade 3 of max 3 at max level with potential 5
            // qualifies.
            if (unitGrade >= data.maxGrade && unitLevel >= Util.GetMaxLevel(data) && unitGrade < script._potentialGrade)
            {
                m_rebirthButton.SetActive(true);
            }
            else
            {
                m_rebirthButton.SetActive(false);
            }

            if (unitGrade < data.maxGrade)
            {
				m_evolutionButton.SetActive(true);
            }
            else
            {
				m_evolutionButton.SetActive(false);
            }
            
            m_combinationButton.SetActive(false);

            // Strengthen stays visible at max level but is disabled.
            if (Util.GetMaxLevel(data) <= unitLevel)
            {
                m_strengthenButton.SetEnable(false);
            }
            else
            {
                m_strengthenButton.SetEnable(true);
            }
            
			m_enhanceButton.SetEnable (true);
			m_skillButton.SetEnable (true);
        }
        else
        {
            // 미영입 상태
			m_combinationButton.SetActive (true);

			// An unowned unit can only be combined, so every other action is hidden.
			m_strengthenButton.SetActive(false);
			m_enhanceButton.SetActive (false);
			m_skillButton.SetActive (false);
			m_evolutionButton.SetActive(false);
			m_rebirthButton.SetActive(false);
        }
		
		// Asks the grid to lay out the changed set of menu buttons.
		m_menuButtonList.repositionNow = true;
        TeammatePanel.Instance.TeamSelect(unitIndex);
    }
    
    public TeamList GetTeamButton(int unitIndex)
    {
        // Returns null instead of throwing when a unit has no entry.
        if(!m_teamList.ContainsKey(unitIndex))
        {
            return null;
        }
        
        return m_teamList[unitIndex];
    }

	public void AddNaby()
	{
		m_isQuest = true;
		// Roster entries are hidden, not destroyed, so RemoveNaby can show them again.
		Dictionary<int, TeamList>.Enumerator go = m_teamList.GetEnumerator();
		while(go.MoveNext())
		{
			go.Current.Value.gameObject.SetActive(false);
		}
		
		UnitScript script = ScriptManager.Instance.GetUnitScript(Util.ChangeFromUnitNameToUnitIndex("Naby"));
		GameObject teamListObj = ResourceManager.Instance.ClonePrefab("TeamList");
        TeamList teamList = teamListObj.GetComponent<TeamList>();
		teamList.SetTeammateInfo(script);
		teamList.SetGain(true);
		// Dictionary.Add throws if this unit index already has an entry, for example when AddNaby
		// runs twice without RemoveNaby.
		m_teamList.Add (script._unitIndex, teamList);
		
		Util.AddGridChild(teamListObj, m_teamListGrid);
	}

	public void RemoveNaby()
	{
		m_isQuest = false;
		Dictionary<int, TeamList>.Enumerator go = m_teamList.GetEnumerator();
		while(go.MoveNext())
		{
			UnitScript script = go.Current.Value.unitScript;
			// Matches by index name; only the first match is destroyed and removed.
			if(script._unitIndexName != "Naby")
			{
				continue;
			}
			Destroy(m_teamList[script._unitIndex].gameObject);
			m_teamList.Remove(script._unitIndex);
			// Breaking right after Remove keeps the enumerator from being advanced over a changed
			// dictionary, which would throw.
			break;
		}
		
		// A fresh enumerator is taken after the removal, and every remaining entry is shown again.
		go = m_teamList.GetEnumerator();
		while(go.MoveNext())
		{
			go.Current.Value.gameObject.SetActive(true);
		}
	}
    
    private void CheckTeammate()
    {
        // Owned units: existing entries are marked owned when save data exists, and missing ones
        // are created as owned.
        List<int> unitIndexList = UserInfo.Instance.teamData.LoadUnitList();
        for(int i = 0; i < unitIndexList.Count; ++i)
		{
			if(m_teamList.ContainsKey (unitIndexList[i]))
			{
			    UnitSaveData unitData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndexList[i]);
			    
			    if(unitData != null)
			    {
			        m_teamList[unitIndexList[i]].SetGain(true);
			    }
			    
				continue;
			}
			
			UnitScript script = ScriptManager.Instance.GetUnitScript(unitIndexList[i]);
			GameObject teamListObj = ResourceManager.Instance.ClonePrefab("TeamList");
		    TeamList teamList = teamListObj.GetComponent<TeamList>();
			teamList.SetTeammateInfo(script);
			// New entries have no grid parent yet; TeammateSort adds them to the grid.
			teamList.SetGain(true);
			m_teamList.Add (script._unitIndex, teamList);
		}
		
		unitIndexList = UserInfo.Instance.teamData.LoadMeetUnitList();
		
		for(int i = 0; i < unitIndexList.Count; ++i)
		{
			if(m_teamList.ContainsKey (unitIndexList[i]))
			{
				continue;
			}
			
			UnitScript script = ScriptManager.Instance.GetUnitScript(unitIndexList[i]);
			// A met unit gets an entry only if it can be combined; units already listed keep their
			// entry.
			if (script._combination == false)
				continue;
			
			GameObject teamListObj = ResourceManager.Instance.ClonePrefab("TeamList");
		    TeamList teamList = teamListObj.GetComponent<TeamList>();
			teamList.SetTeammateInfo(script);
			teamList.SetGain(false);
			m_teamList.Add (script._unitIndex, teamList);
		}
    }
	
	public void TeammateSort()
	{
	    if(m_isQuest == true)
	    {
	        return;
	    }
	    
	    CheckTeammate();
		
		// Every entry is detached and re-added below, so the grid order is rebuilt from scratch on
		// each sort.
		m_teamListGrid.transform.DetachChildren();
		
		// Both groups are keyed by unit name, so Add throws if two listed units share a name.
		SortedDictionary<string, UnitScript> gainDictionary = new SortedDictionary<string, UnitScript>();
		SortedDictionary<string, UnitScript> combinationDictionary = new SortedDictionary<string, UnitScript>();
		
		// dictionary 정렬
		Dictionary<int, TeamList>.Enumerator itr = m_teamList.GetEnumerator();
		while(itr.MoveNext())
		{
		    UnitScript script = itr.Current.Value.unitScript;
		    
			if(itr.Current.Value.unitGain == true)
			{
				gainDictionary.Add(script._unitName, script);
			}
			else
			{
				combinationDictionary.Add(script._unitName, script);
			}
		}
		
		// Only owned units follow the lineup; with any other lineup value, no owned entry is
		// re-added to the grid.
		switch (m_lineupIndex)
		{
		    case TeamLineupIndex.Name:
		    {
		        ProcessLineupName(gainDictionary);
		    }
		    break;

			case TeamLineupIndex.Level:
			{
				ProcessLineupLevel(gainDictionary);
			}
			break;

			case TeamLineupIndex.Type:
			{
				ProcessLineupType(gainDictionary);
			}
			break;
		}
		
		// Unowned entries always follow in name order, and SetGain(false) refreshes their lock
		// state.
		SortedDictionary<string, UnitScript>.Enumerator itr2 = combinationDictionary.GetEnumerator();
		while(itr2.MoveNext())
		{
		    UnitScript script = itr2.Current.Value;
		    
			TeamList list = m_teamList[script._unitIndex];
			list.SetGain(false);
			Util.AddGridChild(list.gameObject, m_teamListGrid);
		}

		m_teamListGrid.repositionNow = true;
		
		gainDictionary = null;
		combinationDictionary = null;
	}

	public void LineupName()
	{
		// Choosing the current lineup again does nothing; otherwise the lineup is saved and the
		// list is resorted.
		if (m_lineupIndex == TeamLineupIndex.Name)
			return;
			
	    m_lineupIndex = TeamLineupIndex.Name;
	    UserInfo.Instance.teamData.SaveTeamListLineup(m_lineupIndex);
	    TeammateSort ();
	}
	
	private void ProcessLineupName(SortedDictionary<string, UnitScript > gainDictionary)
	{
		SortedDictionary<string, UnitScript>.Enumerator gainItr = gainDictionary.GetEnumerator();
		while(gainItr.MoveNext())
		{
		    UnitScript script = gainItr.Current.Value;
		    
			TeamList list = m_teamList[script._unitIndex];
			Util.AddGridChild(list.gameObject, m_teamListGrid);
		}
	}

	public void LineupLevel()
	{
		if (m_lineupIndex == TeamLineupIndex.Level)
			return;
			
	    m_lineupIndex = TeamLineupIndex.Level;
	    UserInfo.Instance.teamData.SaveTeamListLineup(m_lineupIndex);
	    TeammateSort ();
	}
	
	private void ProcessLineupLevel(SortedDictionary<string, UnitScript> gainDictionary)
	{
		List<TeamList> list = new List<TeamList>();
		
		SortedDictionary<string, UnitScript>.Enumerator gainItr = gainDictionary.GetEnumerator();
		while(gainItr.MoveNext())
		{
			UnitScript script = gainItr.Current.Value;
			UnitSaveData data = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(script._unitIndex);
			// Every owned entry needs save data here, because data is read without a null check.
			TeamList teamList = m_teamList[data.unitIndex];
			
			if(list.Count == 0)
			{
		    	list.Add(teamList);
				continue;
			}
			
			bool bInsert = false;
		    // Insertion sort by level, highest first: the new entry goes before the first one with
		    // a lower level, so equal levels keep name order; levels 5, 3 plus a new 4 give 5, 4,
		    // 3.
		    for(int j = 0; j < list.Count; ++j)
		    {
		        UnitSaveData saveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(list[j].unitScript._unitIndex);
				if (saveData.level >= data.level)
		            continue;
		            
		        list.Insert(j, teamList);

		        bInsert = true;
		        break;
		    }
		    
		    if(bInsert == false)
		    {
		        list.Add(teamList);
		    }
		}
		
		for(int j = 0; j < list.Count; ++j)
		{
		    Util.AddGridChild(list[j].gameObject, m_teamListGrid);
		}
		
		list = null;
	}

	public void LineupType()
	{
		if (m_lineupIndex == TeamLineupIndex.Type)
			return;
			
	    m_lineupIndex = TeamLineupIndex.Type;
	    UserInfo.Instance.teamData.SaveTeamListLineup(m_lineupIndex);
	    TeammateSort ();
	}
	
	private void ProcessLineupType(SortedDictionary<string, UnitScript> gainDictionary)
	{
		List<TeamList> list = new List<TeamList>();
		
		SortedDictionary<string, UnitScript>.Enumerator gainItr = gainDictionary.GetEnumerator();
		while(gainItr.MoveNext())
		{
		    UnitScript script = gainItr.Current.Value;
		    
			TeamList teamList = m_teamList[script._unitIndex];
			UnitType type = script._unitType;
			// Dog sorts as Attacker, the same as the mark in TeamList.
			if(type == UnitType.Dog)
				type = UnitType.Attacker;
			
			if(list.Count == 0)
			{
		    	list.Add(teamList);
				continue;
			}
			
			bool bInsert = false;
		    for(int j = 0; j < list.Count; ++j)
		    {
				UnitType tryType = list[j].unitScript._unitType;
				if(tryType == UnitType.Dog)
					tryType = UnitType.Attacker;
					
				// Ascending by the type's numeric value: the new entry goes before the first one
				// with a higher value, so equal types keep name order.
				if((int)tryType <= (int)type)
		            continue;
		            
		        list.Insert(j, teamList);

		        bInsert = true;
		        break;
		    }
		    
		    if(bInsert == false)
		    {
		        list.Add(teamList);
		    }
		}
		
		for(int j = 0; j < list.Count; ++j)
		{
		    Util.AddGridChild(list[j].gameObject, m_teamListGrid);
		}
		
		list = null;
	}
}
