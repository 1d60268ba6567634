/*
 * Stores per-unit stat curves set by level-1 and top-level values from a table whose rows come in
 * pairs, and derives stats for any level by linear interpolation through a computed midpoint.
 * LoadScript parses each even row with FirstLevelParse and the following odd row with
 * LastLevelParse on the same object. LastLevelParse also builds the center data from _firstData,
 * so it must run second. Each finished object fills the next empty slot of six kept for that unit.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class UnitLevelData
{
	public string _unitIndexName;
	public UnitStatusData _firstData = new UnitStatusData();
	public UnitStatusData _centerData = new UnitStatusData();
	public UnitStatusData _lastData = new UnitStatusData();
	/// <summary>
	/// Levels 1, 35 (maxLevel/2) and 70 map to _firstData, _centerData and _lastData.
	/// </summary>
	private int maxLevel = 70;

	public void FirstLevelParse(string[] values, int index)
	{
		int idx = 0;
		
		_unitIndexName = values[index+idx];
		idx++;
		
		for (StatusIndex i = StatusIndex.MaxHealthPoint; i < StatusIndex.Max; i++)
		{
			float statValue = 0.0f;
			if (values[index+idx] != string.Empty)
			{
				statValue = float.Parse(values[index+idx], CultureInfo.InvariantCulture);
			}
			_firstData.SetStatValue(i, statValue);
			idx++;
		}	
	}

	/// <summary>
	/// The first cell is a correction factor clamped to [0.5, 1.5]. The center value is first +
	/// (last - first) * 0.5 * factor. Example: first 100, last 300 and factor 1.2 give 100 +
	/// 200*0.6 = 220; a factor of 1 gives the plain midpoint, 200.
	/// </summary>
	public void LastLevelParse(string[] values, int index)
	{
		int idx = 0;
		
		float correctValue = float.Parse(values[index+idx], CultureInfo.InvariantCulture);
		if (correctValue < 0.5f)
		{
			correctValue = 0.5f;
		}
		if (correctValue > 1.5f)
		{
			correctValue = 1.5f;
		}
		idx++;
		
		for (StatusIndex i = StatusIndex.MaxHealthPoint; i < StatusIndex.Max; i++)
		{
			float statValue = 0.0f;
			if (values[index+idx] != string.Empty)
			{
				statValue = float.Parse(values[index+idx], CultureInfo.InvariantCulture);
			}
			_lastData.SetStatValue(i, statValue);
			idx++;
		}	

		for (StatusIndex i = StatusIndex.MaxHealthPoint; i < StatusIndex.Max; i++)
		{
			float firstValue = _firstData.GetStatValue(i);
			float lastValue = _lastData.GetStatValue(i);

			_centerData.SetStatValue(i, (firstValue + (lastValue-firstValue)*0.5f*correctValue));
		}
	}

	/// <summary>
	/// A negative level returns null. Levels 35, 1 and 70 return the stored objects themselves, so
	/// a caller that changes them changes the curve. Other levels get a new object. Example: first
	/// 100, center 220, last 300. Level 10 gives 100 + 120/35*10 ≈ 134.3. Level 80 extends the
	/// center-to-last slope: 300 + 80/35*10 ≈ 322.9. Level 0 yields a copy of the first values.
	/// </summary>
	public UnitStatusData GetLevelData(int key)
	{
		if (key < 0)
		{
			return null;
		}

		if (key == maxLevel/2)
		{
			return _centerData;
		}
		else if (key == 1)
			{
			return _firstData;
		}
		else if (key == maxLevel)
		{
			return _lastData;
		}
		else if (key > maxLevel)
		{
			UnitStatusData data = new UnitStatusData();

			for (StatusIndex i = StatusIndex.MaxHealthPoint; i < StatusIndex.Max; i++)
			{
				float value = _lastData.GetStatValue(i) + ((_lastData.GetStatValue(i) - _centerData.GetStatValue(i))/((float)maxLevel/2.0f)*((float)key-(float)maxLevel));
				data.SetStatValue(i, value);
			}
			return data;
		}
		else
		{
			UnitStatusData data = new UnitStatusData();
			if (key < maxLevel/2)
			{
				for (StatusIndex i = StatusIndex.MaxHealthPoint; i < StatusIndex.Max; i++)
				{
					float value = _firstData.GetStatValue(i) + ((_centerData.GetStatValue(i) - _firstData.GetStatValue(i))/((float)maxLevel/2.0f)*key);
					data.SetStatValue(i, value);
				}
			}
			else
			{
				for (StatusIndex i = StatusIndex.MaxHealthPoint; i < StatusIndex.Max; i++)
				{
					float value = _centerData.GetStatValue(i) + ((_lastData.GetStatValue(i) - _centerData.GetStatValue(i))/((float)maxLevel/2.0f)*(key-maxLevel/2));
					data.SetStatValue(i, value);
				}
			}
			return data;
		}
	}

	public static void LoadScript(string fileName, Dictionary<int, UnitLevelData[]> list)
	{
		TextAsset textAsset = Resources.Load(fileName) as TextAsset;
		if (null == textAsset)
		{
			Debug.Log("Error");
			return;
		}
		
		string dataFile = textAsset.text;
		string[] strData = dataFile.Split(new char[]{';', '\n'});
		for(int i = 0; i < strData.Length; i++)
		{
			strData[i] = strData[i].Replace("\r", string.Empty);
			strData[i] = strData[i].Replace("\u00A0", " ");
		}
		
		int numColumn = int.Parse(strData[0]);
		if (0 == numColumn)
		{
			Debug.Log("numColumn is 0");
			return;
		}


		UnitLevelData scriptData = null;
		int unitIndex = 0;
		int numTuple = (strData.Length-1)/numColumn;
		for(int i = 0; i < numTuple; i++)
		{
			if (i < 2)
			{
				continue;
			}
			
			// The pairing depends on strict alternation starting at row 2: even rows begin a unit
			// and odd rows finish the object created just before.
			if (i%2 == 0)
			{
				scriptData = new UnitLevelData();
				scriptData.FirstLevelParse(strData, i*numColumn);
				unitIndex = Util.ChangeFromUnitNameToUnitIndex(scriptData._unitIndexName);
				if (!list.ContainsKey(unitIndex))
				{
					// Six slots per unit, filled in the order pairs appear; a seventh pair for the
					// same unit is parsed but not stored.
					UnitLevelData[] grade = new UnitLevelData[6];
					list.Add(unitIndex, grade);
				}
			}
			else
			{
				scriptData.LastLevelParse(strData, i*numColumn);
				for (int j = 0; j < list[unitIndex].Length; j++)
				{
					if (list[unitIndex][j] != null)
					{
						continue;
					}
					list[unitIndex][j] = scriptData;
					break;
				}
			}
		}
	}
}
