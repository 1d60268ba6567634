// Stands in for NGUI's UIImageButton: a sprite button; the screen shows whether it takes clicks.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public override string ScreenText()
	{
		Collider c = GetComponent<Collider>();
		return "button " + (enabled && (c == null || c.enabled) ? "on" : "off");
	}
}
