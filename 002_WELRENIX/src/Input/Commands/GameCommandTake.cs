/*
 * Take command whose default failure text is TAKE_CANT; it refuses items that are already in the
 * inventory.
 */
using System;
using UnityEngine;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.Main;
using WELRENIX.Utility;

namespace WELRENIX.Input.Commands
{
	[System.Serializable]	
	public class GameCommandTake : GameCommand
	{
		public GameCommandTake()
			: base(CommandType.Take, DefaultStringGenerator.TAKE_CANT, false, 1)
		{
		}

		public override Interaction GetInteraction(InteractionData interactionData)
		{
			// An owned primary item gets a one-action interaction showing a fixed refusal message
			// in place of the base lookup.
			InventoryItem invItem = InventoryManager.Instance.GetInventoryItem(interactionData.PrimaryItem);
			if (invItem != null)
			{
				Interaction interaction = new Interaction();
				ShowMessage message = new ShowMessage();
				message.Messages.Add("You can't take something you already own");
				interaction.Actions.Add(message);
				
				return interaction;
			}
			else
				return base.GetInteraction(interactionData);			
		}
	}
}
