/*
 * Drives a radial blur on the camera named "SceneCamera". Blur starts or retargets a timed change
 * of the blur amount, DoUpdate moves the amount toward the target each frame, and Reset or
 * destruction deactivates the effect and drops it.
 */
using WELRENIX.Main;
using UnityEngine;

public class BlurTheScene : WelrenixBase
{
    private Camera m_sceneCamera;
    private RadialBlur m_blur = null;
    private float m_duration = 0.0f;
    private float m_startAmount = 0.0f;
    private float m_targetAmount = 0.0f;
    private float m_startTime = 0.0f;

    protected override void DoAwake()
    {
        base.DoAwake();
        foreach(var cam in Camera.allCameras)
        {
            if(cam.name == "SceneCamera")
            {
                m_sceneCamera = cam;
                break;
            }
        }
    }

    protected override void DoUpdate()
    {
        if (m_blur != null)
        {
            var time = Time.time - m_startTime;
            // Mathf.Lerp clamps its factor, so once the duration has passed the amount holds at
            // the target. For example, Blur(1, 2) from an amount of 0.4 gives 0.7 after one
            // second.
            m_blur.Amount = Mathf.Lerp(m_startAmount, m_targetAmount, time / m_duration);
            m_blur.Update();
        }
    }

    protected override void DoDestroy()
    {
        Reset();
    }

    public void Blur(float targetValue, float duration)
    {
        m_duration = duration;
        m_targetAmount = targetValue;
        m_startTime = Time.time;
        if (m_blur == null)
        {
            m_startAmount = 0.0f;
            m_blur = new RadialBlur(m_sceneCamera, 0.0f);
            m_blur.Activate();
        }
        else
        {
            // Retargeting a running blur starts from its current amount, not from zero.
            m_startAmount = m_blur.Amount;
        }
    }

    public void Reset()
    {
        if (m_blur != null)
        {
            m_blur.Deactivate();
            m_blur = null;
        }
    }
}
