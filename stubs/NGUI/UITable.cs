// Stands in for NGUI's UITable: places its children in a table of `columns` columns (0 = one row), each column as
// wide and each row as high as its largest widget, plus padding.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
	public int columns = 0;
	public Vector2 padding = Vector2.zero;

	public override void Reposition()
	{
		repositionNow = false;
		List<Transform> list = GetChildList();
		int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
		int rows = (list.Count + cols - 1) / cols;
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[rows];
		for (int i = 0; i < list.Count; i++)
		{
			UIWidget widget = list[i].GetComponentInChildren<UIWidget>();
			if (widget == null)
				continue;
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], widget.width);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], widget.height);
		}
		float y = 0f;
		for (int r = 0; r < rows; r++)
		{
			float x = 0f;
			for (int c = 0; c < cols && r * cols + c < list.Count; c++)
			{
				Transform child = list[r * cols + c];
				child.localPosition = new Vector3(x + padding.x, -y - padding.y, child.localPosition.z);
				x += colWidth[c] + padding.x * 2f;
			}
			y += rowHeight[r] + padding.y * 2f;
		}
	}
}
