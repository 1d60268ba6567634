// Stands in for NGUI's UISlider: keeps a value from 0 to 1 (snapped to numberOfSteps if more than one) and its
// thumb, runs onChange when the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public static UISlider current;

	public Transform thumb;
	public int numberOfSteps = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float m_value = 1f;

	public float value
	{
		get
		{
			if (numberOfSteps > 1)
				return Mathf.Round(m_value * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return m_value;
		}
		set
		{
			float before = this.value;
			m_value = Mathf.Clamp01(value);
			if (before == this.value)
				return;
			UISlider last = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = last;
		}
	}

	public override string ScreenText()
	{
		return "slider " + value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
	}
}
