using UnityEngine;

/// <summary>A script to tint the camera.</summary>
[ExecuteInEditMode]
public class ColorTint : MonoBehaviour
{
    /// <summary>The material to apply.</summary>
    private Material m_tintMat;

    /// <summary>Gets the material to apply.</summary>
    private Material Mat
    {
        get
        {
            if (m_tintMat == null)
            {
                // Built lazily so the shader, set on the hidden field, is read on first render.
                m_tintMat = new Material(shader);
            }
            return m_tintMat;
        }
    }

    /// <summary>The color to apply to the image.</summary>
	public Color Tint = Color.white;

    /// <summary>The shader to use in post-rendering.</summary>
    [HideInInspector]
    public Shader shader;

    /// <summary>Computes the image.</summary>
    /// <param name="source">The source image.</param>
    /// <param name="dest">The target image to draw to.</param>
    public void OnRenderImage(RenderTexture source, RenderTexture dest)
    {
        // The shader must expose a "_TintColor" property for the tint to take effect.
        Mat.SetColor("_TintColor", Tint);
        Graphics.Blit(source, dest, Mat);
    }
}
