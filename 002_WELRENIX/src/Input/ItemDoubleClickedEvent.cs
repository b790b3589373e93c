using WELRENIX.EventSystem;
using WELRENIX.Main;

namespace WELRENIX.Input
{
/// <summary>
/// Posted when an item is double-clicked.
/// </summary>
public class ItemDoubleClickedEvent : EventBase
    {
		/// <summary>
		/// This holds the item that was clicked
		/// </summary>
        public WelrenixItem Item { get; private set; }
        
        /// <summary>
        /// Class Constructor
        /// </summary>
		/// <param name="item">The item that was selected</param>
        public ItemDoubleClickedEvent(WelrenixItem item)
        {
            Item = item;
        }
    }
}
