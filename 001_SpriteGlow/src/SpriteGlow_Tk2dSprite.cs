using UnityEngine;

/// Glow script for use with tk2dSprite components.
/// Allows for setting of glow parameters in the scene window, and animates
/// the glow colors over time.
public class SpriteGlow_Tk2dSprite : MonoBehaviour {

    /// SpriteData to be manipulated by this Tk2dSprite.  Should not change after initialization.
    private SpriteGlow.Tk2d.CSpriteData m_spriteData;

    /// Color to be interpolated with BaseGlowColor2
    public Color BaseGlowColor1 = Color.white;

    /// Color to be interpolated with EdgeGlowColor2
    public Color EdgeGlowColor1 = Color.green;

    /// Color to be interpolated with BaseGlowColor1.
    public Color BaseGlowColor2 = Color.white;

    /// Color to be interpolated with EdgeGlowColor1.
    public Color EdgeGlowColor2 = Color.blue;

    /// Toggle the glow's visibility.
    public bool Visible = true;

    public bool AnimateGlow = true;

    /// Pulses per second between 2 colors.
    public float PulsesPerSecond = 4.0f;

    /// Width (in pixels) of the glow effect.
    public int GlowWidth = 10;

    /// Intensity of the glow (overdriving colors allows for more intense glows).
    [Range(0f, 1f)]
    public float Intensity = 1.0f;

    /// Should a glow be generated for this object?
    public bool InternalGlow = false;

    /// Alpha cuttoff on original texture (255 = no glow for sprite)
    [Range(1, 255)]
    public int AlphaCutoff = 192;

    /// Only highlight edges inside the sprite?
    public bool OnlyHighlightSprite = false;

    /// Value used to determine where in between the 2 colors the glow is.
    private double ColorLerp;

    /// <summary>
    /// Does initialization for the Glow
    /// </summary>
    /// <param name="p_spriteData">The tk2d sprite data to use- this should have already been completely initialized because we use this for read-only purposes here.</param>
    internal void InitializeGlow(SpriteGlow.Tk2d.CSpriteData p_spriteData)
    {
        // Binds the glow to its sprite data both ways, so the data can reach this component
        // through SpriteGameObject. Must run before Initialize, which otherwise logs an error and
        // adds no material.
        m_spriteData = p_spriteData;
        m_spriteData.SpriteGameObject = this;
    }
	
    public void Awake()
    {
        //Can't do stuff here- Things might not be initialized.
    }

    // Can't do this in Awake, because at that point the tk2dSprite's initialization has not neccessarily occured.
    // Thus, our initialize method fails because it does not have any data to work with.
    // Not that we modify the "materials" array for the renderer- which is important because that makes a copy of it.
    // Look at tk2dBaseSprite to see how to go about this kind of thing (see code regarding SetGlobalRenderState).
    public void Initialize()
    {
        // Null here means InitializeGlow was never called for this object, so there is no atlas to
        // build the glow material from.
        if( m_spriteData == null )
        {
            Debug.LogError("This GameObject had a Glow script but was not initialized- maybe because the atlas was not read/write enabled in Unity?");
            return;
        }

        // create duplicate, set up textures and alpha cutoffs
        m_spriteData.Material = new Material(Shader.Find("SpriteGlow/SpriteGlowShader"));
        // The glow material samples the atlas glow texture as its main texture and the untouched
        // atlas through _OriginalTex.
        m_spriteData.Material.mainTexture = m_spriteData.Atlas.GlowTexture;
        m_spriteData.Material.SetTexture("_OriginalTex", m_spriteData.Atlas.BaseTexture);

        // add the material at the end of the list (must resize and re-assign)
        Material[] tempMaterials = this.renderer.materials;
        // The glow material goes last, after the sprite's own materials, so their order and
        // indices stay unchanged.
        System.Array.Resize<Material>(ref tempMaterials, tempMaterials.Length + 1);
        tempMaterials[tempMaterials.Length - 1] = m_spriteData.Material;
        this.renderer.materials = tempMaterials;
    }

    /// <summary>
    /// Sets shader params for glow each update.
    /// </summary>
    public void Update()
    {
        // Make sure we're ready- but also: not sure why, but sometimes the sprite isn't even there but the thing still exists.
        if( m_spriteData == null )
        {
            // Update can run before InitializeGlow, so this check keeps the frame from touching an
            // absent material.
            return;
        }

        Material glowMat = m_spriteData.Material;
        // While the sprite data is not ready or the glow is hidden, only _Visible is written and
        // the other shader values keep their last settings.
        if( !m_spriteData.IsReady || !this.Visible )
        {
            glowMat.SetFloat("_Visible", 0f);
            return;
        }

        glowMat.SetFloat("_Visible", 1f);
        glowMat.SetFloat( "_Intensity", this.Intensity);
        glowMat.SetVector( "_ExpansionRatio", m_spriteData.GetBloatVector() );
        glowMat.SetVector( "_uvInfo", m_spriteData.UVDims );

        // Figure out color lerping
        if (AnimateGlow == true)
        {
            // Maps a sine wave into 0..1 so the colors swing from Color1 to Color2 and back
            // PulsesPerSecond times a second; at 4 pulses a full cycle takes 0.25 s.
            // Time.fixedTime only advances in fixed steps, so the value changes in small jumps.
            ColorLerp = (System.Math.Sin(Time.fixedTime * System.Math.PI * 2.0f * this.PulsesPerSecond) + 1.0f) / 2.0f;
        }
        else
        {
            // When not animating, the glow holds at Color1 for both base and edge.
            ColorLerp = 0;
        }
        glowMat.SetColor("_BaseGlowColor", Color.Lerp(BaseGlowColor1, BaseGlowColor2, (float)ColorLerp));
        glowMat.SetColor("_EdgeGlowColor", Color.Lerp(EdgeGlowColor1, EdgeGlowColor2, (float)ColorLerp));
    }
}
