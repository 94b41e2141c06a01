// Plain stand-in for NGUI's UITable: Reposition lays out the active children in rows of `columns` cells
// (0: one row), from the top left, each cell as large as the largest widget of its column and row
// (widgets taken as centred), with `padding` around each; repositionNow does it on the next Update.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public int columns = 0;
	public Vector2 padding = Vector2.zero;

	bool mReposition = false;

	public bool repositionNow
	{
		set { if (value) mReposition = true; }
	}

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (mReposition) Reposition();
	}

	public virtual void Reposition()
	{
		mReposition = false;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf) children.Add(child);
		}
		int cols = columns > 0 ? Mathf.Min(columns, children.Count) : children.Count;
		int rows = cols > 0 ? (children.Count + cols - 1) / cols : 0;
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[rows];
		for (int i = 0; i < children.Count; i++)
		{
			Vector2 size = sizeOf(children[i]);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], size.y);
		}
		float y = 0.0f;
		for (int r = 0; r < rows; r++)
		{
			float x = 0.0f;
			for (int c = 0; c < cols && r * cols + c < children.Count; c++)
			{
				Transform child = children[r * cols + c];
				Vector2 size = sizeOf(child);
				child.localPosition = new Vector3(x + padding.x + size.x * 0.5f, -(y + padding.y + size.y * 0.5f), child.localPosition.z);
				x += colWidth[c] + padding.x * 2.0f;
			}
			y += rowHeight[r] + padding.y * 2.0f;
		}
	}

	static Vector2 sizeOf(Transform t)
	{
		UIWidget widget = t.GetComponent<UIWidget>();
		if (widget == null) return Vector2.zero;
		return new Vector2(widget.width * t.localScale.x, widget.height * t.localScale.y);
	}
}
