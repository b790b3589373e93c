#region Using Statements
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using WELRENIX.Commander.States;
using WELRENIX.EventSystem;
using WELRENIX.Utility;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI;
using WELRENIX.Input.Commands;
using WELRENIX.Main;
using WELRENIX.Save;
#endregion

namespace WELRENIX.Input
{
    /// <summary>
    /// Plays queued action lists one at a time in a single coroutine, holding the queue open while
    /// an action waits on a delay, a click to continue or an external callback.
    /// </summary>
    public class CommandHandler : WelrenixBase, ICommandHandler
    {
        #region Private Members
        // State machine to track the current state of the command prompt
        private CommandHandlerStateMachine StateMachine = new CommandHandlerStateMachine();

        // Dictionary that collects each GameCommand
        private Dictionary<CommandType, GameCommand> Commands = new Dictionary<CommandType, GameCommand>();

        // Queue of the actions that are waiting to play out
        private List<PendingActions> QueuedActions = new List<PendingActions>();

        // Flag to determine if we're done with the current pause
        private bool WaitingForCallback = false;

        // Counts the ends of pauses, so a delay timer only ends the pause it was started for
        private int m_pausesEnded = 0;
        #endregion

        #region Properties
        /// <summary>
        /// True from the moment a queue loop is started until it drains; a second loop is never
        /// started while this is set.
        /// </summary>
        public bool ActionsInProgress { get; private set; }
        #endregion

        #region Overriden WelrenixBase methods
        /// <summary>
        /// Marks the interface as unavailable, and sets up delegates
        /// </summary>
        protected override void DoAwake()
        {
            ActionsInProgress = false;

            // Delegates
            EventManager.Instance.Subscribe<EventNewGameStarted>(OnNewGameStarted);
            // Every subscription here has a matching unsubscribe in DoDestroy; add or remove them
            // in pairs.
            EventManager.Instance.Subscribe<GameLoaded>(OnGameLoaded);
            EventManager.Instance.Subscribe<GameUnloading>(OnGameUnloading);
            EventManager.Instance.Subscribe<InterfaceLoadedEvent>(OnInterfaceLoaded);
            EventManager.Instance.Subscribe<QueueActionEvent>(OnQueueAction);
            EventManager.Instance.Subscribe<ActionCompletedEvent>(OnActionCompleted);
            EventManager.Instance.Subscribe<ActionDelayRequest>(OnActionDelayRequest);
            EventManager.Instance.Subscribe<EventCancelActions>(OnEventCancelActions);

            // Register each GameCommand
            AddGameCommand(new GameCommandExamine());
            AddGameCommand(new GameCommandUse());
            AddGameCommand(new GameCommandTake());
            AddGameCommand(new GameCommandHit());
            // Plain commands have no special handling, only a default "can't" message and a turn
            // cost of 1.
            AddGameCommand(new GameCommand(CommandType.Speak, DefaultStringGenerator.SPEAK_CANT, false, 1));
            AddGameCommand(new GameCommand(CommandType.Open, DefaultStringGenerator.OPEN_CANT, false, 1));
            AddGameCommand(new GameCommand(CommandType.Close, DefaultStringGenerator.CLOSE_CANT, false, 1));
            AddGameCommand(new GameCommand(CommandType.Go, DefaultStringGenerator.GO_CANT, false, 1));
            AddGameCommand(new GameCommand(CommandType.Eat, DefaultStringGenerator.EAT_CANT, false, 1));

            // The handler starts out awaiting input; queuing an action moves it to
            // ActionsInProgress.
            StateMachine.ChangeState(new AwaitingInput(StateMachine));
        }

        /// <summary>
        /// Removes the delegates
        /// </summary>
        protected override void DoDestroy()
        {
            EventManager.Instance.Unsubscribe<EventNewGameStarted>(OnNewGameStarted);
            EventManager.Instance.Unsubscribe<GameLoaded>(OnGameLoaded);
            EventManager.Instance.Unsubscribe<GameUnloading>(OnGameUnloading);
            EventManager.Instance.Unsubscribe<InterfaceLoadedEvent>(OnInterfaceLoaded);
            EventManager.Instance.Unsubscribe<QueueActionEvent>(OnQueueAction);
            EventManager.Instance.Unsubscribe<ActionCompletedEvent>(OnActionCompleted);
            EventManager.Instance.Unsubscribe<ActionDelayRequest>(OnActionDelayRequest);
            EventManager.Instance.Unsubscribe<EventCancelActions>(OnEventCancelActions);
        }
        #endregion

