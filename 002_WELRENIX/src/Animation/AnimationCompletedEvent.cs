/*
 * Event that names the animation object and the animation it played. WelrenixAnimation posts it
 * when a play request ends, even if the animation name was not found.
 */
using WELRENIX.EventSystem;

namespace WELRENIX.Animation
{
	public class AnimationCompletedEvent : EventBase 
	{
		public string WelrenixAnimationID { get; private set; }
		public string AnimationPlayed{ get; private set; }

		public AnimationCompletedEvent(string id, string animationPlayed)
		{
			WelrenixAnimationID = id;
			AnimationPlayed = animationPlayed;
		}
	}
}
