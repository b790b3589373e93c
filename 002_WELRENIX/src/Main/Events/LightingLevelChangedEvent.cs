/*
 * LightingManager posts this event with the room lighting level, the low-light flag and a fade
 * duration, all of which are fixed by the constructor.
 */
using WELRENIX.EventSystem;
namespace WELRENIX.Main.Events
{
    public class LightingLevelChangedEvent : EventBase
    {
        public int RoomLightingLevel
        {
            get;
            private set;
        }

        public bool LowLightMode
        {
            get;
            private set;
        }

        public float FadeDuration
        {
            get;
            private set;
        }

        /// <summary>
        /// The default fadeDuration of -1 matches LightingManager's own default when no fade is
        /// given.
        /// </summary>
        public LightingLevelChangedEvent(int level, bool isLowLight, float fadeDuration = -1)
        {
            RoomLightingLevel = level;
            LowLightMode = isLowLight;
            FadeDuration = fadeDuration;
        }
    }
}
