// Stands in for NGUI 2.x UIGrid: lays its active children out in cells, row by row (Horizontal)
// or column by column (Vertical), maxPerLine to a line (0: one line).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;

	/// <summary>
	/// Places the children from the grid's origin rightwards and downwards, by name if sorted.
	/// Each child keeps its z.
	/// </summary>
	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
			{
				children.Add(child);
			}
		}
		if (sorted)
		{
			children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		}
		int x = 0;
		int y = 0;
		foreach (Transform child in children)
		{
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal ?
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
