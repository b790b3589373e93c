/*
 * Teleport transition. Intro runs a Vortex on the scene camera built with 0 and 700, alongside a
 * white FadeToColor built with 0 and 1, both over three seconds. Outro runs both effects with the
 * values reversed. Routine updates the two effects each frame until both report done, then
 * notifies handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.TransitionSystem;
using WELRENIX.PostProcess;
using System.Collections;

public class TeleportTransition : BaseTransition
{
	private Camera m_sceneCamera;
	private IEffect m_vortex;
	private IEffect m_fade;
	
	// How long it takes for us to vortex and fade
	private float m_duration = 3.0f;

	public TeleportTransition()
    {

    }

	protected override void DoAwake()
	{
		base.DoAwake();
		
		// This system is designed to only work on the main scene cam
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
		m_vortex = new Vortex(m_sceneCamera, 0.0f, 700.0f, m_duration);
		m_vortex.Activate();
		
		m_fade = new FadeToColor(Color.white, 0.0f, 1.0f, m_duration);
		m_fade.Activate();

		// Stopping first leaves only one Routine updating the current effects.
		StopAllCoroutines();
		StartCoroutine(Routine());
	}

	/// <summary>
	/// Requires Intro to have run first, because m_vortex is deactivated before it is replaced.
	/// </summary>
	public override void Outro()
	{
		// Just in case
		m_vortex.Deactivate();
		
		m_vortex = new Vortex(m_sceneCamera, 700.0f, 0.0f, m_duration);
		m_vortex.Activate();
		
		m_fade = new FadeToColor(Color.white, 1.0f, 0.0f, m_duration);
		m_fade.Activate();
		
		StopAllCoroutines();
        StartCoroutine(Routine());
	}

	public override void Destroy()
	{
		Destroy(gameObject);
		
		m_vortex.Deactivate();
		m_fade.Deactivate();
		
		m_vortex = null;
		m_fade = null;
	}

    private IEnumerator Routine()
    {
        // The || keeps both effects updating until the slower one finishes.
        while (m_vortex.isDone == false || m_fade.isDone == false)
        {
            m_vortex.Update();
			m_fade.Update();
			
            yield return null;
        }

        NotifyHandlers();
    }
}
