// Stands in for NGUI's UISlider: keeps a value from 0 to 1 (snapped to numberOfSteps if more than one) and its thumb.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public Transform thumb;
	public int numberOfSteps = 0;

	float m_value = 1f;

	public float value
	{
		get
		{
			if (numberOfSteps > 1)
				return Mathf.Round(m_value * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return m_value;
		}
		set { m_value = Mathf.Clamp01(value); }
	}

	public override string ScreenText()
	{
		return "slider " + value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
	}
}
