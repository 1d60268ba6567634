/*
 * Strengthens one enhance rune at a time at a cost of Soul and a rune item. OpenPanel fills a grid
 * with every rune that is neither composite nor at level ten, grouped by grade and main status.
 * Clicking a rune selects it, and RefreshRuneInfo computes its cost and success chance from grade,
 * level and past failures. RuneStrengthenOK spends the cost and decides the outcome before any
 * animation. Update then moves the slider five points per frame up to a stop value. EndEffect
 * applies a level-up, or adds a failure bonus that raises the next chance. While the animation
 * runs, m_endEffect blocks new selections.
 */
using UnityEngine;
using System.Collections.Generic;

public class StrengthenRunePanel : GuiPanel
{
	private EnhanceRuneIcon m_currIcon;
	
	private int m_arrayIndex;
	
	public GameObject m_strengthenObject;
	
	public GameObject m_strengthenExplainObject;
	
	private ClickEnhanceRuneIcon m_clickIcon = null;
	
	public EnhanceRuneIcon m_currItem;
	
	public ItemIcon m_materialRune;
	
	public ItemIcon m_materialGold;
	
	public UIGrid m_enhanceRuneGrid;
	
	public UIPanel m_dragPanel;
	
	public CustomLabel m_strengthenLabel;
	
	public CustomButton m_strengthenButton;
	
	public UISprite m_limitClickSprite;
	
	public EnhanceRuneStatusGrid m_statusGrid;
	
	/// <summary>
	/// Slider progress in percent, advanced by Update.
	/// </summary>
	private int m_currChanceValue;
	
	/// <summary>
	/// Percent chance for the selected rune; set in RefreshRuneInfo and read by RuneStrengthenOK.
	/// It can exceed 100 once failure bonuses add up.
	/// </summary>
	private float m_successChanceValue;
	
	/// <summary>
	/// Where the slider stops: exactly 100 means success, and a value from GetRandomIntValue(30,
	/// 90) means failure.
	/// </summary>
	private int m_effectChanceValue;
	
	public UISlider m_strengthenSlider;
	
	/// <summary>
	/// False only while the strengthen animation runs; it starts true so Update idles.
	/// </summary>
	bool m_endEffect = true;
	
	/// <summary>
	/// Failures in a row on the current rune. It is reset on success, when a different rune is
	/// picked and when the panel opens.
	/// </summary>
	private int m_failBonus;
	
	public void OpenPanel()
	{
		ShowPanel();
		
		if( m_clickIcon == null ){
			// The click delegate is built once and reused by every grid icon across openings.
			m_clickIcon = new ClickEnhanceRuneIcon(EnhanceStrengthenClick);
		}
		
		Util.ResetDragPanelPosition( m_dragPanel );
		
		SettingEnhanceRuneList(m_enhanceRuneGrid, m_clickIcon);
		
		m_strengthenObject.SetActive(false);
		
		m_strengthenButton.SetEnable(false);
		
		m_failBonus = 0;
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
		
		// Icons are removed so the next OpenPanel rebuilds the grid from empty.
		Util.RemoveGridChild( m_enhanceRuneGrid );
		
		if( m_currIcon != null ) {
			m_currIcon._select = false;
		}
		m_currIcon = null;
	}
	
	public void Update()
	{
		if( m_endEffect ) {
			return;
		}
		// The slider is set before the stop check, so the frame that reaches the stop shows it.
		// For a stop of 45, the values 0, 5, … 45 are shown, then EndEffect fires.
		m_strengthenSlider.value = m_currChanceValue/100.0f;
		if( m_currChanceValue >= m_effectChanceValue ) {
			m_endEffect = true;
			EndEffect();
		}
		
		m_currChanceValue += 5;
	}
	
	public void EnhanceStrengthenClick(EnhanceRuneIcon selectIcon, int arrayIndex)
	{
		if( !m_endEffect ) {
			return;
		}
		
		EnhanceRuneSaveData saveData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(arrayIndex);
		// A rune that already has a second main status is refused.
		if( saveData._mainStatus[1] != null ) {
			PopupInfo.Instance.SetTextIndex("EnhanceError1");
			return;
		}
		
		if( m_currIcon != null ) {
			m_currIcon._select = false;
		}
		
		m_currIcon = selectIcon;
		
		m_currIcon._select = true;
		
		// The failure bonus belongs to one rune: picking a different one clears it, and picking
		// the same one again keeps it.
		if( m_arrayIndex != arrayIndex ) {
			m_failBonus = 0;
		}
		
		m_arrayIndex = arrayIndex;
		
		RefreshRuneInfo();
	}
	
