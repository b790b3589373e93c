/*
 * Zooms "SceneCamera" onto a scene item found by UniqueID, and back to the camera position and
 * orthographic size recorded at awake. DoUpdate steps the current zoom each frame, and Reset
 * deactivates it.
 */
using WELRENIX.Main;
using UnityEngine;
using System.Linq;
using WELRENIX.EventSystem;
using WELRENIX.PostProcess;

public class ZoomToObject : WelrenixBase
{
    private Camera m_sceneCamera;
    private IEffect m_zoom;
    private Vector3 m_originalPosition;
    private float m_originalOrtho;
    private float m_duration;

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

        // These are recorded once at awake, and ZoomOut always returns here.
        m_originalPosition = m_sceneCamera.transform.position;
        m_originalOrtho = m_sceneCamera.orthographicSize;
    }

    protected override void DoUpdate()
    {
        if (m_zoom != null)
            m_zoom.Update();
    }

    protected override void DoDestroy()
    {
        Reset();
    }

    public void ZoomIn(string target, float targetOrtho, float duration)
    {
        m_duration = duration;
        var t = GameController.Instance.GetObjects<WelrenixSceneItem>().ToList().Find(o => o.UniqueID == target);
        // An unknown id leaves the current zoom as it is.
        if(t != null)
        {
            m_zoom = new Zoom(m_sceneCamera, t.transform.position, m_duration, targetOrtho);
            m_zoom.Activate();
        }
    }

    public void ZoomOut()
    {
        // ZoomOut reuses the duration from the last ZoomIn call, or zero if none came first.
        m_zoom = new Zoom(m_sceneCamera, m_originalPosition, m_duration, m_originalOrtho);
        m_zoom.Activate();
    }

    public void Reset()
    {
        if (m_zoom != null)
        {
            m_zoom.Deactivate();
            m_zoom = null;
        }
    }
}
