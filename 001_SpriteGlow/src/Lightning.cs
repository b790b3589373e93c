/*
 * Flashes the brightness of "SceneCamera" through a BCG effect. Play activates the effect and
 * restarts a coroutine that draws the requested number of strikes, each randomly within the public
 * min and max fields. Each strike waits its delay, ramps brightness to its intensity over its
 * duration, then drops it to zero. After the last strike the object destroys itself, and DoDestroy
 * deactivates the effect.
 */
using WELRENIX.Main;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lightning : WelrenixBase
{
    private BCG m_bcg;
    private Camera m_camera;

    public int Strikes = 4;
    public float IntensityMin = 20f;
    public float IntensityMax = 100f;
    public float DelayMin = 0.05f;
    public float DelayMax = 0.1f;
    public float DurationMin = 0.1f;
    public float DurationMax = 0.2f;

    /// <summary>
    /// Plain holder for one strike's random intensity, the delay before it and its ramp duration.
    /// </summary>
    public class Strike
    {
        public float Intensity { get; set; }
        public float Delay { get; set; }
        public float Duration { get; set; }
    }

    protected override void DoAwake()
    {
        foreach (var cam in Camera.allCameras)
        {
            if (cam.name == "SceneCamera")
            {
                m_camera = cam;
                break;
            }
        }
        m_bcg = new BCG(m_camera);
    }

    private IEnumerator StrikesRoutine(int numberOfStrikes)
    {
        float elapsedTime = 0f;
        var strikes = new List<Strike>();
        for (int i = 0; i < numberOfStrikes; ++i)
        {
            var strike = new Strike();
            strike.Intensity = Random.Range(IntensityMin, IntensityMax);
            strike.Delay = Random.Range(DelayMin, DelayMax);
            strike.Duration = Random.Range(DurationMin, DurationMax);
            strikes.Add(strike);
        }

        foreach (var strike in strikes)
        {
            yield return new WaitForSeconds(strike.Delay);
            var startBrightness = m_bcg.Brightness;
            // Mathf.Lerp clamps its factor, so once the elapsed time passes the duration the
            // brightness equals the intensity exactly and the loop ends. For example, intensity 60
            // over 0.15 s starting from zero is 30 at 0.075 s.
            while (m_bcg.Brightness != strike.Intensity)
            {
                elapsedTime += Time.deltaTime;
                m_bcg.Brightness = Mathf.Lerp(startBrightness, strike.Intensity, elapsedTime / strike.Duration);
                m_bcg.Update();
                yield return null;
            }
            m_bcg.Brightness = 0f;
            m_bcg.Update();
            // Resetting the timer gives each strike its own ramp timing.
            elapsedTime = 0f;
        }

        strikes.Clear();
        Destroy(gameObject);
    }

    protected override void DoDestroy()
    {
        m_bcg.Deactivate();
        m_bcg = null;
        m_camera = null;
    }

    public void Play(int strikes)
    {
        m_bcg.Activate();
        StopAllCoroutines();
        StartCoroutine(StrikesRoutine(strikes));
    }

    public void Stop()
    {
        StopAllCoroutines();
        // A strike cut off while ramping up leaves no brightness behind; Play activates it again.
        m_bcg.Brightness = 0f;
        m_bcg.Update();
        m_bcg.Deactivate();
    }
}
