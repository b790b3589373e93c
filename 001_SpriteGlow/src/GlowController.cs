/*
 * On each level load, attaches a glow highlight component to every item graphic in the scene that
 * shows selection, has a renderer and carries no DontGlow marker. Particle graphics get the
 * particle variant and all others the texture variant.
 */
using UnityEngine;
using WELRENIX.Main;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Creates all of the needed Glow selection highlights.
/// </summary>
public class GlowController : WelrenixBase
{
    private List<WELRENIX.Main.ItemGraphic> GetAllGraphics()
    {
        var graphicsToHighlight = from g in FindObjectsOfType<ItemGraphic>()
                                  where g.ShowSelection && g.gameObject.renderer != null && g.GetComponent<DontGlow>() == null
                                  select g;

        return graphicsToHighlight.ToList();
    }

    private void OnLevelWasLoaded(int level)
    {
        List<ItemGraphic> graphics = this.GetAllGraphics();

        // With no qualifying graphics there is nothing to attach.
        if (graphics.Count == 0)
        {
            return;
        }

        List<GraphicHighlight> highlights = new List<GraphicHighlight>();

        foreach (ItemGraphic graphic in graphics)
        {
            // A graphic that already has a highlight is skipped, so repeated level loads never
            // give it a second component.
            if (graphic.GetComponent<GraphicHighlight>() == null)
            {
                GraphicHighlight highlight = null;

                if (graphic is ParticleGraphic)
                {
                    highlight = graphic.gameObject.AddComponent<ParticleGraphicHighlight>();
                }
                else
                {
                    highlight = graphic.gameObject.AddComponent<TextureGraphicHighlight>();
                }

                highlights.Add(highlight);
            }
        }
    }
}
