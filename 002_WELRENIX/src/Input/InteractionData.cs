using System.Collections.Generic;

using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.Main;

namespace WELRENIX.Input
{
    /// <summary>
    /// Collection of data variables that are used to execute the actions in 
    /// the interaction.  By using the $ symbol within the XML you can call
    /// any of these variables by name.  Example: $$Primary
    /// </summary>
    public class InteractionData
    {
        #region Properties
        // Primary item used in these actions
        public string PrimaryItem { get; private set; }

        // Secondary item used in these actions
        public string SecondaryItem { get; private set; }

        // Command that spawned this action, if any
        public CommandType Command { get; private set; }

        // Turncost of the interaction
        public int? TurnCost { get; set; }

        // Sprite currently being used by the primary item
        public ObjectState PrimaryCurrentState { get; private set; }

        // Sprite currently being used by the secondary item
        public ObjectState SecondaryCurrentState { get; private set; }

        // Indicates whether the primary and secondary items have been swapped
        public bool Flipped { get; private set; }

        // Indicates whether to update the checklists following a WELRENIX interaction
        public bool UpdateChecklists { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Default object constructor.  Assigns our Primary as active and sets default for key elements
        /// </summary>
        public InteractionData(string primary = null, string secondary = null, CommandType command = CommandType.None, int? turnCost = null)
        {
            // Set the items
            SetPrimaryObject(primary);
            // States are looked up once here, so they reflect the objects at construction time and
            // do not follow later changes.
            SetSecondaryObject(secondary);

            // Set the command if not defaulted
            Command = command;

            // Save the turncost
            TurnCost = turnCost;

            // Flag set to false by default
            Flipped = false;

            // Flag set to true by default
            UpdateChecklists = true;
        }

        /// <summary>
        /// A null ID clears the state without a lookup; an ID that cannot be found is logged and
        /// leaves the state null.
        /// </summary>
        public void SetPrimaryObject(string primary)
        {
            // Save the new primary ID
            PrimaryItem = primary;

            // Set the current sprite for primary if not null
            if (PrimaryItem != null)
                PrimaryCurrentState = GetObjectState(PrimaryItem);
            else
                PrimaryCurrentState = null;
        }

        public void SetSecondaryObject(string secondary)
        {
            // Save the new secondary ID
            SecondaryItem = secondary;

            // Set the current sprite for secondary if not null
            if (SecondaryItem != null)
                SecondaryCurrentState = GetObjectState(SecondaryItem);
            else
                SecondaryCurrentState = null;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Swaps the primary and secondary items while updating related states
        /// </summary>
        public void FlipItems()
        {
            // Swap the strings
            string placeHolder = PrimaryItem;
            // Swaps the IDs together with their states so that each state stays with its own
            // object.
            PrimaryItem = SecondaryItem;
            SecondaryItem = placeHolder;

            // Swap the sprites
            ObjectState tempSprite = PrimaryCurrentState;
            PrimaryCurrentState = SecondaryCurrentState;
            SecondaryCurrentState = tempSprite;

            // Toggle the flag
            Flipped = !Flipped;
        }

        /// <summary>
        /// Attempts to find and return the current state for an object
        /// </summary>
        /// <param name="objectID">ID of the object requested</param>
        /// <returns>Current state of the object, if found</returns>
        private ObjectState GetObjectState(string objectID)
        {
            // Try first assuming we're looking for an item
            ObjectState objectState = ItemManager.Instance.GetItemCurrentState(objectID);

            // If not found, try a scene instead
            if (objectState == null)
                objectState = SceneManager.Instance.GetSceneCurrentState(objectID);

            // If we reach here and haven't found a state, this is an error
            if (objectState == null)
                Debugger.LogFormat(Debugger.Severity.Error, "Unable to retrieve current state of primary object - {0}.", objectID);

            // Item states are checked before scene states, so an ID used by both resolves to the
            // item.
            return objectState;
        }
        #endregion
    }

    /// <summary>
    /// Object used by queued actions and queue action events
    /// </summary>
    public class PendingActions
    {
        // Interaction data to attach to the actions.
        public InteractionData Data;

        // List of action instances we're waiting to execute
        public List<Action> Actions = null;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="actions">List of actions to execute</param>
        /// <param name="data">InteractionData to attach to the actions</param>
        public PendingActions(List<Action> actions, InteractionData data)
        {
            // Both fields are kept as given; null is not checked here.
            Actions = actions;
            Data = data;
        }
    }
}
