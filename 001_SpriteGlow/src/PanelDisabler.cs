using WELRENIX.Utility;

/// <summary>
/// Fades the NGUI panel on this object. After SetActive(false) the panel's GameObject is
/// deactivated once its fade to 0 is over; SetActive(true) activates it again and fades it in.
/// </summary>
public class PanelDisabler : ObjectFader
{
    private UIPanel m_panel;
    private bool m_shown = true;

    /// <summary>
    /// Found on first use, so it also works on an object that was inactive at Awake.
    /// </summary>
    private UIPanel Panel
    {
        get
        {
            if (m_panel == null)
                m_panel = GetComponent<UIPanel>();
            return m_panel;
        }
    }

    /// <summary>
    /// Shows or hides the panel at once.
    /// </summary>
    public void SetActive(bool active)
    {
        SetActive(active, 0f);
    }

    /// <summary>
    /// Shows or hides the panel with a fade of fadeSpeed seconds (0 is immediate). FadeEnded is
    /// raised when the fade is over.
    /// </summary>
    public void SetActive(bool active, float fadeSpeed)
    {
        m_shown = active;
        if (active)
            Panel.gameObject.SetActive(true);

        // An inactive object cannot run the fade coroutine: a panel that is already off is only
        // set to its end alpha.
        if (gameObject.activeInHierarchy)
            FadeTo(active ? 1f : 0f, fadeSpeed);
        else
            Alpha = active ? 1f : 0f;
        DisableWhenHidden();
    }

    protected override void DoUpdate()
    {
        DisableWhenHidden();
    }

    /// <summary>
    /// Deactivating stops the fade coroutine, so it waits until the fade (and its FadeEnded) is
    /// over.
    /// </summary>
    private void DisableWhenHidden()
    {
        if (!m_shown && !Fading)
            Panel.gameObject.SetActive(false);
    }

    #region ObjectFader Overrides
    public override float Alpha
    {
        get
        {
            return Panel.alpha;
        }
        set
        {
            Panel.alpha = value;
        }
    }
    #endregion
}