	public void RuneStrengthenOK()
	{
		m_endEffect = false;
		
		UserInfo.Instance.invenData.UseItem(m_materialGold._itemIndex, m_materialGold._itemNum);
		
		UserInfo.Instance.invenData.UseItem(m_materialRune._itemIndex, m_materialRune._itemNum);
		
		m_strengthenSlider.value = 0.0f;
		
		m_currChanceValue = 0;
		
		// The outcome is fixed here; the slider animation only displays it.
		if( Util.IsSuccessChance(m_successChanceValue) ) {
			m_effectChanceValue = 100;
		}
		else {
			m_effectChanceValue = Util.GetRandomIntValue(30, 90);
		}
		
		// While a quest is running, strengthening always succeeds.
		if( QuestManager.Instance.IsStartQuest() ) {
			m_effectChanceValue = 100;
		}
		
		// The sprite stays shown until EndEffect hides it.
		m_limitClickSprite.gameObject.SetActive(true);
	}
	
	public void EndEffect()
	{
		// A stop below 100 is the failure signal, because success always sets exactly 100.
		if( m_effectChanceValue < 100 ) {
			SoundManager.Instance.PlayActionSound( "EnhanceFail" );
			
			m_failBonus += 1;
		}
		else {
			SoundManager.Instance.PlayActionSound( "Evolution_0" );
			
			UserInfo.Instance.enhanceRuneData.EnhanceRuneLevelUp(m_arrayIndex);
			
			m_failBonus = 0;
		}
		
		m_limitClickSprite.gameObject.SetActive( false);

		RefreshRuneInfo();
	}
	
	public void RefreshRuneInfo()
	{
		EnhanceRuneSaveData saveData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(m_arrayIndex);
		
		// The grid icon with the matching array index is re-set so it shows the new level.
		for( int i = 0; i < m_enhanceRuneGrid.transform.childCount; ++i ) {
			EnhanceRuneIcon currIcon = m_enhanceRuneGrid.GetChild(i).GetComponent<EnhanceRuneIcon>();
			if( currIcon._arrayIndex != m_arrayIndex ) continue;
			
			currIcon.SetIcon( m_arrayIndex, m_clickIcon );
		}

		m_strengthenObject.SetActive(true);
		
		m_currItem.SetIcon(saveData, null);
		
		m_statusGrid.SetEnhanceStatus(saveData);
		
		int rune = 0;
		
		int currLv = saveData._mainStatus[0]._level;
		
		int multiple = 1;
		// Every branch of the switch below overwrites this starting value.
		int soulBaseValue = 400*(currLv+1);
		
		int failBonus = 0;
		
		switch( saveData._itemGrade ) {
		case ItemGrade.High:
			soulBaseValue = 560*(currLv+1);
			failBonus = m_failBonus * 20;
			multiple *= 2;
			// For example, a High rune at level 2 after one failure has 92 − 16 + 20 = 96 percent
			// and costs 560 × 3 = 1680 Soul.
			m_successChanceValue = 92 - currLv*8 + failBonus;
			break;
		case ItemGrade.Highest:
			soulBaseValue = 1200*(currLv+1);
			failBonus = m_failBonus * 10;
			multiple *= 3;
			m_successChanceValue = 91 - currLv*9 + failBonus;
			break;
		default:
			soulBaseValue = 200*(currLv+1);
			failBonus = m_failBonus * 30;
			// For example, a Normal rune at level 0 with no failures has 94 percent and costs 200
			// Soul.
			m_successChanceValue = 94 - currLv*6 + failBonus;
			break;
		}
		
		// The rune tier rises with level and starts higher for better grades: Normal at level 6
		// needs BlueRune, and Highest at level 8 needs GoldRune.
		switch( saveData._itemGrade ) {
		case ItemGrade.Normal:
			if( currLv < 5 ) {
				rune = Util.ChangeFromItemNameToItemIndex("BlackRune");
			}
			
			else if( currLv < 9 ) {
				rune = Util.ChangeFromItemNameToItemIndex("BlueRune");
			}
			
			else {
				rune = Util.ChangeFromItemNameToItemIndex("GreenRune");
			}
			break;
		case ItemGrade.High:
			if( currLv < 3 ) {
				rune = Util.ChangeFromItemNameToItemIndex("BlackRune");
			}
			
			else if( currLv < 6 ) {
				rune = Util.ChangeFromItemNameToItemIndex("BlueRune");
			}
			
			else if( currLv < 9 ) {
				rune = Util.ChangeFromItemNameToItemIndex("GreenRune");
			}
			
			else {
				rune = Util.ChangeFromItemNameToItemIndex("RedRune");
			}
			break;
		case ItemGrade.Highest:
			if( currLv < 2 ) {
				rune = Util.ChangeFromItemNameToItemIndex("BlueRune");
			}
			
			else if( currLv < 5 ) {
				rune = Util.ChangeFromItemNameToItemIndex("GreenRune");
			}
			
			else if( currLv < 8 ) {
				rune = Util.ChangeFromItemNameToItemIndex("RedRune");
			}
			
			else {
				rune = Util.ChangeFromItemNameToItemIndex("GoldRune");
			}
			break;
		}
		
		// Level 10 is the cap: the explanation is hidden, and further down the button is forced
		// off, overriding the material check.
		if( saveData._mainStatus[0]._level == 10 ) {
			m_strengthenExplainObject.SetActive(false);
		}
		
		else {
			m_strengthenExplainObject.SetActive(true);
		}
		
		// m_materialGold carries the Soul cost.
		m_materialGold.SetIcon(Util.ChangeFromItemNameToItemIndex("Soul"), soulBaseValue, null);
		m_materialRune.SetIcon(rune, 1, null);
		
		bool lack = false;
		
		if( !UserInfo.Instance.invenData.IsHaveItem(m_materialGold._itemIndex, m_materialGold._itemNum) ) {
			m_materialGold.LackAsset(true);
			lack = true;
		}
		else {
			m_materialGold.LackAsset(false);
		}
		
		if( !UserInfo.Instance.invenData.IsHaveItem(m_materialRune._itemIndex, m_materialRune._itemNum) ) {
			m_materialRune.LackAsset(true);
			lack = true;
		}
		
		else {
			m_materialRune.LackAsset(false);
		}
		
		if( lack ){
			m_strengthenButton.SetEnable(false);
		}
		else{
			m_strengthenButton.SetEnable(true);
		}
		
		if( saveData._mainStatus[0]._level == 10 ) {
			m_strengthenButton.SetEnable(false);
		}
		
		// The label receives the level, the total chance and the part of the chance that comes
		// from the failure bonus.
		m_strengthenLabel.SetTextScriptArgument( new object[]{currLv, m_successChanceValue, failBonus} );
	}
	
