/*
 * CutScene posts this event at startup to say whether the cut scene may use camera post-processing
 * effects.
 */
using WELRENIX.EventSystem;
namespace WELRENIX.Main
{
    public class CutsceneStartedEvent : EventBase
    {
        public bool AllowCameraShaders = false;

        public CutsceneStartedEvent(bool allowCameraShaders)
        {
            AllowCameraShaders = allowCameraShaders;
        }
    }
}
