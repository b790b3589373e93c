using WELRENIX.EventSystem;

namespace WELRENIX.Input
{
    /// <summary>
    /// Posted when a command (verb) is selected or unselected.
    /// </summary>
    public class CommandSelectedEvent : EventBase
    {
        /// <summary>
        /// This holds the selected command (Verb) in the form of an enum value
        /// </summary>        
        public CommandType Command { get; set; }
        
        /// <summary>
        /// This holds what the selection state is
        /// </summary>        
        public bool SelectionState { get; set; }
        
        /// <summary>
        /// Class Constructor
        /// </summary>
		/// <param name="command">'command' to select</param>
		/// <param name="state">'state' of selection (true = selected, false = unselected)</param>
        public CommandSelectedEvent(CommandType command, bool state)
        {
            Command        = command;
            SelectionState = state;
        }
    }
}
