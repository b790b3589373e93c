//  //////////////////////////////////////////////
//  TransitionReadyEvent.cs    
//  Created: 6/7/2013
//  Description: Represents an event fired when a transition is ready.
//  //////////////////////////////////////////////

using WELRENIX.EventSystem;

namespace WELRENIX.TransitionSystem
{
    /// <summary>
    /// Carries the transition that has become ready to event listeners.
    /// </summary>
    public class TransitionReadyEvent : EventBase
    {
        public ITransition Transition { get; private set; }

        public TransitionReadyEvent(ITransition transition)
        {
            Transition = transition;
        }
    }
}
