/*
 * Shown when Masu appears: plays a sound, adds one to the saved meet count and sends MeetMasu, the
 * message AchiveMeetMasu recounts on; any click closes it.
 */
using UnityEngine;

public class AppearMasuPanel : GuiPanel {
	public void OpenPanel(){
		ShowPanel ();
		SoundManager.Instance.PlayActionSound("Beep");
		UserInfo.Instance.achivementData.AddMeetMasu ();
		FFMonoBehaviourManager.Instance.SendEventActionMessage (ActionEventMessage.MeetMasu);
	}

	public override void ClosePanel ()
	{
		base.ClosePanel ();
	}

	void OnClick(){
		ClosePanel ();
	}
}
