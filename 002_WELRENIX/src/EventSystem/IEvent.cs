/*
 * Named event contract with a Guid ID, settable post and dispatch timestamps, and frame post
 * order.
 */
using System;

namespace WELRENIX.EventSystem
{
    public interface IEvent
    {
        String Name { get; }

        float PostTimeStamp { get; set; }
        float DispatchTimeStamp { get; set; }
        int FramePostOrder { get; set; }

        Guid ID { get; }
    }
}
