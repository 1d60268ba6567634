/*
 * Confirms buying one more work slot for crystals. OpenPanel works out the cost from the current
 * slot count and flags the icon if the player has too few; YesButton checks again, spends the
 * crystals, adds the slot and refreshes the town's work panel.
 */
using UnityEngine;

public class ArbeitAddSlotPanel : GuiPanel {

	private int m_numCrystal;
	public ItemIcon m_itemIcon;

	public void OpenPanel(){
		ShowPanel ();
		int arbeitNum = UserInfo.Instance.arbeitData.GetArbeitNum ();
		int itemIndex = Util.ChangeFromItemNameToItemIndex ("Crystal");
		// Cost is slot count squared times 10, capped at 200: 3 slots cost 90, 5 would cost 250
		// and are capped to 200.
		m_numCrystal = arbeitNum * arbeitNum * 10;
		if (m_numCrystal > 200) {
			m_numCrystal = 200;
		}
		m_itemIcon.SetIcon (itemIndex, m_numCrystal);
		if (!UserInfo.Instance.invenData.IsHaveItem (itemIndex, m_numCrystal)) {
			m_itemIcon.LackAsset(true);		
		}
	}

	public override void ClosePanel ()
	{
		base.ClosePanel ();
	}

	//예 눌를시 슬롯을 추가하고
	public void YesButton(){
		int itemIndex = Util.ChangeFromItemNameToItemIndex ("Crystal");
		// Checked again because the warning on the icon does not by itself block the purchase.
		if(!UserInfo.Instance.invenData.IsHaveItem(itemIndex,m_numCrystal)){
			PopupInfo.Instance.SetTextIndex("LackAssets");
			return;
		}
		UserInfo.Instance.invenData.UseItem (itemIndex,m_numCrystal);
		UserInfo.Instance.arbeitData.AddArbeit ();
		SoundManager.Instance.PlayActionSound("LevelUp");
		TownScene.Instance.m_arbeitPanel.Refresh ();
		ClosePanel ();
	}
	public void NoButton(){
		ClosePanel ();
	}
}
