/*
 * Describes a player verb: its CommandType, the key for the default message shown when nothing
 * happens, whether it needs a second item, and its turn cost. FromCommandTypeFactory maps a
 * CommandType to a configured instance and uses subclasses for Examine, Hit, Take and Use.
 * AwaitingInput calls GetInteraction and GetDefaultMessage with the same InteractionData. It shows
 * the default message when there is no interaction or no valid action.
 */
using WELRENIX.GameData.Serializables;
using WELRENIX.Main;
using WELRENIX.Utility;
using Action = WELRENIX.GameData.Serializables.Action;

namespace WELRENIX.Input.Commands
{
	public class GameCommand
	{
		public CommandType Command { get; protected set; }
		public string DefaultStringKey { get; protected set; }
		public bool RequiresTwoItems { get; protected set; }
		public int TurnCost { get; protected set; }

		/// <summary>
		/// Each call returns a new instance. A CommandType with no case here yields null;
		/// CommandSelected then keeps its current command.
		/// </summary>
		public static GameCommand FromCommandTypeFactory(CommandType command)
		{
			switch (command) 
			{
			case CommandType.Close:
				{
					return new GameCommand (CommandType.Close, DefaultStringGenerator.CLOSE_CANT, false, 1);
				}
			case CommandType.Eat:
				{
					return new GameCommand (CommandType.Eat, DefaultStringGenerator.EAT_CANT, false, 1);
				}
			case CommandType.Examine:
				{
					return new GameCommandExamine ();
				}
			case CommandType.Go:
				{
					return new GameCommand (CommandType.Go, DefaultStringGenerator.GO_CANT, false, 1);
				}
			case CommandType.Hit:
				{
						return new GameCommandHit();
				}
			case CommandType.Open:
				{
					return new GameCommand (CommandType.Open, DefaultStringGenerator.OPEN_CANT, false, 1);
				}
			case CommandType.Speak:
				{
					return new GameCommand (CommandType.Speak, DefaultStringGenerator.SPEAK_CANT, false, 1);
				}
			case CommandType.Take:
				{
					return new GameCommandTake ();
				}
			case CommandType.Use:
				{
					return new GameCommandUse ();
				}
			default:
				{
					return null;
				}
			}
		}

		/// <summary>
		/// This constructor only logs an error. Command keeps its enum default, the key stays null,
		/// and RequiresTwoItems and TurnCost stay false and 0.
		/// </summary>
		public GameCommand() 
		{ 
			Debugger.LogFormat(Debugger.Severity.Error, "WelrenixCommand created with no command type or default string key.");
		}

		public GameCommand(CommandType command, string defaultStringKey, bool requiresTwoItems = false, int turnCost = 1) 
		{
			Command = command;
			DefaultStringKey = defaultStringKey;
			RequiresTwoItems = requiresTwoItems;
			TurnCost = turnCost;
		}

		/// <summary>
		/// Gets the interaction of this command's type from the primary item's current state.
		/// </summary>
		/// <returns>The interaction.</returns>
		/// <param name="interactionData">Interaction data.</param>
		public virtual Interaction GetInteraction(InteractionData interactionData)
		{
			// The lookup uses the enum's name, for example CommandType.Open becomes "Open". A null
			// PrimaryCurrentState would throw here.
			return interactionData.PrimaryCurrentState.GetInteractionByType (Command.ToString ());
		}

		/// <summary>
		/// Gets the default message if no interaction is found.
		/// </summary>
		/// <returns>The default message.</returns>
		/// <param name="interactionData">Interaction data.</param>
		public virtual string GetDefaultMessage(InteractionData interactionData)
		{
			// The primary state's Name is passed along with DefaultStringKey, so the message can
			// refer to the object acted on.
			return DefaultStringGenerator.Instance.GetMessage (DefaultStringKey, interactionData.PrimaryCurrentState.Name);
		}

		/// <summary>
		/// Useful for specialized cleanup once the command has finished executing.
		/// </summary>
		public virtual void ExecutionComplete()
		{
		}
	}
}
