/*
 * Shows the selected unit's name, level, type, card and stats, plus either its stamina or its
 * experience. OpenPanel stores a delegate that decides which of the two applies and clears the
 * panel, and SetCharacter fills the panel for one unit. While a unit is selected, UpdateOneSecond
 * refreshes the stamina bar and the time-to-full label from that unit's StaminaTimer.
 */
using UnityEngine;

public class TeammateInfoPanel : GuiPanel {
	/// <summary>
	/// A value of 0 means no unit is shown; Reset sets it and UpdateOneSecond checks it.
	/// </summary>
	int m_unitIndex;

	public CustomLabel m_nameLabel;
	public CustomLabel m_levelLabel;
	public UISprite m_typeSprite;
	public CardInfo m_cardInfo;
	public UIPanel m_staminaPanel;
	public UISlider m_staminaSlider;
	public CustomLabel m_staminaValueLabel;
	public CustomLabel m_staminaCalcuLabel;

    public UIPanel m_expPanel;
    public UISlider m_expSlider;
    public CustomLabel m_expValueLabel;

	public MainStatusInfoPanel m_mainStatusInfo;

	/// <summary>
	/// Set by OpenPanel and invoked by RefreshStamina and SetCharacter, so OpenPanel must run
	/// first.
	/// </summary>
	DelegateIsPlayer m_isPlayer;

	public void OpenPanel (DelegateIsPlayer isPlayer)
	{
		ShowPanel ();

		m_isPlayer = isPlayer;

		Reset ();
	}

	public override void ClosePanel ()
	{
		base.ClosePanel ();
	}

	public override void UpdateOneSecond ()
	{
		if (m_unitIndex == 0)
						return;
        
		RefreshStamina ();
	}

	void RefreshStamina ()
	{		
		// The player's own unit has no stamina display.
		if (m_isPlayer ())
						return;
		
		UnitSaveData saveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex (m_unitIndex);

		// Without save data, the bar and both labels are cleared.
		if (saveData == null) {
			m_staminaSlider.value = 0;
			m_staminaValueLabel.SetText (string.Empty);
			m_staminaCalcuLabel.SetText (string.Empty);

			return;
		}

		m_staminaValueLabel.SetText (string.Format("{0} / {1}", saveData.currStamina, saveData.maxStamina));

		float value = (float)saveData.currStamina / (float)saveData.maxStamina;
		m_staminaSlider.value = value;

		StaminaTimer staminaTimer = TimerManager.Instance.GetStaminaTimer (m_unitIndex);
		if (staminaTimer != null) {
		    // Shows the seconds until stamina is full. A unit without a timer leaves the label
		    // unchanged.
		    m_staminaCalcuLabel.SetTextScriptArgument (TimerManager.Instance.GetStaminaTimer (m_unitIndex).GetMaxTime().totalSeconds);
		}
    }

    public void Reset ()
	{
		m_unitIndex = 0;

		m_cardInfo.Reset ();
		m_nameLabel.gameObject.SetActive (false);
		m_levelLabel.gameObject.SetActive (false);
		m_typeSprite.gameObject.SetActive (false);


		m_expSlider.value = 0f;
		m_staminaSlider.value = 0;

		m_staminaPanel.gameObject.SetActive (false);
		m_expPanel.gameObject.SetActive (false);
		m_mainStatusInfo.gameObject.SetActive (false);
	}

	public void SetCharacter (int unitIndex)
	{
		m_unitIndex = unitIndex;

		// All four values fall back to 1, and one branch below overwrites each of them.
		int level = 1;
		int max = 1;
		int grade = 1;
		int maxGrade = 1;

		UnitScript unitScript = ScriptManager.Instance.GetUnitScript (unitIndex);

		UnitSaveData unitData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex (unitIndex);

		if (unitData != null) {
			level = unitData.level;
			grade = unitData.grade;
			maxGrade = unitData.maxGrade;
			max = Util.GetMaxLevel(unitData);
		}
		else {
			grade = unitScript._startGrade;
			maxGrade = unitScript._maxGrade;
			level = unitScript._startLevel;
			// Without save data, the max level comes from the start grade: grade 3 gives 3 * 10 +
			// 10 = 40.
			max = unitScript._startGrade * 10 + 10;
		}

		m_cardInfo.ShowPanel (true);

		m_nameLabel.gameObject.SetActive (true);
		m_levelLabel.gameObject.SetActive (true);
		m_typeSprite.gameObject.SetActive (true);
		m_staminaSlider.gameObject.SetActive (true);
		m_staminaValueLabel.gameObject.SetActive (true);
		m_staminaCalcuLabel.gameObject.SetActive (true);

		m_nameLabel.SetTextScriptArgument (unitScript._unitName);
		m_levelLabel.SetText (string.Format ("{0} (Max : {1})", level, max));
		m_typeSprite.spriteName = Util.GetTypeSpriteName (unitScript._unitType);
		m_cardInfo.SetCardInfo (unitIndex, maxGrade, grade);

		m_mainStatusInfo.gameObject.SetActive (true);
		m_mainStatusInfo.SetBattleStat (unitIndex);

		if (m_isPlayer ()) {
            m_staminaPanel.gameObject.SetActive(false);
            m_expPanel.gameObject.SetActive(true);

            // The exp table is looked up by the player unit's level, and unitData.exp is read
            // directly, so this branch expects the unit to have save data.
            LevelExpTable levelExpTable = ScriptManager.Instance.GetLevelExpTable(UserInfo.Instance.teamData.GetPlayerUnitSaveData().level);
            float expValue = (float)unitData.exp / (float)levelExpTable._playerExp;
            m_expSlider.value = expValue;
            
            m_expValueLabel.SetTextArgument("{0} / {1}", unitData.exp, levelExpTable._playerExp);

        } else {
			m_staminaPanel.gameObject.SetActive(true);
            m_expPanel.gameObject.SetActive(false);
            // Fills the stamina widgets at once rather than waiting for the next UpdateOneSecond.
            RefreshStamina ();

        }
	}
}
