/*
 * Draws one unit icon with its level, rarity background and class mark. It also tracks whether the
 * unit is unplaced, being placed or placed. SetUnitIcon fills the icon from the team's saved data
 * when the unit is owned, otherwise from the unit script's starting values, then returns to the
 * reset state. SetDisposition and SetComplete switch between the selecting and completed looks.
 * CancelDisposition hands the unit index back through the stored delegate.
 */
using UnityEngine;

public class UnitIconList : FFMonoBehaviour 
{
	public UISprite m_background;
	public UISprite m_markSprite;
	public UISprite m_icon;
	public CustomLabel m_levelLabel;
	public SelectCustomButton m_selectButton;

	int m_unitIndex;

	public GameObject m_completeObject;

	private DelegateUnitSelect m_selectDelegate;

	public Unit genUnit
	{
		get;
		set;
	}

	public int arrayIndex
	{
		get;
		set;
	}

	public string unitName
	{
		get;
		set;
	}

	public override void Awake()
	{
		base.Awake();
	}

	public void SetUnitIcon(DelegateUnitSelect selectDelegate, int unitIndex, int array)
	{
		m_unitIndex = unitIndex;
		arrayIndex = array;
		m_selectDelegate = selectDelegate;

		UnitScript unitScript = ScriptManager.Instance.GetUnitScript(unitIndex);
		UnitSaveData saveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex( unitIndex );

		if( saveData != null )
		{
			RefreshInfo(unitScript._unitName, saveData.grade, saveData.level, unitScript);
		}
		else
		{
			RefreshInfo(unitScript._unitName, unitScript._startGrade, unitScript._startLevel, unitScript);
		}

		Reset();
	}

	public void RefreshInfo(string name, int grade, int level, UnitScript unitScript)
	{
		unitName = name;

		m_icon.spriteName = Util.FindEvolutionImage(unitScript, grade);
		m_levelLabel.SetTextScriptArgument(new object[] { level });

		string spriteName = string.Format("{0}", unitScript._unitType);
		// Dog units reuse the Attacker mark sprites.
		if (unitScript._unitType == UnitType.Dog)
		{
			spriteName = "Attacker";
		}

		m_markSprite.gameObject.SetActive(true);

		// Grade 2 or less gets the normal back and Player mark, 3 to 4 the rare back and Npc mark,
		// higher the unique back and Enemy mark. For example, a grade 3 Ranger shows IconRareBack
		// with NpcRangerMark.
		if (grade <= 2)
		{
			m_background.spriteName = "IconNormalBack";
			m_markSprite.spriteName = string.Format("Player{0}Mark", spriteName);
		}
		else if (grade <= 4)
		{
			m_background.spriteName = "IconRareBack";
			m_markSprite.spriteName = string.Format("Npc{0}Mark", spriteName);
		}
		else
		{
			m_background.spriteName = "IconUniqueBack";
			m_markSprite.spriteName = string.Format("Enemy{0}Mark", spriteName);
		}
	}

	public int unitIndex
	{
		get { return m_unitIndex; }
	}

	/// <summary>
	/// Back to the unplaced look: no unit held, selection hidden, button disabled, completed marker
	/// off.
	/// </summary>
	public void Reset()
	{
		genUnit = null;
		m_selectButton.ShowSelect(false);
		m_selectButton.SetEnable(false);
		m_completeObject.SetActive(false);
	}

	public void SetDisposition()
	{
		m_selectButton.ShowSelect(true);
		m_selectButton.SetEnable(false);
		m_completeObject.SetActive(false);
	}

	/// <summary>
	/// Holds the placed unit, enables the button and shows the completed marker.
	/// </summary>
	public void SetComplete(Unit unit)
	{
		genUnit = unit;
		m_selectButton.ShowSelect(false);
		m_selectButton.SetEnable(true);
		m_completeObject.SetActive(true);
	}

	public void CancelDisposition()
	{
		// Passes this icon's unit index to the delegate given in SetUnitIcon.
		m_selectDelegate(m_unitIndex);
	}
}
