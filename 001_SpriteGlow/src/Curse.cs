/*
 * Shows a double-vision effect on the camera named "SceneCamera". Play marks the curse active and
 * creates the effect on first use. It then restarts a coroutine that raises the displacement from
 * zero to Modifier over one second, updating the effect each frame until it reports done. Stop and
 * DoDestroy deactivate and drop the effect, and a GameUnloading event stops the ramp and destroys
 * the object.
 */
using WELRENIX.Animation;
using WELRENIX.EventSystem;
using WELRENIX.Main;
using WELRENIX.Save;
using System.Collections;
using UnityEngine;

public class Curse : WelrenixBase
{
    public delegate void Notification();

    public float Modifier { get; set; }
    public bool isActive { get; private set; }

    private DoubleVision m_doubleVision;
    private Camera m_sceneCamera;

    protected override void DoAwake()
    {
        foreach(var cam in Camera.allCameras)
        {
            if(cam.name == "SceneCamera")
            {
                m_sceneCamera = cam;
                break;
            }
        }
    }

    protected override void DoStart()
    {
        EventManager.Instance.Subscribe<GameUnloading>(OnGameUnloading);
    }

    protected override void DoDestroy()
    {
        EventManager.Instance.Unsubscribe<GameUnloading>(OnGameUnloading);
        Cleanup();
    }

    protected virtual void OnGameUnloading(GameUnloading e)
    {
        StopAllCoroutines();
        Destroy(gameObject);
    }

    private IEnumerator DoubleVisionRoutine()
    {
        m_doubleVision.Activate();
        float elapsedTime = 0f;

        while (!m_doubleVision.isDone)
        {
            elapsedTime += Time.deltaTime;
            // The divisor 1.0 fixes the ramp at one second: with Modifier 2, the value is 1.0 half
            // a second in, and Lerp clamps it at 2 after that.
            m_doubleVision.DisplacementModifier = Mathf.Lerp(0.0f, Modifier, elapsedTime / 1.0f);
            m_doubleVision.Update();
            yield return null;
        }
    }

    private void Cleanup()
    {
        if (m_doubleVision != null)
        {
            m_doubleVision.Deactivate();
            m_doubleVision = null;
        }
    }

    public void Play(float modifier = 1F)
    {
        isActive = true;
        Modifier = modifier;
        if (m_doubleVision == null)
        {
            m_doubleVision = new DoubleVision(m_sceneCamera, Modifier);
        }
        // Stopping first keeps a single ramp writing the displacement, and a repeated Play ramps
        // the existing effect from zero again.
        StopAllCoroutines();
        StartCoroutine(DoubleVisionRoutine());
    }

    public void Stop()
    {
        isActive = false;
        StopAllCoroutines();
        Cleanup();
    }
}
