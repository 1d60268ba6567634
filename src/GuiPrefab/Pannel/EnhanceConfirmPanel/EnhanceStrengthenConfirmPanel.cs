/*
 * Confirmation dialog whose open, OK and cancel actions only show or close the panel; arrayIndex
 * is ignored.
 */
using UnityEngine;

public class EnhanceStrengthenConfirmPanel : GuiPanel {

	public void OpenPanel(int arrayIndex)
	{
		ShowPanel();
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public void OKButton()
	{
		ClosePanel();
	}

	public void CancelButton()
	{
		ClosePanel();
	}
}
