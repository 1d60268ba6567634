/*
 * Shown by the ad panel once all 25 rewards are claimed; OK closes it.
 */
using UnityEngine;

public class AdvertisingAllRecieveRewardPanel : GuiPanel {

	public void OpenPanel(){
		ShowPanel ();
	}

	public void OKButton(){
		ClosePanel ();
	}
}
