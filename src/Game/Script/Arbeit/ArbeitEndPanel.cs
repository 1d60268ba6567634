/*
 * Confirms ending a work job. OpenPanel remembers the slot index; on OK it pays half of the earned
 * amount as gold or soul, adds to the player's and unit's give-up counts, ends the job and
 * refreshes the work panel.
 */
using UnityEngine;

public class ArbeitEndPanel : GuiPanel {

	private int m_arrayIndex;

	public void OpenPanel(int arrayIndex){
		ShowPanel ();
		m_arrayIndex = arrayIndex;
	}

	public override void ClosePanel ()
	{
		base.ClosePanel ();
		// -1 marks that no slot is selected after closing.
		m_arrayIndex = -1;
	}

	public void ArbeitEndOK(){
		ArbeitSaveData saveData = UserInfo.Instance.arbeitData.GetArbeitSaveData (m_arrayIndex);
		TimeData data = TimerManager.Instance.totalSecond - saveData.startTime;
		// Whole minutes worked times the per-minute rate, halved: 125 seconds at 10 per minute
		// gives 2 * 10 / 2 = 10.
		int assetNum = data.totalSeconds / 60 * saveData.assetPerMinute / 2;
		if (saveData.gold) {
			PopupInfo.Instance.SetTextIndexArgument("ArbeitRecieve",new object[]{ScriptManager.Instance.GetText("Gold",false),assetNum});
			UserInfo.Instance.invenData.gold += assetNum; 
		} else {
			PopupInfo.Instance.SetTextIndexArgument("ArbeitRecieve",new object[]{ScriptManager.Instance.GetText("Soul",false),assetNum});
			UserInfo.Instance.invenData.soul += assetNum; 
		}
		UserInfo.Instance.playerData.numGiveupArbeit ++;
		UserInfo.Instance.teamData.AddGiveupArbeit (saveData._unitIndex);
		UserInfo.Instance.arbeitData.EndArbeit (m_arrayIndex);
		TownScene.Instance.m_arbeitPanel.Refresh ();
		ClosePanel ();
	}

	public void ArbeitEndCancel(){
		ClosePanel ();

	}
}
