using WELRENIX.Utility;

/// <summary>
/// Fades the NGUI widget (label, sprite, ...) on this object through its alpha.
/// </summary>
public class FadingWidget : ObjectFader
{
    private UIWidget m_widget;

    /// <summary>
    /// Found on first use, so it also works on an object that was inactive at Awake.
    /// </summary>
    private UIWidget Widget
    {
        get
        {
            if (m_widget == null)
                m_widget = GetComponent<UIWidget>();
            return m_widget;
        }
    }

    #region ObjectFader Overrides
    public override float Alpha
    {
        get
        {
            return Widget.alpha;
        }
        set
        {
            Widget.alpha = value;
        }
    }
    #endregion
}
