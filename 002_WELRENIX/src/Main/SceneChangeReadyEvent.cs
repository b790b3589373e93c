using WELRENIX.EventSystem;
using WELRENIX.Utility;

namespace WELRENIX.Main
{
    /// <summary>
    /// Listeners can hold up a scene load through the loader. Every Suspend(false) must be matched
    /// by a Suspend(true), or the load never finishes.
    /// </summary>
    public class SceneChangeReadyEvent : EventBase
    {
        /// <summary>
        /// The scene load manager that initiated the load. Just pass this through, OR
        /// call Suspend(false) on it if you want to halt or delay the load in some way, and
        /// MAKE SURE YOU CALL SUSPEND(TRUE) EVENTUALLY! The scene load WILL HANG otherwise.
        /// </summary>
        public SceneLoader Loader
        {
            get;
            private set;
        }

        public SceneChangeReadyEvent(SceneLoader loader)
        {
            Loader = loader;
        }
    }
}
