/*
 * Shows and closes a panel using the GuiPanel base behaviour unchanged.
 */
using UnityEngine;

public class PerfectClearPanel : GuiPanel  
{
	public void OpenPanel()
	{
		ShowPanel();
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}
}
