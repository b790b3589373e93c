/*
 * Waits for a second target once a primary item and a command that needs two items are both
 * chosen. Entering subscribes to the four selection events and a right-click key handler, then
 * shows a prompt built from the primary item's default text; leaving removes all five. A single
 * click on another item or on the background becomes the secondary target and fires the command.
 * Clicking the primary again drops back to CommandSelected, and deselecting the command drops back
 * to PrimarySelected. A right click clears everything into NothingSelected.
 */
using System.Linq;
using WELRENIX.Input.Commands;
using WELRENIX.EventSystem;
using WELRENIX.Utility;
using WELRENIX.Main;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI;

namespace WELRENIX.Commander.States
{
	class PrimaryAndCommandSelected : CommandHandlerState
	{
		#region Class Member Variables

		// A command has been selected which requires a secondary selection - We should now
		// have a primary item selected already, so non-secondary required commands will execute.
		private GameCommand SelectedCommand = null;
		/// <summary>
		/// Unique ID of the first target. OnItemDoubleClicked can replace it with the
		/// double-clicked item.
		/// </summary>
		private string PrimaryID = string.Empty;

		#endregion

		#region Constructors

		public PrimaryAndCommandSelected(CommandHandlerState superState, WELRENIX.Input.Commands.GameCommand command, string primaryID) : base(superState)
		{
			SelectedCommand = command;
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
				// The right mouse button is routed through the keyboard handler as a key code. If
				// no keyboard handler exists, right click cannot cancel this state.
				keyboardInputHandler.RegisterKeyHandler(UnityEngine.KeyCode.Mouse1, OnRightClick, false);
			}
			// Since primary item was already selected, prompt the player to choose a secondary target
			PromptForSecondarySelection();
		}

		/// <summary>
		/// Cancels both selections: it removes the item highlight and tells the GUI to drop the
		/// command highlight and item text. It then returns to NothingSelected with no double-click
		/// suppression.
		/// </summary>
		private void OnRightClick(UnityEngine.KeyCode keyPressed)
		{
			DeselectItem();
			GuiManager.Instance.Post<bool>(GuiMessages.ClearCommandSelection, true);
			GuiManager.Instance.Post(GuiMessages.ClearItemText);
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
			// Only deselecting this same command counts; selecting another command here is
			// ignored. The primary item stays selected and highlighted.
			if (e.Command == SelectedCommand.Command && !e.SelectionState)
			{
				GuiManager.Instance.Post(GuiMessages.ClearItemText);
				SuperState.ChangeState(new PrimarySelected(SuperState, PrimaryID));
			}
		}

		private void OnItemSelected (WELRENIX.Input.ItemSelectedEvent e)
		{
			// Clicking the primary again unselects it but keeps the command, moving to
			// CommandSelected so that a new primary can be chosen.
			if (e.UniqueID == PrimaryID)
			{
				// Deselect primary and change states to Command Selected
				if (e.Item != null)
					e.Item.isSelected = false;
				GuiManager.Instance.Post(GuiMessages.ClearItemText);
				SuperState.ChangeState(new CommandSelected(SuperState, SelectedCommand, false));
			}
			else
			{
				// We have selected an item as the secondary target of the currently selected command
				DeselectItem();
				// This handler does not change state itself; the execute request is handled
				// synchronously before it returns.
				ExecuteCommand(PrimaryID, e.UniqueID);
			}
		}

		private void OnItemDoubleClicked (WELRENIX.Input.ItemDoubleClickedEvent e)
		{
			// Runs the selected command on the double-clicked item, with "self" as the first ID.
			// The old primary is unhighlighted before PrimaryID is overwritten, because
			// DeselectItem matches on the old ID.
			DeselectItem();
			PrimaryID = e.Item.UniqueID;

			// Double clicking with the same command selected should assume the same target
			ExecuteCommand("self", PrimaryID);
		}

		private void OnBackgroundClicked (WELRENIX.Input.BackgroundClickedEvent e)
		{
			// Only a single background click targets the current scene; a double click does
			// nothing here.
			if (!e.DoubleClicked)
			{
				GameData.Serializables.Scene scene = Main.SceneManager.Instance.CurrentScene;
				if (scene != null)
				{
					// Command target is a scene
					DeselectItem();
					ExecuteCommand(PrimaryID, scene.ID);
				}
			}
		}

		#endregion

		#region Command Execution

		/// <summary>
		/// Clears isSelected on every WelrenixItem whose UniqueID equals PrimaryID. It scans all
		/// objects from GameController instead of keeping a reference to the item.
		/// </summary>
		private void DeselectItem ()
		{
			// Deselect primary item
			foreach(WelrenixItem welrenixItem in GameController.Instance.GetObjects<WelrenixItem>())
			{
				if (welrenixItem.UniqueID == PrimaryID)
					welrenixItem.isSelected = false;
			}
		}

		private void PromptForSecondarySelection ()
		{
			// Notify player that action is being prompted
			GuiManager.Instance.Post(GuiMessages.NotifyPlayerInitiatedAction);

			// Display default cannotinstance prompt
			GameData.Serializables.ItemState state = Main.ItemManager.Instance.GetItemCurrentState(PrimaryID);

			// A missing state is only logged; the prompt below is still built and executed for
			// PrimaryID.
			if(null == state){
				Debugger.LogFormat(Debugger.Severity.Error, "Unable to retrieve current state of PrimarySelectedItem - {0}.", PrimaryID);
			}
			
			// Show default instance prompt method
			var msg = new GameData.Serializables.ShowMessage()
			{
				DefaultCase = DefaultStringGenerator.USE_START, // Use Start of Default String
				ShowInRecord = false,
			};

			// execute the serializable
			msg.Execute(new Input.InteractionData(PrimaryID, null, Input.CommandType.None));
		}

		/// <summary>
		/// Posts synchronously with the stored command. Both IDs pass through unchanged, so each
		/// caller decides which ID fills which slot.
		/// </summary>
		private void ExecuteCommand (string primaryID, string secondaryID)
		{
			EventManager.Instance.PostImmediately(new WELRENIX.Input.RequestExecuteCommandEvent(SelectedCommand, primaryID, secondaryID));
		}

		#endregion

	}
}
