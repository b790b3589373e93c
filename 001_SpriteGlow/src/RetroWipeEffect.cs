/*
 * Base for the pixel wipes. Initialize resets state, picks the draw colour and sizes a
 * low-resolution texture to the screen's aspect ratio. Activate creates the shared ScreenTexture
 * for an intro, and Update calls DoStep once per step interval until NumSteps steps have run.
 * Deactivate destroys the texture after an outro. Subclasses set NumSteps in Initialize and paint
 * into ScreenTexture in DoStep.
 */
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.TransitionSystem;
using WELRENIX.PostProcess;

public abstract class RetroWipeEffect : MonoBehaviour, IEffect
{    
    protected float m_stepLength = 0.1f;
    protected float m_lastStepTime = 0.0f;

    protected int m_texWidth = 48;
    protected int m_texHeight = 28;

    protected int m_currentStep = 0;
    protected bool m_isIntro = true;
    protected Color m_drawColor;

    public bool isDone
    {
        get;
        set;
    }

    private int m_numSteps;
    protected int NumSteps
    {
        get
        {
            return m_numSteps;
        }
        set
        {
            m_numSteps = value;
            // Spreads the whole wipe over about half a second: 9 steps give about 0.056 s per
            // step.
            m_stepLength = 0.5f / m_numSteps;
        }
    }

    public virtual void Initialize(bool intro, Color? drawColor = null)
    {
        isDone = false;
        m_isIntro = intro;
        m_currentStep = 0;

        if (drawColor == null)
        {
			if (m_isIntro) 
			{
				m_drawColor = Color.black;
			}
			else
			{
				// The outro default is transparent white, the same colour Activate creates the
				// texture with, so outro wipes paint pixels back to clear.
				m_drawColor = new Color(1, 1, 1, 0);
			}
        }
        else
        {
            m_drawColor = drawColor.Value;
        }

        float ratio = (float)Screen.width / (float)Screen.height;
        // Example: 1920×1080 gives a ratio of about 1.78, (int)(1.78 × 28) + 1 = 50, and then 50 −
        // 50 % 4 = 48.
        m_texWidth = (int)(ratio * m_texHeight) + 1;
        m_texWidth -= (m_texWidth % 4);
    }

    public virtual void Activate()
    {
        m_lastStepTime = Time.time;

        // The texture is created only for an intro when none exists yet, so an outro draws into
        // the texture its intro filled.
        if ((m_isIntro == true) && ScreenTexture.Instance.isReady == false)
        {
            ScreenTexture.Instance.CreateTexture(m_texWidth, m_texHeight, new Color(1, 1, 1, 0));
            ScreenTexture.Instance.CurrentColor = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
            ScreenTexture.Instance.Draw = true;
        }
    }

    public virtual void Deactivate()
    {
        // Only an outro tears the texture down, so an intro's Deactivate leaves the covered screen
        // in place.
        if ((m_isIntro == false) && ScreenTexture.Instance.isReady == true)
        {
            ScreenTexture.Instance.Draw = false;
            ScreenTexture.Instance.DestroyTexture();
        }
    }

    public virtual void Update()
    {
        // At most one step runs per call, so at low frame rates the wipe takes longer than half a
        // second.
        if ((Time.time - m_lastStepTime) > m_stepLength)
        {
            DoStep();
            m_lastStepTime = Time.time;

            // isDone turns true right after DoStep has run with m_currentStep equal to NumSteps −
            // 1.
            if (++m_currentStep >= m_numSteps)
            {
                isDone = true;
            }
        }
    }

    protected virtual void DoStep()
    {
        
    }
}
