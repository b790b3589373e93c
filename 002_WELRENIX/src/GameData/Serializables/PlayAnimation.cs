using WELRENIX.Animation;
using WELRENIX.EventSystem;
using WELRENIX.Input;
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Action which plays an animation.
    /// </summary>
    public class PlayAnimation : Action
    {
        /// <summary>
        /// ID of the animation to play.
        /// </summary>
        [XmlElement("ID")]
        public string AnimatedObjectID = null;

        /// <summary>
        /// The name of the animation to play.
        /// </summary>
        public string AnimationName = null;

        /// <summary>
        /// Should we wait for the animation to be completed?
        /// </summary>
        public bool WaitForAnimation = false;

        public PlayAnimation() { }
        public PlayAnimation( string objectID, string animationName, bool waitForAnimation )
        {
            AnimatedObjectID = objectID;
            AnimationName = animationName;
            WaitForAnimation = waitForAnimation;
        }

        /// <summary>
        /// An unknown object ID is skipped silently. No delay is requested, so the action sequence
        /// continues.
        /// </summary>
        public override void Execute( InteractionData interactionData )
        {
            IAnimation animation = AnimationManager.Instance.GetAnimation( AnimatedObjectID );
            if (animation != null)
            {
                // The delay request and subscription must be made before Play. An animation that
                // completes synchronously would otherwise post its event before anyone is
                // listening, and the sequence would stay delayed.
                if (WaitForAnimation || DelayUntilComplete )
                {
                    // Post the delay request
                    EventManager.Instance.PostImmediately(new ActionDelayRequest());

                    // Listen for the completion event
                    EventManager.Instance.Subscribe<AnimationCompletedEvent>(OnAnimationCompleted);
                }

                // Play the animation
                animation.Play(AnimationName);
            }
        
        }

        /// <summary>
        /// Completion events for other objects or other animation names are ignored. The handler
        /// stays subscribed until a matching event arrives.
        /// </summary>
        private void OnAnimationCompleted( AnimationCompletedEvent e )
        {
            // Check if this is the postEvent ID
            if ( e.WelrenixAnimationID == AnimatedObjectID &&
                 e.AnimationPlayed == AnimationName )
            {
                // If we've reach here, we know our animation has completed, so unsubscribe and post the completion event.
                EventManager.Instance.Unsubscribe<AnimationCompletedEvent>(OnAnimationCompleted);
                EventManager.Instance.PostImmediately( new ActionCompletedEvent() );
            }
        }
    }
}
