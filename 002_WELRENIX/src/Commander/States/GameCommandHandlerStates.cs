using UnityEngine;
using System.Collections.Generic;
using WELRENIX.GameData.Serializables;
using Action = WELRENIX.GameData.Serializables.Action;
using WELRENIX.Main;
using WELRENIX.EventSystem;
using WELRENIX.Save;
using WELRENIX.GUI;
using WELRENIX.Input;
using WELRENIX.Input.Commands;
using WELRENIX.Input.Keyboard;

namespace WELRENIX.Commander.States
{
	/// <summary>
	/// This is the outermost state machine.
	/// 
	/// This class and all of it's descending SubStates combine to form the State pattern for determining
	/// WELRENIX GameCommand logic. GameCommands are defined for each verb in Analyze, Take, Close, etc and are
	/// performed based on specific user input through mouse and keyboard (such as Right Clicking the "Use"
	/// button to select the "Use" command).  The state machine allows us to determine that if a "Use" command
	/// has been selected, the next time the user clicks a key and then another key, a "Use" interaction has 
	/// been requested.  States are entered and exited based on these sorts of logical messages.
	/// </summary>
	/// <seealso cref="CommandHandlerState" />
	internal class CommandHandlerStateMachine : CommandHandlerState
	{ 
		/// <summary>
		/// The root has no behaviour of its own; it only holds the active SubState through
		/// ChangeState.
		/// </summary>
		public CommandHandlerStateMachine()	{ }
	}

	internal class ActionsDelayed : CommandHandlerState
	{
		public ActionsDelayed() { }
	}

	internal class ActionsExecuting : CommandHandlerState
	{
		public ActionsExecuting() { }
	}
		
	/// <summary>
	/// Sitting idly and waiting for input determined by the user clicking a Command Button
	/// (on the bottom right of the default GUI layout), an item, or the background.
	/// </summary>
	/// <seealso cref="WELRENIX.Commander.States.CommandHandlerState" />
	internal class AwaitingInput : CommandHandlerState
	{
		/// <summary>
		/// superState is the machine whose ChangeState will later swap this state for
		/// ActionsInProgress.
		/// </summary>
		public AwaitingInput(CommandHandlerState superState) : base(superState) { }
		
		/// <summary>
		/// On this state machine's enter, subscribe to corresponding events of interest and 
		/// immediately go to a SubState of NothingSelected.
		/// </summary>
		protected override void DoEnter ()
		{
			// Command requests are handled only while this state is active; it unsubscribes again
			// on exit.
			EventManager.Instance.Subscribe<RequestExecuteCommandEvent>(OnRequestExecuteCommand);
            GuiManager.Instance.Post(GuiMessages.EnableCommands);
            // Assigned directly instead of through ChangeState: Enter calls SubState.Enter right
            // after DoEnter, so NothingSelected is still entered.
            SubState = new NothingSelected(this, true);
		}
		
		/// <summary>
		/// Upon the DoExit action, this state machine should unsubscribe from all events to which it
		/// previously subscribed.
		/// </summary>
		protected override void DoExit()
		{
			EventManager.Instance.Unsubscribe<RequestExecuteCommandEvent>(OnRequestExecuteCommand);
            // Clears any item highlight so none stays selected while actions run.
            foreach (WelrenixItem item in GameController.Instance.GetObjects<WelrenixItem>())
            {
                if (item.isSelected) item.isSelected = false;
            }
            GuiManager.Instance.Post(GuiMessages.DisableCommands);
        }

        #region Event Listeners
		private void OnRequestExecuteCommand(RequestExecuteCommandEvent e)
		{
			ExecuteCommand (e.Command, e.PrimaryID, e.SecondaryID);
		}
		#endregion // Event Listeners

		/// <summary>
		/// Execute the command that's been selected..
		/// </summary>
		/// <param name="command">The command to execute.</param>
		/// <param name="primaryID">The primary entity for this command.</param>
		/// <param name="secondaryID">The secondary entity for this command.</param>
		/// <remarks>The command is an instance of a subclass of GameCommand.  For tools such as
		/// Examine, Open, and Close, the correct instance is fetched upon invokation of GameCommand.FromCommandTypeFactory</remarks>
		protected void ExecuteCommand(GameCommand command, string primaryID = null, string secondaryID = null)
		{
			// Starts with the command's turn cost; an interaction that sets its own cost overrides
			// it below.
			InteractionData interactionData = new InteractionData (primaryID, secondaryID, command.Command, command.TurnCost);
			Interaction interaction = command.GetInteraction (interactionData);
			// Computed before it is known whether the fallback is needed.
			string defaultMessage = command.GetDefaultMessage (interactionData);
            List<Action> actions = new List<Action>();

            // Passes false here, while the right-click cancel in CommandSelected passes true.
            GuiManager.Instance.Post<bool> (GuiMessages.ClearCommandSelection, false);
			if (interaction != null) 
			{ 
				interactionData.UpdateChecklists = interaction.UpdateChecklists;
                // TurnCost on the interaction is nullable. E.g. command cost 1: unset gives 1, set
                // to 0 gives 0.
                if (!interaction.TurnCost.HasValue)
                    interactionData.TurnCost = command.TurnCost;
                else
                    interactionData.TurnCost = interaction.TurnCost;
            }

			// The default message is also used when an interaction exists but none of its actions
			// are valid for this data. Otherwise all of the interaction's actions are queued, and
			// validity only chooses the fallback.
			if (interaction == null || interaction.GetValidActions(interactionData).Count == 0) 
			{
				ShowMessage playMessage = new ShowMessage ();
				playMessage.Messages.Add (defaultMessage);
                actions.Add(playMessage);
			} 
			else 
			{
                actions.AddRange(interaction.Actions);
			}
			// Changing state first means ActionsInProgress is already subscribed to
			// ActionQueueCompletedEvent before the queue request is posted.
			SuperState.ChangeState (new ActionsInProgress (SuperState));
			
			EventManager.Instance.Post (new QueueActionEvent(actions, interactionData));
		}
	}

