using WELRENIX.GameData.Serializables;
using WELRENIX.Utility;

namespace WELRENIX.Input.Commands
{
	/// <summary>
	/// Game command hit encapsulates logic to either execute the hit interaction that has
	/// been defined for the current state or the default action when no hit
	/// interaction has been defined.
	/// </summary>
	public class GameCommandHit : GameCommand
	{
		/// <summary>
		/// Same settings the factory gives the other one-item verbs: HIT_CANT key, one item, cost
		/// 1.
		/// </summary>
		public GameCommandHit() : 
			base(CommandType.Hit, DefaultStringGenerator.HIT_CANT, false, 1)
		{
		}

		/// <summary>
		/// Overridden to do a special version of getting the interaction if the current state
		/// has no "Hit" option specified. In this case, default behavior is emulated by playing
		/// a hit sound, an animation on the Camera object that shakes the entire screen AND showing
		/// a message defining that the object cannot be hit. This default logic
		/// is hard-coded into this class and airs on the side of safe code rather than allowing this to
		/// be edited at the root level.
		/// </summary>
		/// <returns>The interaction.</returns>
		/// <param name="interactionData">Interaction data.</param>
		public override Interaction GetInteraction(InteractionData interactionData)
		{
			//only if the current state has no defined hit should we do our custom default action
			if (interactionData.PrimaryCurrentState.GetInteractionByType (Command.ToString ()) != null) return base.GetInteraction (interactionData);

			//otherwise, build the default hit interaction.
			Interaction hitInteraction = new Interaction ();

			// Reached only when the state defines no Hit interaction, and built fresh on every
			// call. Actions are added in order: sound, the "Hit" animation on "Camera", then the
			// message.
			UpdateAudio playAudio = new UpdateAudio ();
			playAudio.Name = "hit_1";
			playAudio.Loop = false;
			playAudio.Option = UpdateAudio.TrackOption.Play;
			playAudio.Volume = 0.8f;
			hitInteraction.Actions.Add (playAudio);

			PlayAnimation playAnimation = new PlayAnimation ();
			playAnimation.AnimatedObjectID = "Camera";
			playAnimation.AnimationName = "Hit";

			hitInteraction.Actions.Add (playAnimation);

			ShowMessage showMessage = new ShowMessage();
			// Uses the HIT_CANT message, the same one GetDefaultMessage gives for a missing
			// interaction.
			showMessage.Messages.Add (GetDefaultMessage(interactionData));

			hitInteraction.Actions.Add (showMessage);

			return hitInteraction;
		}
	}
}
