#region Using Statements
using System.Collections.Generic;

using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.EventSystem;
#endregion

namespace WELRENIX.Input
{
    /// <summary>
    /// Posted to ask CommandHandler to queue a set of actions; the actions run when the event is
    /// handled, not when it is created.
    /// </summary>
    public class QueueActionEvent : EventBase
    {
        #region Properties
        /// <summary>
        /// Required list of actions and metadata
        /// </summary>
        public PendingActions PendingActions { get; protected set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Takes in the pending actions
        /// </summary>
        /// <param name="pendingActions">Actions and the interaction data they refer to (like $$Primary)</param>
        public QueueActionEvent(PendingActions pendingActions)
        {
            // The list is kept by reference and the handler may replace it with a longer one that
            // starts with the scene's BeforeInteraction.
            PendingActions = pendingActions;
        }

        /// <summary>
        /// Overloaded constructor to accept IDs instead of the full ActionData
        /// </summary>
        /// <param name="actions">Actions to pass on when requeuing</param>
        /// <param name="primaryID">Primary ID, null if not required</param>
        /// <param name="secondaryID">Secondary ID, null if not required</param>
        /// <param name="command">Interaction command, if applicable</param>
        public QueueActionEvent(List<Action> actions, string primaryID = null, string secondaryID = null, CommandType command = CommandType.None) :
            this(new PendingActions(actions, new InteractionData(primaryID, secondaryID, command)))
        {
        }

        /// <summary>
        /// Overloaded constructor to queue a single action (an ActionGroup brings its own list)
        /// </summary>
        /// <param name="action">Action to pass on when requeuing</param>
        /// <param name="primaryID">Primary ID, null if not required</param>
        /// <param name="secondaryID">Secondary ID, null if not required</param>
        /// <param name="command">Interaction command, if applicable</param>
        public QueueActionEvent(Action action, string primaryID = null, string secondaryID = null, CommandType command = CommandType.None) :
            this(new List<Action> { action }, primaryID, secondaryID, command)
        {
        }

        /// <summary>
        /// Overloaded constructor to accept InteractionData instead of the full ActionData
        /// </summary>
        /// <param name="actions">Actions to pass on when requeuing</param>
        /// <param name="interactionData">Interaction data for the actions</param>
        public QueueActionEvent(List<Action> actions, InteractionData interactionData) :
            this(new PendingActions(actions, interactionData))
        {
        }
        #endregion
    }
}