	/// <summary>
	/// This SubState is entered after a command has been synchronously executed and the
	/// subsequent actions are being asynchronously executed.  This is the state that should decide
	/// whether or not to DISABLE both the CommandPanel and the ItemPanel.
	/// </summary>
	/// <seealso cref="WELRENIX.Commander.States.CommandHandlerState" />
	internal class ActionsInProgress : CommandHandlerState
	{
        /// <summary>
        /// The same ID registers the Esc handler on enter and pops it on exit.
        /// </summary>
        private string m_escapeCallbackId = "CommandHandler_NoEscape";

		public ActionsInProgress(CommandHandlerState superState) : base(superState) { }
		
		protected override void DoEnter ()
		{
            // NoEscape registers itself again whenever it is called with this ID, so Esc stays
            // captured until DoExit pops it.
            NoEscape(m_escapeCallbackId);
            // The block is keyed "CommandHandler" so DoExit can clear it with the same key.
            KeyConfig.Instance.BlockHotkeys ("CommandHandler", new List<string> () { "hide", "more" });
			EventManager.Instance.Subscribe<ActionQueueCompletedEvent>(OnActionQueueCompleted);
			// Unloading the game also returns to AwaitingInput, so input is never left blocked.
			EventManager.Instance.Subscribe<GameUnloading> (OnGameUnloading);
            EventManager.Instance.Subscribe<GUI.InterfaceLoadedEvent>(OnInterfaceLoaded);
		}
		
		protected override void DoExit()
		{
			EventManager.Instance.Unsubscribe<ActionQueueCompletedEvent>(OnActionQueueCompleted);
			EventManager.Instance.Unsubscribe<GameUnloading> (OnGameUnloading);
            EventManager.Instance.Unsubscribe<GUI.InterfaceLoadedEvent>(OnInterfaceLoaded);

            KeyConfig.Instance.ClearBlock ("CommandHandler");
            // Pops by the ID that NoEscape registered under.
            InputManager.Instance.GetInputHandler<EscHandler>().PopIfLastId(m_escapeCallbackId);
		}

        private void NoEscape(string id)
        {
            if(id == m_escapeCallbackId)
                InputManager.Instance.GetInputHandler<EscHandler>().AddEscHandler(m_escapeCallbackId, NoEscape);
        }
        #region Event Listeners
        private void OnActionQueueCompleted(ActionQueueCompletedEvent e)
		{
			// Completion goes back to AwaitingInput, which enables commands again and starts in
			// NothingSelected.
			SuperState.ChangeState (new AwaitingInput(SuperState));
		}

		private void OnGameUnloading(GameUnloading e)
		{
			SuperState.ChangeState (new AwaitingInput(SuperState));
		}
        protected virtual void OnInterfaceLoaded(GUI.InterfaceLoadedEvent e)
        {
            // An interface loaded while actions run is told again to disable its commands.
            GuiManager.Instance.Post(GuiMessages.DisableCommands);
        }
        #endregion Event Listeners
    }

	/// <summary>
	/// This state holds the selected command and awaits the next
	/// click from the user to take any further action.
	/// 
	/// Also in charge of executing the proper GameCommand if necessary (if it requires both a primary
	/// and secondary item or just a primary item).
	/// </summary>
	/// <seealso cref="WELRENIX.Commander.States.CommandHandlerState" />
	internal class CommandSelected : CommandHandlerState
	{
		/// <summary>
		/// Can be replaced in place by OnCommandSelected without leaving this state.
		/// </summary>
		private GameCommand SelectedCommand = null;
        /// <summary>
        /// While true, a double-click on an item acts as a plain selection; any selection clears
        /// the flag.
        /// </summary>
        private bool m_ignoreDoubleClick = false;

		public CommandSelected(CommandHandlerState superState, GameCommand command, bool ignoreDoubleClick = false) : base(superState)
		{
			SelectedCommand = command;
            m_ignoreDoubleClick = ignoreDoubleClick;
		}
		
