/*
 * Builds item definitions from an XML resource and indexes them four ways. LoadScript reads each
 * child of the ROOT element through LoadXmlData, which fills the numeric, flag and enum fields
 * from attributes. LoadScript then sets the display name and explanation. Soul stones use the
 * owner named in the index name plus a grade template, skill books use the linked skill, and other
 * items use text keyed by the index name. Each finished item goes into the caller's dictionaries
 * by index, drop type, item type and index name. Text, unit and skill lookups all go through
 * ScriptManager, so that data must be available when LoadScript runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 아이템 스크립트
/// </summary>
public class ItemScript
{
	/// <summary>
	/// Key of the by-index dictionary; a repeated value makes the Dictionary.Add in LoadScript
	/// throw.
	/// </summary>
	public int _itemIndex;									// 아이템 인덱스
	
	/// <summary>
	/// Also the key of the by-index-name dictionary and of the text lookups; for soul stones it
	/// must read Owner_Grade, as LoadScript splits it at the underscore.
	/// </summary>
	public string _itemIndexName;								// 아이템 인덱스 이름
	/// <summary>
	/// Not read from XML; LoadScript fills this and the explanation after parsing.
	/// </summary>
	public string _itemName;								// 아이템 이름
	public bool _enableSell;								// 상점에 판매 가능
	public ItemDropType _dropType;							// 드랍 타입
	public int _price;										// 판매가격
	public ItemType _itemType;								// 아이템 타입
	public bool _dontRemove;								// 개수를 제대로 파악못하는 아이템은 제거 불가
	public int _skillIndex;									// 스킬북인 경우 배우는 스킬 인덱스
	public string _icon;									// 아이콘
	public int _nextGradeItem;								// 다음 등급으로 승급의 재료
	public bool _enableUse;									// 가방에서 사용 가능
	public ItemActionType _actionType;						// 사용시 발생하는 액션 타입
	public string _explain;									// 설명

	#region 아이템 정보

	/// <summary>
	/// LoadXmlData starts from these values, so any attribute missing from the XML keeps them (drop
	/// type Grade1, types None, empty strings, false flags).
	/// </summary>
	public void Reset()
	{
		_itemIndex = 0;
		_itemIndexName = string.Empty;
		_itemName = string.Empty;

		_enableSell = false;
		_dropType = ItemDropType.Grade1;
		_price = 0;
		_itemType = ItemType.None;
		_dontRemove = false;
		_skillIndex = 0;
		_icon = string.Empty;
		_nextGradeItem = 0;
		_enableUse = false;
		_actionType = ItemActionType.None;
		_explain = string.Empty;
	}

	/// <summary>
	/// Field-by-field copy; every field is a value type, an enum or an immutable string, so the two
	/// objects share nothing that can change.
	/// </summary>
	public void CopyData(ItemScript data)
	{
		_itemIndex = data._itemIndex;
		_itemIndexName = data._itemIndexName;
		_itemName = data._itemName;

		_enableSell = data._enableSell;
		_dontRemove = data._dontRemove;
		_dropType = data._dropType;
		_price = data._price;
		_itemType = data._itemType;
		_skillIndex = data._skillIndex;
		_icon = data._icon;
		_nextGradeItem = data._nextGradeItem;
		_enableUse = data._enableUse;
		_actionType = data._actionType;
		_explain = data._explain;
	}

	#endregion
	
	/// <summary>
	/// 아이템 스크립트 로딩
	/// </summary>
	public static void LoadScript(string fileName, Dictionary<ItemDropType, List<ItemScript>> listByGrade, 
		Dictionary<ItemType, List<ItemScript>> listByType, Dictionary<int, ItemScript> list, SortedDictionary<string, ItemScript> listByIndexName)
	{
		// Grade templates are fetched once before the loop. Chinese and English use them as format
		// strings with {0} for the owner name; other languages append them after the name.
		string soulStonName = ScriptManager.Instance.GetText("SoulStone");
		string soulStonExplain = ScriptManager.Instance.GetText("SoulStoneExplain");
		string highSoulStoneName = ScriptManager.Instance.GetText("HighSoulStone");
		string highSoulStoneExplain = ScriptManager.Instance.GetText("HighSoulStoneExplain");
		string uniqueSoulStoneName = ScriptManager.Instance.GetText("UniqueSoulStone");
		string uniqueSoulStoneExplain = ScriptManager.Instance.GetText("UniqueSoulStoneExplain");
		string legendSoulStoneName = ScriptManager.Instance.GetText("LegendSoulStone");
		string legendSoulStoneExplain = ScriptManager.Instance.GetText("LegendSoulStoneExplain");


		// Expects a text asset holding XML with a ROOT element whose children are one item each.
		TextAsset textAsset = Resources.Load(fileName) as TextAsset;
		System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
		xmlDoc.LoadXml(textAsset.text);
		System.Xml.XmlNode rootNode = xmlDoc.SelectSingleNode("ROOT");

		for (int i = 0; i < rootNode.ChildNodes.Count;++i )
		{
			System.Xml.XmlNode node = rootNode.ChildNodes[i];

			ItemScript data = LoadXmlData(node);

			if (data._itemType == ItemType.SoulStone)
			{
				// Split at the first underscore: the part before it is the owner, and the single
				// character after it is the grade. For example, "Player_3" gives owner "Player"
				// and grade 3. Without an underscore, the name and explanation stay empty from
				// Reset.
				int pos = data._itemIndexName.IndexOf("_");
				if(pos != -1)
				{
					string userName = data._itemIndexName.Substring(0, pos);
					// Only one character is parsed, so "Player_12" reads as grade 1; a non-digit
					// makes int.Parse throw.
					int stoneGrade = int.Parse(data._itemIndexName.Substring(pos + 1, 1));

					if (userName.Equals("Player"))
					{
						// The player owner is written as the token %p rather than a unit name.
						userName = "%p";
					}
					else
					{
						// Any other owner is replaced by the _unitName of the unit script with
						// that index name.
						UnitScript script = ScriptManager.Instance.GetUnitScriptByUnitIndexName(userName);
						userName = script._unitName;
					}

					if (ScriptManager.Instance.languageIndex == LanguageIndex.Chinese_ch 
						|| ScriptManager.Instance.languageIndex == LanguageIndex.Chinese_th 
						|| ScriptManager.Instance.languageIndex == LanguageIndex.English)
					{
						// Grades 3 to 6 map to the four stone tiers; any other grade leaves the
						// name and explanation empty.
						if (stoneGrade == 3)
						{
							data._itemName = string.Format(soulStonName, userName);
							data._explain = string.Format(soulStonExplain, userName);
						}
						else if (stoneGrade == 4)
						{
							data._itemName = string.Format(highSoulStoneName, userName);
							data._explain = string.Format(highSoulStoneExplain, userName);
						}
						else if (stoneGrade == 5)
						{
							data._itemName = string.Format(uniqueSoulStoneName, userName);
							data._explain = string.Format(uniqueSoulStoneExplain, userName);
						}
						else if (stoneGrade == 6)
						{
							data._itemName = string.Format(legendSoulStoneName, userName);
							data._explain = string.Format(legendSoulStoneExplain, userName);
						}
					}
					else
					{
						// Other languages put the owner name first and the template text right
						// after it, with no separator.
						if (stoneGrade == 3)
						{
							data._itemName = string.Format("{0}{1}", userName, soulStonName);
							data._explain = string.Format("{0}{1}", userName, soulStonExplain);
						}
						else if (stoneGrade == 4)
						{
							data._itemName = string.Format("{0}{1}", userName, highSoulStoneName);
							data._explain = string.Format("{0}{1}", userName, highSoulStoneExplain);
						}
						else if (stoneGrade == 5)
						{
							data._itemName = string.Format("{0}{1}", userName, uniqueSoulStoneName);
							data._explain = string.Format("{0}{1}", userName, uniqueSoulStoneExplain);
						}
						else if (stoneGrade == 6)
						{
							data._itemName = string.Format("{0}{1}", userName, legendSoulStoneName);
							data._explain = string.Format("{0}{1}", userName, legendSoulStoneExplain);
						}
					}
				}
			}
			else if (data._itemType == ItemType.SkillBook)
			{
				// The name comes from the "SkillBookExplain" template filled with the skill name.
				// The explanation comes from "SkillBookLearn", filled with the text for the skill
				// type and then the skill name.
				SkillScript skillSctipt = ScriptManager.Instance.GetSkillScript(data._skillIndex);
				data._itemName = string.Format(ScriptManager.Instance.GetText("SkillBookExplain"), skillSctipt._skillName);

				// Formatting the enum gives its member name, which is used as a text key.
				string skillType = ScriptManager.Instance.GetText(string.Format("{0}", skillSctipt._skillType));
				data._explain = string.Format(ScriptManager.Instance.GetText("SkillBookLearn"), skillType, skillSctipt._skillName);
			}
			else
			{
				data._itemName = ScriptManager.Instance.GetText(data._itemIndexName);
				// The explanation key is the index name plus "Explain"; for example, "Potion"
				// looks up "PotionExplain".
				data._explain = ScriptManager.Instance.GetText(string.Format("{0}Explain", data._itemIndexName));
			}
			
			// A duplicate index throws here and stops the load; items from earlier rows stay in
			// the dictionaries.
			list.Add(data._itemIndex, data);

			// A group list is created the first time each drop type or item type appears.
			if (listByGrade.ContainsKey(data._dropType) == false)
			{
				List<ItemScript> script = new List<ItemScript>();
				listByGrade[data._dropType] = script;
			}

			if (listByType.ContainsKey(data._itemType) == false)
			{ 
				List<ItemScript> script = new List<ItemScript>();
				listByType[data._itemType] = script;
			}

			listByGrade[data._dropType].Add(data);
			listByType[data._itemType].Add(data);
			// Index names must also be unique; a duplicate throws after the item is already in the
			// other three collections.
			listByIndexName.Add(data._itemIndexName, data);
		}
	}

	/// <summary>
	///  XmlData를 읽고 리턴
	/// </summary>
	static ItemScript LoadXmlData(System.Xml.XmlNode node)
	{
		// Reset first so that attributes absent from this node keep their defaults.
		ItemScript data = new ItemScript();
		data.Reset();

		for (int i = 0; i < node.Attributes.Count; ++i)
		{
			System.Xml.XmlAttribute attribute = node.Attributes[i];

			// Names match case-sensitively; unknown names are logged and ignored, while bad values
			// make the Parse calls throw.
			switch (attribute.Name)
			{
				case "Index":
					data._itemIndex = int.Parse(attribute.Value);
					break;
				case "IndexName":
					data._itemIndexName = attribute.Value;
					break;
				case "EnableSell":
					data._enableSell = bool.Parse(attribute.Value);
					break;
				case "Type":
					// Enum.Parse here is case-sensitive and matches member names, and it also
					// accepts numeric strings.
					data._itemType = (ItemType)Enum.Parse(typeof(ItemType), attribute.Value);
					break;
				case "DropType":
					data._dropType = (ItemDropType)Enum.Parse(typeof(ItemDropType), attribute.Value);
					break;
				case "DontRemove":
					data._dontRemove = bool.Parse(attribute.Value);
					break;
				case "Price":
					data._price = int.Parse(attribute.Value);
					break;
				case "SkillIndex":
					data._skillIndex = int.Parse(attribute.Value);
					break;
				case "Icon":
					data._icon = attribute.Value;
					break;
				case "NextGradeItem":
					data._nextGradeItem = int.Parse(attribute.Value);
					break;
				case "EnableUse":
					data._enableUse = bool.Parse(attribute.Value);
					break;
				case "ActionType":
					data._actionType = (ItemActionType)Enum.Parse(typeof(ItemActionType), attribute.Value);
					break;
				default:
					Debug.Log(string.Format("Invalid Attribute name={0}", attribute.Name));
					break;
			}
		}

		return data;
	}
}
