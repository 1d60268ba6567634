// Stands in for NGUI's UIToggle: an on/off check box; turning one of a group (group != 0) on turns the others of
// that group off; a click flips it; runs onChange when the state changes.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	static List<UIToggle> s_list = new List<UIToggle>();

	public int group = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool m_value;

	public bool value
	{
		get { return m_value; }
		set
		{
			if (m_value == value)
				return;
			m_value = value;
			if (value && group != 0)
			{
				foreach (UIToggle other in s_list.ToArray())
				{
					if (other != this && other != null && other.group == group)
						other.value = false;
				}
			}
			UIToggle before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	void OnEnable()
	{
		s_list.Add(this);
	}

	void OnDisable()
	{
		s_list.Remove(this);
	}

	void OnClick()
	{
		// In a group, one stays on: clicking the one that is on does nothing; a switched-off collider takes no clicks.
		Collider c = GetComponent<Collider>();
		if (enabled && (c == null || c.enabled) && !(m_value && group != 0))
			value = !m_value;
	}

	public override string ScreenText()
	{
		return "toggle " + (m_value ? "on" : "off");
	}
}
