using UnityEngine;
using System.Collections;
using WELRENIX.Utility;
using WELRENIX.Main;
using System.Collections.Generic;

/// <summary>
/// Handles turning on and off glow effects associated with a selected item
/// </summary>
public class GlowSelectionEffect : SelectedEffect
{
    private List<GraphicHighlight> m_highlights = new List<GraphicHighlight>();

    /// <summary>
    /// Handler that specifies the graphics this object should highlight
    /// </summary>
    /// <param name="graphics">The associated graphics to highlight</param>
    public override void Initialize(IEnumerable<ItemGraphic> graphics)
    {
        if (m_highlights == null)
        {
            // Disable dropped the list.
            m_highlights = new List<GraphicHighlight>();
        }
        // Only graphics that GlowController has given a highlight can be shown.
        foreach (ItemGraphic graphic in graphics)
        {
            GraphicHighlight highlight = graphic.GetComponent<GraphicHighlight>();

            if (highlight != null)
            {
                m_highlights.Add(highlight);
            }
        }
    }

    /// <summary>
    /// Tells this object to show the associated glow highlights
    /// </summary>
    public override void Enable()
    {
        if (m_highlights == null || m_highlights.Count == 0)
        {
            Debug.Log("No compatible graphic selected.");
            return;
        }

        foreach (GraphicHighlight highlight in m_highlights)
        {
            highlight.SetVisible(true);
        }
    }

    /// <summary>
    /// Tells this object to hide the associated glow highlights
    /// </summary>
    public override void Disable()
    {
        if (m_highlights != null)
        {
            foreach (GraphicHighlight highlight in m_highlights)
            {
                // Hiding is animated, so each highlight fades out over the rest of its pulse
                // instead of vanishing at once.
                highlight.SetVisible(false);
            }
            // The list is cleared and then set to null, so after Disable this effect cannot be
            // enabled again until Initialize is called.
            m_highlights.Clear();
            m_highlights = null;
        }
    }

    /// <summary>
    /// Whether or not the selected effect is on
    /// </summary>
    public override bool isOn
    {
        get
        {
            // The first highlight stands for them all, since they are always switched together.
            return (m_highlights != null && m_highlights.Count > 0)? m_highlights[0].Visible : false;
        }
    }
}
