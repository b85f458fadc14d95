// Stand-in for the NGUI plug-in: see README.md.
using UnityEngine;

/// Lays its active children out in cells, in child order, wrapping after maxPerLine.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		repositionNow = false;
		Transform t = transform;
		int x = 0, y = 0;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (!c.gameObject.activeSelf) continue;
			float z = c.localPosition.z;
			c.localPosition = arrangement == Arrangement.Horizontal ?
				new Vector3(cellWidth * x, -cellHeight * y, z) :
				new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

/// Stacks its active children downwards, each taking the height of its widget plus padding.
public class UITable : MonoBehaviour
{
	public Vector2 padding = Vector2.zero;

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		Transform t = transform;
		float y = 0f;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (!c.gameObject.activeSelf) continue;
			UIWidget w = c.GetComponent<UIWidget>();
			if (w == null) w = c.GetComponentInChildren<UIWidget>();
			float h = w == null ? 0f : w.height * c.localScale.y;
			c.localPosition = new Vector3(padding.x, y - padding.y, c.localPosition.z);
			y -= h + padding.y * 2f;
		}
	}
}

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
	public bool runOnlyOnce = true;
}
