// Stands in for NGUI 2.x UIFont: measures and wraps text. Every glyph is half as wide as a line is
// high, and sizes are in units of the font size, as NGUI gives them.
using System.Globalization;
using System.Text;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle
	{
		None,
		Uncolored,
		Colored,
	}

	private const float GlyphWidth = 0.5f;

	/// <summary>
	/// Width of the widest line and the number of lines; colour tags take no room when encoding is on.
	/// </summary>
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		float x = 0f;
		float widest = 0f;
		int lines = 1;
		for (int i = 0; i < text.Length; ++i)
		{
			int tag = encoding ? TagLength(text, i) : 0;
			if (tag > 0)
			{
				i += tag - 1;
			}
			else if (text[i] == '\n')
			{
				++lines;
				x = 0f;
			}
			else
			{
				x += GlyphWidth;
				widest = Mathf.Max(widest, x);
			}
		}
		return new Vector2(widest, lines);
	}

	/// <summary>
	/// Breaks lines longer than maxWidth at their last space (or inside a word that has none) and
	/// cuts the text where a line beyond maxLineCount (if above 0) would begin. Below a width of 1
	/// nothing wraps. Used by UILabel.processedText.
	/// </summary>
	internal string WrapText(string text, float maxWidth, int maxLineCount, bool encoding)
	{
		StringBuilder sb = new StringBuilder();
		int lines = 1;
		float x = 0f;
		int space = -1;
		float afterSpace = 0f;
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			int tag = encoding ? TagLength(text, i) : 0;
			if (tag > 0)
			{
				sb.Append(text, i, tag);
				i += tag - 1;
				continue;
			}
			bool full = maxWidth >= 1f && x > 0f && x + GlyphWidth > maxWidth;
			if (c == '\n' || full)
			{
				if (maxLineCount > 0 && lines == maxLineCount)
				{
					break;
				}
				++lines;
				if (c == '\n' || c == ' ')
				{
					sb.Append('\n');
					x = 0f;
					space = -1;
					continue;
				}
				if (space >= 0)
				{
					sb[space] = '\n';
					x = afterSpace;
				}
				else
				{
					sb.Append('\n');
					x = 0f;
				}
				space = -1;
			}
			if (c == ' ')
			{
				space = sb.Length;
				afterSpace = 0f;
			}
			else
			{
				afterSpace += GlyphWidth;
			}
			sb.Append(c);
			x += GlyphWidth;
		}
		return sb.ToString();
	}

	/// <summary>
	/// Length of the colour tag ("[rrggbb]" or "[-]") starting at index i, or 0.
	/// </summary>
	private static int TagLength(string text, int i)
	{
		if (text[i] != '[')
		{
			return 0;
		}
		if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']')
		{
			return 3;
		}
		int rgb;
		if (i + 7 < text.Length && text[i + 7] == ']' &&
			int.TryParse(text.Substring(i + 1, 6), NumberStyles.AllowHexSpecifier, null, out rgb))
		{
			return 8;
		}
		return 0;
	}
}
