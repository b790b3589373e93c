/*
 * Idle state of the command handler, with no item or command chosen. It listens for command, item,
 * double-click and background events, and it does one of three things: moves the shared SuperState
 * to CommandSelected, moves it to PrimarySelected, or fires a one-item command directly. The four
 * subscriptions exist only between DoEnter and DoExit. m_ignoreDoubleClick arrives from the
 * constructor and is handed on to CommandSelected. While it is set, a double click is treated as a
 * plain selection.
 */
using System.Linq;
using WELRENIX.Utility;
using WELRENIX.Input.Commands;
using WELRENIX.EventSystem;

namespace WELRENIX.Commander.States
{
	class NothingSelected : CommandHandlerState
	{
		#region Class Member Variables

		/// <summary>
		/// When true, the next item double click selects the item instead of running its
		/// double-click command, and the next background click only clears the flag. Any item
		/// selection also clears it.
		/// </summary>
		private bool m_ignoreDoubleClick = false;

		#endregion

		#region Constructors

		public NothingSelected(CommandHandlerState superState, bool ignoreDoubleClick = false) : base(superState)
		{
			m_ignoreDoubleClick = ignoreDoubleClick;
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
		}

		protected override void DoExit ()
		{
			// Unsubscribe from events
			EventManager.Instance.Unsubscribe<WELRENIX.Input.CommandSelectedEvent>(OnCommandSelected);
			EventManager.Instance.Unsubscribe<WELRENIX.Input.ItemSelectedEvent>(OnItemSelected);
			EventManager.Instance.Unsubscribe<WELRENIX.Input.ItemDoubleClickedEvent>(OnItemDoubleClicked);
			EventManager.Instance.Unsubscribe<WELRENIX.Input.BackgroundClickedEvent>(OnBackgroundClicked);
		}

		#endregion

		#region Event Handlers

		private void OnCommandSelected (WELRENIX.Input.CommandSelectedEvent e)
		{
			// Something can potentially be done to a single object or no object at all
			if (e.SelectionState)
			{
				// Only selection events reach here; deselection is ignored. A null factory result
				// leaves this state in place; otherwise the suppression flag travels into
				// CommandSelected.
				GameCommand command = GameCommand.FromCommandTypeFactory(e.Command);

				if (command != null)
					SuperState.ChangeState(new CommandSelected(SuperState, command, m_ignoreDoubleClick));
			}
		}

		private void OnItemSelected (WELRENIX.Input.ItemSelectedEvent e)
		{
			SelectItem (e.UniqueID, e.Item);
		}

		private void SelectItem (string uniqueID, Main.WelrenixItem item)
		{
			// Any selection attempt consumes the pending suppression, even when the item turns out
			// to be unselectable.
			m_ignoreDoubleClick = false;

			// Set primary item as selected
			GameData.Serializables.ItemState itemState = Main.ItemManager.Instance.GetItemCurrentState(uniqueID);
			// An item without a current state is logged and ignored, so the handler stays in
			// NothingSelected.
			if (itemState == null)
			{
				Debugger.LogFormat(Debugger.Severity.Warning, "No current state found for item {0}", uniqueID);
				return;
			}

			// Unselectable items are silently ignored. item may be null, in which case only the
			// state change happens and no highlight is set.
			if (itemState.Selectable)
			{
				if (item != null)
					item.isSelected = true;
				SuperState.ChangeState(new PrimarySelected(SuperState, uniqueID));
			}
		}

		private void OnItemDoubleClicked (WELRENIX.Input.ItemDoubleClickedEvent e)
		{
			// With the flag set, the double click counts as the first click of a new selection
			// rather than as a command.
			if (m_ignoreDoubleClick)
			{
				SelectItem (e.Item.UniqueID, e.Item);
			}
			else
			{
				// Check for item's primary double click command
				WELRENIX.Input.CommandType commandType = (WELRENIX.Input.CommandType)System.Enum.Parse(typeof(WELRENIX.Input.CommandType), e.Item.CurrentState.DoubleClickCommand);
				// The item state's DoubleClickCommand string is parsed into a CommandType by name.
				// None means the item has no double-click action, and nothing happens.
				if (commandType != WELRENIX.Input.CommandType.None)
				{
					// Skip over two item command selection - Double clicking with two items should be Primary then Command
					ExecuteCommand(commandType, e.Item.UniqueID);
				}
			}
		}

		private void OnBackgroundClicked (WELRENIX.Input.BackgroundClickedEvent e)
		{
			// A background click that arrives while suppression is pending only clears the flag,
			// even if it is a double click.
			if (m_ignoreDoubleClick)
			{
				m_ignoreDoubleClick = false;
			}
			else if (e.DoubleClicked)
			{
				// Scenes can also carry a double-click command, with the scene's ID as the target.
				// A missing scene or scene state ends the handler without any action.
				GameData.Serializables.Scene scene = Main.SceneManager.Instance.CurrentScene;
				if (scene != null)
				{
					GameData.Serializables.ObjectState currentState = Main.SceneManager.Instance.GetSceneCurrentState(scene.ID);
					if (currentState != null)
					{
						// Check for scene's primary double click command
						WELRENIX.Input.CommandType commandType = (WELRENIX.Input.CommandType)System.Enum.Parse(typeof(WELRENIX.Input.CommandType), currentState.DoubleClickCommand);
						if (commandType != WELRENIX.Input.CommandType.None)
						{
							ExecuteCommand(commandType, scene.ID);
						}
					}
				}
			}
		}

		#endregion

		#region Command Execution

		/// <summary>
		/// Runs only one-item commands, posting synchronously so that handlers act before this
		/// returns. Two-item commands and unknown types are dropped here without a state change.
		/// </summary>
		private void ExecuteCommand (Input.CommandType commandType, string primaryID)
		{
			GameCommand command = WELRENIX.Input.Commands.GameCommand.FromCommandTypeFactory(commandType);
			if (command != null)
			{
				// Skip over two item command selection - Double clicking with two items should be Primary then Command
				if (!command.RequiresTwoItems)
					EventManager.Instance.PostImmediately(new WELRENIX.Input.RequestExecuteCommandEvent(command, primaryID, null) );
			}
		}
		#endregion
	}
}
