using WELRENIX.GUI;
using UnityEngine;

/// <summary>
/// Window that opens and closes by tweening its position between the start point and
/// TweenToPosition.
/// </summary>
[AddComponentMenu("WELRENIX/Gui/Windows/Tweening Window")]
[RequireComponent(typeof(UIPanel))]

public class TweeningWindow : GuiWindow
{
    public bool TweenRelativeToPosition = false;
    public Vector3 TweenToPosition;
    public float TweenDuration = 1.0f;

    private Vector3 m_startingPosition;

    protected override void DoStart()
    {
        base.DoStart();
        // The position is taken at start, so closing returns to wherever the window stood then.
        // TweenPosition moves the local position, so the local one is kept.
        m_startingPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
    }

    /// <summary>
    /// Initiate opening the window.
    /// </summary>
    public override void Show()
    {
        if(m_state == WindowState.IsShown)
        {
            return;
        }

        m_state = WindowState.Showing;
        Play(true);
    }

    /// <summary>
    /// Initiate closing the window
    /// </summary>
    public override void Hide()
    {
        if(m_state == WindowState.Hidden)
        {
            return;
        }

        m_state = WindowState.Hiding;
        Play(false);
    }

    /// <summary>
    /// Sets the new state of the window depending on the current state.
    /// </summary>
    protected virtual void OnFinished()
    {
        if(m_state == WindowState.Hiding)
        {
            m_state = WindowState.Hidden;
        }
        else if(m_state == WindowState.Showing)
        {
            m_state = WindowState.IsShown;
        }
    }

    /// <summary>
    /// Tween the window either open or closed.
    /// </summary>
    /// <param name="forward"> Tween forward? </param>
    protected virtual void Play(bool forward)
    {
        Vector3 vector = new Vector3(0, 0, 0);
        if(TweenRelativeToPosition)
        {
            // In relative mode the opening target is an offset from the current position instead
            // of an absolute place; closing always returns to the start.
            vector.Set(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
        }
        if(forward)
        {
            vector += TweenToPosition;
        }
        else
        {
            vector = m_startingPosition;
        }

        var tween = TweenPosition.Begin(gameObject, TweenDuration, vector);
        // NGUI calls OnFinished by name when the tween ends, which settles the Showing or Hiding
        // state.
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "OnFinished";
    }
}
