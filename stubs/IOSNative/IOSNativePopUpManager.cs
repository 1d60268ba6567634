// Stands in for IOSNative's native pop-ups: no window; the message is written to the log.
using UnityEngine;

public class IOSNativePopUpManager
{
	public static void showMessage(string title, string message)
	{
		Debug.Log(string.Format("[pop-up] {0}: {1}", title, message));
	}
}
