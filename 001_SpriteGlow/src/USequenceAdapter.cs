using WELRENIX;
using WELRENIX.Main;
using WELRENIX.ThirdPartyInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Custom adapter to allow a USequence to exist within WELRENIX and provide a common API to the
/// client code.
/// </summary>
public class USequenceAdapter : WelrenixBase , IUSequence
{

    /// <summary>
    /// Public so it can be set per instance in the Inspector; Order exposes it read-only through
    /// IUSequence.
    /// </summary>
    public int SequenceOrder = 0;

    public int Order
    {
        get { return SequenceOrder; }
    }

    /// <summary>
    /// Called when the entity is being activated.
    /// </summary>
    protected override void DoAwake()
    {
        // The sequencer must sit on the same GameObject. Without it, every call below does nothing
        // and Playing stays false.
        m_sequencer = GetComponent<USSequencer>();

        if (m_sequencer == null)
        {
            Debugger.Log(Debugger.Severity.ERROR, "Unable to locate USSequencer component from the adapter.");
        }
    }

    /// <summary>
    /// Called during scene start up.
    /// </summary>
    protected override void DoStart()
    {
        if (m_sequencer != null)
        {
            // Each subscription made here has a matching removal in DoDestroy.
            m_sequencer.PlaybackStarted += OnPlaybackStarted;
            m_sequencer.PlaybackPaused += OnPlaybackPaused;
            m_sequencer.PlaybackStopped += OnPlaybackStopped;
            m_sequencer.PlaybackFinished += OnPlaybackFinished;
        }
    }

    /// <summary>
    /// Called during scene tear down.
    /// </summary>
    protected override void DoDestroy()
    {
        if (m_sequencer != null)
        {
            m_sequencer.PlaybackStarted -= OnPlaybackStarted;
            m_sequencer.PlaybackPaused -= OnPlaybackPaused;
            m_sequencer.PlaybackStopped -= OnPlaybackStopped;
            m_sequencer.PlaybackFinished -= OnPlaybackFinished;
        }

        m_handlers.ForEach(h => h = null);
        m_handlers.Clear();
    }

    /// <summary>
    /// Called when a USequence is started.
    /// </summary>
    private void OnPlaybackStarted()
    {
        // Handlers run in the order they were added. Each receives this adapter as IUSequence plus
        // the event type.
        m_handlers.ForEach(h => h(this, USequencerEventType.STARTED));
    }

    /// <summary>
    /// Called when a USequence is paused.
    /// </summary>
    private void OnPlaybackPaused()
    {
        m_handlers.ForEach(h => h(this, USequencerEventType.PAUSED));
    }

    /// <summary>
    /// Called when a USequence is stopped.
    /// </summary>
    private void OnPlaybackStopped()
    {
        m_handlers.ForEach(h => h(this, USequencerEventType.STOPPED));
    }

    /// <summary>
    /// Called when a USequence playback is finished.
    /// </summary>
    private void OnPlaybackFinished()
    {
        m_handlers.ForEach(h => h(this, USequencerEventType.FINISHED));
    }

    public bool Playing
    { 
        get
        {
            // Reports false rather than failing when no sequencer was found.
            return m_sequencer != null ? m_sequencer.IsPlaying : false;
        }
    }

    /// <summary>
    /// Plays the animation.
    /// </summary>
    public void Play()
    {
        if (m_sequencer != null)
        {
            m_sequencer.Play();
        }
    }

    /// <summary>
    /// Pauses the animation.
    /// </summary>
    public void Pause()
    {
        if (m_sequencer != null)
        {
            m_sequencer.Pause();
        }
    }

    /// <summary>
    /// Stops the animation.
    /// </summary>
    public void Stop()
    {
        if (m_sequencer != null)
        {
            m_sequencer.Stop();
        }
    }

    /// <summary>
    /// Adds USequencer notification handler.
    /// </summary>
    public void AddNotificationHandler(USequencerEventDelegate handler)
    {
        // Duplicates are ignored, so a handler added twice is called once per event and one
        // removal detaches it.
        if (!m_handlers.Contains(handler))
        {
            m_handlers.Add(handler);
        }
    }

    /// <summary>
    /// Removes USequencer notification handler.
    /// </summary>
    public void RemoveNotificationHandler(USequencerEventDelegate handler)
    {
        // Removing a handler that was never added does nothing.
        m_handlers.Remove(handler);
    }

    List<USequencerEventDelegate> m_handlers = new List<USequencerEventDelegate>();
    USSequencer m_sequencer;
}
