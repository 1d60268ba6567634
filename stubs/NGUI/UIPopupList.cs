// Stands in for NGUI's UIPopupList: a drop-down list; keeps its items and chosen value, runs onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string m_value = "";

	public string value
	{
		get { return m_value; }
		set
		{
			if (m_value == value)
				return;
			m_value = value;
			UIPopupList before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	public override string ScreenText()
	{
		return "popup \"" + m_value + "\"";
	}
}
