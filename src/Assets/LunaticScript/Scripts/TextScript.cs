/*
 * Reads text tables in which ';' and line breaks both separate cells, and turns each row into a
 * key plus five language strings. The first cell gives the column count; rows 0 to 2 are skipped,
 * and row 3 is a default row whose values fill empty cells of later rows. LoadScript fills a
 * dictionary from one table. GetTextScript reloads and rescans a table on every call and returns
 * only the Korean column of the matching row.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextScript
{
	public string _index;
	public string _korea;
	public string _english;
	public string _chinese_ch;
	public string _chinese_th;
	public string _japanese;

	/// <summary>
	/// Reads six cells starting at index, in fixed order: key, then five language columns. When
	/// defaultValue is given, an empty cell takes that field from it. Escaped "\n" sequences become
	/// real line breaks in the language columns only. The call needs index+5 to be inside values.
	/// </summary>
	public void Parse(string[] values, int index, TextScript defaultValue)
	{
		int count = 0;
		
		if (defaultValue != null && values[index+count].Equals(string.Empty))
		{
			_index = defaultValue._index;
		}
		else
		{
			_index = values[index+count];
		}
		count++;

		if (defaultValue != null && values[index+count].Equals(string.Empty))
		{
			_korea = defaultValue._korea;
		}
		else
		{
			_korea = values[index+count];
		}
		_korea = _korea.Replace("\\n", "\n");
		count++;

		if (defaultValue != null && values[index+count].Equals(string.Empty))
		{
			_english = defaultValue._english;
		}
		else
		{
			_english = values[index+count];
		}
		_english = _english.Replace("\\n", "\n");
		count++;

		if (defaultValue != null && values[index+count].Equals(string.Empty))
		{
			_chinese_ch = defaultValue._chinese_ch;
		}
		else
		{
			_chinese_ch = values[index+count];
		}
		_chinese_ch = _chinese_ch.Replace("\\n", "\n");
		count++;

		if (defaultValue != null && values[index+count].Equals(string.Empty))
		{
			_chinese_th = defaultValue._chinese_th;
		}
		else
		{
			_chinese_th = values[index+count];
		}
		_chinese_th = _chinese_th.Replace("\\n", "\n");
		count++;

		if (defaultValue != null && values[index+count].Equals(string.Empty))
		{
			_japanese = defaultValue._japanese;
		}
		else
		{
			_japanese = values[index+count];
		}
		_japanese = _japanese.Replace("\\n", "\n");
		count++;
		
	}

	public static void LoadScript(string fileName, Dictionary<string, TextScript> list)
	{
		TextAsset textAsset = Resources.Load(fileName) as TextAsset;
		if (null == textAsset)
		{
			Debug.Log(string.Format("NotFind File = {0}", fileName));
			return;
		}
		
		string dataFile = textAsset.text;
		// Splitting on both separators flattens the table into one cell stream, so row i begins at
		// cell i*numColumn, and the count cell itself is the first cell of row 0. A line with the
		// wrong number of cells shifts every later row.
		string[] strData = dataFile.Split(new char[]{';', '\n'});
		for(int i = 0; i < strData.Length; i++)
		{
			// Removes the \r left by CRLF line endings and turns non-breaking spaces into plain
			// spaces.
			strData[i] = strData[i].Replace("\r", string.Empty);
			strData[i] = strData[i].Replace("\u00A0", " ");
		}
		
		int numColumn = int.Parse(strData[0]);
		if (0 == numColumn)
		{
			Debug.Log("numColumn is 0");
			return;
		}

		// Integer division drops a trailing partial row. Example: 40 cells and 6 columns give 39/6
		// = 6 rows, and rows 4 and 5 become entries.
		int numTuple = (strData.Length-1)/numColumn;
		TextScript scriptData;
		TextScript defaultTextScript = new TextScript();
		for(int i = 0; i < numTuple; i++)
		{
			if (i < 3)
			{
				continue;
			}
			else if (i == 3)
			{
				defaultTextScript.Parse(strData, i*numColumn, null);
			}
			else
			{
				scriptData = new TextScript();
				scriptData.Parse(strData, i*numColumn, defaultTextScript);
				// A repeated key is logged, and the later row replaces the earlier one.
				if (list.ContainsKey(scriptData._index))
				{
					Debug.Log(string.Format("Duplicate TextKey = {0}", scriptData._index));
				}

				list[scriptData._index] = scriptData;
			}
		}
	}

	/// <summary>
	/// Searches the UI, item and stage tables in that order and returns the first non-empty result.
	/// A missing UI or item table returns the non-empty "NoTextScript", which ends the search.
	/// </summary>
	public static string GetText(string key)
	{
		string ret = GetTextScript("GameData/Lang/UIText", key);
		if (ret != null && ret != string.Empty)
		{
			return ret;
		}

		ret = GetTextScript("GameData/Lang/ItemText", key);
		if (ret != null && ret != string.Empty)
		{
			return ret;
		}
		
		ret = GetTextScript("GameData/Lang/StageText", key);
		return ret;
	}

	/// <summary>
	/// Loads and parses the whole table on each call. It returns the Korean column of the first row
	/// whose key matches, or an empty string when there is no match or the column count is 0.
	/// </summary>
	public static string GetTextScript(string fileName, string key)
	{
		TextAsset textAsset = Resources.Load(fileName) as TextAsset;
		if (null == textAsset)
		{
			return "NoTextScript";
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
			return string.Empty;
		}
		
		int numTuple = (strData.Length-1)/numColumn;
		TextScript scriptData;
		TextScript defaultTextScript = new TextScript();
		for(int i = 0; i < numTuple; i++)
		{
			if (i < 3)
			{
				continue;
			}
			else if (i == 3)
			{
				defaultTextScript.Parse(strData, i*numColumn, null);
			}
			else
			{
				scriptData = new TextScript();
				scriptData.Parse(strData, i*numColumn, defaultTextScript);
				if (scriptData._index == key)
				{
					return scriptData._korea;
				}
			}
		}

		return string.Empty;
	}

}
