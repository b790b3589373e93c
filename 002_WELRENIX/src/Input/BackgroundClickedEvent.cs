using WELRENIX.EventSystem;

namespace WELRENIX.Input
{
    /// <summary>
    /// Posted for a click on the background, single by default.
    /// </summary>
    public class BackgroundClickedEvent : EventBase
    {
		/// <summary>
		/// This holds whether or not the item was selected by a double click or single click
		/// </summary>
        public bool DoubleClicked { get; private set; }
        
        /// <summary>
        /// Class Constructor
        /// </summary>
        public BackgroundClickedEvent(bool doubleClick = false)
        {
            DoubleClicked = doubleClick;
        }
    }
}
