/*
 * Plays a camera quake on "SceneCamera" as one coroutine. The blur comes on with a quick zoom to
 * orthographic size 4.3, then the "Camera" animation plays "Quake" for the requested seconds, then
 * a zoom returns to the starting position at size 4.5. At the end it posts an
 * AnimationCompletedEvent for "Camera" and "Quake" and destroys its own object, which
 * DontDestroyOnLoad keeps alive across scene loads until then. Stop cuts the sequence short,
 * deactivating whichever effects exist and dropping the animation.
 */
using WELRENIX.Animation;
using WELRENIX.EventSystem;
using WELRENIX.Main;
using System.Collections;
using UnityEngine;

/// <summary>
/// A modest shake and momentary zoom simulating an earthquake.
/// </summary>
public class Earthquake : WelrenixBase
{
    private Camera m_camera;
    private IAnimation m_animation;
    private Zoom m_zoomIn;
    private Zoom m_zoomOut;
    private Blur m_blur;
    private float m_duration;

    private IEnumerator EarthquakeRoutine()
    {
        var originalPos = m_camera.transform.position;
        var zoomedInPos = Vector3.one;

        m_blur = new Blur(m_camera);
        // 0.1 is in the place where ZoomToObject passes its duration, and 4.3 is the orthographic
        // size reached.
        m_zoomIn = new Zoom(m_camera, originalPos, 0.1f, 4.3f);
        m_zoomIn.Activate();
        m_blur.Activate();

        while(!m_zoomIn.isDone)
        {
            m_zoomIn.Update();
            yield return null;
        }

        // The position is read only after the zoom-in finishes, so the zoom-out can begin exactly
        // where it ended.
        zoomedInPos = m_camera.transform.position;
        m_animation.Play("Quake");
        yield return new WaitForSeconds(m_duration);
        m_animation.Stop();
        // Rotation is reset after the clip stops, so the camera is left unrotated whatever the
        // clip did.
        m_camera.transform.rotation = Quaternion.identity;

        m_zoomIn.Deactivate();
        m_zoomOut = new Zoom(m_camera, originalPos, 0.1f, 4.5f);
        // The zoom-out starts from the zoomed-in position and size 4.3 and ends at the original
        // position with size 4.5.
        m_zoomOut.StartPosition = zoomedInPos;
        m_zoomOut.StartOrthoSize = 4.3f;
        m_zoomOut.Activate();
        while(!m_zoomOut.isDone)
        {
            m_zoomOut.Update();
            yield return null;
        }

        m_zoomOut.Deactivate();
        m_zoomIn.Deactivate();
        m_blur.Deactivate();

        // The completion event is posted before Destroy, so listeners hear of it while the object
        // still exists.
        EventManager.Instance.PostImmediately(new AnimationCompletedEvent("Camera", "Quake"));

        Destroy(gameObject);
    }

    protected override void DoDestroy()
    {
        m_blur = null;
        m_zoomIn = null;
        m_zoomOut = null;
        m_animation = null;
        m_camera = null;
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
        m_animation = AnimationManager.Instance.GetAnimation("Camera");
        DontDestroyOnLoad(gameObject);
    }

    public void Play(float duration)
    {
        m_duration = duration;
        StopAllCoroutines();
        // A quake still running gives up its blur, and an earlier Stop dropped the animation.
        if (m_blur != null)
        {
            m_blur.Deactivate();
        }
        if (m_animation == null)
        {
            m_animation = AnimationManager.Instance.GetAnimation("Camera");
        }
        StartCoroutine(EarthquakeRoutine());
    }

    public void Stop()
    {
        StopAllCoroutines();
        if (m_zoomOut != null)
        {
            m_zoomOut.Deactivate();
            m_zoomOut = null;
        }
        if (m_zoomIn != null)
        {
            m_zoomIn.Deactivate();
            m_zoomIn = null;
        }
        if (m_blur != null)
        {
            m_blur.Deactivate();
            m_blur = null;
        }
        if (m_animation != null)
        {
            m_animation.Stop();
            // Nulling the animation here is the reason Play fetches it again.
            m_animation = null;
        }
    }
}
