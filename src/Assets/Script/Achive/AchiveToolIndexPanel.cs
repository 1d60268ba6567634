/*
 * Editor panel for one achievement script: the popup picks which entry to edit, and the grid holds
 * one AchiveToolInfoList row per list element. Every edit runs in the same order. SetData first
 * rebuilds the script's list from what the rows currently show, then the list is changed, then
 * ShowData destroys and re-creates the rows from the list. Without the SetData step, input typed
 * into the rows but not yet saved would be lost.
 */
using UnityEngine;
using System;

public class AchiveToolIndexPanel : FFMonoBehaviour 
{
	// Public
	public UIPopupList	m_achiveIndexList;
	public CustomLabel	m_nameLabel;
	public UIGrid		m_achiveGrid;

	// Base Functions
	void			Start()
	{
		m_achiveIndexList.items.Clear();
		for (AchiveIndex i = AchiveIndex.None; i < AchiveIndex.Max; ++i)
		{
			m_achiveIndexList.items.Add(string.Format("{0}", i));
		}
	}

	/// <summary>
	/// With arrayIndex -1 a blank element is appended. Any other value inserts it at that position,
	/// so a row's own index puts the new element above that row.
	/// </summary>
	public void		AddData(int arrayIndex = -1)
	{
		AchiveScript currData = AchiveToolScene.Instance.GetCurrData();
		SetData(currData);
		AchiveList achive = new AchiveList();
		achive.Reset();
		if( -1 == arrayIndex)
		{
			currData._listAchive.Add(achive);
		}
		else
		{
			currData._listAchive.Insert(arrayIndex, achive);
		}

		ShowData(currData);
		
	}
	
	public void		RemoveData(int arrayIndex)
	{
		AchiveScript currData = AchiveToolScene.Instance.GetCurrData();
		SetData(currData);

		currData._listAchive.RemoveAt(arrayIndex);

		ShowData(currData);
	}

	/// <summary>
	/// Discards the script's list and rebuilds it in grid child order, so list position matches row
	/// position.
	/// </summary>
	public void		SetData(AchiveScript currData)
	{
		//--- Script Data 지우기
		currData._listAchive.Clear();

		//--- UI에 있는 개수만큼 돌면서 데이터 세팅
		for (int i=0; i<m_achiveGrid.gameObject.transform.childCount; ++i)
		{
			GameObject	grid = m_achiveGrid.gameObject.transform.GetChild(i).gameObject;
			AchiveToolInfoList	achiveInfo = grid.GetComponent<AchiveToolInfoList>();

			AchiveList	achive = new AchiveList();
			achive.Reset();

			achiveInfo.SetData(achive);

			currData._listAchive.Add(achive);
			
		}
	}

	public void		ShowData(AchiveScript data)
	{
		Util.RemoveGridChild(m_achiveGrid);

		m_achiveIndexList.value = data._achiveIndex.ToString();
		m_nameLabel.SetTextArgument("이름 : {0}", ScriptManager.Instance.GetText(data._achiveIndex.ToString(), false));

		for (int i=0; i<data._listAchive.Count; ++i)
		{
			GameObject		obj = ResourceManager.Instance.ClonePrefab("AchiveListObject");
			AchiveToolInfoList	achiveInfo = obj.GetComponent<AchiveToolInfoList>();
			
			achiveInfo.ShowData(i, data._listAchive[i]);

			Util.AddGridChild(obj, m_achiveGrid);
		}

		m_achiveGrid.repositionNow = true;
	}

	/// <summary>
	/// Saves the rows into the old entry's data before switching the current index. Choosing index
	/// 0 (None) only clears the panel.
	/// </summary>
	public void		ChangeAchive()
	{
		AchiveIndex index = (AchiveIndex)System.Enum.Parse(typeof(AchiveIndex), m_achiveIndexList.value);
		if( index == AchiveToolScene.Instance._currAchiveIndex	)
		{
			return;
		}
		AchiveScript currData = AchiveToolScene.Instance.GetCurrData();
		SetData(currData);
		AchiveToolScene.Instance._currAchiveIndex = index;
		if( index == 0	)
		{
			Reset();
			return;
		}
		currData = AchiveToolScene.Instance.GetCurrData();
		ShowData(currData);
	}

	public void		Reset()
	{
		m_achiveIndexList.value = "None";
		m_nameLabel.SetTextArgument("이름 : {0}",string.Empty);

		Util.RemoveGridChild(m_achiveGrid);
	}
}
