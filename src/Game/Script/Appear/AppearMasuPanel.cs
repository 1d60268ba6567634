using UnityEngine;

public class AppearMasuPanel : GuiPanel {
	public void OpenPanel(){
		ShowPanel ();
		SoundManager.Instance.PlayActionSound("Beep");
		FFMonoBehaviourManager.Instance.SendEventActionMessage (ActionEventMessage.MeetMasu);
		UserInfo.Instance.achivementData.AddMeetMasu ();
	}

	public override void ClosePanel ()
	{
		base.ClosePanel ();
	}

	void OnClick(){
		ClosePanel ();
	}
}
