/*
 * Text box state at normal size that feeds messages to one of two text writers and runs
 * click-to-continue. m_textWriter is the active writer, and SetRetroMode swaps it between
 * NormalWriter and RetroWriter only after the current one has flushed its text. AddMessage either
 * clears the writer and shows the text at once, or queues it and raises click-to-continue by
 * posting ActionDelayRequest. ProcessClick then skips, pages, advances the queue, and finally
 * clears the request with ActionCompletedEvent. Transition events hide the quill and flush pending
 * text.
 */
using System.Collections;
using System.Collections.Generic;
using WELRENIX.EventSystem;
using WELRENIX.Input;
using WELRENIX.TransitionSystem;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TextBoxNormalized : TextBoxState
{
    public GameObject MaxButton;
    public GameObject ContinueMarker;
    
    public NormalTextWriter NormalWriter;
    public RetroTextWriter RetroWriter;
    private TextWriter m_textWriter;

    public float NormalY = 50f;

    /// <summary>
    /// auto is raised by queued messages and dropped automatically before the last queued message
    /// is shown. forced stays until a click after all text is shown, or until ClearText.
    /// </summary>
    protected enum ClickToContinue
    {
        no = 0,
        auto = 1,
        forced = 2
    }

    /// <summary>
    /// When true, the next AddMessage discards queued text and shows the new message at once, then
    /// turns this off so later messages queue.
    /// </summary>
    protected bool m_showImmediately = true;
    protected ClickToContinue m_requireClickToContinue = ClickToContinue.no;
    private bool m_retroMode = false;

    public bool ContinueMarkerVisible
    {
        get
        {
            if (ContinueMarker == null)
            {
                return false;
            }
            return ContinueMarker.activeSelf;
        }
        set 
        {
            if (ContinueMarker != null)
            {
                ContinueMarker.SetActive(value); 
            }
            // m_textWriter must already be assigned; Awake assigns it before Start first uses this
            // setter.
            m_textWriter.ClickToContinueVisible = value;           
        }
    }
    public bool ClickToContinueRequired { get { return (m_requireClickToContinue != ClickToContinue.no); } }

    private void Awake()
    {
        // Starts on the normal writer; CheckSettings in the controller may switch it to retro.
        m_textWriter = NormalWriter;
    }
    
    // Use this for initialization
    void Start()
    {
        ContinueMarkerVisible = false;
        EventManager.Instance.Subscribe<TransitionStartedEvent>(OnTransitionStarted);
        EventManager.Instance.Subscribe<TransitionReadyEvent>(OnTransitionReady);
    }

    void OnDestroy()
    {
        EventManager.Instance.Unsubscribe<TransitionStartedEvent>(OnTransitionStarted);
        EventManager.Instance.Unsubscribe<TransitionReadyEvent>(OnTransitionReady);
    }
    
    public override void SetActive(float speed)
    {
        base.SetActive(speed);

        TweenPosition.Begin(this.gameObject, speed, new Vector3(transform.position.x, NormalY, transform.position.z));
        m_textWriter.OnShow();
        ContinueMarkerVisible = (m_requireClickToContinue != ClickToContinue.no);        
        MaxButton.SetActive(true);
    }

    public override void SetInactive(float speed)
    {
        base.SetInactive(speed);
        MaxButton.SetActive(false);
        ContinueMarkerVisible = false;
        m_textWriter.OnHide();
    }
    
    private void OnTransitionStarted(TransitionStartedEvent theEvent)
    {   
        // make sure the quill gets put away immediately
        RetroWriter.HideQuill();
    }

    private void OnTransitionReady(TransitionReadyEvent theEvent)
    {
        StartCoroutine(FlushText());
    }

    /// <summary>
    /// Calls Skip once per frame until the writer reports Idle, because one skip may not finish
    /// everything.
    /// </summary>
    private IEnumerator FlushText()
    {
        while (!m_textWriter.Idle)
        {
            m_textWriter.Skip();
            yield return null;
        }
    }

    public void SetRetroMode(bool value)
    {
        if (m_retroMode != value)
        {
            m_retroMode = value;
            // Cancelling running coroutines drops any swap still waiting, so quick toggles end on
            // the last requested writer.
            StopAllCoroutines();
            if (m_retroMode)
            {
                StartCoroutine(SetTextWriterWhenWritingFinished(RetroWriter));               
            }
            else
            {
                StartCoroutine(SetTextWriterWhenWritingFinished(NormalWriter));
            }            
        }
    }

    private IEnumerator SetTextWriterWhenWritingFinished(TextWriter textWriter)
    {
        // The old writer is hidden only after its text is flushed, and the new one is shown only
        // if this state is active.
        yield return FlushText();
        m_textWriter.OnHide();
        m_textWriter = textWriter;
        if (m_active)
        {
            m_textWriter.OnShow();
        }
    }

    /// <summary>
    /// Showing an empty message in immediate mode clears the writer. The flag is set again because
    /// AddMessage turned it off.
    /// </summary>
    public virtual void ClearText()
    {
        m_showImmediately = true;
        AddMessage(string.Empty);
        CancelClickToContinue();
        m_showImmediately = true;
    }

    public void PlayerInitiatedAction()
    {
        m_showImmediately = true;
    }

    /// <summary>
    /// Immediate path: clear, add, then process and advance, so the text shows now. Otherwise the
    /// message queues behind the current one and the player must click to reach it.
    /// </summary>
    public void AddMessage(string value)
    {
        if (m_showImmediately)
        {
            m_textWriter.ClearMessages();
            m_showImmediately = false;
            m_textWriter.AddMessage(value);
            m_textWriter.ProcessNextMessage();
            m_textWriter.AdvanceMessage();
        }
        else
        {
            m_textWriter.AddMessage(value);
            AutoClickToContinue();
        }
    }

    private void AutoClickToContinue()
    {
        if (m_requireClickToContinue == ClickToContinue.no)
        {
            m_requireClickToContinue = ClickToContinue.auto;
        }
        ContinueMarkerVisible = true;
        // Posted with ActionDelayRequest(-1f), paired with the ActionCompletedEvent that
        // CancelClickToContinue posts.
        EventManager.Instance.PostImmediately(new ActionDelayRequest(-1f));
    }

    public void ForceClickToContinue()
    {
        // forced overrides auto, so ProcessClick will not cancel the request when the last queued
        // message is shown.
        m_requireClickToContinue = ClickToContinue.forced;
        ContinueMarkerVisible = true;
        EventManager.Instance.PostImmediately(new ActionDelayRequest(-1f));
    }

    public void CancelClickToContinue()
    {
        // Posts completion only when a request is outstanding, so repeated cancels post nothing
        // extra.
        if (m_requireClickToContinue != ClickToContinue.no)
        {
            m_requireClickToContinue = ClickToContinue.no;
            ContinueMarkerVisible = false;
            EventManager.Instance.PostImmediately(new ActionCompletedEvent());
        }
    }

    /// <summary>
    /// Priority: finish typing, then the next page of this message, then the next queued message,
    /// then release click-to-continue. With auto and one message left, the request is cancelled as
    /// that last message appears. With forced, one more click after everything is shown releases it
    /// and re-enables immediate display.
    /// </summary>
    public override void ProcessClick()
    {
        if (!m_textWriter.Idle)
        {
            m_textWriter.Skip();
        }
        else if (m_textWriter.MoreTextInCurrentMessage)
        {
            m_textWriter.WriteNextPage();
        }
        else if (m_textWriter.MoreTextInQueue)
        {
            if (m_textWriter.RemainingMessages == 1 && m_requireClickToContinue == ClickToContinue.auto)
            {
                CancelClickToContinue();
            }
            m_textWriter.ProcessNextMessage();
            m_textWriter.AdvanceMessage();
        }
        else if (m_requireClickToContinue != ClickToContinue.no)
        {
            CancelClickToContinue();
            m_showImmediately = true;
        }
    }
}
