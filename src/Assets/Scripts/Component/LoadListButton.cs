/*
 * Exposes the text of an attached UILabel as a plain property.
 */
using UnityEngine;

public class LoadListButton : MonoBehaviour 
{
	public UILabel m_text	= null;

	public string text
	{
		get
		{
			return m_text.text;
		}
		set
		{
			m_text.text = value;
		}
	}
}
