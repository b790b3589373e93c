/*
 * Resolves the Use command between a primary and a secondary object by trying lookups in a fixed
 * order: interactions the secondary has for the exact primary item, for its item type, for any
 * item, and finally scene interactions for the primary item. Each lookup is tried as given and
 * then with the items swapped, and the first interaction with at least one valid action wins; null
 * means nothing applies. The scene lookup makes the scene the secondary object when it finds a
 * match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.Main;
using WELRENIX.Utility;

namespace WELRENIX.Input.Commands
{
	[System.Serializable]	
	public class GameCommandUse : GameCommand
	{
		#region Embedded Delegates --------------------------------------------------------------- 
		private delegate List<Interaction> InteractionGetter(InteractionData interactionData);
		#endregion ------------------------------------------------------------ Embedded Delegates

		public GameCommandUse()
			: base(CommandType.Use, DefaultStringGenerator.USE_NO, true, 1)
		{
		}

		/// <summary>
		/// An interaction counts only if it exists and has at least one valid action for this data.
		/// </summary>
		private bool ValidInteraction(Interaction interaction, InteractionData interactionData)
		{
			return (interaction != null && interaction.GetValidActions(interactionData).Count > 0);
		}

		/// <summary>
		/// Order matters: an exact-item match beats a type match, which beats an any-item match,
		/// which beats the scene.
		/// </summary>
		public override Interaction GetInteraction(InteractionData interactionData)
		{
			// Create an ordered list (order in which we would like to try these things)
			List<InteractionGetter> getters = new List<InteractionGetter>();
			getters.Add(GetUseActivatorInteraction);
			getters.Add(GetUseTypeInteraction);
			getters.Add(GetUseAnyItemInteraction);
			getters.Add(GetUseInteractionWithCurrentScene);

			Interaction interaction = null;
			foreach (InteractionGetter getter in getters)
			{
				interaction = GetNormalOrFlippedInteraction(interactionData, getter);
				if (interaction != null)
					break;
			}

			return interaction;
		}

		/// <summary>
		/// The normal pass skips InverseOnly interactions, while the swapped pass accepts only
		/// those with InverseAllowed.
		/// </summary>
		private Interaction GetNormalOrFlippedInteraction(InteractionData interactionData, InteractionGetter interactionGetter)
		{
			List<Interaction> found = interactionGetter(interactionData);

			// Check each "normal" interaction (InverseOnly = false)
			foreach (Interaction interaction in found)
			{
				if (interaction.InverseOnly == false && ValidInteraction(interaction, interactionData))
					return interaction;
			}

			// A match returned from the loop below leaves interactionData flipped, so callers see
			// the swapped roles the match was found with.
			interactionData.FlipItems();

			// Check each interaction that allows inversion (InverseAllowed = true) with secondary as primary
			found = interactionGetter(interactionData);
			foreach (Interaction interaction in found)
			{
				if (interaction.InverseAllowed && ValidInteraction(interaction, interactionData))
					return interaction;
			}

			// Restores the original order when neither pass matched.
			interactionData.FlipItems();

			// Return null, since we can't find anything
			return null;
		}

		private List<Interaction> GetUseActivatorInteraction(InteractionData interactionData)
		{
			// primary - item, secondary - item
			return interactionData.SecondaryCurrentState.GetInteractionWithItem(Command.ToString(), interactionData.PrimaryCurrentState);
		}

		private List<Interaction> GetUseTypeInteraction(InteractionData interactionData)
		{
			// primary - item, secondary - item type
			return interactionData.SecondaryCurrentState.GetInteractionWithItemType(Command.ToString(), interactionData.PrimaryCurrentState);
		}

		private List<Interaction> GetUseAnyItemInteraction(InteractionData interactionData)
		{
			// primary - item, secondary - any item
			return interactionData.SecondaryCurrentState.GetInteractionWithAnyItem(Command.ToString());
		}

		/// <summary>
		/// Scene interactions are considered only unflipped, so the empty list on the swapped pass
		/// lets this getter end in null.
		/// </summary>
		private List<Interaction> GetUseInteractionWithCurrentScene(InteractionData interactionData)
		{
			List<Interaction> interactions = new List<Interaction>();
			if (interactionData.Flipped)
				return interactions;

			Scene scene = SceneManager.Instance.CurrentScene;
			if (scene != null)
			{
				SceneState sceneState = SceneManager.Instance.GetSceneCurrentState(scene.ID);
				if (sceneState != null)
				{
					// primary - item, secondary - item
					List<Interaction> allFound = sceneState.GetInteractionWithItem(Command.ToString(), interactionData.PrimaryCurrentState);
					foreach (Interaction interaction in allFound)
					{
						if (ValidInteraction(interaction, interactionData))
							interactions.Add(interaction);
					}

					// primary - item, secondary - item type
					List<Interaction> allTypesFound = sceneState.GetInteractionWithItemType(Command.ToString(), interactionData.PrimaryCurrentState);
					foreach (Interaction interaction in allTypesFound)
					{
						if (ValidInteraction(interaction, interactionData))
							interactions.Add(interaction);
					}

					// The scene becomes the secondary object only when at least one valid
					// interaction was found.
					if (interactions.Count > 0)
						interactionData.SetSecondaryObject(scene.ID);
				}
			}

			return interactions;
		}
	}
}
