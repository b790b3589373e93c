/*
 * Transition that drives one RetroWipeEffect. Intro and Outro each initialize and activate the
 * effect, and DoUpdate steps it on every update until it is done, then notifies handlers once.
 */
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.TransitionSystem;
using WELRENIX.PostProcess;

public class RetroWipeTransition : BaseTransition
{
    /// <summary>
    /// Must be assigned before Intro, Outro, DoUpdate or Destroy runs.
    /// </summary>
    public RetroWipeEffect CurrentEffect;
    private bool m_notified = false;
    
    protected override void DoAwake()
    {
        // The object survives the next scene load, so the Outro can run in the new scene on the
        // texture the Intro covered.
        DontDestroyOnLoad(gameObject);
    }

    public override void Intro()
    {
        CurrentEffect.Initialize(true);
        CurrentEffect.Activate();
        m_notified = false;
    }

    public override void Outro()
    {
        CurrentEffect.Initialize(false);
        CurrentEffect.Activate();
        m_notified = false;
    }

    protected override void DoUpdate()
    {
        if (CurrentEffect.isDone == false)
        {
            CurrentEffect.Update();
        }
        else if (m_notified == false)
        {
            m_notified = true;
            NotifyHandlers();
        }
    }

    public override void Destroy()
    {
        CurrentEffect.Deactivate();
        Destroy(gameObject);
    }
}
