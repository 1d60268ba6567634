// Stands in for NGUI's UIInput: a text field; keeps its value.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	string m_value = "";

	public string value
	{
		get { return m_value; }
		set { m_value = value ?? ""; }
	}

	public override string ScreenText()
	{
		return "input \"" + m_value.Replace("\n", "\\n") + "\"";
	}
}
