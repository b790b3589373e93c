/*
 * Empty event; LightingManager clears scene-only temporary lights when it arrives.
 */
using WELRENIX.EventSystem;

namespace WELRENIX.Main
{
    public class SceneChangeStartedEvent : EventBase
    {
        public SceneChangeStartedEvent()
        { 
            
        }
    }
}
