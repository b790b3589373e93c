/*
 * Defines two payload-free EventBase subclasses whose only difference is their type, used as start
 * and completion notices.
 */
using WELRENIX.EventSystem;

namespace WELRENIX.TransitionSystem
{
    public class TransitionStartedEvent : EventBase
    {
    }

    public class TransitionCompleteEvent : EventBase
    {
    }
}
