/*
 * Carries a chosen command and the IDs it acts on. CommandSelected posts it, with "self" as the
 * primary ID for double-click self-use, and AwaitingInput executes it.
 */
using WELRENIX.EventSystem;
using WELRENIX.Input.Commands;

namespace WELRENIX.Input
{
	public class RequestExecuteCommandEvent : EventBase 
	{
		public GameCommand Command { get; set; }
		public string PrimaryID { get; set; }
		/// <summary>
		/// Null when the command needs only one item.
		/// </summary>
		public string SecondaryID { get; set; }

		public RequestExecuteCommandEvent(GameCommand command, string primaryID, string secondaryID)
		{
			Command = command;
			PrimaryID = primaryID;
			SecondaryID = secondaryID;
		}
	}
}
