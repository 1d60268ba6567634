/*
 * Pops up an item's details and, for skill books, the skill info and the units that fail the learn
 * check; the next left click closes it. The held count comes from invenData, falling back to 0
 * when the item isn't held, and everything else comes from the item script. After the hide effect
 * ends, the prefab is released.
 */
using UnityEngine;
using System.Collections.Generic;

public class DetailInvenSkillPanel : Prefab2D
{
	#region Public
	public UISprite m_itemIconSprite;
	public UISprite m_soulStoneSprite;
	public CustomLabel m_nameLabel;
	public CustomLabel m_numLabel;
	public CustomLabel m_priceLabel;
	public CustomLabel m_explain;
	public DetailSkillInfo m_skillInfo;
	public GameObject m_skillInfoObject;
	public CustomLabel m_learnSkillCharacterListLabel;
	#endregion

	#region Private
	int m_numItem;
	ItemScript m_script;
	#endregion

	#region Public
	/// <summary>
	/// Runs every frame while the panel is active. Any left-button press, anywhere on screen,
	/// closes the popup.
	/// </summary>
	public void Update()
	{
		if(Input.GetMouseButtonDown(0))
			ClosePanel();
	}

	public override void EffectHideEnd()
	{
		base.EffectHideEnd();

		// Release runs only after the base hide effect has finished.
		Release();
	}

	public void OpenPanel(int itemIndex)
	{
		ShowPanel();

		Refresh(itemIndex);
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public void Refresh(int itemIndex)
	{
		InvenSaveData saveData = UserInfo.Instance.invenData.GetInvenInfoByItemIndex(itemIndex);

		if(saveData != null)
			m_numItem = saveData.num;
		else
			m_numItem = 0;

		m_script = ScriptManager.Instance.GetItemScript(itemIndex);

		// Soul stones use the character icon atlas plus the soul stone overlay; every other item
		// uses the general icon atlas.
		if(m_script._itemType == ItemType.SoulStone)
		{
			m_soulStoneSprite.gameObject.SetActive(true);
			m_itemIconSprite.atlas = ResourceManager.Instance.GetAtlas("CharacterIcon_Atlas");
		}
		else
		{
			m_soulStoneSprite.gameObject.SetActive(false);
			m_itemIconSprite.atlas = ResourceManager.Instance.GetAtlas("Icon_Atlas");
		}

		m_itemIconSprite.spriteName = string.Format("{0}", m_script._icon);
		m_nameLabel.SetText(m_script._itemName);
		m_numLabel.SetTextScriptArgument(m_numItem);
		m_priceLabel.SetTextScriptArgument(m_script._price);
		m_explain.SetText(m_script._explain);

		// A skill index of 0 means the item teaches no skill, so the skill block is hidden.
		if(m_script._skillIndex == 0)
		{
			m_skillInfoObject.SetActive(false);
		}
		else
		{
			m_skillInfoObject.SetActive(true);

			m_skillInfo.SetSkillInfo(m_script._skillIndex, 1);

			string isEnableLearnCharacterList = string.Empty;

			// Builds a string of the units for which IsEnableLearnSkill returns false. The player
			// unit adds the token %p, and each listed unit appends its name with no separator.
			if(UserInfo.Instance.teamData.IsEnableLearnSkill(UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex, m_script._skillIndex) == false)
				isEnableLearnCharacterList += "%p,";

			List<int> unitList = UserInfo.Instance.teamData.LoadUnitList();

			for(int i=0; i<unitList.Count; ++i)
			{
				UnitScript character = ScriptManager.Instance.GetUnitScript(unitList[i]);

				if(UserInfo.Instance.teamData.IsEnableLearnSkill(unitList[i], m_script._skillIndex) == false)
				{
					isEnableLearnCharacterList += character._unitName;
				}
			}

			m_learnSkillCharacterListLabel.SetText(isEnableLearnCharacterList);
		}
	}
	#endregion
}
