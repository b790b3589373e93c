using UnityEngine;

/// <summary>
/// Adds a pulsing highlight to a renderer, either by reusing a material that already uses the
/// highlighter shader or by appending a new one.
/// </summary>
public class SpriteHighlight_Tk2dSprite : MonoBehaviour
{
    /// <summary>
    /// True only when this script created the material; a material found already on the renderer
    /// keeps its own saturation, brightness, contrast and color.
    /// </summary>
    private bool m_useScriptParams;
    private Material m_highlightMaterial;

    /// Toggle the glow's visibility.
    public bool Visible = true;

    public bool Animated = true;

    /// Pulses per second between 2 colors.
    public float PulsesPerSecond = 2.0f;
       
    public float Saturation = 4.0f;
    public float Brightness = 5.0f;
    public float Contrast = 2.0f;
    public Color Color = Color.white;
    
    void Awake()
    {
        //----------------------------------------------------------------------------
        // check for existing renderer, using our shader
        //----------------------------------------------------------------------------
        foreach (Material material in this.renderer.materials)
        {
            // Shaders are matched by name, so renaming the shader breaks this lookup and a second
            // highlighter material gets added.
            if (material.shader.name == "SpriteGlow/SpriteHighlighter")
            {
                m_highlightMaterial = material;
                m_useScriptParams = false;
                break;
            }
        }

        //----------------------------------------------------------------------------
        // If none found, add a material using our shader to this GameObject's renderer
        //----------------------------------------------------------------------------
        if (m_highlightMaterial == null)
        {
            // create duplicate, use sprite's texture
            var texture = this.renderer.material.mainTexture;
            var mat = new Material(Shader.Find("SpriteGlow/SpriteHighlighter"));
            
            mat.mainTexture = texture;
            // add the material at the end of the list (must resize and re-assign)
            Material[] tempMaterials = this.renderer.materials;
            System.Array.Resize<Material>(ref tempMaterials, tempMaterials.Length + 1);
            tempMaterials[tempMaterials.Length - 1] = mat;
            // The materials array is a copy and has to be assigned back for the added material to
            // render.
            this.renderer.materials = tempMaterials;
            m_highlightMaterial = mat;
            m_useScriptParams = true;
        }
    }

    /// <summary>
    /// Sets shader params for highlight each update.
    /// </summary>
    void Update()
    {
        // Awake always sets m_highlightMaterial, so Update can use it without a null check.
        var glowMat = m_highlightMaterial;
        glowMat.SetFloat("_Visible", Visible ? 1f : 0f);
        glowMat.SetFloat("_Animated", Animated ? 1f : 0f);
        glowMat.SetFloat("_PulsesPerSecond", PulsesPerSecond);

        // Only materials this script created get the public tuning values; a material found on the
        // renderer keeps the values it already had.
        if (m_useScriptParams)
        {
            glowMat.SetFloat("_Saturation", Saturation);
            glowMat.SetFloat("_Brightness", Brightness);
            glowMat.SetFloat("_Contrast", Contrast);
            glowMat.SetColor("_Color", Color);
        }
    }
}
