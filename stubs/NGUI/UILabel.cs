// Stands in for NGUI 2.x UILabel: a text widget that wraps its text with its font.
using UnityEngine;

public class UILabel : UIWidget
{
	private string m_text = string.Empty;

	public UIFont font { get; set; }

	/// <summary>
	/// The text as set; null is kept as an empty string.
	/// </summary>
	public string text
	{
		get { return m_text; }
		set { m_text = value ?? string.Empty; }
	}

	/// <summary>
	/// Wrapping width in pixels; 0 means no wrapping.
	/// </summary>
	public int lineWidth { get; set; }

	/// <summary>
	/// Lines shown at most; 0 means no limit.
	/// </summary>
	public int maxLineCount { get; set; }

	public bool supportEncoding { get; set; } = true;

	public UIFont.SymbolStyle symbolStyle { get; set; }

	/// <summary>
	/// The text as shown: wrapped to lineWidth (in font units, so divided by the label's scale) and
	/// cut after maxLineCount lines. Without a font the text is shown as it is.
	/// </summary>
	public string processedText
	{
		get
		{
			if (font == null)
			{
				return m_text;
			}
			return font.WrapText(m_text, lineWidth / transform.localScale.x, maxLineCount, supportEncoding);
		}
	}
}
