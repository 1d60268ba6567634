/*
 * Shows one inventory entry in detail and lets the player sell part of the stack, use it, or start
 * an upgrade. OpenPanel stores the item index and, for enhance runes, the rune's array slot.
 * Refresh then rebuilds the labels, slider and buttons from the save data and the item script, and
 * closes the panel once the entry no longer exists. The sell and use handlers change UserInfo's
 * inventory, call Refresh (which also refreshes the town inventory panel), and close this panel
 * when no copy is left. m_script and m_numItem are cached by Refresh and read by the slider, sell
 * and use handlers, so Refresh must run before them.
 */
using UnityEngine;
using System.Collections.Generic;

public class DetailInvenPanel : GuiPanel
{
	#region Public
	public ItemIcon m_itemIcon;
	public CustomLabel m_nameLabel;
	public CustomLabel m_numLabel;
	public CustomLabel m_priceLabel;
	public CustomLabel m_explain;
	public UISlider m_slider;
	public CustomLabel m_sliderLabel;
	public CustomButton m_sellButton;
	public UIGrid m_buttonGrid;
	public CustomButton m_upgradeButton;
	public CustomButton m_useButton;
	public CustomButton m_exitButton;
	public UpgradeConfirmPanel m_upgradeConfirmPanel;
	public EventDungeonPotalPanel m_eventDungeonPotalPanel;
	public SelectSoulStonePanel m_selectSoulStonePanel;
	public GameObject m_enhanceDetailPanel;
	public UIGrid m_enhanceDetailGrid;
	/// <summary>
	/// One label per main enhance status slot. SetEnhanceDetailInfo indexes this array by status
	/// position, so it must be at least as long as the rune's main status array.
	/// </summary>
	public CustomLabel[] m_enhanceDetailMainLabel = new CustomLabel[5];
	/// <summary>
	/// Same rule as the main labels, for the rune's support status slots.
	/// </summary>
	public CustomLabel[] m_enhanceDetailSupportLabel = new CustomLabel[5];
	#endregion

	#region Private
	/// <summary>
	/// Slot of the rune inside enhanceRuneData. It is only read for EnhanceRune items, which are
	/// looked up by slot rather than by item index.
	/// </summary>
	int m_arrayIndex;
	int m_itemIndex;
	/// <summary>
	/// Stack size cached by Refresh; it is fixed at 1 for enhance runes.
	/// </summary>
	int m_numItem;
	ItemScript m_script;
	#endregion

