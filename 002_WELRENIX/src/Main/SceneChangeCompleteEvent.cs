using WELRENIX.EventSystem;

namespace WELRENIX.Main
{
    /// <summary>
    /// Carries the name of the scene that has just finished loading.
    /// </summary>
    public class SceneChangeCompleteEvent : EventBase
    {
        /// <summary>
        /// The name of the scene that was just loaded.
        /// </summary>
        public string LoadedSceneName
        {
            get;
            private set;
        }

        public SceneChangeCompleteEvent(string sceneName)
        {
            LoadedSceneName = sceneName;
        }
    }
}
