using WELRENIX.EventSystem;
using UnityEngine;

namespace WELRENIX.Input
{
/// <summary>
/// Asks input handling to hold the next action until DelayUntil; the default -1 means hold
/// indefinitely.
/// </summary>
public class ActionDelayRequest : EventBase
    {
        /// <summary>
        /// Time to delay next action until, use negative
        /// value to delay indefinitely
        /// </summary>
        public float DelayUntil { get; private set; }
        
        /// <summary>
        /// Class Constructor
        /// </summary>
		/// <param name="delayTime">Time to delay the next action until (negative = indefinitely)</param>
        public ActionDelayRequest(float delayTime = -1f)
        {
            DelayUntil = delayTime;
        }
    }
}
