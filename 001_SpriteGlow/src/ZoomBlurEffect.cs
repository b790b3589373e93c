/*
 * Transition that zooms toward a scene item. Intro looks up the WelrenixSceneItem whose UniqueID
 * equals Target. If one is found, Intro runs a fade to black, a radial blur and a zoom toward the
 * item's position, each in its own coroutine. If none is found, it runs only the fade. Outro runs
 * a fade from black. Whichever fade is running decides the end: when it finishes, it stops the
 * other routines, deactivates the effects and notifies handlers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.TransitionSystem;
using WELRENIX.PostProcess;
using System.Collections;

public class ZoomBlurEffect : BaseTransition
{
    private Camera m_sceneCamera;
    private RadialBlur m_blur;
    private IEffect m_zoom;
    private float m_zoomDuration = 1.0f;

    public ZoomBlurEffect()
    {

    }
    
    protected override void DoAwake()
    {
        base.DoAwake();

        foreach (Camera c in Camera.allCameras)
        {
            if (c.name == "SceneCamera")
            {
                m_sceneCamera = c;
                break;
            }
        }
    }

    public override void Intro()
    {
        // Target comes from BaseTransition and is compared with the UniqueID of every
        // WelrenixSceneItem that GameController returns; Find yields null when nothing matches.
        WelrenixSceneItem sceneItem = GameController.Instance.GetObjects<WelrenixSceneItem>().ToList().Find(o => o.UniqueID == Target);

        if (sceneItem != null)
        {
            FadeToBlack fader = new FadeToBlack(1.0f);
            fader.Activate();

            // The blur is built with 0.2, and UpdateBlurRoutine reads its Amount as the value to
            // ramp up to.
            m_blur = new RadialBlur(m_sceneCamera, 0.2f);
            m_blur.Activate();

            m_zoom = new Zoom(m_sceneCamera, sceneItem.transform.position, 1.0f, 1.0f);
            m_zoom.Activate();

            // Existing routines are stopped before the three new ones start, so only this Intro's
            // fade ends the transition.
            StopAllCoroutines();
            StartCoroutine(UpdateFadeRoutine(fader));
            StartCoroutine(UpdateZoomRoutine(m_zoom));
            StartCoroutine(UpdateBlurRoutine(m_blur));
        }
        else
        {
            FadeToBlack fader = new FadeToBlack(1.0f);
            fader.Activate();

            StopAllCoroutines();
            StartCoroutine(UpdateFadeRoutine(fader));
        }
    }

    public override void Outro()
    {
        FadeFromBlack fader = new FadeFromBlack(1.0f);
        fader.Activate();

        StopAllCoroutines();
        StartCoroutine(UpdateFadeRoutine(fader));
    }

    public override void Destroy()
    {
        Destroy(gameObject);
        m_sceneCamera = null;
        m_blur = null;
        m_zoom = null;
    }

    private IEnumerator UpdateZoomRoutine(IEffect zoom)
    {
        while (zoom.isDone == false)
        {
            zoom.Update();

            yield return null;
        }
    }

    private IEnumerator UpdateBlurRoutine(RadialBlur blur)
    {
        // Ramps Amount from 0 up to its starting value over 0.5 s: at 0.25 s it is half, and after
        // 0.5 s Lerp clamps it at the full value.
        float targetBlur = blur.Amount;
        float elapsedTime = 0.0f;
        float transitionDuration = 0.5f;

        while (blur.isDone == false)
        {
            elapsedTime += Time.deltaTime;
            blur.Amount = Mathf.Lerp(0.0f, targetBlur, elapsedTime / transitionDuration);

            blur.Update();

            yield return null;
        }
    }

    private IEnumerator UpdateFadeRoutine(IEffect effect)
    {
        while (effect.isDone == false)
        {
            effect.Update();

            yield return null;
        }

        // Stops the zoom and blur routines, and any other routine on this behaviour, before
        // deactivating their effects, so none of them updates an effect after it is turned off.
        StopAllCoroutines();

        // The fields are null when no Intro has created a zoom or blur, for example when no target
        // item was found.
        if (m_zoom != null)
        {
            m_zoom.Deactivate();
        }

        if (m_blur != null)
        {
            m_blur.Deactivate();
        }

        effect.Deactivate();

        // Handlers are notified only after every effect has been deactivated.
        NotifyHandlers();
    }

}