	#region Public
	public void OpenPanel(int arrayIndex , int itemIndex)
	{
		ShowPanel();

		// The indices must be stored before Refresh, which reads them and may close the panel
		// again if the entry is gone.
		m_arrayIndex = arrayIndex;
		m_itemIndex = itemIndex;

		Refresh();

		// Requests a grid layout pass, because Refresh has just shown or hidden the use and
		// upgrade buttons.
		m_buttonGrid.repositionNow = true;
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public void SliderChange()
	{
		// The slider fraction scales the stack: for example, 7 items at 0.5 gives 3.5, which
		// Util.Lower turns into the sell count.
		int sellNum = Util.Lower(m_numItem * m_slider.value);

		m_sliderLabel.SetTextArgument("{0}", sellNum);
		m_priceLabel.SetTextScriptArgument(sellNum * m_script._price);

		// Selling nothing is blocked. Refresh resets the slider to 0 and disables the button, so
		// it stays off until the slider moves.
		if(sellNum <= 0) m_sellButton.SetEnable(false);
		else m_sellButton.SetEnable(true);
	}

	public void InvenDetailSell()
	{
		SoundManager.Instance.PlayActionSound("LevelUp");

		int sellNum = Util.Lower(m_numItem * m_slider.value);

		// A rune is a single slot, so it is removed whole by array index, whatever sellNum is, and
		// the panel closes.
		if(m_script._itemType == ItemType.EnhanceRune)
		{
			UserInfo.Instance.enhanceRuneData.UseItem(m_arrayIndex);
			ClosePanel();
		}
		else
		{
			UserInfo.Instance.invenData.UseItem(m_itemIndex, sellNum);

			if(UserInfo.Instance.invenData.IsHaveItem(m_itemIndex, 1) == false)
				ClosePanel();
		}

		// Payment is sellNum times the script price. It is added after removal, using the m_script
		// cached before the sale.
		UserInfo.Instance.invenData.gold += sellNum * m_script._price;

		// Re-reads the save data: a partial sale updates the count, and a missing entry closes the
		// panel.
		Refresh();
	}

	public void InvenDetailUse()
	{
		// Each branch consumes the item on its own. The check after the switch closes the panel
		// once the last copy is gone, except in branches that return early.
		switch(m_script._actionType)
		{
			case ItemActionType.VipTicket:
			{
				if(UserInfo.Instance.playerData.IsApplyVip() == true)
				{
					// Returning here leaves the ticket unused and the panel open.
					PopupInfo.Instance.SetTextIndex("AlreadyVIP");
					return;
				}

				UserInfo.Instance.playerData.SaveVipTicketStartDay(TimerManager.Instance._durationDay);
				UserInfo.Instance.invenData.UseItem(m_itemIndex, 1);
				SoundManager.Instance.PlayActionSound("Evolution_1");

				Refresh();
				ClosePanel();
			}break;
			case ItemActionType.ActionPointPotion:
			{
				UserInfo.Instance.invenData.RecoveryActionPoint();
				Refresh();
			}break;
			case ItemActionType.EventDungeonOpen:
			{
				// The portal panel receives the item index and takes over; this branch consumes
				// nothing itself.
				m_eventDungeonPotalPanel.OpenPanel(m_itemIndex);
				ClosePanel();
			}break;
			case ItemActionType.MasuDungeonOpen:
			{
				if(UserInfo.Instance.dungeonData.IsOpenMasuDungeon() == true)
				{
					PopupInfo.Instance.SetTextIndex("AlreadyMasu");
					return;
				}

				UserInfo.Instance.invenData.UseItem(m_itemIndex, 1);

				// The ticket is consumed first, then the dungeon is opened.
				UserInfo.Instance.dungeonData.OpenMasuDungeon(false);
				SoundManager.Instance.PlayActionSound("LevelUp");

				Refresh();
				ClosePanel();
			}break;
			case ItemActionType.StaminaPotion:
			{

			}break;
			case ItemActionType.LevelUpPotion:
			{
				// Raises the player to max level, then consumes one potion.
				UserInfo.Instance.teamData.SetMaxPlayerLevel();
				UserInfo.Instance.invenData.UseItem(m_itemIndex, 1);

				Refresh();
				ClosePanel();

				SoundManager.Instance.PlayActionSound("LevelUp");
			}break;
			case ItemActionType.SummonSoulStone:
			{
				// An index name containing Select lets the player pick the stone in a separate
				// panel instead of rolling one.
				if(m_script._itemIndexName.IndexOf("Select") != -1)
				{
					m_selectSoulStonePanel.OpenPanel(m_itemIndex);
				}
				else
				{
					// The last character of the index name is the grade digit: a name ending in 4
					// gives grade 4. int.Parse throws if that character is not a digit.
					int gradePoint = int.Parse(m_script._itemIndexName.Substring(m_script._itemIndexName.Length-1 , 1));
					int gainSoulStone = 0;
					List<int> gainSoulStoneList = new List<int>();

					// Random tickets reroll the grade. From grade 5, a roll below 5 keeps 5, below
					// 20 gives 4, and anything else gives 3. From any other grade, a roll below 10
					// gives 4, otherwise 3.
					if(m_script._itemIndexName.IndexOf("Random") != -1)
					{
						if(gradePoint == 5)
						{
							int rand = Util.GetRandomIntValue(0, 100);

							if(rand < 5) gradePoint = 5;
							else if(rand < 20) gradePoint = 4;
							else gradePoint = 3;
						}
						else
						{
							int rand = Util.GetRandomIntValue(0, 100);

							if(rand < 10) gradePoint = 4;
							else gradePoint = 3;
						}
					}

					List<ItemScript> soulStoneList = ScriptManager.Instance.GetItemListByType(ItemType.SoulStone);

					// Grade 3 keeps Grade1 drop types, grade 4 keeps HighSoulStone or Grade3, and
					// grade 5 keeps UniqueSoulStone. Any other grade filters nothing and keeps
					// every soul stone.
					for(int i=0; i<soulStoneList.Count; ++i)
					{
						if(gradePoint == 3 && soulStoneList[i]._dropType != ItemDropType.Grade1)
							continue;

						if(gradePoint == 4 && soulStoneList[i]._dropType != ItemDropType.HighSoulStone
							&& soulStoneList[i]._dropType != ItemDropType.Grade3)
							continue;

						if(gradePoint == 5 && soulStoneList[i]._dropType != ItemDropType.UniqueSoulStone)
							continue;

						gainSoulStoneList.Add(soulStoneList[i]._itemIndex);
					}

					// UnityEngine's integer Random.Range excludes the upper bound, so each
					// candidate index can be picked.
					gainSoulStone = gainSoulStoneList[Random.Range(0, gainSoulStoneList.Count)];

					// The reward panel opens before the ticket is consumed and the stone added;
					// Refresh then shows the new counts.
					TownScene.Instance.m_invenPanel.m_gainSoulStonePanel.OpenPanel(gainSoulStone);
					UserInfo.Instance.invenData.UseItem(m_itemIndex, 1);
					UserInfo.Instance.invenData.AddItem(gainSoulStone, 1);

					Refresh();

					gainSoulStoneList.Clear();
					gainSoulStoneList = null;

					SoundManager.Instance.PlayActionSound("LevelUp");
				}
			}break;
		}

		if(UserInfo.Instance.invenData.IsHaveItem(m_itemIndex, 1) == false)
			ClosePanel();
	}

	public void InvenDetailUpgrade()
	{
		m_upgradeConfirmPanel.OpenPanel(m_itemIndex);
	}

	/// <summary>
	/// Refreshes the town inventory first so both panels show the same counts, then reloads the
	/// script for m_itemIndex.
	/// </summary>
	public void Refresh()
	{
		TownScene.Instance.m_invenPanel.Refresh();

		m_script = ScriptManager.Instance.GetItemScript(m_itemIndex);

		if(m_script._itemType == ItemType.EnhanceRune)
		{
			// Runes are read by slot. A missing slot closes the panel and skips the rest of the
			// redraw.
			EnhanceRuneSaveData saveData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(m_arrayIndex);

			if(saveData == null)
			{
				ClosePanel();
				return;
			}

			m_numItem = 1;

			SetEnhanceDetailInfo(saveData);

			m_slider.value = 1.0f;
		}
		else
		{
			InvenSaveData saveData = UserInfo.Instance.invenData.GetInvenInfoByItemIndex(m_itemIndex);

			if(saveData == null)
			{
				ClosePanel();
				return;
			}

			m_numItem = saveData.num;

			// Hides the rune stat block for ordinary items.
			SetEnhanceDetailInfo(null);
		}

		m_itemIcon.SetIcon(m_itemIndex, 0);
		m_nameLabel.SetText(m_script._itemName);
		m_numLabel.SetTextScriptArgument(m_numItem);
		m_priceLabel.SetTextScriptArgument(m_script._price);
		m_explain.SetText(m_script._explain);

		// Every open or refresh resets the sell amount to zero.
		m_slider.value = 0.0f;

		// Items that cannot be sold, or an empty stack, hide the slider and the sell button
		// together.
		if(m_script._enableSell  == false
			|| m_numItem <= 0)
		{
			m_slider.gameObject.SetActive(false);
			m_sellButton.SetActive(false);
		}
		else
		{
			m_slider.gameObject.SetActive(true);
			m_sellButton.SetActive(true);
			m_sellButton.SetEnable(false);
		}

		// Runes are sold whole, so the slider is pinned to the full stack of 1.
		if(m_script._itemType == ItemType.EnhanceRune)
			m_slider.value = 1.0f;

		m_upgradeButton.SetActive(false);
		m_useButton.SetActive(false);

		if(m_script._enableUse == true
			&& m_numItem > 0)
		{
			m_useButton.SetActive(true);
		}

		// An upgrade needs a next-grade item and enough copies: 5 for Grade1 soul stones and for
		// rebirth stones, 3 for other soul stones and for every other item type.
		if(m_script._nextGradeItem != 0)
		{
			if(m_script._itemType == ItemType.SoulStone)
			{
				if(m_script._dropType == ItemDropType.Grade1)
				{
					if(m_numItem >= 5)
						m_upgradeButton.SetActive(true);
				}
				else
				{
					if(m_numItem >= 3)
						m_upgradeButton.SetActive(true);
				}
			}
			else if(m_script._itemType == ItemType.RebirthStone)
			{
				if(m_numItem >= 5)
					m_upgradeButton.SetActive(true);
			}
			else
			{
				if(m_numItem >= 3)
					m_upgradeButton.SetActive(true);
			}
		}
	}

	public void InvenDetailExit()
	{
		ClosePanel();
	}

	/// <summary>
	/// Null hides the rune stat block. Otherwise each main and support status slot gets one label,
	/// hidden when the slot is empty.
	/// </summary>
	public void SetEnhanceDetailInfo(EnhanceRuneSaveData saveData)
	{
		if(saveData == null)
		{
			m_enhanceDetailPanel.SetActive(false);
			return;
		}

		m_enhanceDetailPanel.SetActive(true);

		for(int i=0; i<saveData._mainStatus.Length; ++i)
		{
			if(saveData._mainStatus[i] == null)
			{
				m_enhanceDetailMainLabel[i].SetActive(false);
			}
			else
			{
				m_enhanceDetailMainLabel[i].SetActive(true);

				// The shown value comes from the rune grade plus the slot's status and level, via
				// Util.CalcEnhanceValue.
				float value = Util.CalcEnhanceValue(saveData._itemGrade, saveData._mainStatus[i]._status, saveData._mainStatus[i]._level);

				switch(saveData._mainStatus[i]._status)
				{
					// Defence values are shown with no suffix; all other statuses get a percent
					// sign.
					case EnhanceStatusIndex.PhysicalDefence:
					case EnhanceStatusIndex.MagicalDefence:
						m_enhanceDetailMainLabel[i].SetTextScriptArgument(Util.StatusIndexToString(saveData._mainStatus[i]._status),
																			saveData._mainStatus[i]._level,
																			value,
																			string.Empty);
						break;
					default:
						m_enhanceDetailMainLabel[i].SetTextScriptArgument(Util.StatusIndexToString(saveData._mainStatus[i]._status),
																			saveData._mainStatus[i]._level,
																			value,
																			"%");
						break;
				}
			}
		}

		// Support slots follow the same rules as main slots, using their own labels.
		for(int i=0; i<saveData._supportStatus.Length; ++i)
		{
			if(saveData._supportStatus[i] == null)
			{
				m_enhanceDetailSupportLabel[i].SetActive(false);
			}
			else
			{
				m_enhanceDetailSupportLabel[i].SetActive(true);

				float value = Util.CalcEnhanceValue(saveData._itemGrade, saveData._supportStatus[i]._status, saveData._supportStatus[i]._level);

				switch(saveData._supportStatus[i]._status)
				{
					case EnhanceStatusIndex.PhysicalDefence:
					case EnhanceStatusIndex.MagicalDefence:
						m_enhanceDetailSupportLabel[i].SetTextScriptArgument(Util.StatusIndexToString(saveData._supportStatus[i]._status),
																			saveData._supportStatus[i]._level,
																			value,
																			string.Empty);
						break;
					default:
						m_enhanceDetailSupportLabel[i].SetTextScriptArgument(Util.StatusIndexToString(saveData._supportStatus[i]._status),
																			saveData._supportStatus[i]._level,
																			value,
																			"%");
						break;
				}
			}
		}

		// Re-lays out the grid, since labels were just shown or hidden.
		m_enhanceDetailGrid.Reposition();
	}
	#endregion
}
