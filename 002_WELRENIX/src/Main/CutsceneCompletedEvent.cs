/*
 * Empty event that CutScene posts when its sequences finish or are skipped.
 */
using WELRENIX.EventSystem;

namespace WELRENIX.Main
{
    public class CutsceneCompletedEvent : EventBase
    {
        public CutsceneCompletedEvent ()
        {
        }
    }
}
