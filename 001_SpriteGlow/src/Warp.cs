/*
 * Twists the "SceneCamera" image with a twirl plus an RGB split. Play activates both and restarts
 * a coroutine that moves the twirl angle from its current value to the target over the given
 * seconds, updating until the twirl reports done. Stop deactivates both and destroys the object,
 * which otherwise survives scene loads.
 */
using WELRENIX.Main;
using System.Collections;
using UnityEngine;

public class Warp : WelrenixBase
{
    private Camera m_camera;
    private Twirl m_twirl;
    private RGBSplit m_rgbSplit;
    private float m_startAngle;
    private float m_targetAngle;
    private float m_duration;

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
        m_twirl = new Twirl(m_camera, 0f);
        m_rgbSplit = new RGBSplit(m_camera, 3f, 0f);

        DontDestroyOnLoad(gameObject);
    }

    private IEnumerator Routine()
    {
        float elapsedTime = 0f;

        while(!m_twirl.isDone)
        {
            elapsedTime += Time.deltaTime;
            m_twirl.Angle = Mathf.Lerp(m_startAngle, m_targetAngle, elapsedTime / m_duration);
            m_twirl.Update();
            yield return null;
        }
    }

    public void Play(float targetAngle, float duration)
    {
        // Starting from the current angle lets a second Play continue from where the first left
        // off. For example, 0 to 90 over 2 s gives 45 after 1 s.
        m_startAngle = m_twirl.Angle;
        m_targetAngle = targetAngle;
        m_duration = duration;

        m_twirl.Activate();
        m_rgbSplit.Activate();
        StopAllCoroutines();
        StartCoroutine(Routine());
    }

    public void Stop()
    {
        StopAllCoroutines();
        m_twirl.Deactivate();
        m_rgbSplit.Deactivate();
        m_camera = null;
        m_twirl = null;
        m_rgbSplit = null;
        Destroy(gameObject);
    }
}
