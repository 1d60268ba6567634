// Stands in for NGUI's UIToggle: an on/off check box; a click flips it.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value { get; set; }

	void OnClick()
	{
		// a switched-off collider takes no clicks
		Collider c = GetComponent<Collider>();
		if (enabled && (c == null || c.enabled))
			value = !value;
	}

	public override string ScreenText()
	{
		return "toggle " + (value ? "on" : "off");
	}
}
