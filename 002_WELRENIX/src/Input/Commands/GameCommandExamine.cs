/*
 * Examine command whose default message is the primary object's current-state description.
 */
using System;
using UnityEngine;
using WELRENIX.GameData.Serializables;
using WELRENIX.Main;
using WELRENIX.Utility;

namespace WELRENIX.Input.Commands
{
	[System.Serializable]	
	public class GameCommandExamine : GameCommand
	{
		public GameCommandExamine()
			: base( CommandType.Examine, string.Empty, false, 0 )
		{
		}
		
		public override string GetDefaultMessage( InteractionData interactionData )
		{
			return interactionData.PrimaryCurrentState.Description;
		}
		
	}
}
