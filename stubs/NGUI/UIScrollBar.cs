// Stands in for NGUI 2.x UIScrollBar: a scroll position and a bar size, both within 0..1.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	private float m_scroll;
	private float m_size = 1f;

	public float scrollValue
	{
		get { return m_scroll; }
		set { m_scroll = Mathf.Clamp01(value); }
	}

	public float barSize
	{
		get { return m_size; }
		set { m_size = Mathf.Clamp01(value); }
	}

	public float alpha { get; set; } = 1f;
}
