using WELRENIX.EventSystem;
using WELRENIX.Main;

namespace WELRENIX.Input
{
    /// <summary>
    /// Posted when an item is selected, either by item or by its unique id alone.
    /// </summary>
    public class ItemSelectedEvent : EventBase
    {
		/// <summary>
		/// This holds the item that was selected
		/// </summary>
        public WelrenixItem Item { get; private set; }
        
		/// <summary>
		/// This holds the unique id of this item
		/// </summary>
        public string UniqueID = string.Empty;

        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="item">The item that was selected</param>
        public ItemSelectedEvent(WelrenixItem item)
        {
			Item = item;
			// The item must not be null here.
			UniqueID = Item.UniqueID;
        }
        
        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="id">The unique id of the item that was selected</param>
        public ItemSelectedEvent(string id)
        {
			// Item stays null with this constructor; only UniqueID is set.
			UniqueID = id;
        }
    }
}