        #region Public Helper Methods
        /// <summary>
        /// Adds a GameCommand object to the commands dictionary
        /// </summary>
        /// <param name="command">GameCommand to add</param>
        protected void AddGameCommand(GameCommand command)
        {
            // Register the GameCommand
            Commands.Add(command.Command, command);
        }
        #endregion

        #region Delegate Methods
        protected virtual void OnNewGameStarted(EventNewGameStarted e)
        {
            // Goes through the queue rather than calling the script directly, so it runs in order
            // after anything already queued.
            EventManager.Instance.Post(new QueueActionEvent(new CallScriptFunction("WELRENIX_NewGameStarted")));
        }

        protected virtual void OnGameLoaded(GameLoaded e)
        {
            EventManager.Instance.Post(new QueueActionEvent(new CallScriptFunction("WELRENIX_GameLoaded")));
        }

        protected virtual void OnGameUnloading(GameUnloading e)
        {
            // Stops the running queue loop, so every flag it would have reset on finishing is
            // reset here instead; otherwise ActionsInProgress would stay true and no later queue
            // would start.
            StopAllCoroutines();
            QueuedActions.Clear();
            ActionsInProgress = false;
            ActionsCanceled = false;
            WaitingForCallback = false;
        }

        protected virtual void OnInterfaceLoaded(InterfaceLoadedEvent e)
        {
            EventManager.Instance.Post(new QueueActionEvent(new CallScriptFunction("WELRENIX_InterfaceLoaded")));
        }

        protected virtual void OnActionCompleted(ActionCompletedEvent e)
        {
            // Any completed action ends the current wait, whether it came from a delay request or
            // a click to continue.
            DelayingActionCompleted();
        }

        protected virtual void OnActionDelayRequest(ActionDelayRequest e)
        {
            // The queue loop spins on this flag after the current action, so it stays paused until
            // ActionCompletedEvent arrives or the timer below runs out.
            WaitingForCallback = true;
            EventManager.Instance.PostImmediately(new ActionQueueDelayedEvent());

            // With zero or a negative delay there is no timer, and only an ActionCompletedEvent
            // resumes the queue.
            if (e.DelayUntil > 0)
            {
                StartCoroutine(WaitForTime(e.DelayUntil, m_pausesEnded));
            }
        }

