// Stands in for NGUI 2.x UIPanel: the container that draws its widgets, with an overall alpha.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	private float m_alpha = 1f;

	/// <summary>
	/// Alpha applied to every widget of the panel, kept within 0..1.
	/// </summary>
	public float alpha
	{
		get { return m_alpha; }
		set { m_alpha = Mathf.Clamp01(value); }
	}
}
