using UnityEngine;

/// <summary>
/// Plays a particle effect with some lighting included
/// </summary>
public class BurnParticleLighting : MonoBehaviour
{
    /// <summary>
    /// Determines how much light is added
    /// </summary>
    public int LightValue = 10;
    public float TimeDelay;

    private bool m_playing;
    /// <summary>
    /// True while no light is added, so OnDestroy only removes light that is still applied.
    /// </summary>
    private bool m_reset = true;

    /// <summary>
    /// Called when this object is destroyed
    /// </summary>
    private void OnDestroy()
    {
        if (!m_reset)
        {
            LightingManager.Instance.UpdateRoomLighting(-LightValue);
        }
    }

    /// <summary>
    /// Updates this object each frame
    /// </summary>
    private void Update()
    {
        // Adds light once when playback starts and removes it once when it stops, so the level is
        // never added twice.
        if (particleSystem != null && particleSystem.isPlaying)
        {
            if (!m_playing)
            {
                m_playing = true;
                m_reset = false;
                LightingManager.Instance.UpdateRoomLighting(LightValue);
            }
        }
        else if (m_playing)
        {
            m_playing = false;
            m_reset = true;
            LightingManager.Instance.UpdateRoomLighting(-LightValue);
        }
    }
}
