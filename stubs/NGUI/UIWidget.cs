// Stands in for NGUI 2.x UIWidget: the base of the drawn widgets; it keeps colour, alpha and depth.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	private Color m_color = Color.white;

	public Color color
	{
		get { return m_color; }
		set { m_color = value; }
	}

	/// <summary>
	/// The alpha channel of the widget's colour.
	/// </summary>
	public float alpha
	{
		get { return m_color.a; }
		set { m_color.a = value; }
	}

	public int depth { get; set; }

	/// <summary>
	/// Nothing to do: this stand-in has no art, so there is no pixel size to match.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
	}
}
