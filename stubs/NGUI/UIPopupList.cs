// Stands in for NGUI's UIPopupList: a drop-down list; keeps its items and chosen value.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();

	public string value { get; set; } = "";

	public override string ScreenText()
	{
		return "popup \"" + value + "\"";
	}
}
