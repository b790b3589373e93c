using UnityEngine;

using WELRENIX.Utility;

/// <summary>
/// Fades the particle systems on and below this object through the alpha of their start colour.
/// It is clumsy: only particles emitted after a change take the new alpha.
/// </summary>
public class ClumsyParticleFader : ObjectFader
{
    private float m_alpha = 1f;

    #region ObjectFader Overrides
    public override float Alpha
    {
        get
        {
            return m_alpha;
        }
        set
        {
            m_alpha = value;
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
            {
                Color color = system.startColor;
                color.a = value;
                system.startColor = color;
            }
        }
    }
    #endregion
}
