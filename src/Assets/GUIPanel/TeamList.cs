/*
 * One entry in the teammate roster. SetTeammateInfo stores the unit definition, and RefreshInfo
 * draws it from saved data when the unit is owned, or as level 1 grade 1 otherwise. SetGain then
 * either shows the entry as owned in white, or greys it out and shows a lock when any combination
 * material is short. Clicking forwards the unit index to the team list panel.
 */
using UnityEngine;

public class TeamList : MonoBehaviour
{
    public SelectCustomButton m_button;
    public UnitScript unitScript
    {
        get;
        set;
    }
    public bool unitGain
    {
        get;
        set;
    }
    
    public UISprite m_lockSprite;
    public UISprite m_iconSprite;
    public UISprite m_background;
    public UISprite m_markSprite;

    public void TeamSelect()
    {
        TeammatePanel.Instance.m_teamListPanel.TeamSelect(unitScript._unitIndex);
    }
    
    public void SetTeammateInfo(UnitScript script)
    {
        unitScript = script;
        
        RefreshInfo();
    }
    
    public void RefreshInfo()
    {
        // Defaults used when the unit is not owned and GetTeamMateByUnitIndex returns null.
        int unitLevel = 1;
        string unitName = unitScript._unitName;
        int unitGrade = 1;
        
        UnitSaveData data = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitScript._unitIndex);
        
        if(data != null)
        {
            unitLevel = data.level;
            unitGrade = data.grade;
        }
        
        string unitType = string.Format("{0}", unitScript._unitType);
        // Dog uses the Attacker mark, which matches the Type sort in TeamListPanel.
        if(unitScript._unitType == UnitType.Dog)
            unitType = "Attacker";
        
        // Grade bands are 1–2 normal, 3–4 rare, and 5 and above unique; grade 3, for example, uses
        // IconRareBack with the Npc mark prefix.
        if(unitGrade <= 2)
        {
            m_background.spriteName = "IconNormalBack";
            m_markSprite.spriteName = string.Format("Player{0}Mark", unitType);
        }
        else if(unitGrade <= 4)
        {
            m_background.spriteName = "IconRareBack";
            m_markSprite.spriteName = string.Format("Npc{0}Mark", unitType);
        }
        else
        {
            m_background.spriteName = "IconUniqueBack";
            m_markSprite.spriteName = string.Format("Enemy{0}Mark", unitType);
        }

        m_button.m_text.SetText(string.Format("lv {0} {1}", unitLevel, unitName));

        m_iconSprite.spriteName = Util.FindEvolutionImage(unitScript, unitGrade);
    }
    
    public void SetGain(bool gain)
    {
        unitGain = gain;
        
        if(unitGain)
        {
            m_lockSprite.gameObject.SetActive(false);
            
            m_iconSprite.color = Color.white;
            m_background.color = Color.white;
            
            m_markSprite.color = Color.white;
            
            m_button.m_text.color = Color.white;
        }
        else
        {
            CombinationScript script = ScriptManager.Instance.GetCombinationScript(unitScript._unitIndexName);
            // Without a combination recipe the entry keeps its previous colours and lock state.
            if(script == null)
            {
                return;
            }
            
            bool enableCombination = true;
            
            // Stops at the first material not held in the required amount; the lock shows only in
            // that case.
            for(int i = 0; i < script._materialList.Count; ++i)
            {
                if(!UserInfo.Instance.invenData.IsHaveItem(script._materialList[i]._itemIndex, script._materialList[i]._num))
            	{
            		enableCombination = false;
            		break;
            	}
            }
            
            m_lockSprite.gameObject.SetActive(!enableCombination);
            
            m_iconSprite.color = Color.gray;
            m_background.color = Color.gray;
            
            m_markSprite.color = Color.gray;
            
            // Unowned entries get red name text while the icon, background and mark are grey.
            m_button.m_text.color = Color.red;
        }
    }
    
    public void ShowSelect(bool show)
    {
        m_button.ShowSelect(show);
    }
}
