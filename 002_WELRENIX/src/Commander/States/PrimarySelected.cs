/*
 * State for one selected primary item with no command yet. It subscribes to the four selection
 * events plus right click on enter and removes them on exit. Choosing a command either runs it at
 * once on the primary or, for two-item commands, hands the primary to PrimaryAndCommandSelected.
 * Clicking another selectable item switches the primary. Reselecting the same item, picking an
 * unselectable one, or a single background click returns to NothingSelected. The highlight follows
 * PrimaryID because DeselectItem always runs before the ID changes.
 */
using System.Linq;
using WELRENIX.Input.Commands;
using WELRENIX.EventSystem;
using WELRENIX.Main;

namespace WELRENIX.Commander.States
{
	class PrimarySelected : CommandHandlerState
	{
		#region Class Member Variables

		// An item is the primary target of the query
		private string PrimaryID = string.Empty;

		#endregion

		#region Constructors

		public PrimarySelected(CommandHandlerState superState, string primaryID) : base(superState)
		{
			PrimaryID = primaryID;
		}

		#endregion

		#region Class Overrides

		protected override void DoEnter ()
		{
			// Subscribe to events
			EventManager.Instance.Subscribe<WELRENIX.Input.CommandSelectedEvent>(OnCommandSelected);
			EventManager.Instance.Subscribe<WELRENIX.Input.ItemSelectedEvent>(OnItemSelected);
			EventManager.Instance.Subscribe<WELRENIX.Input.ItemDoubleClickedEvent>(OnItemDoubleClicked);
			EventManager.Instance.Subscribe<WELRENIX.Input.BackgroundClickedEvent>(OnBackgroundClicked);
			
			var keyboardInputHandler = WELRENIX.Input.InputManager.Instance.GetInputHandler<WELRENIX.Input.KeyboardInputHandler>();
			if (keyboardInputHandler != null)
			{
				keyboardInputHandler.RegisterKeyHandler(UnityEngine.KeyCode.Mouse1, OnRightClick, false);
			}
		}

		private void OnRightClick(UnityEngine.KeyCode keyPressed)
		{
			// Right click unhighlights the primary and returns to the idle state without
			// suppression.
			DeselectItem();
			SuperState.ChangeState(new NothingSelected(SuperState, false));
		}

		protected override void DoExit ()
		{
			// Unsubscribe from events
			EventManager.Instance.Unsubscribe<WELRENIX.Input.CommandSelectedEvent>(OnCommandSelected);
			EventManager.Instance.Unsubscribe<WELRENIX.Input.ItemSelectedEvent>(OnItemSelected);
			EventManager.Instance.Unsubscribe<WELRENIX.Input.ItemDoubleClickedEvent>(OnItemDoubleClicked);
			EventManager.Instance.Unsubscribe<WELRENIX.Input.BackgroundClickedEvent>(OnBackgroundClicked);
			
			var keyboardInputHandler = WELRENIX.Input.InputManager.Instance.GetInputHandler<WELRENIX.Input.KeyboardInputHandler>();
			if (keyboardInputHandler != null)
			{
				keyboardInputHandler.UnregisterKeyHandler(OnRightClick);
			}
		}

		#endregion

		#region Event Handlers

		private void OnCommandSelected (WELRENIX.Input.CommandSelectedEvent e)
		{
			// Something is about to be done to a single target object
			if (e.SelectionState)
			{
				// Only selection events act; deselecting a command leaves the primary selected.
				ExecuteCommand(e.Command);
			}
		}

		private void OnItemSelected (WELRENIX.Input.ItemSelectedEvent e)
		{
			// Unhighlights the current primary before any branch, so every path below starts with
			// no item shown as selected.
			DeselectItem();

			GameData.Serializables.ItemState itemState = Main.ItemManager.Instance.GetItemCurrentState(e.UniqueID);
			if (itemState == null)
			{
				Debugger.LogFormat(Debugger.Severity.Warning, "No current state found for item {0}", e.UniqueID);
			}
			else if (e.UniqueID != PrimaryID && itemState.Selectable)
			{
				// Switches the primary to a different selectable item. e.Item may be null, in
				// which case only PrimaryID changes.
				if (e.Item != null)
					e.Item.isSelected = true;
				PrimaryID = e.UniqueID;
			}
			else
				SuperState.ChangeState(new NothingSelected(SuperState, false));
		}

		/// <summary>
		/// Exectues a command on an item by double clicking.
		/// </summary>
		/// <param name="e">The event that initiatlated the command execution. (Item).</param>
		private void OnItemDoubleClicked (WELRENIX.Input.ItemDoubleClickedEvent e)
		{
			// Item was double clicked in Command Mode
			// Check for item's primary double click command which is in the
			// Command_Type. 
			WELRENIX.Input.CommandType commandType = (WELRENIX.Input.CommandType)System.Enum.Parse(typeof(WELRENIX.Input.CommandType), e.Item.CurrentState.DoubleClickCommand);
			// Parsed by name from the item state's DoubleClickCommand. When it is None, the double
			// click is ignored and the current primary stays highlighted.
			if (commandType != WELRENIX.Input.CommandType.None)
			{
				// The old primary is unhighlighted before reassignment, because DeselectItem
				// matches by the current PrimaryID.
				DeselectItem();
				PrimaryID = e.Item.UniqueID;
				ExecuteCommand(commandType);
			}
		}

		private void OnBackgroundClicked (WELRENIX.Input.BackgroundClickedEvent e)
		{
			// A single background click clears the selection; background double clicks are ignored
			// in this state.
			if (!e.DoubleClicked)
			{
				DeselectItem();
				SuperState.ChangeState(new NothingSelected(SuperState, false));
			}
		}

		#endregion

		#region Command Execution

		private void DeselectItem ()
		{
			// Deselect primary item
			foreach(WelrenixItem welrenixItem in GameController.Instance.GetObjects<WelrenixItem>())
			{
				if (welrenixItem.UniqueID == PrimaryID)
					welrenixItem.isSelected = false;
			}
		}

		private void ExecuteCommand(WELRENIX.Input.CommandType commandType)
		{
			GameCommand command = WELRENIX.Input.Commands.GameCommand.FromCommandTypeFactory(commandType);
			if (command != null)
			{
				// A two-item command keeps the primary highlighted and waits for a second target
				// in the next state.
				if (command.RequiresTwoItems)
					SuperState.ChangeState(new PrimaryAndCommandSelected(SuperState, command, PrimaryID));
				else
					// Something is about to be done with one item
				{
					// A one-item command unhighlights the primary and then posts synchronously.
					// This state stays PrimarySelected after the command runs.
					DeselectItem();
					EventManager.Instance.PostImmediately(new WELRENIX.Input.RequestExecuteCommandEvent(command, PrimaryID, null));
				}
			}
		}

		#endregion
	}
}
