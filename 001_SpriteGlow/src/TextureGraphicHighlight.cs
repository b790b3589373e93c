using UnityEngine;

/// <summary>
/// Highlight for texture-based graphics. Unlike the sprite version, it swaps the shader of the
/// renderer's own material instead of adding a second material.
/// </summary>
public class TextureGraphicHighlight : GraphicHighlight
{
    /// <summary>
    /// you should not be using this class- pass the params into the serializable HighlightParams object for your TextureGraphic!
    /// </summary>
    public float Saturation = 0.77f;
    /// <summary>
    /// These values are written to the material every update, overwriting whatever the material
    /// held, even a material found already using the shader.
    /// </summary>
    public float Brightness = 3.25f;
    public float Contrast = 1.06f;
    public Color Color = new Color(0.64f, 0.56f, 0.6f);

    protected string m_shaderName = "SpriteGlow/SpriteHighlighter";

    protected override void DoAwake()
    {
        base.DoAwake();

        //----------------------------------------------------------------------------
        // check for existing renderer, using our shader
        //----------------------------------------------------------------------------
        foreach (Material material in this.renderer.materials)
        {
            if (material.shader.name == m_shaderName)
            {
                m_highlightMaterial = material;
                break;
            }
        }

        //----------------------------------------------------------------------------
        // If none found, switch the renderer's material to our shader
        //----------------------------------------------------------------------------
        if (m_highlightMaterial == null)
        {
            // Changes the shader of the renderer's material instance in place, so the original
            // look is replaced and not layered over.
            this.renderer.material.shader = Shader.Find(m_shaderName);
            m_highlightMaterial = this.renderer.material;
        }
    }

    protected override void DoDestroy()
    {
        base.DoDestroy();
        // Destroys the material copy made in DoAwake and drops the reference.
        Destroy(m_highlightMaterial);
        m_highlightMaterial = null;
    }

    protected override void DoUpdate()
    {
        base.DoUpdate();
        var glowMat = m_highlightMaterial;
        glowMat.SetFloat("_Visible", Visible ? 1f : 0f);
        glowMat.SetFloat("_Animated", Animated ? 1f : 0f);
        glowMat.SetFloat("_PulsesPerSecond", PulsesPerSecond);
        glowMat.SetFloat("_Saturation", Saturation);
        glowMat.SetFloat("_Brightness", Brightness);
        glowMat.SetFloat("_Contrast", Contrast);
        glowMat.SetColor("_GlowColor", Color);
        // m_highlightTimer is inherited from GraphicHighlight and goes to the shader each frame.
        glowMat.SetFloat("_SelectionTimer", m_highlightTimer);
    }
}
