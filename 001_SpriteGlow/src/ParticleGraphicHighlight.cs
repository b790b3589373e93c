/*
 * Drives the pulsing glow for particle graphics. It finds a material that uses the particle
 * highlighter shader, or appends one, and then pushes the base class's visibility and pulse phase
 * into that material each frame.
 */
using UnityEngine;

/// <summary>
/// Particle-based implementation of highlighting
/// </summary>
public class ParticleGraphicHighlight : GraphicHighlight
{
    public float Brightness = 0.5f;

    protected string m_shaderName = "SpriteGlow/ParticleHighlighter";

    protected override void DoAwake()
    {
        base.DoAwake();
        foreach (Material material in renderer.materials)
        {
            if (material.shader.name == m_shaderName)
            {
                m_highlightMaterial = material;
                break;
            }
        }

        // If no renderer material uses the shader, a new one is made with the first material's
        // texture, so the glow pass samples the same image as the particles.
        if (m_highlightMaterial == null)
        {
            Texture original = renderer.material.mainTexture;

            Material custom = new Material(Shader.Find(m_shaderName));
            custom.mainTexture = original;

            // Unity's renderer.materials returns a copy, so the resized array has to be assigned
            // back before the appended material is used.
            Material[] newMaterials = renderer.materials;

            System.Array.Resize(ref newMaterials, newMaterials.Length + 1);
            newMaterials[newMaterials.Length - 1] = custom;

            renderer.materials = newMaterials;

            m_highlightMaterial = custom;
        }

        // Compute brightness from emission rate:
        ParticleSystem system = GetComponent<ParticleSystem>();

        if (system != null)
        {
            // Denser systems glow dimmer. An emission rate of 16 gives 1/4 = 0.25, and rates below
            // 1 clamp to 1 so brightness never exceeds 1.
            Brightness = 1.0f / Mathf.Max(1, Mathf.Sqrt(system.emissionRate));
        }
    }

    protected override void DoUpdate()
    {
        base.DoUpdate();

        Material material = m_highlightMaterial;

        material.SetFloat("_Visible", Visible ? 1.0f : 0.0f);
        material.SetFloat("_Animated", Animated ? 1.0f : 0.0f);
        material.SetFloat("_PulsesPerSecond", PulsesPerSecond);
        material.SetFloat("_Brightness", Brightness);
        material.SetFloat("_SelectionTimer", m_highlightTimer);
    }
}
