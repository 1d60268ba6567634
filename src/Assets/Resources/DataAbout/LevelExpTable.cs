/*
 * Loads a semicolon-separated table into a dictionary keyed by level, taking level, player
 * experience and unit experience from the first three columns of each data row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelExpTable 
{
	public int _level;							// 레벨
	public int _playerExp;						// 플레이어 경험치
	public int _unitExp;						// 유닛 경험치


	public LevelExpTable()
	{

	}

	public void Parse(string[] values, int index)
	{
		int pos = 0;
		_level = int.Parse(values[index + pos]);
		++pos;
		_playerExp = int.Parse(values[index + pos]);
		++pos;
		_unitExp = int.Parse(values[index + pos]);
		++pos;
	}

	public static void LoadScript(string fileName, Dictionary<int, LevelExpTable> list)
	{
		TextAsset textAsset = Resources.Load(fileName) as TextAsset;
		
		string textData = textAsset.text;
		
		string[] values = textData.Split(new char[] { ';', '\n' });
		
		for (int i = 0; i < values.Length; ++i)
		{
			values[i] = values[i].Replace("\r", string.Empty);
			values[i] = values[i].Replace("\u00A0", " ");
		}
		
		int numColumn = int.Parse(values[0]);
		
		if (numColumn == 0)
		{
			Debug.Log("numColumn is 0");
			return;
		}
		
		// The first value is the column count and rows 0 to 2 are skipped. For example, 3 columns
		// and 20 values give 6 rows, so rows 3 to 5 start at values 9, 12 and 15.
		int numRow = (values.Length - 1) / numColumn;
		
		for (int i = 0; i < numRow; ++i)
		{
			if (i < 3)
			{
				continue;
			}
			
			LevelExpTable element = new LevelExpTable();
			element.Parse(values, i * numColumn);
			
			// The indexer makes a later row with the same level overwrite the earlier one.
			list[element._level] = element;
		}
	}
}
