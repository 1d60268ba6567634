/*
 * Shows the icon of a soul stone just gained, plays a completion sound, and closes through its OK
 * handler.
 */
using UnityEngine;

public class GainSoulStonePanel : GuiPanel
{
	#region Public
	public ItemIcon m_gainItem;
	#endregion

	#region Public
	public void OpenPanel(int gainItemIndex)
	{
		ShowPanel();

		m_gainItem.SetIcon(gainItemIndex);

		SoundManager.Instance.PlayActionSound("QuestComplete");
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public void GainSoulStoneOK()
	{
		ClosePanel();
	}
	#endregion
}
