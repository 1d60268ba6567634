/*
 * Shows a stamina refill panel that only opens and closes, never reading the unit index or
 * changing any data.
 */
using UnityEngine;

public class StageRefillStaminaPanel : GuiPanel {

	//-----------------------------------------------------------
	// 오픈!!
	public void OpenPanel(int unitIndex)
	{
		ShowPanel();
	}
	
	// 닫기!!
	public override void ClosePanel()
	{
		base.ClosePanel();
	}
	
	//------------------------------------------------------------
	// 회복 실행!!!!!
	public void RecoveryOK()
	{

		// Confirming only closes the panel, so it behaves the same as cancel.
		ClosePanel();
	}
	
	//-------------------------------------------------------------------------
	// 회복 취소~
	public void RecoveryCancel()
	{
		ClosePanel();
	}
}
