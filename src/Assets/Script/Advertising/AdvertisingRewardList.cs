/*
 * One slot on the ad reward board. SetAdvertising shows the slot's 1-based number and fixes its
 * reward item and amount from a switch on the slot index. The check sprite marks the slot claimed,
 * and RecieveReward adds whatever the icon holds to the inventory.
 */
using UnityEngine;

public class AdvertisingRewardList : FFMonoBehaviour {
	public ItemIcon m_itemIcon;
	public CustomLabel m_numRewardLabel;
	public UISprite m_recieveRewardSprite;

	public void SetAdvertising(int arrayIndex){
		// The shown number is 1-based: slot 0 shows 1.
		m_numRewardLabel.SetTextScriptArgument (new object[]{arrayIndex + 1});
		int itemIndex = 0;
		int itemNum = 0;
		// Rewards form five groups of five slots, each starting with Gold and Soul followed by
		// three other items; indexes outside 0 to 24 leave the item index and count at 0.
		switch (arrayIndex) {
		case 0:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("Gold");
			itemNum = 3000;
			break;
		case 1:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("Soul");
			itemNum = 1500;
			break;
		case 2:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("BlueRune");
			itemNum = 1;
			break;
		case 3:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("SkillStone");
			itemNum = 2;
			break;
		case 4:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("Summon3");
			itemNum = 1;
			break;

		// Second group: Gold and Soul about three times the first group's amounts.
		case 5:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("Gold");
			itemNum = 10000;
			break;
		case 6:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("Soul");
			itemNum = 5000;
			break;
		case 7:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("GreenRune");
			itemNum = 1;
			break;
		case 8:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("Crystal");
			itemNum = 3;
			break;
		case 9:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("SummonRandom4");
			itemNum = 1;
			break;

		// Gold rises through 3000, 10000, 30000, 50000 and 100000 across the groups, Soul through
		// 1500, 5000, 15000, 25000 and 50000.
		case 10:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("Gold");
			itemNum = 30000;
			break;
		case 11:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("Soul");
			itemNum = 15000;
			break;
		case 12:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("ActionPointPotion");
			itemNum = 1;
			break;
		case 13:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("EnhanceCancelPotion");
			itemNum = 1;
			break;
		case 14:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("Summon4");
			itemNum = 1;
			break;

		// Fourth group, with two dungeon or rebirth items and a random summon.
		case 15:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("Gold");
			itemNum = 50000;
			break;
		case 16:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("Soul");
			itemNum = 25000;
			break;
		case 17:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("DungeonPotal");
			itemNum = 1;
			break;
		case 18:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("RebirthStone");
			itemNum = 1;
			break;
		case 19:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("SummonRandom5");
			itemNum = 1;
			break;	
		// Last group, with the largest Gold and Soul amounts and the highest summon items.
		case 20:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("Gold");
			itemNum = 100000;
			break;
		case 21:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("Soul");
			itemNum = 50000;
			break;
		case 22:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("MasuDungeonPotal");
			itemNum = 1;
			break;
		case 23:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("SummonSelect4");
			itemNum = 1;
			break;
		case 24:
			itemIndex = Util.ChangeFromItemNameToItemIndex ("Summon5");
			itemNum = 1;
			break;

		}
		// The icon keeps the index and count, so RecieveReward pays exactly what is shown.
		m_itemIcon.SetIcon (itemIndex,itemNum);
	}
	
	public void SetRecieve(bool recieve){
		m_recieveRewardSprite.gameObject.SetActive (recieve);
	}

	public void RecieveReward(){
		// Reads back the values stored by SetIcon instead of recomputing them from the slot index.
		UserInfo.Instance.invenData.AddItem (m_itemIcon._itemIndex, m_itemIcon._itemNum);
	}
}
