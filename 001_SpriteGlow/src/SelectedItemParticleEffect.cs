using UnityEngine;
using System.Collections;
using WELRENIX.Utility;
using WELRENIX.Main;
using System.Collections.Generic;

/// <summary>
/// Handles turning on and off particle effects associated with a selected item
/// </summary>
public class SelectedItemParticleEffect : SelectedEffect
{
    /// <summary>
    /// Uses the first ParticleSystem found on this object or its children.
    /// </summary>
    private ParticleSystem m_system = null;
    public float zOffset = -0.1f;

    private void Awake ()
    {
        m_system = GetComponentInChildren<ParticleSystem>();
    }

    /// <summary>
    /// Tells this object to disable and stop associated particles from emitting
    /// </summary>
    public override void Disable()
    {
        // Stops new particles from spawning, while the ones already alive finish out their
        // lifetime.
        m_system.enableEmission = false;
    }

    /// <summary>
    /// Tells this object to play and enable associated particles
    /// </summary>
    public override void Enable()
    {
        m_system.enableEmission = true;
        // This is an endless battle with Unity and its z-fighting -- particles should always layer in this particular direction.
        transform.localPosition = new Vector3(0, 0, zOffset);
    }

    /// <summary>
    /// Handler that specifies the graphics this object should highlight
    /// </summary>
    /// <param name="graphics">The associated graphics to highlight</param>
    public override void Initialize(IEnumerable<ItemGraphic> graphics)
    {
        // no action needed
    }

    /// <summary>
    /// Whether or not the selected effect is on
    /// </summary>
    public override bool isOn
    {
        get
        {
            // Reports whether particles are still being emitted, not whether any are visible.
            return m_system.enableEmission;
        }
    }

}
