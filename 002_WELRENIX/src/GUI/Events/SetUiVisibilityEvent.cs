using System.Collections.Generic;
using WELRENIX.EventSystem;

namespace WELRENIX.GUI.Events
{
    /// <summary>
    /// Posted to show or hide the UI (a null list of UI objects means all of it). MainUIController
    /// receives it.
    /// </summary>
    public class SetUiVisibilityEvent : EventBase
    {
        public bool Visible { get; private set; }
        public float FadeDuration { get; private set; }
        public List<string> UIObjects { get; private set; }

        public SetUiVisibilityEvent(bool visible) : this(visible, -1.0f, null)
        {
        }

        public SetUiVisibilityEvent(bool visible, float fadeDuration, List<string> uiObjects)
        {
            Visible = visible;
            FadeDuration = fadeDuration;
            UIObjects = uiObjects;
        }
    }
}
