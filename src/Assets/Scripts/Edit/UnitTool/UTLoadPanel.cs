/*
 * Lists the units of UTScene as buttons so one can be loaded. OpenPanel copies the scene's units
 * into m_unitList keyed by display name, so the buttons come out sorted by name. Each button is
 * named with its unit's index name, and a type filter is applied after the buttons are built.
 * Clicking a button selects that unit in UTScene and closes the panel. ClosePanel empties both the
 * list and the grid, so every open rebuilds them.
 */
using UnityEngine;
using System.Collections.Generic;

public class UTLoadPanel : GuiPanel
{
	public UIPanel m_dragPanel;
	public UIGrid m_buttolList;
	public UIPopupList m_unitTypeList;

	public SortedDictionary<string, UnitScript> m_unitList = new SortedDictionary<string, UnitScript>();

	#region 상속
	public void Start()
	{
		// None is included; ChangeType treats it as showing every unit.
		for(UnitType index = UnitType.None; index < UnitType.Count; ++index)
		{
			m_unitTypeList.items.Add(string.Format("{0}", index));
		}
	}
	#endregion

	#region 버튼
	public void OpenPanel()
	{
		ShowPanel();

		SortedDictionary<string, UnitScript>.Enumerator unit = UTScene.Instance.GetUnitdataList().GetEnumerator();
		while(unit.MoveNext())
		{
			UnitScript unitScript = unit.Current.Value;

			// Keyed by display name, while UTScene keys by index name. If two units share a name,
			// only the first in index-name order gets a button and the others are logged.
			if(m_unitList.ContainsKey(unitScript._unitName))
			{
				Debug.Log(string.Format("Unit Duplicate!! Name={0}", unitScript._unitName));
				continue;
			}

			m_unitList.Add(unitScript._unitName, unitScript);
		}

		SortedDictionary<string, UnitScript>.Enumerator iter = m_unitList.GetEnumerator();
		while(iter.MoveNext())
		{
			UnitScript unitScript = iter.Current.Value;

			GameObject buttonObject = ResourceManager.Instance.ClonePrefab("CustomButton");
			// The button name carries the index name, which UnitLoadButtonClick and ChangeType use
			// to look the unit up.
			buttonObject.name = unitScript._unitIndexName;

			CustomButton button = buttonObject.GetComponent<CustomButton>();
			button.m_text.SetText(unitScript._unitName);

			Util.AddGridChild(buttonObject, m_buttolList);

			UIEventListener listener = UIEventListener.Get(buttonObject);
			listener.onClick += UnitLoadButtonClick;
		}

		m_buttolList.repositionNow = true;

		ChangeType();
	}

	public override void ClosePanel()
	{
		base.ClosePanel();

		m_unitList.Clear();
		Util.RemoveGridChild(m_buttolList);
	}

	void UnitLoadButtonClick(GameObject clickObject)
	{
		UTScene.Instance.SelectData(clickObject.name);
		ClosePanel();
	}

	public void ChangeType()
	{
		// Returns before Enum.Parse, which would throw on an empty value.
		if(m_unitTypeList.value == string.Empty)
		{
			return;
		}

		Util.ResetDragPanelPosition(m_dragPanel);

		UnitType selectType = (UnitType)System.Enum.Parse(typeof(UnitType), m_unitTypeList.value);

		//전체 보여주기
		for(int i = 0; i < m_buttolList.transform.childCount; i++)
		{
			// Every button is shown again first, so buttons hidden by an earlier filter come back.
			m_buttolList.transform.GetChild(i).gameObject.SetActive(true);
		}

		//필요 없는것만 걸러냄
		if(selectType != UnitType.None)
		{
			for(int i = 0; i < m_buttolList.transform.childCount; i++)
			{
				GameObject button = m_buttolList.transform.GetChild(i).gameObject;

				UnitScript unitScript = UTScene.Instance.GetUnitData(button.name);
				if(unitScript == null)
				{	
					Debug.Log(string.Format("LoadButtonname is Invalid ={0}", button.name));
					continue;
				}

				if(unitScript._unitType != selectType)
				{
					button.SetActive(false);
				}			
			}
		}
	
		m_buttolList.repositionNow = true;
	}

	void Exit()
	{
		ClosePanel();
	}
	#endregion
}