	public void SettingEnhanceRuneList(UIGrid grid, ClickEnhanceRuneIcon delegateClickIcon)
	{
		// One sorted dictionary per grade; grades 1 to 3 map to slots 0 to 2 through the −1 below.
		SortedDictionary<string, List<int>>[] runeArray = new SortedDictionary<string, List<int>>[3];
		
		for( int i = 0; i < runeArray.Length; ++i ) {
			if( runeArray[i] == null ) {
				runeArray[i] = new SortedDictionary<string, List<int>>();
			}
		}
		
		foreach(KeyValuePair<int, EnhanceRuneSaveData> kv in UserInfo.Instance.enhanceRuneData.GetEnhanceRuneList()) {
			EnhanceRuneSaveData data = kv.Value;
			
			if( data.IsComposite() ) {
				continue;
			}
			
			else if( data.IsLevelTen() ) {
				continue;
			}

			// The key is the main status name, so runes within a grade group in key order of
			// status.
			string key = Util.StatusIndexToString(data._mainStatus[0]._status);
			
			if( !runeArray[(int)data._itemGrade-1].ContainsKey(key) ) {
				List<int> list = new List<int>();
				runeArray[(int)data._itemGrade-1].Add(key, list);
			}
			
			runeArray[(int)data._itemGrade-1][key].Add(kv.Key);
		}
		
		// Sorting.
		for( int i = runeArray.Length-1; i >= 0; --i ) {
			// Slots are walked from the highest first, so top-grade runes lead the grid; within a
			// status, runes keep the order of the save list.
			foreach(KeyValuePair<string, List<int>> kv in runeArray[i]) {
				for( int j = 0; j < kv.Value.Count; ++j ) {
					GameObject clone = ResourceManager.Instance.ClonePrefab("EnhanceRuneIcon");
					
					EnhanceRuneIcon icon = clone.GetComponent<EnhanceRuneIcon>();
					icon.SetIcon( kv.Value[j], delegateClickIcon );
					clone.name = "Rune" + kv.Value[j];	// the rune's entry is found by its save index
					Util.AddGridChild( clone, grid );
				}
			}
		}
		
		for( int i = 0; i < runeArray.Length; ++i ) {
			foreach(KeyValuePair<string, List<int>> kv in runeArray[i]) {
				for( int j = 0; j < kv.Value.Count; ++j ) {
					kv.Value.Clear();
				}
			}
			runeArray[i].Clear();
			runeArray[i] = null;
		}
		runeArray = null;
		
		// The grid is asked to lay out the newly added icons.
		grid.repositionNow = true;
	}
}
