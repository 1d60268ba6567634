/*
 * One inventory slot. SetIcon binds the slot to an item and rune slot, then draws the icon, count,
 * new marker and short name. A click hands the slot back to the town inventory panel, which can
 * read the stored indices and script.
 */
using UnityEngine;

public class InvenList : MonoBehaviour
{
	#region Public
	public CustomButton m_selectButton;
	public UISprite m_soulStoneSprite;
	public UISprite m_itemIconSprite;
	public UISprite m_newIconSprite;
	public CustomLabel m_nameLabel;

	public int _arrayIndex { get; set; }
	public int _itemIndex { get; set; }
	public ItemScript _itemScript { get; set; }	
	#endregion

	#region Public
	/// <summary>
	/// If no script exists for the index, the indices are still stored, a log line is written, and
	/// the previous visuals stay as they were.
	/// </summary>
	public void SetIcon(int arrayIndex, int index, int num)
	{
		_arrayIndex = arrayIndex;
		_itemIndex = index;
		_itemScript = ScriptManager.Instance.GetItemScript(index);

		if(_itemScript == null)
		{		
			Debug.Log(string.Format("{0}index is numScript!!", index));
			return;
		}

		name = _itemScript._itemIndexName;	// the bag's entry is found by its item
		m_itemIconSprite.spriteName = string.Format("{0}", _itemScript._icon);

		SetNum(num);
	
		if(UserInfo.Instance.invenData.IsNewItem(index) == true)
			m_newIconSprite.gameObject.SetActive(true);
		else
			m_newIconSprite.gameObject.SetActive(false);

		if(_itemScript._itemType == ItemType.SoulStone)
		{
			// The grade is the digit right after the first underscore in the index name: for
			// example, abc_4 gives grade 4 and sprite SoulStone4. int.Parse throws if that
			// character is not a digit.
			int startIndex = _itemScript._itemIndexName.IndexOf("_");
			int grade = int.Parse(_itemScript._itemIndexName.Substring(startIndex+1, 1));

			m_soulStoneSprite.gameObject.SetActive(true);
			m_soulStoneSprite.spriteName = string.Format("SoulStone{0}", grade);

			m_itemIconSprite.atlas = ResourceManager.Instance.GetAtlas("CharacterIcon_Atlas");
		}
		else
		{
			m_itemIconSprite.atlas = ResourceManager.Instance.GetAtlas("Icon_Atlas");

			m_soulStoneSprite.gameObject.SetActive(false);
		}

		if(_itemScript._itemType == ItemType.SkillBook)
		{
			// Skill book names drop the current language's skill-book phrase, so the slot shows
			// only the skill name. Korean is the fallback for any other language.
			string itemName = _itemScript._itemName;

			switch(ScriptManager.Instance.languageIndex)
			{
				case LanguageIndex.Japanese: itemName = itemName.Replace("スキルブック", string.Empty); break;
				case LanguageIndex.English: itemName = itemName.Replace(" Skill Book", string.Empty); break;
				case LanguageIndex.Chinese_ch: itemName = itemName.Replace("技能书", string.Empty); break;
				case LanguageIndex.Chinese_th: itemName = itemName.Replace("技能書", string.Empty); break;
				default: itemName = itemName.Replace(" 기술 책", string.Empty); break;
			}

			m_nameLabel.SetText(itemName);
		}
		else if(_itemScript._itemType == ItemType.EnhanceRune)
		{
			// Runes are labelled by their first main status, so the slot at arrayIndex must exist
			// with a non-null first main status.
			EnhanceRuneSaveData saveData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(arrayIndex);

			m_nameLabel.SetText(Util.StatusIndexToString(saveData._mainStatus[0]._status));
		}
		else
			m_nameLabel.SetText(string.Empty);
	}

	public void SetNum(int num)
	{
		// A count of zero or less shows no number.
		if(num > 0)
			m_selectButton.m_text.SetTextArgument("{0}", num);
		else
			m_selectButton.m_text.SetText(string.Empty);
	}

	/// <summary>
	/// Write-only; it forwards to the select button's enabled state.
	/// </summary>
	public bool buttonEnable
	{
		set
		{
			m_selectButton.SetEnable(value);
		}
	}

	public void InvenClick()
	{
		// Passes this slot to the town inventory panel, which decides what the click does.
		TownScene.Instance.m_invenPanel.InvenIconClick(this);
	}
	#endregion
}
