/*
 * Shows one unit as a clickable icon. SetTeammateInfo stores the index and click delegate and
 * draws the icon, and RefreshInfo fills it from the unit script and the owned teammate's level and
 * grade. Reset blanks the icon and sets the index to 0.
 */
using UnityEngine;

public class UnitIcon : MonoBehaviour
{
	private DelegateClickUnitIcon m_clickUnitIcon;
	public int unitIndex{ get; set; }

	public CustomButton m_button;
	public UISprite m_iconSprite;
	public UISprite m_background;
	public UISprite m_markSprite;

	public void SetTeammateInfo(DelegateClickUnitIcon clickUnitIcon, int index)
	{
		unitIndex = index;

		m_clickUnitIcon = clickUnitIcon;
		RefreshInfo();
	}

	public void UnitClick()
	{
		if(m_clickUnitIcon != null)
		{
			m_clickUnitIcon(this);
		}
	}

	public void RefreshInfo()
	{
		UnitScript unitScript = ScriptManager.Instance.GetUnitScript(unitIndex);
		// An unknown index returns without touching the sprites, leaving whatever was shown
		// before.
		if(unitScript == null)
		{
			return;
		}
		
		int unitLevel = 1;
		string unitName = unitScript._unitName;
		int unitGrade = 1;
		
		// Units that are not on the team keep level 1 and grade 1.
		UnitSaveData info = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitScript._unitIndex);
		if(info != null)
		{
			unitLevel = info.level;
			unitGrade = info.grade;
		}

		string markType = string.Format("{0}", unitScript._unitType);
		if(unitScript._unitType == UnitType.Dog)
		{
			markType = "Attacker";
		}
		
		m_markSprite.gameObject.SetActive(true);
		m_iconSprite.gameObject.SetActive(true);
		// The grade picks both the background and the mark prefix: grades 1 and 2 use Normal and
		// Player, 3 and 4 use Rare and Npc, and 5 and above use Unique and Enemy. A grade 3 Dog,
		// for example, gets NpcAttackerMark.
		if(unitGrade <= 2)
		{
			m_background.spriteName = "IconNormalBack";
			m_markSprite.spriteName = string.Format("Player{0}Mark", markType);

		}
		else if(unitGrade <= 4)
		{
			m_background.spriteName = "IconRareBack";
			
				m_markSprite.spriteName = string.Format("Npc{0}Mark", markType);
		}
		else
		{
			m_background.spriteName = "IconUniqueBack";
			
				m_markSprite.spriteName = string.Format("Enemy{0}Mark", markType);
		}

		m_button.m_text.SetText(string.Format("lv {0} {1}", unitLevel, unitName));

		m_iconSprite.spriteName = Util.FindEvolutionImage(unitScript, unitGrade);
	}

	public void Reset()
	{
		unitIndex = 0;
		m_background.spriteName = "IconFrame";
		m_markSprite.gameObject.SetActive(false);
		m_button.m_text.SetText(string.Empty);
		m_iconSprite.gameObject.SetActive(false);
	}
}