        /// <summary>
        /// Read by the queue loop after the current action finishes; only the remaining actions of
        /// the set being played are dropped, not later queued sets. Ignored while no set is played.
        /// </summary>
        protected virtual void OnEventCancelActions(EventCancelActions e)
        {
            if (ActionsInProgress)
                ActionsCanceled = true;
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Waits for the given time, then ends the current delay unless it has already ended
        /// </summary>
        /// <param name="timeToWait">Time to delay for</param>
        /// <param name="pause">m_pausesEnded when the delay began</param>
        private IEnumerator WaitForTime(float timeToWait, int pause)
        {
            // Uses scaled game time, so pausing the time scale also holds this delay.
            yield return new WaitForSeconds(timeToWait);
            if (pause == m_pausesEnded)
                DelayingActionCompleted();
        }

        /// <summary>
        /// Called when the waiting for time is finished
        /// </summary>
        private void DelayingActionCompleted()
        {
            WaitingForCallback = false;
            m_pausesEnded++;
        }
        #endregion

        #region Queuing Actions
        /// <summary>
        /// Set by EventCancelActions and cleared by the queue loop once it has dropped the
        /// remaining actions.
        /// </summary>
        bool ActionsCanceled = false;

        /// <summary>
        /// Adds all actions to the queue and begins executing them
        /// </summary>
        /// <param name="e">Event holding the actions to execute</param>
        private void OnQueueAction(QueueActionEvent e)
        {
            try
            {
                // Add room BeforeInteraction action to the PendingActions
                if (e.PendingActions.Data.Command != CommandType.None)
                {
                    // Player commands first run the current scene's BeforeInteraction action,
                    // placed ahead of the interaction's own actions.
                    SceneState sceneState = SceneManager.Instance.GetSceneCurrentState(SceneManager.Instance.CurrentScene.ID);

                    if (sceneState != null)
                    {
                        List<GameData.Serializables.Action> newActions = new List<GameData.Serializables.Action>();
                        newActions.Add(sceneState.BeforeInteraction);
                        newActions.AddRange(e.PendingActions.Actions);
                        e.PendingActions.Actions = newActions;
                    }

                    // Instantly remove command selection so the test doesn't disappear during the delay
                    GuiManager.Instance.Post(GuiMessages.ClearCommandSelection, false);
                }

                // Add the actions to the queue
                QueuedActions.Add(e.PendingActions);

                // Don't have a queue loop running? Start one!
                if (!ActionsInProgress)
                {
                    // Set before the coroutine starts so that events posted while it runs are
                    // appended to the queue instead of starting a second loop.
                    ActionsInProgress = true;
                    StateMachine.ChangeState(new ActionsInProgress(StateMachine));
                    StartCoroutine(ExecuteQueuedActions());
                }
            }
            catch (Exception ex)
            {
                // A failure here drops only this event's actions; the running queue carries on.
                Debugger.LogFormat(Debugger.Severity.Error, "OnQueueAction: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Executes all queued actions until the queue is empty
        /// </summary>
        private IEnumerator ExecuteQueuedActions()
        {
            List<GameData.Serializables.Action> actions = new List<GameData.Serializables.Action>();
            GameData.Serializables.Action pendingAction = null;
            PendingActions nextActionSet = null;
            InteractionData interactionData = null;

            // Execute all queued actions
            while (QueuedActions.Count > 0)
            {
                // Add next interactions to the queue
                nextActionSet = QueuedActions[0];
                // First in, first out: sets are played in the order they were queued.
                QueuedActions.RemoveAt(0);
                interactionData = nextActionSet.Data;

                // Display text and update checklists if this interaction is player initiated
                if(interactionData.Command != CommandType.None)
                {
                    // Notify that the player has initiated an action
                    GuiManager.Instance.Post(GuiMessages.NotifyPlayerInitiatedAction);

                    // Add any checklist updates
                    if(interactionData.UpdateChecklists)
                        actions.AddRange(StatManager.Instance.UpdateAutomaticChecklists(interactionData.Command, interactionData));

                    // Add turncost if available
                    if (interactionData.TurnCost.HasValue) // CommandHandler allows alternative TurnCost defined in interactionData
                        SaveSystem.Instance.UpdateTurnCount(interactionData.TurnCost.Value);
                    else
                        SaveSystem.Instance.UpdateTurnCount(Commands[interactionData.Command].TurnCost);
                }

                // Add the provided actions to the interaction action list
                actions.AddRange(nextActionSet.Actions);

                // Continue executing actions
                while (actions.Count > 0)
                {
                    // Pull out the first action
                    pendingAction = actions[0];
                    actions.RemoveAt(0);

                    // Make away with it!
                    try
                    {
                        // An action either runs, or returns sub-actions that are placed ahead of
                        // the remaining ones. For example, with [A, B] where A returns [A1, A2],
                        // the order becomes A1, A2, B.
                        List<GameData.Serializables.Action> actionsToExecute = pendingAction.ExecuteOrReturnSubActions(interactionData);

                        // If the action returns more actions, preprend them to the action list
                        actionsToExecute.AddRange(actions);
                        actions = actionsToExecute;
                    }
                    catch (Exception ex)
                    {
                        // Logs only the last segment of the type name; the failed action is
                        // skipped and its delay and click settings still apply.
                        string[] actionName = pendingAction.GetType().ToString().Split('.');
                        Debugger.LogFormat(Debugger.Severity.Error, "Action {0} failed with exception: {1}", actionName[actionName.Length - 1], ex.Message);
                    }

                    // The delay is also applied when the action threw.
                    if (pendingAction.Delay > 0)
                    {
                        EventManager.Instance.PostImmediately(new ActionQueueDelayedEvent());
                        yield return new WaitForSeconds(pendingAction.Delay);
                    }

                    // Delay when needed until resumed by other parameters
                    if (pendingAction.RequireClickToContinue)
                    {
                        WaitingForCallback = true;
                        EventManager.Instance.PostImmediately(new ActionQueueDelayedEvent());
                        GuiManager.Instance.Post(GuiMessages.RequireClickToContinue);
                    }

                    // Covers both click to continue and ActionDelayRequest; waits one frame per
                    // check.
                    while (WaitingForCallback)
                        yield return null;

                    // Check if the actions were canceled and remove the rest from the queue
                    if (ActionsCanceled)
                    {
                        // The rest of the current set is discarded, but the loop still goes on to
                        // any later queued sets.
                        actions.Clear();
                        ActionsCanceled = false;
                    }
                }

                // Update counters
                TurnManager.Instance.UpdateCounters();
            }

            // Reset before posting completion so that listeners see the handler as idle and can
            // queue again.
            ActionsInProgress = false;
            ActionsCanceled = false;
            EventManager.Instance.PostImmediately(new ActionQueueCompletedEvent());
        }
        #endregion
    }
}
