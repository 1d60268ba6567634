// Stands in for NGUI's UIGrid: places its children in rows of cellWidth x cellHeight cells (maxPerLine to a row,
// 0 = one row).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index < list.Count ? list[index] : null;
	}

	public override void Reposition()
	{
		repositionNow = false;
		int x = 0;
		int y = 0;
		foreach (Transform child in GetChildList())
		{
			child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, child.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