		protected override void DoEnter ()
		{
			EventManager.Instance.Subscribe<CommandSelectedEvent>(OnCommandSelected);
			EventManager.Instance.Subscribe<ItemSelectedEvent>(OnItemSelected);
            EventManager.Instance.Subscribe<ItemDoubleClickedEvent>(OnItemDoubleClicked);
            EventManager.Instance.Subscribe<BackgroundClickedEvent>(OnBackgroundClicked);
            KeyboardInputHandler input = InputManager.Instance.GetInputHandler<KeyboardInputHandler>();
            if (input != null)
            {
                // The right mouse button cancels the selected command; DoExit unregisters the
                // handler.
                input.RegisterKeyHandler(KeyCode.Mouse1, OnRightClick, false);
            }
		}

        private void OnRightClick(KeyCode keyPressed)
        {
            GuiManager.Instance.Post<bool>(GuiMessages.ClearCommandSelection, true);
            SuperState.ChangeState(new NothingSelected(SuperState, false));
        }
	
		protected override void DoExit()
		{
			EventManager.Instance.Unsubscribe<CommandSelectedEvent>(OnCommandSelected);
			EventManager.Instance.Unsubscribe<ItemSelectedEvent>(OnItemSelected);
            EventManager.Instance.Unsubscribe<ItemDoubleClickedEvent>(OnItemDoubleClicked);
            EventManager.Instance.Unsubscribe<BackgroundClickedEvent>(OnBackgroundClicked);
            KeyboardInputHandler input = InputManager.Instance.GetInputHandler<KeyboardInputHandler>();
            if (input != null)
            {
                input.UnregisterKeyHandler(OnRightClick);
            }
		}

		#region Event Listeners
		private void OnCommandSelected(CommandSelectedEvent e)
		{
			// Deselecting the current command returns to NothingSelected. Selecting a different
			// one swaps it without a state change. Selecting the same one again is ignored.
			if (e.Command == SelectedCommand.Command) 
			{
				if (!e.SelectionState) 
				{
					SuperState.ChangeState (new NothingSelected(SuperState, false));
				}
			} 
			else if (e.SelectionState)
			{ 
				GameCommand command = GameCommand.FromCommandTypeFactory(e.Command);
				// A type the factory does not know leaves the current command selected.
				if (command != null) SelectedCommand = command;
			}
		} 

		private void OnItemSelected(ItemSelectedEvent e)
		{
            SelectItem(e.UniqueID, e.Item);
        }

        private void SelectItem(string uniqueID, WelrenixItem item)
        {
            m_ignoreDoubleClick = false;
            // With no current state the click is only logged and otherwise ignored.
            ItemState state = ItemManager.Instance.GetItemCurrentState(uniqueID);
            if (state == null)
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "No current state found for item {0}", uniqueID);
            }
            else if (SelectedCommand.RequiresTwoItems)
            {
                // For two-item commands a primary that is not selectable is ignored, and the state
                // stays unchanged.
                if (state.Selectable)
                {
                    // The highlight needs a WelrenixItem, but the state changes either way.
                    if (item != null) item.isSelected = true;
                    SuperState.ChangeState(new PrimaryAndCommandSelected(SuperState, SelectedCommand, uniqueID));
                }
            }
            else
            {
                // One-item commands run at once with no secondary item.
                ExecuteCommand(uniqueID, null);
            }
        }

        private void OnItemDoubleClicked(ItemDoubleClickedEvent e)
        {
            // SelectItem clears the flag, so only the first double-click is treated this way.
            // Without the flag, one-item commands ignore double-clicks here.
            if (m_ignoreDoubleClick)
            {
                SelectItem(e.Item.UniqueID, e.Item);
                return;    
            }

            // use self if we require it
            if (SelectedCommand.RequiresTwoItems) ExecuteCommand("self", e.Item.UniqueID);
        }

        private void OnBackgroundClicked(BackgroundClickedEvent e)
        {
            // Background clicks are ignored while no scene is current.
            Scene currentScene = SceneManager.Instance.CurrentScene;
            if (currentScene != null)
            {
                // The scene ID stands in for an item. A double-click uses two-item commands with
                // "self" on the scene, and a single click runs one-item commands on it.
                if (e.DoubleClicked)
                {
                    // use self if we require it
                    if (SelectedCommand.RequiresTwoItems)
                        ExecuteCommand("self", currentScene.ID);
                }
                else
                {
                    if (!SelectedCommand.RequiresTwoItems)
                        ExecuteCommand(currentScene.ID, null);
                }
            }
        }
        #endregion // Event Listeners

        private void ExecuteCommand(string primaryID, string secondaryID)
        {
            // CommandSelected does not run commands itself; AwaitingInput handles this request.
            EventManager.Instance.PostImmediately(new RequestExecuteCommandEvent(SelectedCommand, primaryID, secondaryID));
        }
	}	
}
