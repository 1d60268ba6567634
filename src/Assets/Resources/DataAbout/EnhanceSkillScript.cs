using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

// 강화 능력치별 레벨 수치 (CsvScript/EnhanceSkillScript)
public class EnhanceSkillScript
{
	public EnhanceStatusIndex _statusIndex;
	public List<float> _valueList = new List<float>();		// 레벨 1부터의 수치

	void Parse(string[] values, int index, int numColumn)
	{
		_statusIndex = (EnhanceStatusIndex)Enum.Parse(typeof(EnhanceStatusIndex), values[index]);
		for (int i = 1; i < numColumn; ++i)
		{
			if (values[index + i] == string.Empty)
				break;

			_valueList.Add(float.Parse(values[index + i], CultureInfo.InvariantCulture));
		}
	}

	public static void LoadScript(string fileName, Dictionary<EnhanceStatusIndex, EnhanceSkillScript> list)
	{
		TextAsset textAsset = Resources.Load(fileName) as TextAsset;
		if (textAsset == null)
		{
			Debug.Log(string.Format("{0} is not found!", fileName));
			return;
		}

		string[] values = textAsset.text.Split(new char[] { ';', '\n' });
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

		int numRow = (values.Length - 1) / numColumn;
		for (int i = 3; i < numRow; ++i)
		{
			EnhanceSkillScript element = new EnhanceSkillScript();
			element.Parse(values, i * numColumn, numColumn);
			list[element._statusIndex] = element;
		}
	}
}
