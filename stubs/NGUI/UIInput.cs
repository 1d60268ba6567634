// Stands in for NGUI's UIInput: a text field; keeps its value, runs onChange when it changes and onSubmit on Submit().
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string m_value = "";

	public string value
	{
		get { return m_value; }
		set
		{
			value = value ?? "";
			if (m_value == value)
				return;
			m_value = value;
			Fire(onChange);
		}
	}

	public void Submit()
	{
		Fire(onSubmit);
	}

	void Fire(List<EventDelegate> list)
	{
		UIInput before = current;
		current = this;
		EventDelegate.Execute(list);
		current = before;
	}

	public override string ScreenText()
	{
		return "input \"" + m_value.Replace("\n", "\\n") + "\"";
	}
}
