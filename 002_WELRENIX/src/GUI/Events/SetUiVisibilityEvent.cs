using System.Collections.Generic;
using WELRENIX.EventSystem;

namespace WELRENIX.GUI.Events
{
    /// <summary>
    /// Posted to show or hide the UI (a null list of UI objects means all of it). Nothing subscribes
    /// yet, so the arguments are not kept.
    /// </summary>
    public class SetUiVisibilityEvent : EventBase
    {
        public SetUiVisibilityEvent(bool visible)
        {
        }

        public SetUiVisibilityEvent(bool visible, float fadeDuration, List<string> uiObjects)
        {
        }
    }
}
