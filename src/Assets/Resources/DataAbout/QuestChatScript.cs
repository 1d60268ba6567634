/*
 * Loads dialogue lines from a semicolon-separated resource into a dictionary keyed by each line's
 * index. The first value gives the column count, rows 0 to 2 are skipped, and row 3 is parsed as a
 * defaults row. Every later row is parsed with Parse, which fills any empty cell from that
 * defaults row and turns literal \n sequences in the five language columns into line breaks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class QuestChatScript
{
	public string _index;						// 인덱스
	public string _unitIndex;					// 유닛 인덱스
	public int _grade;							// 어조 설정
	public string _soundName;					// 음성 파일 이름

	public string _korea;						// 한국어
	public string _english;						// 영어
	public string _chinese_ch;					// 중국어 간체
	public string _chinese_th;					// 중국어 번체
	public string _japanese;					// 일본어

	public QuestChatScript()
	{

	}

	/// <summary>
	/// Columns are read in a fixed order starting at index; with a null defaultValue, empty cells
	/// are stored as they are.
	/// </summary>
	public void Parse(string[] values, int index, QuestChatScript defaultValue)
	{
		int pos = 0;

		if (defaultValue != null && values[index + pos].Equals(string.Empty))
		{
			_index = defaultValue._index;
		}
		else
		{
			_index = values[index + pos];
		}
		++pos;

		if (defaultValue != null && values[index + pos].Equals(string.Empty))
		{
			_unitIndex = defaultValue._unitIndex;
		}
		else
		{
			_unitIndex = values[index + pos];
		}
		++pos;

		if (defaultValue != null && values[index + pos].Equals(string.Empty))
		{
			_grade = defaultValue._grade;
		}
		else
		{
			// An unparsable or empty grade is only logged, leaving _grade unchanged, which is 0 on
			// a new object.
			try
			{
				_grade = int.Parse(values[index + pos]);
			}
			catch (System.Exception e)
			{
				Debug.Log(e);
			}
		}
		++pos;

		if (defaultValue != null && values[index + pos].Equals(string.Empty))
		{
			_soundName = defaultValue._soundName;
		}
		else
		{
			_soundName = values[index + pos];
		}
		++pos;

		if (defaultValue != null && values[index + pos].Equals(string.Empty))
		{
			_korea = defaultValue._korea;
		}
		else
		{
			_korea = values[index + pos];
		}
		// The conversion runs after any default is substituted, so inherited text also gets real
		// line breaks.
		_korea = _korea.Replace("\\n", "\n");
		++pos;

		if (defaultValue != null && values[index + pos].Equals(string.Empty))
		{
			_english = defaultValue._english;
		}
		else
		{
			_english = values[index + pos];
		}
		_english = _english.Replace("\\n", "\n");
		++pos;

		if (defaultValue != null && values[index + pos].Equals(string.Empty))
		{
			_chinese_ch = defaultValue._chinese_ch;
		}
		else
		{
			_chinese_ch = values[index + pos];
		}
		_chinese_ch = _chinese_ch.Replace("\\n", "\n");
		++pos;

		if (defaultValue != null && values[index + pos].Equals(string.Empty))
		{
			_chinese_th = defaultValue._chinese_th;
		}
		else
		{
			_chinese_th = values[index + pos];
		}
		_chinese_th = _chinese_th.Replace("\\n", "\n");
		++pos;

		if (defaultValue != null && values[index + pos].Equals(string.Empty))
		{
			_japanese = defaultValue._japanese;
		}
		else
		{
			_japanese = values[index + pos];
		}
		_japanese = _japanese.Replace("\\n", "\n");
		++pos;
	}

	public static void LoadScript(string fileName, Dictionary<string, QuestChatScript> list)
	{
		TextAsset textAsset = Resources.Load(fileName) as TextAsset;

		if (null == textAsset)
		{
			Debug.Log("Error");
			return;
		}
		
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
		
		// Integer division drops a trailing partial row.
		int numRow = (values.Length - 1) / numColumn;

		QuestChatScript defaultValueData = null;
		QuestChatScript scriptData;
		
		for (int i = 0; i < numRow; ++i)
		{
			if (i < 3)
			{
				continue;
			}

			// The defaults row is parsed with no defaults of its own and is never added to the
			// list.
			if (i == 3)
			{
				defaultValueData = new QuestChatScript();
				defaultValueData.Parse(values, i * numColumn, null);
			}
			else
			{
				scriptData = new QuestChatScript();
				scriptData.Parse(values, i * numColumn, defaultValueData);

				// A "None" key is only logged; the row is still stored under it.
				if (scriptData._index == "None")
				{
					Debug.Log(string.Format("Text key is None = {0}", scriptData._index));
				}
				
				// A duplicate key is logged, and then the later row replaces the earlier one.
				if (list.ContainsKey(scriptData._index))
				{
					Debug.Log(string.Format("Duplicate TextKey = {0}", scriptData._index));
				}
				
				list[scriptData._index] = scriptData;
			}
		}
	}
}
