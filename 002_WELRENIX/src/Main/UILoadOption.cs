using WELRENIX.Main;

namespace WELRENIX.Main
{
    /// <summary>
    /// Sets the load behaviour in a UI element.
    /// Default = load with parent
    /// Load = max load, then start
    /// Unload = Park all elements in queue
    /// Reload = Reload last Load/Unload Container (Usually When playing 2 pannels
    ///          mirror-style and want to switch between them)
    /// Show, Hide are fast ways to show or hide a UI pannel
    /// </summary>
    public enum UILoadOption
    {
        /// <summary>
        /// Default loads together with the parent element.
        /// </summary>
        Default,
        Load,
        Unload,
        Reload,
        Show,
        Hide,
        /// <summary>
        /// The game scripts' names for leaving the UI as it is, as Default does.
        /// </summary>
        FADE = Default, Immediate = Default, Immediately = Default, DONT_TOUCH_IT = Default
    }
}
