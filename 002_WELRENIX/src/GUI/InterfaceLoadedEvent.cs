/*
 * An event with no data of its own; its type alone is the signal to subscribers.
 */
using WELRENIX.EventSystem;

namespace WELRENIX.GUI
{
    public class InterfaceLoadedEvent : EventBase
    {
    }
}
