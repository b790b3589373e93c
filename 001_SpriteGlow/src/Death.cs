/*
 * Plays a death transition. Intro builds a red tint on the camera named "SceneCamera" and a
 * one-second fade to black. A coroutine then plays the "BloodyDeath" animation while updating the
 * tint, runs the fade until it is done, switches the tint off and notifies handlers. Outro swaps
 * in a one-second fade from black and notifies when that fade finishes. While a tint exists,
 * DoUpdate pushes the public Value colour into it every frame.
 */
using System.Collections;
using UnityEngine;
using WELRENIX.Input;
using WELRENIX.PostProcess;
using WELRENIX.TransitionSystem;
using System.Collections.Generic;

public class Death : BaseTransition
{
	private RedTint m_tint;
    private IEffect m_fade;
    private Camera m_camera;
    /// <summary>
    /// Copied into the tint on every DoUpdate, so a change made in the inspector or from code shows
    /// on the next frame.
    /// </summary>
    public Color Value = Color.white;

    private IEnumerator IntroRoutine()
    {
        m_tint.Activate();
        
        animation.Play("BloodyDeath");

        // The fade does not start until the animation has stopped playing, so the tint runs alone
        // for the animation's full length.
        while (animation.isPlaying == true)
        {
            m_tint.Update();
            yield return null;
        }

		m_fade.Activate();
        while (m_fade.isDone == false)
        {
            m_fade.Update();
            yield return null;
        }
        
        m_tint.Deactivate();
        NotifyHandlers();
    }

    private IEnumerator OutroRoutine()
    {
        m_fade.Activate();
        while (m_fade.isDone == false)
        {
            m_fade.Update();
            yield return null;
        }

        NotifyHandlers();
    }

    protected override void DoAwake()
    {
        base.DoAwake();

        // If no active camera has this name, m_camera stays null and that null is what Intro
        // passes to RedTint.
        foreach (Camera camera in Camera.allCameras)
        {
            if (camera.name == "SceneCamera")
            {
                m_camera = camera;
                break;
            }
        }
    }

    protected override void DoUpdate()
    {
        if (m_tint != null)
        {
            m_tint.Value = this.Value;
            m_tint.Update();
        }
    }

    protected override void DoDestroy()
    {
        m_camera = null;

        if (m_tint != null)
        {
            m_tint.Deactivate();
            m_tint = null;
        }
    }
    
    public override void Intro()
    {
		m_tint = new RedTint(m_camera);
		m_fade = new FadeToBlack(1.0f);
		
		// Stopping running routines first keeps an earlier intro or outro routine from finishing
		// later and calling NotifyHandlers as well.
		StopAllCoroutines();
        StartCoroutine(IntroRoutine());
    }

	public override void Outro()
	{
		// Only the fade is replaced here, and the tint built by Intro is left as it is.
		m_fade = new FadeFromBlack(1.0f);
		
		StopAllCoroutines();
        StartCoroutine(OutroRoutine());
	}

    public override void Destroy()
    {
		m_tint.Deactivate();
		m_fade.Deactivate();
		m_tint = null;
		m_fade = null;
		
		Destroy(gameObject);
    }
}
