using UnityEngine;
using WELRENIX.Main;

/// <summary>
/// Base class for highlighting an Item.
/// </summary>
public class GraphicHighlight : WelrenixBase
{
    public bool Visible = false;
    public bool Animated = true;
    /// <summary>
    /// The number of full pulses each second.
    /// </summary>
    public float PulsesPerSecond = 1.317f;

    protected string m_spriteShaderName = "SpriteGlow/SpriteHighlighter";
    protected Material m_highlightMaterial;

    protected float m_selectionTime;

    // Pulse phase, in radians.
    protected float m_highlightTimer;
    protected float m_endTime;
    protected bool m_turningOff = false;

    /// <summary>
    /// Sets the visibility and animation state of the sprite.
    /// </summary>
    /// <param name="visible">Whether the highlight should be shown</param>
    public void SetVisible(bool visible)
    {
        if (visible)
        {
            Visible = true;
            m_turningOff = false;
            m_selectionTime = Time.time;
        }
        else
        {
            // The timer counts half-pulses, where whole values reach an edge of the pulse, even
            // values are dark and odd values are bright.
            float timer = (Time.time - m_selectionTime) * PulsesPerSecond;
            bool endOnDarkness = ((int)timer) % 2 == 0;

            if (endOnDarkness)
            {
                float roundTimer = Mathf.Ceil(timer);
                // This reflects the phase about the next whole value so the fade continues in the
                // dark direction. For example, a timer of 2.3 becomes 3.7 by moving the selection
                // time back by 1.4 half-pulses, 1.4 / PulsesPerSecond seconds.
                float delta = 2.0f * (roundTimer - timer);
                m_selectionTime -= delta / PulsesPerSecond;
                timer += delta;
            }
            // Stops at the next even value, which is dark. For example, a timer of 3.7 gives an
            // end time of 4.
            m_endTime = Mathf.Ceil(timer / 2.0f) * 2.0f;
            m_turningOff = true;
        }
    }

    protected override void DoUpdate()
    {
        base.DoUpdate();

        if (Visible)
        {
            float timer = (Time.time - m_selectionTime) * PulsesPerSecond;
            // Converts half-pulses to radians, so one whole pulse covers 2π.
            m_highlightTimer = timer * Mathf.PI;

            if (m_turningOff && timer >= m_endTime)
            {
                Visible = false;
            }
        }
    }
}
